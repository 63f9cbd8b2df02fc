using System;
using System.Configuration;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KBpAmortBD;
using Xunit;

namespace KBpAmortBD.Tests
{
    public class ServidorDePrueba : IDisposable
    {
        public ServiceHost Host = Abrir();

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

        static KBpAmort Conectar(string alias = "PRUEBA", string tipo = "0", string usuario = "ADMIN", string clave = "admin")
        {
            KBpAmort k = new KBpAmort();
            k.Set_Appserver(alias, tipo);
            object datos;
            string error;
            Assert.Equal(0, k.ProgramLogin(new object[] { usuario, clave, "01", "NOM", "AMORT" }, out datos, out error));
            return k;
        }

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
            Assert.Equal(1, k.ProgramLogin(new object[] { "ADMIN", "mala", "01", "NOM", "AMORT" }, out datos, out error));
            Assert.Equal("Usuario o clave incorrectos", error);
        }
    }
}
