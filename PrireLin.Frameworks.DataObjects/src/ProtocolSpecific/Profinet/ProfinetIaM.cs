/*
 * Defines the I&M records 0 to 4 as a container of block record data objects whose fields are
 * shown to users. The base class frames each record with its block type and length. Each record
 * writes its fields in a fixed order in GetPayload and reads them back in the same order and
 * widths in SetPayload. Text fields travel as fixed-width byte arrays through two device filters
 * per field. IaM0 also turns four raw bytes into a readable software revision string.
 */
using System.Text;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet
{
    public class ProfinetIaM : DataObjectContainerBase
    {
        [DeviceParameter]
        public IaM0Record IaM0;

        [DeviceParameterWritable]
        public IaM1Record IaM1;

        [DeviceParameterWritable]
        public IaM2Record IaM2;

        [DeviceParameterWritable]
        public IaM3Record IaM3;

        [DeviceParameterWritable]
        public IaM4Record IaM4;

        /// <summary>
        /// Payload order: ManufacturerId 2 bytes, OrderId 20, Serial 16, HardwareRevision 2, four
        /// revision bytes, then RevisionCounter 2, for 46 bytes in all.
        /// </summary>
        public class IaM0Record
            : ProfinetBlockRecordDataObjectBase
        {
            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM0.ManufacturerId", "02a5888c-87a6-4600-adb0-c9cf3f0659f3", "Manufacturer ID", "PNIO I&M parameter")]
            [NoConstraints]
            public U16DataObject ManufacturerId;

            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM0.OrderId", "a83367bb-3135-4c52-8332-cf6bc7e6caf1", "Order ID", "PNIO I&M parameter")]
            [ConstantDeviceFilter(0, typeof (ByteArrayToUnicodeString))]
            [ConstantDeviceFilter(1, typeof (StringPadAndTrimRight), 20)]
            [NoConstraints]
            public StringDataObject OrderId;

            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM0.Serial", "5f60dde4-8077-4c21-933d-3406b49432ee", "Serial number", "PNIO I&M parameter")]
            [ConstantDeviceFilter(0, typeof (ByteArrayToUnicodeString))]
            [ConstantDeviceFilter(1, typeof (StringPadAndTrimRight), 16)]
            [NoConstraints]
            public StringDataObject Serial;

            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM0.HardwareRevision", "bafed64f-e308-4529-8302-59144c0b0186", "Hardware revision", "PNIO I&M parameter")]
            [NoConstraints]
            public U16DataObject HardwareRevision;

            /// <summary>
            /// SoftwareRevision is never written as such: SetPayload builds it from the four
            /// private revision bytes, and GetPayload writes those bytes instead.
            /// </summary>
            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM0.SoftwareRevision", "843b34a8-ae41-4e98-9acb-d6a31cb8e632", "Software revision", "PNIO I&M parameter")]
            [NoConstraints]
            public StringDataObject SoftwareRevision;

            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM0.RevisionCounter", "48e086ee-77d5-43fb-999a-124d826f5143", "Revision counter", "PNIO I&M parameter")]
            [NoConstraints]
            public U16DataObject RevisionCounter;

            /// <summary>
            /// Raw revision bytes as last read from the device. They stay zero until SetPayload
            /// runs, and GetPayload writes them back unchanged.
            /// </summary>
            private byte _prefix;
            private byte _functionalEnhancement;
            private byte _bugfix;
            private byte _internalChange;

            public IaM0Record()
                : base(32 /*0x0020*/, 56 /*0x38*/)
            {
            }

            protected override void GetPayload(EndianBinaryWriter w)
            {
                w.Write(ManufacturerId.Value);
                // These device values come out of the fields' device filters. SetPayload reads
                // exactly 20 bytes for OrderId and 16 for Serial, so the written arrays must have
                // those lengths for the later fields to line up.
                w.Write((OrderId.DeviceValue as ByteArrayValue).Value);
                w.Write((Serial.DeviceValue as ByteArrayValue).Value);
                w.Write(HardwareRevision.Value);
                w.Write(_prefix);
                w.Write(_functionalEnhancement);
                w.Write(_bugfix);
                w.Write(_internalChange);
                w.Write(RevisionCounter.Value);
            }

            protected override void SetPayload(EndianBinaryReader r)
            {
                // Fields are read in the same order and widths that GetPayload writes them.
                ManufacturerId.DeviceValue = new U16Value(r.ReadUInt16());
                OrderId.DeviceValue = new ByteArrayValue(r.ReadBytes(20));
                Serial.DeviceValue = new ByteArrayValue(r.ReadBytes(16));
                HardwareRevision.DeviceValue = new U16Value(r.ReadUInt16());
                _prefix = r.ReadByte();
                _functionalEnhancement = r.ReadByte();
                _bugfix = r.ReadByte();
                _internalChange = r.ReadByte();
                // The prefix byte is decoded as one ASCII character and the other three bytes as
                // decimal numbers; for example, bytes 65, 2, 0, 5 give A2.0.5.
                SoftwareRevision.DeviceValue =
                    new StringValue($"{Encoding.ASCII.GetString(new[] {_prefix})}{_functionalEnhancement}.{_bugfix}.{_internalChange}");
                RevisionCounter.DeviceValue = new U16Value(r.ReadUInt16());
            }
        }

        /// <summary>
        /// Payload is Function, 32 bytes, then Location, 22 bytes. The declared length 56 equals
        /// these 54 bytes plus the two fixed header bytes after the length field.
        /// </summary>
        public class IaM1Record : ProfinetBlockRecordDataObjectBase
        {
            #region Required Configuration

            /// <summary>
            /// The width 32 appears in the pad filter, the validation attribute and the ReadBytes
            /// count in SetPayload; change all three together.
            /// </summary>
            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM1.Function", "ec5eee15-ce85-4b81-96ae-1f544a568cda", "Tag function", "PNIO I&M parameter")]
            [ConstantDeviceFilter(0, typeof (ByteArrayToUnicodeString))]
            [ConstantDeviceFilter(1, typeof (StringPadAndTrimRight), 32)]
            [Constraint(typeof (StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
            [ConstantStringValidationRegex(".*", 0, 32)]
            [DAWritable]
            public StringDataObject Function;

            /// <summary>
            /// Same pattern with width 22, again shared by the pad filter, the validation attribute
            /// and SetPayload.
            /// </summary>
            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM1.Location", "a4e3d608-1367-40ca-9b25-b9f8cd60c1f4", "Tag location", "PNIO I&M parameter")]
            [ConstantDeviceFilter(0, typeof (ByteArrayToUnicodeString))]
            [ConstantDeviceFilter(1, typeof (StringPadAndTrimRight), 22)]
            [Constraint(typeof (StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
            [ConstantStringValidationRegex(".*", 0, 22)]
            [DAWritable]
            public StringDataObject Location;

            #endregion Required Configuration

            /// <summary>
            /// Block type 33 with block length 56.
            /// </summary>
            public IaM1Record()
                : base(33, 56)
            {
            }

            #region Protocol Implementation

            /// <summary>
            /// Function must come first and Location second, matching the read order in SetPayload.
            /// </summary>
            protected override void GetPayload(EndianBinaryWriter w)
            {
                w.Write((Function.DeviceValue as ByteArrayValue).Value);
                w.Write((Location.DeviceValue as ByteArrayValue).Value);
            }

            protected override void SetPayload(EndianBinaryReader r)
            {
                Function.DeviceValue = new ByteArrayValue(r.ReadBytes(32));
                Location.DeviceValue = new ByteArrayValue(r.ReadBytes(22));
            }

            #endregion Protocol Implementation
        }

        /// <summary>
        /// A single 16-byte Date field; length 18 is the 16 payload bytes plus the two fixed header
        /// bytes.
        /// </summary>
        public class IaM2Record
            : ProfinetBlockRecordDataObjectBase
        {
            #region Required Configuration

            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM2.Date", "c336750b-b874-44f8-8a1f-45f9516fe4f9", "Date", "PNIO I&M parameter")]
            [ConstantDeviceFilter(0, typeof (ByteArrayToUnicodeString))]
            [ConstantDeviceFilter(1, typeof (StringPadAndTrimRight), 16)]
            [Constraint(typeof (StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
            [ConstantStringValidationRegex(".*", 0, 16)]
            [DAWritable]
            public StringDataObject Date;

            #endregion Required Configuration

            public IaM2Record()
                : base(34, 18)
            {
            }


            #region Protocol Implementation

            protected override void GetPayload(EndianBinaryWriter w)
            {
                w.Write((Date.DeviceValue as ByteArrayValue).Value);
            }

            protected override void SetPayload(EndianBinaryReader r)
            {
                Date.DeviceValue = new ByteArrayValue(r.ReadBytes(16));
            }

            #endregion Protocol Implementation
        }

        /// <summary>
        /// A single 54-byte Descriptor field. Unlike the I&amp;M1 and I&amp;M2 fields, it also
        /// carries DeviceParameterWritable itself.
        /// </summary>
        public class IaM3Record
            : ProfinetBlockRecordDataObjectBase
        {
            #region Required Configuration

            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM3.Descriptor", "8b235f1b-6ec0-4eda-9313-32d123849a29", "Descriptor", "PNIO I&M parameter")]
            [ConstantDeviceFilter(0, typeof (ByteArrayToUnicodeString))]
            [ConstantDeviceFilter(1, typeof (StringPadAndTrimRight), 54)]
            [Constraint(typeof (StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
            [ConstantStringValidationRegex(".*", 0, 54)]
            [DeviceParameterWritable]
            [DAWritable]
            public StringDataObject Descriptor;

            #endregion Required Configuration

            public IaM3Record()
                : base(35, 56)
            {
            }

            #region Protocol Implementation

            protected override void GetPayload(EndianBinaryWriter w)
            {
                w.Write((Descriptor.DeviceValue as ByteArrayValue).Value);
            }

            /// <summary>
            /// Reads the same 54 bytes that the pad width and validation attribute use.
            /// </summary>
            protected override void SetPayload(EndianBinaryReader r)
            {
                Descriptor.DeviceValue = new ByteArrayValue(r.ReadBytes(54));
            }

            #endregion Protocol Implementation
        }

        /// <summary>
        /// Same layout as IaM3 under block type 36: one 54-byte field, Signature.
        /// </summary>
        public class IaM4Record
            : ProfinetBlockRecordDataObjectBase
        {
            #region Required Configuration

            [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.IaM4.Signature", "f702ad5a-6a3b-48da-a50e-dc7ca28b140d", "Signature", "PNIO I&M parameter")]
            [ConstantDeviceFilter(0, typeof (ByteArrayToUnicodeString))]
            [ConstantDeviceFilter(1, typeof (StringPadAndTrimRight), 54)]
            [Constraint(typeof (StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
            [ConstantStringValidationRegex(".*", 0, 54)]
            [DeviceParameterWritable]
            [DAWritable]
            public StringDataObject Signature;

            #endregion Required Configuration

            public IaM4Record()
                : base(36, 56)
            {
            }

            #region Protocol Implementation

            protected override void GetPayload(EndianBinaryWriter w)
            {
                w.Write((Signature.DeviceValue as ByteArrayValue).Value);
            }

            protected override void SetPayload(EndianBinaryReader r)
            {
                Signature.DeviceValue = new ByteArrayValue(r.ReadBytes(54));
            }

            #endregion Protocol Implementation
        }
    }
}
