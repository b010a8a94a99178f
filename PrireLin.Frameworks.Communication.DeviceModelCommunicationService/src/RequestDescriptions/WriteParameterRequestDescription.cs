using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions
{
    #region WriteParameterRequestDescription

    /// <summary>
    /// Represents the context of a single Write-operation. 
    /// </summary>
    public class WriteParameterRequestDescription : ParameterRequestDescription
    {
        /// <summary>
        /// Creates a new request description for a write operation. 
        /// </summary>
        /// <param name="parameters">
        /// The parameters which shall be written. 
        /// </param>
        /// <param name="client">
        /// The object that should get the response notification
        /// </param>
        /// <param name="requestId">
        /// the corutine-ID which was generated for this request.
        /// used to find the SequenceHandler.
        /// </param>
        public WriteParameterRequestDescription(
            DeviceParameterValue[] parameters,
            IDeviceModelCommunicationClient client,
            int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef) : base(parameters, client, requestId, handle, clientRef)
        {
        }

        /// <summary>
        /// Informs the Client about the response to his request.
        /// </summary>
        protected override void Fire()
        {
            // The response is delivered by resuming the sequence registered under RequestId, so
            // the waiting coroutine receives the exception, handle, client reference and response
            // values in one object.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(this.RequestId,
                new DeviceModelCommunicationClientData.WriteDeviceParametersResponse(this.RequestId, this.Exception, this.Handle, this.ClientRef, this.ResponseValues));
        }

        /// <summary>
        /// Progress goes straight to the client rather than through the coroutine, so it can be
        /// reported while the sequence is still suspended.
        /// </summary>
        protected override void FireProgress()
        {
            // Reports how many of TransactionCount transactions have answered so far, e.g. 3 of 5.
            this.Client.WriteMultipleProgressNotification(this.Handle, this.ClientRef, this.TransactionCount, this.ResponseCount);
        }
    }

    #endregion WriteParameterRequestDescription

}
