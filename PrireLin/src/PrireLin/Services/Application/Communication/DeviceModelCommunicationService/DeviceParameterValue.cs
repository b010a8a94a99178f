using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using System.Collections;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService {
    /// <summary>
    /// DeviceParameterValue which is returned from a Read/Write multiple request.
    /// </summary>
    /// <seealso cref="DeviceModelCommunicationClient.ReadDeviceParametersResponse" />
    /// <seealso cref="DeviceModelCommunicationClient.WriteDeviceParametersResponse" />
    [Serializable]
    public class DeviceParameterValue : DeviceParameterDescription {
        /// <summary>
        /// The result of the read/write action.
        /// Can store any kind of information that is needed by the client.
        /// </summary>
        public readonly CoDIAValue Data;
        /// <summary>
        /// The <see cref="CoDIAException"/> which shows if the communication was successfull.
        /// </summary>
        public readonly CoDIAException Result;

        /// <param name="deviceParameterName"><see cref="DeviceParameterDescription.DeviceParameterName" /></param>
        /// <param name="context"><see cref="DeviceParameterDescription.Context" /></param>
        /// <param name="clientId"><see cref="DeviceParameterDescription.ClientId" /></param>
        /// <param name="data"><see cref="Data" /></param>
        public DeviceParameterValue(string deviceParameterName, IDictionary context, int clientId, CoDIAValue data)
            : this(deviceParameterName, context, clientId, data, CoDIAException.Success) {
        }

        /// <param name="deviceParameterName"><see cref="DeviceParameterDescription.DeviceParameterName" /></param>
        /// <param name="context"><see cref="DeviceParameterDescription.Context" /></param>
        /// <param name="clientId"><see cref="DeviceParameterDescription.ClientId" /></param>
        /// <param name="data"><see cref="Data" /></param>
        /// <param name="result"><see cref="Result" /></param>
        public DeviceParameterValue(string deviceParameterName, IDictionary context, int clientId, CoDIAValue data,
                                    CoDIAException result)
            : base(deviceParameterName, context, clientId) {
            // Data may be null; ToString and OnGetHashData both cope with a null value.
            Data = data;
            // The shorter constructor passes CoDIAException.Success here, so a value built without
            // a result counts as successful.
            Result = result;
        }

        #region  object overrides 

        /// <summary>
        /// Shows the data on success and the error otherwise, so each entry in a log shows only the
        /// part that matters.
        /// </summary>
        public override string ToString() {
            // Result is dereferenced without a null check, so a value built with a null result
            // throws here.
            return
                base.ToString() + (Result.IsSuccess() ? " Data=" + Data : " Error: " + Result);
        }

        #endregion

        #region  CustomHashDataServiceParameterBase 

        /// <summary>
        /// Adds result and data to the base hash fields, so two values that differ only in outcome
        /// or data do not hash the same.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields) {
            base.OnGetHashData(customHashFields);

            // pass additional hash data to the base class.
            if (Result != null) {
                // Result is added before Data; changing this order changes the hash data produced.
                customHashFields.Add(Result);
            }

            if (Data != null) {
                // A null field is skipped instead of added, so a missing value and a missing
                // result add nothing to the hash data.
                customHashFields.Add(Data);
            }
        }

        #endregion
    } //DeviceParameterValue 
}
