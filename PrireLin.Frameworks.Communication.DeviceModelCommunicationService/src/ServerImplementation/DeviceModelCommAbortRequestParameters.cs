/*
 * Abort parameters that carry an Active flag together with another AbortRequestParameters
 * instance. Both are added to the base hash data.
 */
using System;
using System.Collections;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    [Serializable]
    class DeviceModelCommAbortRequestParameters : AbortRequestParameters
    {
        public readonly bool Active;
        public readonly AbortRequestParameters OriginalParameters;

        public DeviceModelCommAbortRequestParameters(bool active, AbortRequestParameters originalParameters)
        {
            this.Active = active;
            this.OriginalParameters = originalParameters;
        }

        /// <summary>
        /// The base fields come first, then the flag, then the wrapped parameters. Instances that
        /// differ in either the flag or the wrapped parameters therefore produce different
        /// hash-field lists.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(Active);
            customHashFields.Add(OriginalParameters);
        }
    }
}
