using System;
using System.Collections;

using BrinoLin.Services.Extension.Fdt.Topology;

using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{
	/// <summary>
	/// This class serves as response parameter for the <see cref="FdtCommunicationManagementClient.AbortRequest"/> operation
	/// </summary>
	[Serializable]
    public class FdtCommAbortResponseParameters : FdtAbortResponseParameters
    {
        /// <summary>
        /// Reference to related server channel
        /// </summary>
        public readonly DtmChannel		Channel;

        /// <summary>
        /// The communication reference
        /// </summary>
        public readonly Guid		CommunicationReference;

		/// <summary>
		/// Constructor
		/// </summary>
		public FdtCommAbortResponseParameters(DtmChannel channel, Guid communicationReference)
			: base(string.Empty)
		{
            // Guid.Empty means the handle had no recorded reference when the abort was converted.
            this.CommunicationReference = communicationReference;
            // The channel may be null when the handle had no stored channel entry.
            this.Channel = channel;
		}

        /// <summary>
        /// Add custom fields needed for hashing here
        /// </summary>
        /// <param name="customHashFields">Custom hash fields</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);

            // Channel and reference are added after the base fields in this order; reordering
            // changes the hash data.
            customHashFields.Add(this.Channel);
            customHashFields.Add(this.CommunicationReference);
        }
	}
}
