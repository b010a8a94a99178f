using System.Runtime.Serialization;

using Fdt.Datatypes;

namespace Fdt.Dtm.IO.Hart
{
    /// <summary>
    /// Definition of protocol specific information for HART block parameter
    /// </summary>
    [DataContract]
    public sealed class HartIOSignalInfo : ProtocolIOSignalInfo
    {
        /// <summary>
        /// Gets or sets the device variable assignment
        /// </summary>
        [DataMember(IsRequired = true)]
        public VariableAssignment DeviceVariableAssignment { get; set; }

        /// <summary>
        /// Gets or sets the device variable code
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceVariableCode { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; the assignment defaults to Unassigned and
        /// the code to 0.
        /// </summary>
        public HartIOSignalInfo()
        { }

        /// <summary>
        /// The values are stored without a range check.
        /// </summary>
        public HartIOSignalInfo(VariableAssignment deviceVariableAssignment, int deviceVariableCode)
        {
            this.DeviceVariableAssignment = deviceVariableAssignment;
            this.DeviceVariableCode = deviceVariableCode;
        }

        /// <summary>
        /// HART IO signal info is only supported for input.
        /// </summary>
        /// <returns></returns>
        protected override IECDatatype GetIECDatatype()
        {
            // 5.2 5.2.6.2.1      
            return IECDatatype.Float;
        }

        /// <summary>
        /// Unassigned is first, so it is the default value for a newly created instance.
        /// </summary>
        [DataContract]
        public enum VariableAssignment
        {
            /// <summary>
            /// None of the descriptions below
            /// </summary>
            [EnumMember]
            Unassigned,
            /// <summary>
            /// Primary Variable
            /// </summary>
            [EnumMember]
            PV,
            /// <summary>
            /// Secondary Variable
            /// </summary>
            [EnumMember]
            SV,
            /// <summary>
            /// Tertiary Variable
            /// </summary>
            [EnumMember]
            TV,
            /// <summary>
            /// Quaternary Variable
            /// </summary>
            [EnumMember]
            QV
        }
    }
}
