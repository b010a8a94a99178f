/*
 * Tracks the dataset state of the parameter manager by reacting to state machine signals and
 * writing a state name through the action layer. A successful upload or download moves the state
 * to "allDataLoaded", a dirty request to "validModified", and an InitNew request to "default". Any
 * other signal is left unhandled.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine.ActionLayer;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Implementation.Clients;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine
{
    internal class DatasetState : SimpleManagerStateMachineBase
    {
        private readonly ParameterManagerActionLayer _ActionLayer;

        #region Construction + Destruction

        internal DatasetState(ParameterManagerActionLayer actionLayer)
        {
            // Every handled signal writes through the action layer, so a null one is rejected
            // here.
            DbC.RequireParameterNotNull(this, actionLayer);
            _ActionLayer = actionLayer;
        }

        #endregion Construction + Destruction

        #region Methods to intercept actions

        /// <summary>
        /// Returns true when the signal belongs to one of the three handled groups, and false
        /// otherwise.
        /// </summary>
        public override bool SendAndExecute(int signal, params object[] args)
        {
            if (signal == BrinoLinSignals.FDTParametersPort.UploadDownloadService.UploadFinishedNotification || signal == BrinoLinSignals.FDTParametersPort.UploadDownloadService.DownloadFinishedNotification)
            {
                // A failed transfer still returns true: the notification counts as handled, but
                // the dataset state stays as it was.
                if (UpDownloadSuccessful(args))
                    _ActionLayer.SetDatasetState("allDataLoaded");
            }
            else if (signal == InternalSignals.ApplicationLifetimeManager.Dirty.Request)
                _ActionLayer.SetDatasetState("validModified");
            else if (signal == FDTSignals.IPersistXXX.InitNew.Request)
                _ActionLayer.SetDatasetState("default");
            else
                return false;

            return true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Question to the completed call
        /// </summary>
        private bool UpDownloadSuccessful(object[] args)
        {
            CallRuntimeInformation callRuntimeInfo = GetCallRuntimeInformation(args);
            // Checks that the call information in args comes from an upload or download finished
            // notification before its parameters are read.
            DbC.Assert(this,
                  (callRuntimeInfo.DTMStateMachineSignal == 
                        BrinoLinSignals.FDTParametersPort.UploadDownloadService.UploadFinishedNotification ||
                   callRuntimeInfo.DTMStateMachineSignal == 
                        BrinoLinSignals.FDTParametersPort.UploadDownloadService.DownloadFinishedNotification),
                  "Call is not UpDownloadFinishedNotification", null);
            // The first destination method parameter is expected to be the service client data
            // that holds the outcome of the transfer.
            ServiceClientBaseData serviceClientData = callRuntimeInfo.DestinationMethodParameters[0] as ServiceClientBaseData;
            return serviceClientData.IsSuccessful();
        }

        #endregion
    }
}
