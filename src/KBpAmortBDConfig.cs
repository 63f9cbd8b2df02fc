using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KBpAmortBD.ServiceReference;
using KactusDiscovery;



namespace KBpAmortBD
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), Guid("DDCD31B3-8E74-4338-B0A1-1E6E25957C71"), ProgId("KBpAmortBD.KBpAmort")]
    public partial class KBpAmort : IKBpAmort, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// This stays null until Set_Appserver is called. Calls made before then fail and are
        /// reported as COMException.
        /// </summary>
        private IKBpAmortWCF com;
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Used as the error text when a connection failure or timeout is not retried, telling the
        /// user to log in again.
        /// </summary>
        string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        string g_alias;
        string g_tipo;

        public KBpAmort()
        {
        }

        /// <summary>
        /// Rebuilds the channel with the arguments of the last Set_Appserver call and replays the
        /// stored login. Both must have happened before, or the replay runs with null arguments. A
        /// login result of 1 aborts the caller with the server's error text.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_alias, g_tipo);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }
        #region IKBpAmort Members
        /// <summary>
        /// Método que permite señalar el tipo de conexión que se hará.
        /// </summary>
        /// <param name="valueA">Alias del origen de datos</param>
        /// <param name="valueB">0 - Conexión regular 1 - Conexión soap</param>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_alias = valueA;
            g_tipo = valueB;
 
            // Each call creates a new channel; once it is there, the earlier one is released.
            IKBpAmortWCF nuevo = new ServiceWrapper<IKBpAmortWCF>(valueA, valueB).Channel;
            Dispose();
            this.com = nuevo;
        }
        #endregion

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public void Dispose()
        {
            if (com != null)
            {
                // A faulted WCF channel throws on Close, so it must be aborted instead.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                    return;
                }
                ((IClientChannel)com).Close();
            }
        }


    }
}
