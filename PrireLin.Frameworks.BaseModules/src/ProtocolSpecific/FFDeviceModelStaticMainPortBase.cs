using System;
using BrinoLin.Infrastructure.Logging;
using Microsoft.Win32;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF;

namespace PrireLin.Frameworks.BaseModules.ProtocolSpecific
{
    /// <summary>
    /// Base class for FF device model main ports
    /// </summary>
    public abstract class FFDeviceModelStaticMainPortBase : DeviceModelStaticMainPortBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="onlineBaseType">Online Base type of the Device Module</param>
        protected FFDeviceModelStaticMainPortBase(Type onlineBaseType)
            : base(onlineBaseType)
        {
        }

        /// <summary>
        /// Returns Dataset above base type
        /// </summary>
        public new FFOfflineDeviceModelBase Dataset
        {
            // Returns null if the dataset is not an FF dataset, and later accesses would then
            // fail.
            get { return base.Dataset as FFOfflineDeviceModelBase; }
        }

        /// <summary>
        /// Returns device model above base type
        /// </summary>
        public new FFOnlineDeviceModelBase OnlineDeviceModel
        {
            get { return base.OnlineDeviceModel as FFOnlineDeviceModelBase; }
        }

        /// <summary>
        /// Checks registry for possible address override, in case we are not at address 0
        /// </summary>
        public override void OnPersistenceSet()
        {
            base.OnPersistenceSet();

            if (ModuleConfig.Contains("RegistryOverridePath"))
            {
                string registryPath = GetConfigAttribute("RegistryOverridePath");

                // Read from the current user's hive. A missing key or missing configuration leaves
                // the address unchanged.
                RegistryKey registryKeyOverride = Registry.CurrentUser.OpenSubKey(registryPath);
                if (registryKeyOverride != null)
                {
                    byte dataSetAddress = Dataset.FFAddress.Address.Value;

                    // get value or current address if not present, and quit if no change...
                    byte addressFromRegistry = Convert.ToByte(registryKeyOverride.GetValue(
                        "FFAddress", (dataSetAddress).ToString()));

                    if (addressFromRegistry != dataSetAddress)
                    {
                        Log.Warn(this, "Read device address from registry: " + addressFromRegistry);

                        // Dirty notification is suspended so that the registry override does not
                        // mark the dataset as modified. An exception in the setter would leave
                        // notification disabled.
                        ModuleDatasetManager.PersistenceManager.DisableDirtyNotification();
                        Dataset.FFAddress.Address.Value = addressFromRegistry;
                        ModuleDatasetManager.PersistenceManager.EnableDirtyNotification();
                    }
                    // The key is closed only on this path. An exception above leaves it open.
                    registryKeyOverride.Close();
                }
            }
        }

        /// <summary>
        /// Copies the FFAddress data stucture from the offfline device model.
        /// <see cref="DeviceModelModuleBase{T,P}.CopyCommunicationSettingsFromOfflineToOnlineDeviceModel"/>
        /// </summary>
        public override void CopyCommunicationSettingsFromOfflineToOnlineDeviceModel()
        {
            // Copies all four address fields, so the online model addresses exactly the device the
            // offline data set describes.
            OnlineDeviceModel.FFAddress.Address.Value = Dataset.FFAddress.Address.Value;
            OnlineDeviceModel.FFAddress.PDTag.Value = Dataset.FFAddress.PDTag.Value;
            OnlineDeviceModel.FFAddress.LinkId.Value = Dataset.FFAddress.LinkId.Value;
            OnlineDeviceModel.FFAddress.Selector.Value = Dataset.FFAddress.Selector.Value;
        }
    }
}
