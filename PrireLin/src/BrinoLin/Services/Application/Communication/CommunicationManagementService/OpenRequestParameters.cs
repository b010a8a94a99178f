using System;
using System.Collections;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Base class for the parameters of an open connection request; names the channel to connect.
    /// </summary>
    [Serializable]
    public abstract class OpenRequestParameters : ConnectionParametersBase
    {
        /// <summary>
        /// Identifier of the channel the connection is opened on (may be empty).
        /// </summary>
        public readonly string Channel;

        /// <summary>
        /// Creates the parameters for the given channel.
        /// </summary>
        protected OpenRequestParameters(string channel)
        {
            Channel = channel;
        }

        public override string ToString()
        {
            return base.ToString() + " Channel: " + Channel;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(Channel);
        }
    }
}
