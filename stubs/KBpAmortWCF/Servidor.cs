// Stand-in for the application server, which can't be had here. It serves IKBpAmortWCF (see
// Servicio.cs) so that KBpAmortBD can be run and tested; it is not the real server.
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using KBpAmortBD.ServiceReference;

namespace KBpAmortWCF
{
    public static class Servidor
    {
        /// <summary>
        /// Abre el servicio con un endpoint por tipo de conexión, cada uno en su puerto, con los
        /// mismos bindings que ServiceWrapper. El texto de los errores del servidor llega al cliente.
        /// </summary>
        public static ServiceHost Abrir(string regular, string soap)
        {
            ServiceHost host = new ServiceHost(typeof(Servicio));
            host.AddServiceEndpoint(typeof(IKBpAmortWCF), new NetTcpBinding(SecurityMode.None), regular);
            host.AddServiceEndpoint(typeof(IKBpAmortWCF), new CustomBinding(new TextMessageEncodingBindingElement(), new TcpTransportBindingElement()), soap);
            // ServiceHost carries a ServiceDebugBehavior from the start, under Mono as under .NET.
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.Open();
            return host;
        }

        static void Main()
        {
            string regular = ConfigurationManager.AppSettings["regular"];
            string soap = ConfigurationManager.AppSettings["soap"];
            Abrir(regular, soap);
            Console.WriteLine("Escuchando en " + regular + " (tipo 0) y " + soap + " (tipo 1). Ctrl+C termina.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
