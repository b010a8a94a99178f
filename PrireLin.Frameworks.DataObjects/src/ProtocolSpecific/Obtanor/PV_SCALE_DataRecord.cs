using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// PV_SCALE DataRecord
    /// </summary>
    public class PV_SCALE_DataRecord: SimpleRecordDataObjectBase
    {
        /// <summary>
        /// Upper value of the scale
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "PV_SCALE.EU_at_100pct.Label",
            "c03b4f02-7a9e-432e-a796-22f49be59a25",
            "EU at 100%",
            "Label of PV_SCALE record 'EU_at_100pct' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "PV_SCALE.EU_at_100pct.Help",
            "054a1327-09f8-4f75-987a-cd9ca11e2983",
            "EU at 100%",
            "Help for PV_SCALE record 'EU_at_100pct' field")]
        [NoConstraints]
        public FloatDataObject EU_at_100pct;

        /// <summary>
        /// Lower value of the scale
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "PV_SCALE.EU_at_0pct.Label",
            "78e4d14d-73a3-4844-a864-6a16ea8e79aa",
            "EU at 0%",
            "Label of PV_SCALE record 'EU_at_0pct' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "PV_SCALE.EU_at_0pct.Help",
            "0db10973-23e4-4d5b-94cb-0631cd6f775e",
            "EU at 0%",
            "Help for PV_SCALE record 'EU_at_0pct' field")]
        [NoConstraints]
        public FloatDataObject EU_at_0pct;

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PV_SCALE_DataRecord()
        {
        }

        #endregion

        #region IData interface implementation

        /// <summary>
        /// Retrieves or sets the record data object's content in the a representational form
        /// </summary>
        ///
        /// <remarks>
        /// The record consists of 8 bytes: the big endian float value at 100% followed by the
        /// big endian float value at 0%. The set operation distributes the passed value to these fields.
        /// </remarks>
        ///
        /// <value>A representational value that can be interpreted by the data object</value>
        public override CoDIAValue RecordDeviceValue
        {
            // The byte layout is fixed: EU_at_100pct in bytes 0 to 3, then EU_at_0pct in bytes 4
            // to 7, both big endian. With the defaults, 100.0 and 0.0 become 42 C8 00 00 followed
            // by 00 00 00 00.
            get
            {
                // The casts to FloatValue expect both fields to already hold float device values;
                // otherwise the as-cast yields null and reading .Value fails.
                var bytes = new byte[8];
                BitShifter.SetBytesBE((EU_at_100pct.DeviceValue as FloatValue).Value, bytes, 0);
                BitShifter.SetBytesBE((EU_at_0pct.DeviceValue as FloatValue).Value, bytes, 4);

                return new ByteArrayValue(bytes, false);
            }
            set
            {
                // Only a ByteArrayValue is accepted; any other value type makes bytes null and the
                // length check fails.
                var bytes = (value as ByteArrayValue).Value;
                // The length is checked before any field is written, so a record of the wrong size
                // leaves both fields unchanged.
                DbC.Ensure(this, bytes.Length == 8, "PV_SCALE_DataRecord shall have a size of 8 bytes.", null);
                EU_at_100pct.DeviceValue = new FloatValue(BitShifter.FloatFromBEArray(bytes, 0));
                // The upper value is stored first, so listeners on EU_at_100pct may briefly see
                // the old EU_at_0pct.
                EU_at_0pct.DeviceValue = new FloatValue(BitShifter.FloatFromBEArray(bytes, 4));
            }
        }

        #endregion
    }
}
