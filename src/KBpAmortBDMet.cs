/*
 * Forwards every call made on the COM object to the WCF channel held in com, converting COM-style
 * arguments (DBNull, single values, untyped objects) into the object arrays the service contract
 * expects, and turning WCF errors into COMException for the COM caller. Some methods treat a
 * broken channel by calling InicializaServer, which rebuilds the channel from the alias and type
 * saved by Set_Appserver, replays the login input saved by ProgramLogin, and then repeats the
 * request once. Set_Appserver and then ProgramLogin must therefore run before any other call;
 * while com is still null, every call ends in a COMException.
 */
using System;
using System.Runtime.InteropServices;

namespace KBpAmortBD
{
    public partial class KBpAmort
    {
        /// <summary>
        /// Catch order matters in every method here: FaultException derives from
        /// CommunicationException, so it must come first. Otherwise a fault sent by the service
        /// would be handled as a lost connection instead of being reported with its own message.
        /// </summary>
        public object AS_ApplyUpdates(String ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                // The COM side gets DBNull instead of a null reference, so a service that sends no
                // result still yields a valid variant.
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // The same null-to-DBNull mapping is repeated in the reconnect branches. Their
                // second call runs outside the try, so an error from the retry reaches the caller
                // as the raw WCF exception.
                if (result == null) return System.DBNull.Value;
                else return result;
            }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { InicializaServer(); object r = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (r == null) return System.DBNull.Value; else return r; }
            catch (System.TimeoutException e) { InicializaServer(); object r = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (r == null) return System.DBNull.Value; else return r; }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
        }

