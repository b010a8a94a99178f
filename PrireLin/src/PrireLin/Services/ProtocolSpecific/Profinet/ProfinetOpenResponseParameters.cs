/*
 * Reply to a Profinet open request. It holds the request it answers and an error description that
 * is null unless one is passed.
 */
using System;
using System.Collections;


namespace PrireLin.Services.ProtocolSpecific.Profinet
{
    [Serializable]
    public sealed class ProfinetOpenResponseParameters : BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters
    {
        public readonly ProfinetOpenRequestParameters RelatedOpenRequest;
        public readonly string ErrorDescription;
        #region ctor
        /// <summary>
        /// Neither argument is checked, so RelatedOpenRequest may be null.
        /// </summary>
        public ProfinetOpenResponseParameters(ProfinetOpenRequestParameters profinetOpen, string errorDescription = null)
        {
            RelatedOpenRequest = profinetOpen;
            ErrorDescription = errorDescription;
        }
        #endregion
        public override string ToString()
        {
            // The prefix names a Obtanor type although this class holds Profinet data.
            return "ObtanorOpenResponseParameters: Related open: " + RelatedOpenRequest;
        }

        #region IPayLoad Members

        /// <summary>
        /// Only the related request is added. ErrorDescription is left out, so replies that differ
        /// only in their error text give the same hash fields.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(RelatedOpenRequest);
        }

        #endregion
    }
}
