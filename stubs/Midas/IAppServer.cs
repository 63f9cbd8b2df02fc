// Stand-in for IAppServer of the Midas type library's interop assembly, which can't be had here.
// It holds only the data-provider members that KBpAmort implements.
using System;

namespace Midas
{
    public interface IAppServer
    {
        object AS_ApplyUpdates(String ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        object AS_GetRecords(String ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData);
        object AS_DataRequest(String ProviderName, object Data);
        object AS_GetProviderNames();
        object AS_GetParams(String ProviderName, ref object OwnerData);
        object AS_RowRequest(String ProviderName, Object Row, int RequestType, ref object OwnerData);
        void AS_Execute(String ProviderName, string CommandText, ref object Params, ref object OwnerData);
    }
}
