using System;
using System.Collections;

namespace PrireLin.Services.ProtocolSpecific.FF
{
    /// <summary>
    /// FF SM IDENTIFY request.
    /// </summary>
    [Serializable]
    public class FFSmIdentifyRequest : FFRequest
    {
        /// <summary>
        /// The node id.
        /// </summary>
        public readonly ushort NodeId;
        /// <summary>
        /// The link id.
        /// </summary>
        public readonly ushort LinkId;
        /// <summary>
        /// The selector.
        /// </summary>
        public readonly byte Selector;

        /// <summary>
        /// Initializes a new instance of the FFSmIdentifyRequest class.
        /// </summary>
        /// <param name="reference">An identifier for the request.</param>
        /// <param name="mayFail">A value indicating whether the request may fail.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="linkId">The link id.</param>
        /// <param name="selector">The selector.</param>
        public FFSmIdentifyRequest(uint reference, bool mayFail, ushort nodeId, ushort linkId, byte selector) : base(reference, mayFail, 0x00, 0x00)
        {
            NodeId = nodeId;
            LinkId = linkId;
            Selector = selector;
        }

        /// <summary>
        /// Returns a human-friendly text representation of the object for logging/debugging purposes.
        /// </summary>
        /// <returns>A human-friendly text representation of the object.</returns>
        public override string ToString()
        {
            // Example: node 5, link 10, selector 1 appends " NodeId: 5 LinkId: 10 Selector: 1".
            return base.ToString() + " NodeId: " + NodeId + " LinkId: " + LinkId + " Selector: " + Selector;
        }

        /// <summary>
        /// Adds fields that should be included when calculating the hash code.
        /// </summary>
        /// <param name="customHashFields">A list of the fields to be included.</param>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // All three addressing fields take part in the hash, so requests that differ only in
            // selector hash differently.
            base.OnGetHashData(customHashFields);
            customHashFields.Add(NodeId);
            customHashFields.Add(LinkId);
            customHashFields.Add(Selector);
        }
    }
}
