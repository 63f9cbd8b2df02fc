using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace KactusDiscovery
{
    /// <summary>
    /// Abre un canal hacia el appserver. La dirección es el valor de appSettings que lleva el nombre
    /// del alias en el archivo de configuración del programa que llama.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel;

        /// <param name="alias">Alias del origen de datos</param>
        /// <param name="tipo">0 - Conexión regular 1 - Conexión soap (SOAP como texto sobre TCP)</param>
        public ServiceWrapper(string alias, string tipo)
        {
            Binding binding;
            if (tipo == "1")
                binding = new CustomBinding(new TextMessageEncodingBindingElement(), new TcpTransportBindingElement());
            else
                binding = new NetTcpBinding(SecurityMode.None);
            Channel = new ChannelFactory<T>(binding, new EndpointAddress(ConfigurationManager.AppSettings[alias])).CreateChannel();
        }
    }
}
