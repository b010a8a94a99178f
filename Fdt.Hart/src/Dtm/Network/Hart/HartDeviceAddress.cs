/*
 * Holds a serializable HART device address with all four ways of naming a device: a short polling
 * address, a short tag, a long tag and a five-byte long address. AddressingMode picks the one that
 * identifies the device. TransformDeviceAddress turns that chosen form into text, and Verify
 * checks the members it needs. The IP and wireless address types derive from this class and reuse
 * both methods.
 */
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Hart
{
    [DataContract]
    public class HartDeviceAddress : ProtocolDeviceAddress
    {
        [DataMember(IsRequired = true)]
        public int ShortAddress { get; set; }

        [DataMember(IsRequired = true)]
        public AddressingModeSelection AddressingMode { get; set; }

        [DataMember(IsRequired = true)]
        public string LongTag { get; set; }

        [DataMember(IsRequired = true)]
        public string ShortTag { get; set; }

        [DataMember(IsRequired = true)]
        public Communication.Hart.HartLongAddress LongAddress { get; set; }


        /// <summary>
        /// There is no parameterless constructor, so every instance gets all five values here. The
        /// tag arguments come in the order short tag, then long tag.
        /// </summary>
        public HartDeviceAddress(int shortAddress,
                                 string shortTag,
                                 string longTag,
                                 AddressingModeSelection addressingMode,
                                 Communication.Hart.HartLongAddress longAddress)
        {
            this.ShortAddress = shortAddress;
            this.LongTag = longTag;
            this.ShortTag = shortTag;
            this.AddressingMode = addressingMode;
            this.LongAddress = longAddress;
        }

        /// <summary>
        /// ShortAddress mode gives the number in decimal. Each tag mode returns its tag as stored.
        /// LongAddress mode writes each byte as two uppercase hex digits, Address1 first, so bytes
        /// 0x1A, 0x02, 0xFF, 0x00, 0x3C give "1A02FF003C".
        /// </summary>
        protected override string TransformDeviceAddress()
        {
            string transformedAddress;
            switch (AddressingMode)
            {
                case AddressingModeSelection.ShortAddress:
                    transformedAddress = ShortAddress.ToString();
                    break;
                case AddressingModeSelection.ShortTag:
                    transformedAddress = ShortTag;
                    break;
                case AddressingModeSelection.LongTag:
                    transformedAddress = LongTag;
                    break;
                // This case reads LongAddress directly, so it needs a non-null LongAddress, which
                // Verify requires.
                case AddressingModeSelection.LongAddress:
                    transformedAddress = LongAddress.Address1.ToString("X2") +
                                         LongAddress.Address2.ToString("X2") +
                                         LongAddress.Address3.ToString("X2") +
                                         LongAddress.Address4.ToString("X2") +
                                         LongAddress.Address5.ToString("X2");
                    break;
                // This is reached only by a value outside the four declared modes, such as an
                // integer cast to the enum.
                default:
                    throw new FdtInvalidValueException("Invalid AddressingMode in HartDeviceAddress");
            }

            return transformedAddress;
        }

        /// <summary>
        /// All three reference members must be non-null in every mode. Only the tag that matches
        /// the mode must also be non-empty. ShortAddress and LongAddress modes accept empty tags,
        /// and the range of ShortAddress is not checked.
        /// </summary>
        public override void Verify()
        {
            // see SPC 9-19, SR-12 (Datatypes 7-27)
            if (LongTag == null)
            {
                throw new VerifyException("LongTag Property is required, but is null");
            }
            if (ShortTag == null)
            {
                throw new VerifyException("ShortTag Property is required, but is null");
            }
            if (LongAddress == null)
            {
                throw new VerifyException("Long Address Property is required, but is null");
            }

            switch (AddressingMode)
            {
                case AddressingModeSelection.ShortTag:
                    if (String.IsNullOrEmpty(ShortTag))
                    {
                        throw new VerifyException("Property ShortTag shall not be null or empty, if AddressingMode is ShortTag");
                    }
                    break;
                case AddressingModeSelection.LongTag:
                    if (String.IsNullOrEmpty(LongTag))
                    {
                        throw new VerifyException("Property LongTag shall not be null or empty, if AddressingMode is LongTag");
                    }
                    break;
            }
        }
        
        /// <summary>
        /// The members serialize by name through EnumMember, and TransformDeviceAddress and Verify
        /// switch on them.
        /// </summary>
        [DataContract]
        public enum AddressingModeSelection
        {
            [EnumMember] ShortAddress,
            [EnumMember] ShortTag,
            [EnumMember] LongTag,
            [EnumMember] LongAddress
        }
    }
}
