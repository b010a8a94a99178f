/*
 * Base for device models that have only an offline dataset. It passes null as the online type to
 * DeviceModelStaticMainPortBase and overrides the online hooks. Copying settings to an online
 * model, device identification, and activating or deactivating online services all end in
 * DbC.Fail, the last three as single-step sequences. The device-data-changed check reports success
 * with EDeviceDataState.Nothing, and the offline-dataset-changed check always returns false.
 * Device identification is the only one of these overrides that is not sealed, so derived models
 * can replace it.
 */
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Frameworks.BaseModules
{
	public abstract class OfflineOnlyStaticMainPortBase : DeviceModelStaticMainPortBase
	{
        /// <summary>
        /// Null is passed as the online base type because there is no online device model.
        /// </summary>
        protected OfflineOnlyStaticMainPortBase()
            : base(null)
		{
        }

        #region Overridables

        protected sealed override bool IsOfflineDatasetChanged()
        {
            // With no online model to compare against, the offline dataset is never reported as
            // changed.
            return false;
        }

        public sealed override void CopyCommunicationSettingsFromOfflineToOnlineDeviceModel()
        {
            DbC.Fail(this, "This device model does not support online functions");
        }

        public override void Sequence_DeviceIdentification(SequenceContext context, PrireLin.Frameworks.DataObjects.Communication.IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters)
        {
            // The lambda passes the extra arguments through to the implementation, since the
            // single-step sequence only supplies the context.
            SingleStepSequence.Execute(context, c => Sequence_DeviceIdentification_Impl(c, explicitComm, numberOfOpenConnections, parameters));
        }
        
        [SequenceImplementation]
        void Sequence_DeviceIdentification_Impl(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, OpenRequestParameters parameters)
        {
            DbC.Fail(this, "This device model does not support online functions");
        }

        protected sealed override void Sequence_ActivateOnlineServices(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => Sequence_ActivateOnlineServices_Impl(c));
        }

        [SequenceImplementation]
        void Sequence_ActivateOnlineServices_Impl(SequenceContext context)
        {
            DbC.Fail(this, "This device model does not support online functions");
        }

        protected sealed override void Sequence_DeactivateOnlineServices(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => Sequence_DeactivateOnlineServices_Impl(c));
        }

        [SequenceImplementation]
        void Sequence_DeactivateOnlineServices_Impl(SequenceContext context)
        {
            DbC.Fail(this, "This device model does not support online functions");
        }

        protected sealed override void Sequence_IsDeviceDataChanged(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => Sequence_IsDeviceDataChanged_Impl(c));
        }

        [SequenceImplementation]
        void Sequence_IsDeviceDataChanged_Impl(SequenceContext context)
        {
            // Reports success with nothing changed, so callers checking device data get a normal
            // result instead of a failure.
            context.SetSequenceResult(CoDIAException.Success, EDeviceDataState.Nothing);
        }

        #endregion

    }
}
