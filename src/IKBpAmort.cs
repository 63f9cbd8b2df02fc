using System;
using System.Runtime.InteropServices;

namespace KBpAmortBD
{
    /// <summary>
    /// This is the COM contract for the application methods. The data-provider methods come from
    /// Midas.IAppServer, which the class also implements.
    /// </summary>
    [ComVisible(true), Guid("19782B28-E300-4BD6-8379-B2C21A3A7F2C")]
    public interface IKBpAmort
    {
        /// <summary>
        /// Método que permite señalar el tipo de conexión que se hará.
        /// </summary>
        /// <param name="valueA">Alias del origen de datos</param>
        /// <param name="valueB">0 - Conexión regular 1 - Conexión soap</param>
        void Set_Appserver(string valueA, string valueB);

        /// <summary>
        /// Método que permite conectar al appserver
        /// </summary>
        /// <param name="pDataIN">Arreglo de entrada: arrParametros = {pStCodUsuario,pStClave,pStCodCia,pStCodApl,pStCodPrograma}</param>
        /// <param name="pDataOUT">Arreglo de salida: arrParams = {pStRuta, pStTipoUsuario, pStCodUsuario,pStCodPais, pStNumRegUsuario,pStCodCia, pStApellido,pStNombre,pStEspecialidad,pStCodAplicacion,pStCodPrograma,pStBilContrasena, pStBilPreguntas,pStBilRespuestas}</param>
        int ProgramLogin(Object p_data_in, out object p_data_out, out string p_txtError);

        /// <summary>
        /// Método que permite ejecutar una sentencia tipo SELECT (normal o dinámica).
        /// </summary>
        /// <param name="pDataIN">Arreglo de entrada: Sentencia SELECT a ejecutar</param>
        /// <param name="pDataOUT">Arreglo de salida: Resultado</param>
        int Generic(Object pDataIN, out Object pDataOUT);

        /// <summary>
        /// Método que permite obtener la fecha del servidor.
        /// </summary>
        DateTime BuscarFechaServidor();

        /// <summary>
        /// These mirror the service operations one to one. Array arguments are passed as Object and
        /// must hold an object[] at run time.
        /// </summary>
        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError);
    }
}
