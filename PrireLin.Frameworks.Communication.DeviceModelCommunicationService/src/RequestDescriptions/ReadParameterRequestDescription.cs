/*
 * Finishes a multi-parameter read request. Once every transaction has answered, Fire checks that
 * there is at least one value and that each value has data unless its result failed. It then
 * resumes the coroutine sequence registered under RequestId with a ReadDeviceParametersResponse
 * carrying the exception, handle, client reference and values. Each intermediate answer instead
 * sends the client a progress notification giving transactions and responses so far.
 */
using System.Collections.Generic;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions
{
	public class ReadParameterRequestDescription : ParameterRequestDescription
	{
		public ReadParameterRequestDescription(IEnumerable<DeviceParameterDescription> parameters,
			IDeviceModelCommunicationClient client,
			int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef) :
			base(parameters, client, requestId, handle, clientRef)
		{}

		#region Client Responses
		protected override void Fire()
		{
			DeviceParameterValue[] responseValues = ResponseValues;

			DbC.Assert(this, responseValues.Length != 0, "can't have no values for multiple read!");

			foreach (DeviceParameterValue pv in responseValues)
			{
				// A null Data is allowed only when that parameter's own result reports failure.
				DbC.Assert(this, pv.Data != null || !pv.Result.IsSuccess(), "Data is null although result is success!");
			}

			// The sequence is keyed by RequestId, so it must match the id the waiting sequence was
			// started with.
			CoRoutine.ContinueSequence(this.RequestId,
				new DeviceModelCommunicationClientData.ReadDeviceParametersResponse(this.RequestId, this.Exception,
				this.Handle, this.ClientRef, responseValues));
		}

		protected override void FireProgress()
		{
			// Reports progress as responses received out of total transactions, for example 1 of
			// 3.
			Client.ReadMultipleProgressNotification(this.Handle, this.ClientRef, this.TransactionCount, this.ResponseCount);
		}
		#endregion
	}
}
