/*
 * Holds runtime data about the host module, the product and the device application. The
 * constructor stores product identity, builds the exceptions handler, host paths and DTM
 * reference, and keeps the frame information. InitializePaths must run afterwards to resolve the
 * device application folder. It reads a configuration dictionary from that folder and fills the
 * device type, scan error message, beta and XML validation settings from it. Several fields are
 * public and writable, so the object is shared mutable state.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration;
using BrinoLin.Components.DeviceApplicationServer.ApplicationInformation;
using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Infrastructure.AssemblyUtils;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
	/// ----------------------------------------------------------------------------------------
	/// <summary>
	/// Contains runtime information about host, device application, product.
	/// </summary>
	/// ----------------------------------------------------------------------------------------
	public sealed class HostRuntimeInformation
	{
        #region Constants
        /// <summary>
        /// Keys looked up in the configuration dictionary read by InitializePaths.
        /// </summary>
        public const string XmlValidationKey = "XmlValidation";
        public const string ScanRequestErrorMessageKey = "ScanRequestErrorMessage";
        public const string BetaVersionKey = "BetaVersion";
        #endregion

        #region Fields
        public readonly ExceptionsHandler ExceptionsHandler;

        public readonly HostPaths HostPaths;
        public readonly FrameApplicationInformation FrameApplicationInformation;
        
        public readonly string ProductName;
        public readonly string ProductVendor;
        public readonly DateTime ProductDate;
        public readonly string ProductVersion;
        /// <summary>
        /// Assigned by InitializePaths from the device application folder name.
        /// </summary>
        public string DeviceTypeId;
        public readonly Guid ProductClsid;
        
        /// <summary>
        /// Not assigned anywhere in this class; these fields are set from outside.
        /// </summary>
        public IApplicationLifetimeServer ApplicationInitializationServer;
        public IApplicationServer ApplicationServer;
        public string ModuleId;
        public string FdtTag;
        public IResourceManager ResourceManager;
        public bool XmlValidation;
        public DeviceTypeInformation DeviceTypeInformation;
        public readonly DtmReference DtmReference;
        public LocalizedString ScanRequestErrorMessage;
        public bool BetaVersion;
        #endregion

		#region Construction
		/// ----------------------------------------------------------------------------------------
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="hostFullPath">Full path of host module.</param>
		/// <param name="systemTag">FDT system tag.</param>
		/// <param name="progId">Product program identifier.</param>
		/// <param name="clsid">Product class identifier.</param>
		/// <param name="name">Product name.</param>
		/// <param name="version">Product version.</param>
		/// <param name="vendor">Product vendor.</param>
		/// <param name="time">Product time stamp.</param>
		/// ----------------------------------------------------------------------------------------
		public HostRuntimeInformation(string hostFullPath, string systemTag, string progId, 
                        Guid clsid, string name, string version, string vendor, DateTime time,
                        FrameApplicationInformation frameInfo,
                        bool beta)
		{
            ProductName = name;
            ProductVersion = version;
            ProductDate = time;
            ProductVendor = vendor;
            ProductClsid = clsid;
            // Initial value only; InitializePaths may replace it with a value from the
            // configuration.
            BetaVersion = beta;

		    // frameInfo is dereferenced here, so passing null throws NullReferenceException during
		    // construction.
		    ExceptionsHandler = new ExceptionsHandler(systemTag, progId, ProductVersion, 
                frameInfo.ApplicationFrameName, frameInfo.RawVersion);

		    FrameApplicationInformation = frameInfo;


            // Keeps the directory with a trailing separator; for example, hosts/abc/host.dll gives
            // hosts/abc plus the separator.
            string directory = Path.GetDirectoryName(hostFullPath)+Path.DirectorySeparatorChar;
            HostPaths = new HostPaths(directory, progId);

            DtmReference = new DtmReference(systemTag);
		}
        #endregion

        #region Public
        public void InitializePaths(AssemblyResolver resolver, string deviceApplicationFolder)
        {
            // Must run first, because the lines below read DeviceApplicationPath, which this call
            // sets.
            HostPaths.Initialize(deviceApplicationFolder);
            // Takes the last folder name of the device application path and drops its first seven
            // characters, the length of "Device.". For example, a path ending in
            // Device.Pump/app.dll gives Pump. A folder name shorter than seven characters makes
            // Substring throw ArgumentOutOfRangeException.
            DeviceTypeId = Path.GetFileName(Path.GetDirectoryName(
                            HostPaths.DeviceApplicationPath)).Substring("Device.".Length);

            IDictionary content = ApplicationInformation.GetApplicationInformation
                                    (resolver, HostPaths.DeviceApplicationPath,
                                    HostPaths.FrameworkPath);

            // Receives this instance after DeviceTypeId and HostPaths are set, so it can read
            // them.
            DeviceTypeInformation = new DeviceTypeInformation(this, content);
			
            FrameApplicationInformation.UpdateSettingsFromModuleConfig(content);

            // Uses the configured message when the entry is a LocalizedString; otherwise it falls
            // back to a built-in default text.
            if (content[ScanRequestErrorMessageKey] is LocalizedString)
                ScanRequestErrorMessage = (LocalizedString)content[ScanRequestErrorMessageKey];
            else
                ScanRequestErrorMessage = new LocalizedString(
                    "DTMBusinessObject.BrinoLin.DTMBusinessObject",
                    "ScanRequestNotSupportedMsg",
                    "00000000-0003-0000-0016-00000000000F",
                    "This DTM does not support IFdtSubTopology.ScanRequest",
                    "Error message shown when IFdtSubTopology.ScanRequest is called");

            // The beta flag is overridden only when the entry's text is non-empty. The entry must
            // not be null, because ToString is called on it. A non-boolean string makes Convert
            // throw FormatException.
            if (content[BetaVersionKey].ToString().Length != 0)
                BetaVersion = Convert.ToBoolean(content[BetaVersionKey], 
                                CultureInfo.InvariantCulture);


            // Always overwritten: a null entry gives false, and text other than true or false
            // makes Convert throw FormatException.
            XmlValidation = Convert.ToBoolean(content[XmlValidationKey],
                CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
