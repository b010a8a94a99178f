/*
 * One removed device description, identified by its EDD GUID.
 */
namespace IxmeLix.FDI.Classes.Data
{
    public class clsFDIPackageRemoveDeviceType
    {
        public string EddGuid { get; set; }
    }
}
