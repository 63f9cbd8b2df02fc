/*
 * Runs one session against the appserver from the command line. With exactly five arguments, it
 * picks the connection by alias and type and logs in with the given user and password plus three
 * fixed values. It then prints the login code and the returned fields, every row of the SELECT
 * tab-separated, and the server's date. Exit code 2 means a wrong argument count, 1 a refused
 * login or a COMException, and 0 success.
 */
using System;
using System.Runtime.InteropServices;
using KBpAmortBD;

namespace Ejemplo
{
    /// <summary>
    /// Hace el papel del cliente COM: se conecta, entra, ejecuta un SELECT y lee la fecha del servidor.
    /// </summary>
    static class Ejemplo
    {
        static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.WriteLine("Uso: Ejemplo <alias> <tipo> <usuario> <clave> <SELECT>");
                return 2;
            }
            KBpAmort k = new KBpAmort();
            try
            {
                k.Set_Appserver(args[0], args[1]);
                object datos;
                string error;
                int resultado = k.ProgramLogin(new object[] { args[2], args[3], "01", "NOM", "AMORT" }, out datos, out error);
                Console.WriteLine("ProgramLogin: " + resultado);
                if (resultado != 0 || !(datos is object[]))
                {
                    Console.WriteLine(error);
                    return 1;
                }
                Console.WriteLine(string.Join(" | ", (object[])datos));
                object filas;
                k.Generic(new object[] { args[4] }, out filas);
                foreach (object[] fila in (object[])filas)
                {
                    Console.WriteLine(string.Join("\t", fila));
                }
                Console.WriteLine("Fecha del servidor: " + k.BuscarFechaServidor());
                return 0;
            }
            catch (COMException e)
            {
                Console.WriteLine("COMException: " + e.Message);
                return 1;
            }
            finally
            {
                // Disposes the connection on every exit after it was created, including the
                // returns inside try.
                k.Dispose();
            }
        }
    }
}