        /// <summary>
        /// Wraps every error here except communication failures and timeouts, which reconnect and
        /// retry once.
        /// </summary>
        public object AS_GetRecords(String ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The contract takes a string, and an empty string stands in for a COM caller passing
            // no command text.
            if (CommandText == null) CommandText = "";
            // Combined with the next step, a DBNull Params is sent as the one-element array {""}.
            if (Params is DBNull) Params = "";
            // The contract needs object[]. A single value such as 5 is wrapped into {5}, and an
            // existing array is passed through unchanged.
            object[] _Params; if (Params is object[]) _Params = (Object[])Params; else { _Params = new Object[1]; _Params[0] = Params; }
            // Whatever the service writes back into _Params is dropped: the caller's Params is
            // always reset to an empty string after a successful call.
            try { object v = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData); Params = ""; return v; }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { InicializaServer(); object v = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData); Params = ""; return v; }
            catch (System.TimeoutException e) { InicializaServer(); object v = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData); Params = ""; return v; }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
        }

        /// <summary>
        /// DBNull Data becomes {""}. Any other value is cast to object[] before the try, so a
        /// non-array Data throws InvalidCastException straight to the caller, without the
        /// COMException wrapping.
        /// </summary>
        public object AS_DataRequest(String ProviderName, object Data)
        {
            object[] _data; if (!(Data is DBNull)) _data = (Object[])Data; else { _data = new Object[1]; _data[0] = ""; }
            // Only CommunicationException triggers a reconnect and retry here. A timeout reports
            // the exception type followed by the inactivity text in MensajeInactividad.
            try { return com.AS_DataRequest(ProviderName, _data); }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { InicializaServer(); return com.AS_DataRequest(ProviderName, _data); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
        }


        /// <summary>
        /// Reconnects and retries once on a lost connection. A timeout is reported as the exception
        /// type name followed directly by MensajeInactividad, for example
        /// "System.TimeoutExceptionEl tiempo de inactividad…".
        /// </summary>
        public object AS_GetProviderNames()
        {
            try { return com.AS_GetProviderNames(); }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { InicializaServer(); return com.AS_GetProviderNames(); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
        }

        /// <summary>
        /// Follows the same error mapping as AS_GetProviderNames. OwnerData is passed by reference,
        /// so any value the service returns in it reaches the caller.
        /// </summary>
        public object AS_GetParams(String ProviderName, ref object OwnerData)
        {
            try { return com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { InicializaServer(); return com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
        }

        /// <summary>
        /// Follows the same error mapping as AS_GetProviderNames: one reconnect and retry on
        /// CommunicationException, and the inactivity text on timeout.
        /// </summary>
        public object AS_RowRequest(String ProviderName, Object Row, int RequestType, ref object OwnerData)
        {
            try { return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { InicializaServer(); return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
        }

        /// <summary>
        /// Never reconnects. A CommunicationException is rethrown with only its own message, and
        /// Params and OwnerData go by reference without conversion.
        /// </summary>
        public void AS_Execute(String ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try { com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData); }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { throw new COMException(e.Message); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
        }

        /// <summary>
        /// Método que permite al cliente conecta al appserver
        /// </summary>
        /// <param name="pDataIN">Arreglo de entrada: arrParametros = {pStCodUsuario,pStClave,pStCodCia,pStCodApl,pStCodPrograma}</param>
        /// <param name="pDataOUT">Arreglo de salida: arrParams = {pStRuta, pStTipoUsuario, pStCodUsuario,pStCodPais, pStNumRegUsuario,pStCodCia, pStApellido,pStNombre,pStEspecialidad,pStCodAplicacion,pStCodPrograma,pStBilContrasena, pStBilPreguntas,pStBilRespuestas}</param>
        public int ProgramLogin(Object p_data_in, out Object p_data_out, out string p_txtError)
        {
            // Unlike the other methods, a lost connection or timeout here does not throw. It
            // returns 0, puts the error text in p_txtError, and sets p_data_out to the boxed
            // integer 0 instead of an array.
            try
            {
                // Saved before the cast so that InicializaServer can send the same login data
                // again when the channel is rebuilt.
                g_data_in = p_data_in;
                // If p_data_in is not an object array, the InvalidCastException is caught below
                // and reported with its message only, without the type name.
                object[] _data_in = (Object[])p_data_in;
                object[] bf_data_out;
                // InicializaServer checks this result and treats only 1 as a failed login,
                // throwing with the text the service put in p_txtError.
                int result = com.ProgramLogin(_data_in, out bf_data_out, out p_txtError);
                p_data_out = bf_data_out;
                return result;
            }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { p_data_out = 0; p_txtError = e.Message; return 0; }
            catch (System.TimeoutException e) { p_data_out = 0; p_txtError = e.Message; return 0; }
            catch (System.Exception e) { throw new COMException(e.Message); }
        }

 
        /// <summary>
        /// Método que permite ejecutar una sentencia tipo SELECT.
        /// </summary>
        /// <param name="pDataIN">Arreglo de entrada: Sentencia SELECT a ejecutar</param>
        /// <param name="pDataOUT">Arreglo de salida: Resultado</param>
        public int Generic(Object pDataIN, out Object pDataOUT)
        {
            // DBNull input becomes {""}. Any other value is cast before the try, so a non-array
            // throws InvalidCastException without being wrapped.
            object[] _data_in;
            if (pDataIN is DBNull) { _data_in = new Object[1]; _data_in[0] = ""; }
            else
                _data_in = (Object[])pDataIN;
            try
            {
                object[] bf_data_out;
                // Generic never reconnects. Both CommunicationException and TimeoutException
                // report the exception type name joined directly to the inactivity text.
                int result = com.Generic(_data_in, out bf_data_out);
                pDataOUT = bf_data_out;
                return result;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e) { throw new COMException(e.GetType().FullName + MensajeInactividad); }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
        }

        /// <summary>
        /// Método que permite buscar la fecha del servidor.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            // From here to the end, type names and messages are joined with two spaces, for
            // example "System.TimeoutException  El tiempo…".
            try
            {
                // A lost connection gets no retry here and is reported with the same inactivity
                // text as a timeout.
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  "  + MensajeInactividad);
            }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // No reconnect; a failure of any kind becomes a COMException using the separator
                // described for BuscarFechaServidor.
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
        }

        public void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a non-array argument becomes a COMException that
                // starts with System.InvalidCastException.
                object[] _data_in = (Object[])pArrPrograma;
                object[] bf_data_out;
                // The service fills bf_data_out, which is handed back unchanged as the caller's
                // pDataOUT.
                com.BuscarPathProgramaArreglo(_data_in, pStParams, pStTipUsua, pStCodUsua, out bf_data_out);
                pDataOUT = bf_data_out;
            }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
        }

        public int GenerarRMT(Object pDataIN)
        {
            try
            {
                // A null pDataIN passes this cast as null. A non-array argument fails here and is
                // reported by the last catch.
                object[] _data_in = (Object[])pDataIN;

                return com.GenerarRMT(_data_in);
            }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
        }

        /// <summary>
        /// Método que permite asignar a la propiedad estática de la aplicación el código de la empresa
        /// </summary>
        /// <param name="pDataIN">Parámetro de entrada: Arreglo que contiene los parámetros (COD_EMPRESA)</param>
        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                // Same conversion rule as GenerarRMT. Nothing is returned, so errors are the only
                // feedback the caller gets.
                object[] _data_in = (Object[])pDataIN;
                com.AsignaEmpresa(_data_in);
            }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.TimeoutException e) { throw new COMException(e.GetType().FullName + "  " + MensajeInactividad); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
        }

        public int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError)
        {
            try
            {
                // The reconnect branches repeat this cast and call, because the locals declared in
                // the try are out of scope in the catch blocks.
                object[] _data_in = (Object[])pDataIN;
                object[] bf_data_out;
                // Both a lost connection and a timeout rebuild the channel through
                // InicializaServer and send the same input once more. An error from that retry is
                // not wrapped in COMException.
                int result = com.EjecutarSQL(_data_in, out bf_data_out, out pStError);
                pDataOUT = bf_data_out;
                return result;
            }
            catch (System.ServiceModel.FaultException e) { throw new COMException(e.Message); }
            catch (System.ServiceModel.CommunicationException e) { InicializaServer(); object[] _data_in = (Object[])pDataIN; object[] bf_data_out; int result = com.EjecutarSQL(_data_in, out bf_data_out, out pStError); pDataOUT = bf_data_out; return result; }
            catch (System.TimeoutException e) { InicializaServer(); object[] _data_in = (Object[])pDataIN; object[] bf_data_out; int result = com.EjecutarSQL(_data_in, out bf_data_out, out pStError); pDataOUT = bf_data_out; return result; }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
        }
    }
}
