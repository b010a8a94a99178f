using System;

namespace IxmeLix.FDI.Classes.Data
{
    /// <summary>
    /// One package entry in -list and -add replies.
    /// </summary>
    public class clsFDIPackageDeviceType
    {
        //--packageLocation string	General:	The path to the FDI package.Example:file:///mydrive/dirA/device.fdix
        //[Windows:] path to archive(.FDIX)
        //[Mechatronic:] path to folder(FDIXEDD directory)
        [Newtonsoft.Json.JsonProperty("packageLocation")]
        public string PackageLocation { get; set; }


        //-- packageId string	An ID of the package created from Device Vendor.
        [Newtonsoft.Json.JsonProperty("packageId")]
        public string PackageId { get; set; }

        //-- packageVersion string	Version of the package.
        [Newtonsoft.Json.JsonProperty("packageVersion")]
        public string PackageVersion { get; set; }

        //-- manufacturerName	string	Name of the Device Vendor.
        [Newtonsoft.Json.JsonProperty("manufacturerName")]
        public string ManufacturerName { get; set; }

        //--manufacturerCode	number	Manufacturer code(ElectronicDeviceDescription ManufactuerID).
        [Newtonsoft.Json.JsonProperty("manufacturerCode")]
        public string ManufacturerCode { get; set; }

        //-- deviceTypeGuid	string	The unique GUID of the Electronic Device Description (EDD).
        [Newtonsoft.Json.JsonProperty("deviceTypeGuid")]
        public string DeviceTypeGuid { get; set; }

        //-- deviceTypeName string	The name of the device model.
        [Newtonsoft.Json.JsonProperty("deviceTypeName")]
        public string DeviceTypeName { get; set; }

        //-- deviceTypeCode	number	The unique code of the device type.
        [Newtonsoft.Json.JsonProperty("deviceTypeCode")]
        public string DeviceTypeCode { get; set; }

        //-- deviceTypeCommunicationProtocols	string	The supported communication protocol of the device.
        [Newtonsoft.Json.JsonProperty("deviceTypeCommunicationProtocols")]
        public string DeviceTypeCommunicationProtocols { get; set; }

        //--deviceTypeRevisionList	string	The comma separated revisions list of the device.
        [Newtonsoft.Json.JsonProperty("deviceTypeRevisionList")]
        public string DeviceTypeRevisionList { get; set; }


        //-- deploymentLocation	string	The folder path to the folder where the content is placed.
        //Windows	%appdata%\..\Local\FDT\DTMs\CodeWrights\<package_name>
        //Win7:	%USERPROFILE%\AppData\Local\FDT\DTMs\CodeWrights\<package_name>
        //Win10:\Users\<user_name>\AppData\Local\FDT\DTMs\CodeWrights\<package_name>
        [Newtonsoft.Json.JsonProperty("deploymentLocation")]
        public string DeploymentLocation { get; set; }
    }
}
