// Stand-in for the application server's service, which can't be had here. It answers each
// operation of IKBpAmortWCF from one in-memory SQLite database, created from datos.sql.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using KBpAmortBD.ServiceReference;

namespace KBpAmortWCF
{
    public class Servicio : IKBpAmortWCF
    {
        static readonly SqliteConnection conexion = Crear();
        static string empresa;

        static SqliteConnection Crear()
        {
            SqliteConnection c = new SqliteConnection("Data Source=:memory:");
            c.Open();
            using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "datos.sql")), c))
            {
                cmd.ExecuteNonQuery();
            }
            return c;
        }

        /// <summary>
        /// Prepara la sentencia con los valores ligados en orden a sus "?".
        /// </summary>
        static SqliteCommand Comando(string sql, object[] valores)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conexion);
            foreach (object v in valores)
            {
                cmd.Parameters.Add(new SqliteParameter { Value = v });
            }
            return cmd;
        }

        /// <summary>
        /// Lee a lo sumo max filas (todas con -1). Un NULL de SQL se da como null, pues DBNull no
        /// cruza el WCF de Mono.
        /// </summary>
        static List<object[]> Filas(int max, string sql, params object[] valores)
        {
            List<object[]> filas = new List<object[]>();
            using (SqliteCommand cmd = Comando(sql, valores))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                while ((max == -1 || filas.Count < max) && r.Read())
                {
                    object[] fila = new object[r.FieldCount];
                    r.GetValues(fila);
                    filas.Add(fila.Select(v => v is DBNull ? null : v).ToArray());
                }
            }
            return filas;
        }

        static object Valor(string sql, params object[] valores)
        {
            using (SqliteCommand cmd = Comando(sql, valores))
            {
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        static int Ejecutar(string sql, params object[] valores)
        {
            using (SqliteCommand cmd = Comando(sql, valores))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Las filas como texto: una línea por fila, los campos separados por tabuladores.
        /// </summary>
        static string Texto(List<object[]> filas)
        {
            return string.Join("\n", filas.Select(f => string.Join("\t", f)));
        }

        static object Ruta(object codPrograma)
        {
            return Valor("SELECT RUTA FROM PROGRAMAS WHERE COD_PROGRAMA = ?", codPrograma);
        }

        static string Tabla(string nombre)
        {
            return "\"" + nombre.Replace("\"", "\"\"") + "\"";
        }

        static List<string> Columnas(string tabla)
        {
            using (SqliteCommand cmd = Comando("SELECT * FROM " + tabla + " LIMIT 0", new object[0]))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                return Enumerable.Range(0, r.FieldCount).Select(i => r.GetName(i)).ToList();
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            lock (conexion)
            {
                List<object[]> usuario = Filas(1, "SELECT TIPO_USUARIO, COD_USUARIO, COD_PAIS, NUM_REG_USUARIO, APELLIDO, NOMBRE, ESPECIALIDAD, BIL_CONTRASENA, BIL_PREGUNTAS, BIL_RESPUESTAS FROM USUARIOS WHERE COD_USUARIO = ? AND CLAVE = ?", pDataIN[0], pDataIN[1]);
                if (usuario.Count == 0)
                {
                    pDataOUT = new object[0];
                    pStError = "Usuario o clave incorrectos";
                    return 1;
                }
                object[] u = usuario[0];
                pDataOUT = new object[] { Ruta(pDataIN[4]), u[0], u[1], u[2], u[3], pDataIN[2], u[4], u[5], u[6], pDataIN[3], pDataIN[4], u[7], u[8], u[9] };
                pStError = "";
                return 0;
            }
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            lock (conexion)
            {
                pDataOUT = Filas(-1, (string)pDataIN[0]).ToArray<object>();
                return 0;
            }
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            lock (conexion)
            {
                try
                {
                    pDataOUT = new object[] { Ejecutar((string)pDataIN[0]) };
                    pStError = "";
                    return 0;
                }
                catch (SqliteException e)
                {
                    pDataOUT = new object[0];
                    pStError = e.Message;
                    return 1;
                }
            }
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            empresa = Convert.ToString(pDataIN[0]);
        }

        public int GenerarRMT(object[] pDataIN)
        {
            lock (conexion)
            {
                Ejecutar("INSERT INTO RMT (COD_EMPRESA, DATOS) VALUES (?, ?)", empresa, string.Join(",", pDataIN));
                return Convert.ToInt32(Valor("SELECT COUNT(*) FROM RMT WHERE COD_EMPRESA = ?", empresa));
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            lock (conexion)
            {
                Ejecutar("UPDATE PROGRAMAS SET SALIDAS = SALIDAS + 1 WHERE COD_PROGRAMA = ?", pStCodProg);
            }
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            lock (conexion)
            {
                pDataOUT = pArrPrograma.Select(Ruta).ToArray();
            }
        }

        public object AS_GetProviderNames()
        {
            lock (conexion)
            {
                return string.Join(",", Filas(-1, "SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name").Select(f => f[0]));
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            lock (conexion)
            {
                return string.Join(",", Columnas(Tabla(ProviderName)));
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            lock (conexion)
            {
                List<object[]> filas = Filas(Count, CommandText == "" ? "SELECT * FROM " + Tabla(ProviderName) : CommandText, Params);
                RecsOut = filas.Count;
                return Texto(filas);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            lock (conexion)
            {
                string tabla = Tabla(ProviderName);
                return Texto(Filas(-1, "SELECT * FROM " + tabla + " WHERE " + Tabla(Columnas(tabla)[0]) + " = ?", Row));
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            lock (conexion)
            {
                return Valor((string)Data[0], Data.Skip(1).ToArray());
            }
        }

        /// <summary>
        /// Delta es texto con una sentencia por línea; cada una corre por su cuenta.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            List<string> errores = new List<string>();
            lock (conexion)
            {
                foreach (string sentencia in ((string)Delta).Split('\n').Where(s => s.Trim() != ""))
                {
                    try
                    {
                        Ejecutar(sentencia);
                    }
                    catch (SqliteException e)
                    {
                        errores.Add(e.Message);
                    }
                }
            }
            ErrorCount = errores.Count;
            return errores.Count == 0 ? null : string.Join("\n", errores);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            lock (conexion)
            {
                Params = Ejecutar(CommandText, Params);
            }
        }
    }
}
