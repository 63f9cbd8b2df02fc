/*
 * Exercises KBpAmort end to end against the stub server that ServidorDePrueba opens once for the
 * whole test class, on the addresses stored under the PRUEBA and PRUEBA_SOAP settings. Most tests
 * log in through Conectar, call one operation and compare the result with the data loaded into the
 * server's in-memory SQLite database. That database is one static connection kept for the whole
 * process, so rows written by one test stay visible to later tests and to a restarted host. Tests
 * that write therefore use their own keys or compare before and after. Reiniciar and the no-server
 * test replace the fixture's host and leave a fresh one open.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KBpAmortBD;
using Xunit;

namespace KBpAmortBD.Tests
{
    /// <summary>
    /// xUnit builds one instance for the test class before its first test and disposes it after the
    /// last one. Host is a writable field because tests swap in a new host, and Dispose closes
    /// whichever host is current at that point.
    /// </summary>
    public class ServidorDePrueba : IDisposable
    {
        public ServiceHost Host = Abrir();

        /// <summary>
        /// The setting names double as the client aliases, because the client looks up
        /// appSettings[alias] for its address, so both sides resolve to the same endpoint.
        /// </summary>
        public static ServiceHost Abrir()
        {
            return KBpAmortWCF.Servidor.Abrir(ConfigurationManager.AppSettings["PRUEBA"], ConfigurationManager.AppSettings["PRUEBA_SOAP"]);
        }

        public void Dispose()
        {
            Host.Close();
        }
    }

    public class KBpAmortTests : IClassFixture<ServidorDePrueba>
    {
        readonly ServidorDePrueba servidor;

        public KBpAmortTests(ServidorDePrueba servidor)
        {
            this.servidor = servidor;
        }

        /// <summary>
        /// Defaults to user ADMIN over connection type 0. The assertion makes a refused login fail
        /// the calling test right here, and the caller owns the returned instance.
        /// </summary>
        static KBpAmort Conectar(string alias = "PRUEBA", string tipo = "0", string usuario = "ADMIN", string clave = "admin")
        {
            KBpAmort k = new KBpAmort();
            k.Set_Appserver(alias, tipo);
            object datos;
            string error;
            Assert.Equal(0, k.ProgramLogin(new object[] { usuario, clave, "01", "NOM", "AMORT" }, out datos, out error));
            return k;
        }

        /// <summary>
        /// Runs once per connection type: type 1 with the PRUEBA_SOAP alias goes over the
        /// text-over-TCP endpoint, and type 0 goes over NetTcpBinding.
        /// </summary>
        [Theory]
        [InlineData("PRUEBA", "0")]
        [InlineData("PRUEBA_SOAP", "1")]
        public void EntraPorCadaTipoDeConexion(string alias, string tipo)
        {
            KBpAmort k = new KBpAmort();
            k.Set_Appserver(alias, tipo);
            object datos;
            string error;
            Assert.Equal(0, k.ProgramLogin(new object[] { "ADMIN", "admin", "01", "NOM", "AMORT" }, out datos, out error));
            object[] d = (object[])datos;
            // Traced from the stub: first the RUTA of the program in input slot 4, then the user's
            // type, code, country and record number (SQLite integers arrive as long, hence 1L).
            // Next come input slot 2, the surname, name and specialty, input slots 3 and 4, and
            // the three BIL flags.
            Assert.Equal(new object[] { @"C:\Programas\Amortizacion.exe", "A", "ADMIN", "169", 1L, "01", "Gómez", "Ana", "Nómina", "NOM", "AMORT", "N", "N", "N" }, d);
            k.Dispose();
        }

        [Fact]
        public void LoginRechazadoDevuelveUnoYElError()
        {
            KBpAmort k = new KBpAmort();
            k.Set_Appserver("PRUEBA", "0");
            object datos;
            string error;
            // A wrong password is expected to come back as code 1 with the server's text in error,
            // not as an exception.
            Assert.Equal(1, k.ProgramLogin(new object[] { "ADMIN", "mala", "01", "NOM", "AMORT" }, out datos, out error));
            Assert.Equal("Usuario o clave incorrectos", error);
        }

        /// <summary>
        /// Closes the server and opens it again on the same addresses: the clients' channels are lost.
        /// </summary>
        void Reiniciar()
        {
            // The SQLite data survives the restart because the stub keeps it in a static
            // connection, and storing the new host in the fixture lets its Dispose close it.
            servidor.Host.Close();
            servidor.Host = ServidorDePrueba.Abrir();
        }

        /// <summary>
        /// Requires code 0 and returns the rows, each one itself an object array.
        /// </summary>
        static object[] Filas(KBpAmort k, string select)
        {
            object filas;
            Assert.Equal(0, k.Generic(new object[] { select }, out filas));
            return (object[])filas;
        }

        [Fact]
        public void GenericDevuelveLasFilasOElErrorDelServidor()
        {
            using (KBpAmort k = Conectar())
            {
                Assert.Equal(new object[] { new object[] { "AMORT", @"C:\Programas\Amortizacion.exe" }, new object[] { "NOMINA", @"C:\Programas\Nomina.exe" } },
                    Filas(k, "SELECT COD_PROGRAMA, RUTA FROM PROGRAMAS ORDER BY COD_PROGRAMA"));
                object filas;
                // A SQLite failure inside Generic is expected to surface as a COMException
                // carrying the server's own message text.
                Assert.Contains("no such table: NADA", Assert.Throws<COMException>(() => k.Generic(new object[] { "SELECT * FROM NADA" }, out filas)).Message);
            }
        }

        [Fact]
        public void EjecutarSQLDevuelveLasFilasAfectadasOElError()
        {
            using (KBpAmort k = Conectar())
            {
                object salida;
                string error;
                // The UPDATE touches both PROGRAMAS rows, so the single output element is 2.
                Assert.Equal(0, k.EjecutarSQL(new object[] { "UPDATE PROGRAMAS SET RUTA = RUTA" }, out salida, out error));
                Assert.Equal(new object[] { 2 }, (object[])salida);
                // Unlike Generic, EjecutarSQL reports a failing statement as code 1 plus the
                // message, without throwing.
                Assert.Equal(1, k.EjecutarSQL(new object[] { "UPDATE NADA SET X = 1" }, out salida, out error));
                Assert.Contains("no such table: NADA", error);
            }
        }

        [Fact]
        public void BuscarFechaServidorDaLaHoraDelServidor()
        {
            using (KBpAmort k = Conectar())
            {
                // The one-minute window absorbs clock drift between the call and the local
                // reading.
                Assert.InRange(k.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            }
        }

        [Fact]
        public void GenerarRMTUsaLaEmpresaAsignada()
        {
            using (KBpAmort k = Conectar())
            {
                // The company is kept on the server between calls, and GenerarRMT stores the
                // comma-joined input under it. It returns that company's row count, so 1 and then
                // 2 hold only if no other test writes rows for E7.
                k.AsignaEmpresa(new object[] { "E7" });
                Assert.Equal(1, k.GenerarRMT(new object[] { "A", 1 }));
                Assert.Equal(2, k.GenerarRMT(new object[] { "B", 2 }));
                Assert.Equal(new object[] { new object[] { "A,1" }, new object[] { "B,2" } }, Filas(k, "SELECT DATOS FROM RMT WHERE COD_EMPRESA = 'E7' ORDER BY DATOS"));
            }
        }

        [Fact]
        public void ActualizarSalidasSumaUnaSalida()
        {
            using (KBpAmort k = Conectar())
            {
                const string salidas = "SELECT SALIDAS FROM PROGRAMAS WHERE COD_PROGRAMA = 'NOMINA'";
                // Reads the current count first because the data persists across tests. The value
                // is a SQLite integer (long), so it compares equal to antes + 1.
                long antes = (long)((object[])Filas(k, salidas)[0])[0];
                k.ActualizarSalidas("NOMINA");
                Assert.Equal(antes + 1, ((object[])Filas(k, salidas)[0])[0]);
            }
        }

        [Fact]
        public void BuscarPathProgramaArregloDaUnaRutaPorPrograma()
        {
            using (KBpAmort k = Conectar())
            {
                object rutas;
                // Routes come back in the same order as the program codes given.
                k.BuscarPathProgramaArreglo(new object[] { "NOMINA", "AMORT" }, "", "A", "ADMIN", out rutas);
                Assert.Equal(new object[] { @"C:\Programas\Nomina.exe", @"C:\Programas\Amortizacion.exe" }, (object[])rutas);
                // Passing a single string where an array is expected is expected to fail with a
                // COMException whose message names InvalidCastException.
                Assert.Contains("InvalidCastException", Assert.Throws<COMException>(() => k.BuscarPathProgramaArreglo("NOMINA", "", "A", "ADMIN", out rutas)).Message);
            }
        }

        [Fact]
        public void ProveedoresLeenTablasYFilas()
        {
            using (KBpAmort k = Conectar())
            {
                object owner = null;
                int recs;
                // Provider names are the table names sorted alphabetically, and the parameters are
                // the table's column names, comma-joined.
                Assert.Equal("PROGRAMAS,RMT,USUARIOS", k.AS_GetProviderNames());
                Assert.Equal("COD_PROGRAMA,RUTA,SALIDAS", k.AS_GetParams("PROGRAMAS", ref owner));
                // A DBNull Params is sent as one bound "".
                object parametros = DBNull.Value;
                // With the bound value empty, COD_PROGRAMA || ? keeps each code unchanged. ORDER
                // BY 1 puts AMORT first, and Count 1 stops after that row, so RecsOut is 1.
                Assert.Equal("AMORT", k.AS_GetRecords("PROGRAMAS", 1, out recs, 0, "SELECT COD_PROGRAMA || ? FROM PROGRAMAS ORDER BY 1", ref parametros, ref owner));
                Assert.Equal(1, recs);
                Assert.Equal("", parametros);
                parametros = "NOMINA";
                // Count -1 reads all matching rows, here the single NOMINA row.
                Assert.Equal(@"C:\Programas\Nomina.exe", k.AS_GetRecords("PROGRAMAS", -1, out recs, 0, "SELECT RUTA FROM PROGRAMAS WHERE COD_PROGRAMA = ?", ref parametros, ref owner));
                Assert.Equal("", parametros);
                // The row is looked up by the table's first column, and its fields are tab-joined.
                // The trailing 0 shows that no test increments the SALIDAS of AMORT.
                Assert.Equal("AMORT\tC:\\Programas\\Amortizacion.exe\t0", k.AS_RowRequest("PROGRAMAS", "AMORT", 0, ref owner));
                // The first element is the SQL and the rest are its bound values, and the scalar
                // result is returned.
                Assert.Equal(@"C:\Programas\Amortizacion.exe", k.AS_DataRequest("PROGRAMAS", new object[] { "SELECT RUTA FROM PROGRAMAS WHERE COD_PROGRAMA = ?", "AMORT" }));
            }
        }

        [Fact]
        public void ProveedoresAplicanCambios()
        {
            using (KBpAmort k = Conectar())
            {
                object owner = null;
                int errores;
                // A delta with no failing line makes the server return null, which the client is
                // expected to give as DBNull.Value.
                Assert.Equal(DBNull.Value, k.AS_ApplyUpdates("RMT", "INSERT INTO RMT VALUES ('U1', 'a')\nINSERT INTO RMT VALUES ('U1', 'b')", 0, out errores, ref owner));
                Assert.Equal(0, errores);
                // Each line runs on its own, so the insert of 'c' is kept even though the next
                // line fails, and the error count is 1.
                Assert.Contains("no such table: NADA", (string)k.AS_ApplyUpdates("RMT", "INSERT INTO RMT VALUES ('U1', 'c')\nINSERT INTO NADA VALUES (1)", 0, out errores, ref owner));
                Assert.Equal(1, errores);
                object parametros = "U1";
                k.AS_Execute("RMT", "DELETE FROM RMT WHERE COD_EMPRESA = ?", ref parametros, ref owner);
                // The rows deleted are a, b and c from above, and the affected count comes back
                // through Params.
                Assert.Equal(3, parametros);
            }
        }

        [Fact]
        public void TrasPerderElServidorReconectaYEntraDeNuevo()
        {
            KBpAmort k = Conectar();
            object salida;
            string error;
            // k creates user OTRO, then OTRO logs in on a second connection, then k changes OTRO's
            // password so that a replayed login must fail.
            Assert.Equal(0, k.EjecutarSQL(new object[] { "INSERT INTO USUARIOS (COD_USUARIO, CLAVE) VALUES ('OTRO', 'otra')" }, out salida, out error));
            KBpAmort otro = Conectar(usuario: "OTRO", clave: "otra");
            Assert.Equal(0, k.EjecutarSQL(new object[] { "UPDATE USUARIOS SET CLAVE = 'nueva' WHERE COD_USUARIO = 'OTRO'" }, out salida, out error));
            // Takes k's private channel before the restart so its state can be checked after the
            // reconnect.
            IClientChannel perdido = (IClientChannel)typeof(KBpAmort).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(k);
            Reiniciar();
            // Expected to succeed over a new channel after an automatic new login as ADMIN, and
            // the count of 2 proves the statement reached the database.
            Assert.Equal(0, k.EjecutarSQL(new object[] { "UPDATE PROGRAMAS SET RUTA = RUTA" }, out salida, out error));
            Assert.Equal(new object[] { 2 }, (object[])salida);
            // The reconnect releases the lost channel.
            Assert.Equal(CommunicationState.Closed, perdido.State);
            // The replayed login of OTRO is refused: its password changed meanwhile.
            Assert.Equal("Usuario o clave incorrectos", Assert.Throws<COMException>(() => otro.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error)).Message);
            // AS_Execute never retries.
            Reiniciar();
            object parametros = null;
            object owner = null;
            // The second restart also leaves a live host open for the following tests.
            Assert.Throws<COMException>(() => k.AS_Execute("RMT", "DELETE FROM RMT", ref parametros, ref owner));
        }

        [Fact]
        public void SinServidorGenericFallaConElTextoDeInactividad()
        {
            KBpAmort k = Conectar();
            // The host is closed with no replacement, so the next call finds no server.
            servidor.Host.Close();
            try
            {
                object filas;
                // With no server reachable, Generic is expected to throw a COMException whose
                // message ends with this inactivity text.
                Assert.EndsWith("por favor ingrese nuevamente", Assert.Throws<COMException>(() => k.Generic(new object[] { "SELECT 1" }, out filas)).Message);
                k.Dispose();
            }
            finally
            {
                // Reopens in finally so that later tests still find a server even when the
                // assertion fails.
                servidor.Host = ServidorDePrueba.Abrir();
            }
        }
    }
}
