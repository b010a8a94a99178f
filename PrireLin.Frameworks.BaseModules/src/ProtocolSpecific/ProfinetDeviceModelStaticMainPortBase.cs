/*
 * Base for Profinet device models. It narrows Dataset and OnlineDeviceModel to their Profinet
 * types. After persistence is set, it can replace the dataset's name of station with a value read
 * from the current user's registry, at the path given by the RegistryOverridePath config entry.
 * Device identification and the device-data-changed check both finish at once with success.
 * Copying communication settings moves five ProfinetAddress fields from the offline dataset to the
 * online model, and edits to the name of station are not counted as needing an up or download.
 */
using System;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using Microsoft.Win32;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.BaseModules.ProtocolSpecific
{
    public abstract class ProfinetDeviceModelStaticMainPortBase : DeviceModelStaticMainPortBase
    {
        protected ProfinetDeviceModelStaticMainPortBase(Type onlineBaseType)
            : base(onlineBaseType)
        {
        }

        #region Properties

        public new ProfinetOfflineDeviceModelBase Dataset
        {
            // The as cast yields null when the base dataset is not a
            // ProfinetOfflineDeviceModelBase, and the members below that use Dataset depend on it
            // being one.
            get { return base.Dataset as ProfinetOfflineDeviceModelBase; }
        }

        public new ProfinetOnlineDeviceModelBase OnlineDeviceModel
        {
            get { return base.OnlineDeviceModel as ProfinetOnlineDeviceModelBase; }
        }

        #endregion

        #region Overridables

        public override void OnPersistenceSet()
        {
            // The base runs first, so the dataset is in place before its name of station is read.
            base.OnPersistenceSet();
            if (ModuleConfig.Contains("RegistryOverridePath"))
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(GetConfigAttribute("RegistryOverridePath"));
                // A registry key that cannot be opened skips the override, and the dataset keeps
                // its own name.
                if (regKey != null)
                {
                    string nosDataset = Dataset.ProfinetAddress.NameOfStationRaw.Value;
                    // The dataset's own name is the default, so a missing PnioNameOfStation value
                    // compares equal and nothing is changed.
                    string nosRegistry = regKey.GetValue("PnioNameOfStation", nosDataset).ToString();
                    // For example, a dataset name "pn-a" and a registry value "pn-b" log a warning
                    // and write "pn-b" into the dataset.
                    if (nosRegistry != nosDataset)
                    {
                        Log.Warn(this,"Using NameOfStation from registry: " + nosRegistry);
                        // Dirty notification is turned off around the write so the persistence
                        // manager is not notified that the dataset changed, then turned on again.
                        ModuleDatasetManager.PersistenceManager.DisableDirtyNotification();
                        Dataset.ProfinetAddress.NameOfStationRaw.Value = nosRegistry;
                        ModuleDatasetManager.PersistenceManager.EnableDirtyNotification();
                    }
                    regKey.Close();
                }
            }
        }

        public override void Sequence_DeviceIdentification(SequenceContext context, PrireLin.Frameworks.DataObjects.Communication.IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters)
        {
            SingleStepSequence.Execute(context, c => Sequence_DeviceIdentification_Impl(c, explicitComm, numberOfOpenConnections, parameters));
        }
        
        [SequenceImplementation]
        void Sequence_DeviceIdentification_Impl(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, OpenRequestParameters parameters)
        {
            // Identification succeeds without using the explicit communication server, the
            // connection count or the open parameters.
            context.SetSequenceResult(CoDIAException.Success);
        }

        public override void CopyCommunicationSettingsFromOfflineToOnlineDeviceModel()
        {
            // Both Dataset and OnlineDeviceModel must be the Profinet types, otherwise these
            // property chains start from null.
            this.OnlineDeviceModel.ProfinetAddress.NameOfStationRaw.Value = this.Dataset.ProfinetAddress.NameOfStationRaw.Value;
            this.OnlineDeviceModel.ProfinetAddress.ManufacturerId.Value = this.Dataset.ProfinetAddress.ManufacturerId.Value;
            this.OnlineDeviceModel.ProfinetAddress.DeviceTypeId.Value = this.Dataset.ProfinetAddress.DeviceTypeId.Value;
            this.OnlineDeviceModel.ProfinetAddress.LocalIndex.Value = this.Dataset.ProfinetAddress.LocalIndex.Value;
            this.OnlineDeviceModel.ProfinetAddress.SystemTag.Value = this.Dataset.ProfinetAddress.SystemTag.Value;
        }

        /// <summary>
        /// The check is by reference, so only the dataset's own NameOfStationRaw object is
        /// excluded, and any other changed object returns true.
        /// </summary>
        protected override bool HasOfflineDatasetChangedSinceLastUpDownload(IDataObjectBase changedDataobject)
        {
            //The Profinet NameOfStation is not used for the online connection. Therefore there
            //is no need to perform a manual detect & down afer this property has been changed.
            if (changedDataobject == this.Dataset.ProfinetAddress.NameOfStationRaw)
                return false;

            return true;
        }

        protected override void Sequence_IsDeviceDataChanged(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => Sequence_IsDeviceDataChanged_Impl(c));
        }

        [SequenceImplementation]
        void Sequence_IsDeviceDataChanged_Impl(SequenceContext context)
        {
            // Device data is always reported as unchanged, with a success result.
            context.SetSequenceResult(CoDIAException.Success, EDeviceDataState.Nothing);
        }

        #endregion

    }
}
