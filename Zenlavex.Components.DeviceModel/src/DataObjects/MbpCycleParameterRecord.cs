/*
 * Groups six MBP cycle settings into one seven-byte device record and converts between that record
 * and the fields. Each field is a persistent virtual device parameter whose range is checked by
 * MinMaxConstraint. The RecordDeviceValue getter packs the fields' Value in a fixed order, with
 * MinSlaveInterval as two high-byte-first bytes and then one byte each for the five U8 fields. The
 * setter unpacks a ByteArrayValue in the same layout into each field's DeviceValue. Getter and
 * setter must keep the same offsets, or a round trip would put bytes into the wrong fields.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
namespace Zenlavex.Components.DeviceModel.DataObjects 
{
    /// <summary>
    /// Represents the MbpCycleParameterRecord Device Record
    /// </summary>
    public class MbpCycleParameterRecord : PrireLin.Frameworks.DataObjects.Framework.SimpleRecordDataObjectBase 
    {
        
		/// <summary>
		/// Range 25 to 1000, default 30; as a U16 it takes two bytes of the record.
		/// </summary>
		[ConstantLabel("Sk3DeviceModel.Strings", "MIN_SLAVE_INTERVAL", "efa701d9-d986-4d9f-96e1-9bdd5f8a2334", "Min Slave Interval", "Device Model Parameter")]
        [ConstantU16Max(1000)]
        [ConstantU16Min(25)]
        [ConstantU16Default(30)]
        [VirtualDeviceParameter()]
		[Persistent()]
		[DAWritable()]
        [Constraint(typeof(MinMaxConstraint))]        
        public U16DataObject MinSlaveInterval;
        
        
		/// <summary>
		/// Range 1 to 10, default 1, the same as MaxHpGap and MaxSetAddress; MaxC2 and MaxGC also
		/// use 1 to 10 but default to 2.
		/// </summary>
		[ConstantLabel("Sk3DeviceModel.Strings", "MAX_GAP_SCAN", "c3717702-12d8-4c38-bcf0-f40b97710ef6", "Max GAP Scan", "Device Model Parameter")]
        [ConstantU8Max(10)]
        [ConstantU8Min(1)]
        [ConstantU8Default(1)]
        [VirtualDeviceParameter()]
		[Persistent()]
		[DAWritable()]
        [Constraint(typeof(MinMaxConstraint))]        
        public U8DataObject MaxGapScan;
        
        [ConstantLabel("Sk3DeviceModel.Strings", "MAX_C2", "43f4a473-dc29-485a-a419-d889728d462c", "Max C2 Requests", "Device Model Parameter")]
        [ConstantU8Max(10)]
        [ConstantU8Min(1)]
        [ConstantU8Default(2)]
        [VirtualDeviceParameter()]
		[Persistent()]
		[DAWritable()]
        [Constraint(typeof(MinMaxConstraint))]        
        public U8DataObject MaxC2;
        
        
		[ConstantLabel("Sk3DeviceModel.Strings", "MAX_GC", "c69096bd-85d5-4d5c-8df1-8f603deb3527", "Max GlobalControls", "Device Model Parameter")]
        [ConstantU8Max(10)]
        [ConstantU8Min(1)]
        [ConstantU8Default(2)]
        [VirtualDeviceParameter()]
		[Persistent()]
		[DAWritable()]
        [Constraint(typeof(MinMaxConstraint))]        
        public U8DataObject MaxGC;
        
        
		[ConstantLabel("Sk3DeviceModel.Strings", "MAX_HPGAP", "5531f895-9d29-4824-be76-178d5af948f3", "Max HPGAP", "Device Model Parameter")]
        [ConstantU8Max(10)]
        [ConstantU8Min(1)]
        [ConstantU8Default(1)]
        [VirtualDeviceParameter()]
		[Persistent()]
		[DAWritable()]
        [Constraint(typeof(MinMaxConstraint))]        
        public U8DataObject MaxHpGap;
        
        [ConstantLabel("Sk3DeviceModel.Strings", "MAX_SET_ADDRESS", "950657d1-75ea-4b2f-bef7-afea2f65483a", "Max SetAddress", "Device Model Parameter")]
        [ConstantU8Max(10)]
        [ConstantU8Min(1)]
        [ConstantU8Default(1)]
        [VirtualDeviceParameter()]
		[Persistent()]
		[DAWritable()]
        [Constraint(typeof(MinMaxConstraint))]        
        public U8DataObject MaxSetAddress;


        /// <summary>
        /// Gets or sets the value data object that equals the logical concatenation of the record's fields.
        /// </summary>
        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                // Seven bytes: two for MinSlaveInterval and one for each of the five U8 fields.
                byte[] buffer = new byte[7];

                // High byte first: for 1000 (0x03E8), buffer[0] is 0x03 and buffer[1] is 0xE8.
                buffer[0] = (byte)(this.MinSlaveInterval.Value >> 8);
				buffer[1] = (byte)(this.MinSlaveInterval.Value & 0xff);
				// Offsets 2 to 6 follow the fields' declaration order after MinSlaveInterval.
				buffer[2] = this.MaxGapScan.Value;
				buffer[3] = this.MaxC2.Value;
				buffer[4] = this.MaxGC.Value;
				buffer[5] = this.MaxHpGap.Value;
				buffer[6] = this.MaxSetAddress.Value;	
                                        
                
                return new ByteArrayValue(buffer, false);	
            }
            set
            {
                // The value must be a ByteArrayValue with at least seven bytes. Any other type
                // throws InvalidCastException, a shorter array throws IndexOutOfRangeException,
                // and bytes past offset 6 are ignored.
                byte[] buffer = ((ByteArrayValue)value).Value;
                // Rebuilds the high-byte-first U16: bytes 0x03 and 0xE8 give 3 * 256 + 232 = 1000.
                this.MinSlaveInterval.DeviceValue = new U16Value((ushort)((buffer[0] << 8) + buffer[1]));
				this.MaxGapScan.DeviceValue = new U8Value(buffer[2]);
				this.MaxC2.DeviceValue = new U8Value(buffer[3]);
				this.MaxGC.DeviceValue = new U8Value(buffer[4]);
				this.MaxHpGap.DeviceValue = new U8Value(buffer[5]);
				this.MaxSetAddress.DeviceValue = new U8Value(buffer[6]);
            }
        }                
    
    }
}
