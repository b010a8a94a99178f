using System;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using PrireLin.Frameworks.FdtParametersAdapter.Obtanor;

namespace Zenlavex.Components.FdtAdapter
{
    /// <summary>
    /// The parameters adapter's persistent data of the interface unit: the Obtanor slave data
    /// (tag, address, slave bus parameter set), the tags of the ADM and its four segments that are
    /// handed to the child DTM, and the tags and protection flags of the DTM's channels.
    /// </summary>
    public class Sk3ParametersAdapterDataset : ObtanorSlaveDataset
    {
        /// <summary>
        /// Process data access protected by the channel assignment: STATUS or OUTPUT protected.
        /// </summary>
        [Persistent]
        public BooleanDataObject ProtectedByChannelAssignment;

        [Persistent]
        public StringDataObject AdmTag;

        [Persistent, StringDefault("Segment1")]
        public StringDataObject Segment1Tag;

        [Persistent, StringDefault("Segment2")]
        public StringDataObject Segment2Tag;

        [Persistent, StringDefault("Segment3")]
        public StringDataObject Segment3Tag;

        [Persistent, StringDefault("Segment4")]
        public StringDataObject Segment4Tag;

        [Persistent, StringDefault("DM-A_Port")]
        public StringDataObject DmaPortChannelTag;

        [Persistent, StringDefault("STATUS")]
        public StringDataObject StatusChannelTag;

        [Persistent]
        public BooleanDataObject StatusChannelProtectedByChannelAssignment;

        [Persistent, StringDefault("OUTPUT")]
        public StringDataObject OutputChannelTag;

        [Persistent]
        public BooleanDataObject OutputChannelProtectedByChannelAssignment;

        /// <summary>
        /// The ident number of the interface unit, the one its device model's channel assignment
        /// reports.
        /// </summary>
        protected override UInt16 IdentNumber
        {
            get { return 2472; }
        }

        /// <summary>
        /// The configuration data is the fixed single byte 0xb0, as in the device model.
        /// </summary>
        protected override byte[] CfgData
        {
            get { return new byte[] { 0xb0 }; }
        }
    }
}
