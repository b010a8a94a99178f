/*
 * Holds a record as raw bytes and derives StationName from them. Setting RecordDeviceValue
 * requires a ByteArrayValue, stores its ClonedValue, and decodes up to the first 256 bytes as
 * ASCII into StationName. The getter wraps the stored bytes again.
 */
using System;
using System.Text;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace Calveto.Dortador.DeviceModel.Structure
{
    /// <summary>
    ///  SystemInfoRecord byte and bit indices, refer to Profinet GSDX-File-Specification V2.02.doc, Chapter 5.2.5.2
    /// </summary>
    public class SystemInfo : SimpleRecordDataObjectBase
    {
        /// <summary>
        /// Starts empty, so the getter yields an empty array before any set.
        /// </summary>
        private byte[] _rawData = new byte[0];
        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                return new ByteArrayValue(_rawData, true);
            }
            set
            {
                ByteArrayValue v = value as ByteArrayValue;
                DbC.Require(this, v != null, "Record Value must be from type ByteArrayValue");
                _rawData = v.ClonedValue;
                // Example: a 300-byte record gives 256 for lengthOrSix, and a 20-byte record gives
                // 20.
                int lengthOrSix = System.Math.Min(_rawData.Length, 256); // StationName
                if (lengthOrSix > 0)
                {
                    StationName.DeviceValue = new StringValue(System.Text.Encoding.ASCII.GetString(_rawData, 0, lengthOrSix));
                }
                else
                {
                    // An empty record sets an empty name rather than keeping the previous one.
                    StationName.DeviceValue = new StringValue("");
                }
            }
        }

        [ConstantDeviceFilter(typeof(NameOfStationProtocolToUserFilter))]
        [NoConstraints]
        [ConstantLabel("PrireLin.DataObjects.Strings", "Pnio.NameOfStation", "740d7415-9ed5-4c5b-9530-20c46f8fbdee", "Name of Station", "na")]
        public StringDataObject StationName;

    }
}
