/*
 * Models a record of six timing parameters that is exchanged with the device as one 9-byte block.
 * Each field is persisted, editable and marked as a virtual device parameter. RecordDeviceValue
 * packs the fields into the block and unpacks a received block back into them. The three 16-bit
 * values are stored high byte first, followed by the three 8-bit values.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    public class MbpMasterParameterRecord : SimpleRecordDataObjectBase
    {
        /// <summary>
        /// The range is 100 to 4096, checked by MinMaxConstraint. 4096 is 0x1000, which still fits
        /// in the two bytes the record gives this field.
        /// </summary>
        [Persistent]
        [ConstantU16Default(320)]
        [ConstantU16Max(4096)]
        [ConstantU16Min(100)]
        [ConstantLabel("Sk3DeviceModel.Strings", "TSLOT", "33721010-2b9d-4bdb-a5ed-75a4ef69235b", "T_Slot", "Device Model Parameter")]
        [Constraint(typeof(MinMaxConstraint))]
        [DAWritable]
        [VirtualDeviceParameter]
        public U16DataObject TSlot;

        [Persistent]
        [ConstantU16Default(11)]
        [ConstantU16Max(100)]
        [ConstantU16Min(11)]
        [ConstantLabel("Sk3DeviceModel.Strings", "MIN_TSDR", "95d4d786-c244-4afd-904a-4bf4661560c2", "Min TSDR", "Device Model Parameter")]
        [Constraint(typeof(MinMaxConstraint))]
        [DAWritable]
        [VirtualDeviceParameter]
        public U16DataObject MinTsdr;

        /// <summary>
        /// MinTsdr and MaxTsdr share a lower bound of 11, but the attributes set no rule that keeps
        /// MinTsdr below MaxTsdr.
        /// </summary>
        [Persistent]
        [ConstantU16Default(250)]
        [ConstantU16Max(1000)]
        [ConstantU16Min(11)]
        [ConstantLabel("Sk3DeviceModel.Strings", "MAX_TSDR", "001da9c7-96f2-4386-885c-4838cbf2e8cb", "Max TSDR", "Device Model Parameter")]
        [Constraint(typeof(MinMaxConstraint))]
        [DAWritable]
        [VirtualDeviceParameter]
        public U16DataObject MaxTsdr;

        [Persistent]
        [ConstantU8Default(32)]
        [ConstantLabel("Sk3DeviceModel.Strings", "T_SET", "87e5dedb-f31a-45a3-b3cf-c8b5c4c7b420", "T_SET", "Device Model Parameter")]
        [DAWritable]
        [NoConstraints]
        [VirtualDeviceParameter]
        public U8DataObject TSet;


        [Persistent]
        [ConstantLabel("Sk3DeviceModel.Strings", "T_QUI", "aae10093-43ba-41b8-b7f8-2246a64590ec", "T_QUI", "Device Model Parameter")]
        [DAWritable]
        [NoConstraints]
        [VirtualDeviceParameter]
        public U8DataObject TQui;

        /// <summary>
        /// Limited to 1 through 8 with a default of 2. It is stored as the last byte of the record.
        /// </summary>
        [Persistent]
        [ConstantU8Default(2)]
        [ConstantU8Max(8)]
        [ConstantU8Min(1)]
        [ConstantLabel("Sk3DeviceModel.Strings", "PREAMBLE_LENGTH", "06878b7b-d7a8-42ec-8b3d-4e83e0bb57f7", "Preamble Length", "Device Model Parameter")]
        [Constraint(typeof(MinMaxConstraint))]
        [DAWritable]
        [VirtualDeviceParameter]
        public U8DataObject PreambleLength;


        #region overrides

        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                // The layout is bytes 0-1 TSlot, 2-3 MinTsdr and 4-5 MaxTsdr, each high byte
                // first, followed by TSet, TQui and PreambleLength. With the defaults, TSlot 320
                // gives 0x01, 0x40 and MaxTsdr 250 gives 0x00, 0xFA.
                byte[] data = new byte[9]    {
                                        (byte)(this.TSlot.Value >>8), 
                                        (byte)(this.TSlot.Value & 0xff),
                                        (byte)(this.MinTsdr.Value >>8), 
                                        (byte)(this.MinTsdr.Value & 0xff),
                                        (byte)(this.MaxTsdr.Value >>8), 
                                        (byte)(this.MaxTsdr.Value & 0xff),
                                        this.TSet.Value,
                                        this.TQui.Value,
                                        this.PreambleLength.Value
                                        };

                return new ByteArrayValue(data, false);
            }

            set
            {
                // Expects a ByteArrayValue of at least nine bytes in the getter's layout. A
                // shorter array throws IndexOutOfRangeException at the first missing index.
                BrinoLin.BasicDataTypes.ByteArrayValue val = value as BrinoLin.BasicDataTypes.ByteArrayValue;

                byte[] data = val.Value;

                // Rebuilds each 16-bit value from its two bytes; for example, 0x01 and 0x40 give
                // (1 << 8) + 64 = 320. Values are assigned through DeviceValue, while the getter
                // reads Value.
                this.TSlot.DeviceValue = new BrinoLin.BasicDataTypes.U16Value((ushort)((data[0] << 8) + data[1]));
                this.MinTsdr.DeviceValue = new BrinoLin.BasicDataTypes.U16Value((ushort)((data[2] << 8) + data[3]));
                this.MaxTsdr.DeviceValue = new BrinoLin.BasicDataTypes.U16Value((ushort)((data[4] << 8) + data[5]));
                this.TSet.DeviceValue = new BrinoLin.BasicDataTypes.U8Value(data[6]);
                this.TQui.DeviceValue = new BrinoLin.BasicDataTypes.U8Value(data[7]);
                this.PreambleLength.DeviceValue = new BrinoLin.BasicDataTypes.U8Value(data[8]);
            }
        }
        #endregion
    }
}
