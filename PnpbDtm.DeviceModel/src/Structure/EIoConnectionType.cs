/*
 * Connection kinds numbered 0 to 4 by declaration order; Unknown is 0, the default value.
 */
using PrireLin.Infrastructure.Helper;

namespace PnpbDtm.DeviceModel.Structure
{
    public enum EIoConnectionType
    {
        //udefined
        Unknown,                            //       0
        IO_CONN_TYPE_REDUNDANT_PRIMARY,     //       1
        IO_CONN_TYPE_REDUNDANT_BACKUP,      //       2
        IO_CONN_TYPE_NON_REDUNDANT,         //       3
        IO_CONN_TYPE_SUPERVISOR_DEVICE_ACCESS,  //    4
    }
}
