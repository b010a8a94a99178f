/*
 * A read request that, when it completes, keeps its response values in ReadResponseValues for the
 * caller to pick up later. Fire only stores and checks the values; nothing is passed on.
 */
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions
{
    /// <summary>
    /// Same as <see cref="ReadParameterRequestDescription"/>, but doesn't fire results to client
    /// </summary>
    public class NonFiringReadParameterRequestDescription : ReadParameterRequestDescription
    {
        /// <summary>
        /// This is set only by Fire, so it stays null until the request has completed.
        /// </summary>
        private DeviceParameterValue[] _readResponseValues;

        public DeviceParameterValue[] ReadResponseValues
        {
            get { return _readResponseValues; }
        }

        public NonFiringReadParameterRequestDescription(
            IEnumerable<DeviceParameterDescription> parameters,
            IDeviceModelCommunicationClient client,
            int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef) : base(parameters, client, requestId, handle, clientRef)
        {
        }

        protected override void Fire()
        {
            // Fire takes a snapshot of the accumulated ResponseValues from the base description.
            _readResponseValues = ResponseValues;
            // A read that completes with an empty result array breaks the contract.
            DbC.Assert(this, _readResponseValues.Length != 0, "can't have no values for multiple read!");
            foreach (DeviceParameterValue value in _readResponseValues)
            {
                // A value may have null Data only when its result reports failure; a successful
                // value must carry data.
                DbC.Assert(this, value.Data != null || !value.Result.IsSuccess(), "Data is null although result is success!");
            }
        }
    }
}
