/*
 * Holds two 16-bit cycle times for two channel groups and exchanges them with the device as one
 * 32-bit value. Each U16 field has a session-only localized string companion, filled by the nested
 * TimeStringDependency. That dependency turns 0 into "-", 0xFFFF into the constantly-on label, and
 * any other value into the number followed by the seconds label.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
 
using PrireLin;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;
using PrireLin.Services;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Units;
using PrireLin.Infrastructure.Helper;


namespace Caltevia.DeviceModel.DataObjects
{
    public class BiCycleTimeRecord : SimpleRecordDataObjectBase
    {
        [ConstantLabel(@"Channel14710CycleTime")]
        [ConstantUnit(UnitEnum.UnitSecondsNoUnit)]
        [NoConstraints]
        public U16DataObject Channel14710CycleTime;

        [Dependency(typeof(TimeStringDependency), @"Channel14710CycleTime")]
        [SessionOnlyDataObject]
        [SourceSynchronizedForwarder(@"Channel14710CycleTime")]
        [NoConstraints]
        [ConstantLabel(@"Channel14710CycleTimeString")]
        public LocalizedStringDataObject Channel14710CycleTimeString;   


        [ConstantUnit(UnitEnum.UnitSecondsNoUnit)]
        [NoConstraints]
        [ConstantLabel(@"Channel2356891112CycleTime")]
        public U16DataObject Channel2356891112CycleTime;

        [SourceSynchronizedForwarder(@"Channel2356891112CycleTime")]
        [Dependency(typeof(TimeStringDependency), @"Channel2356891112CycleTime")]
        [SessionOnlyDataObject]
        [NoConstraints]
        [ConstantLabel(@"Channel2356891112CycleTimeString")]
        public LocalizedStringDataObject Channel2356891112CycleTimeString;   

        /// <summary>
        /// Packs the first group's time into the upper 16 bits and the second group's into the
        /// lower 16. For example, 3 and 10 give 0x0003000A.
        /// </summary>
        public override CoDIAValue RecordDeviceValue
        {
            get
            {
                return
                    new U32Value(
                        (uint)((Channel14710CycleTime.DeviceValue as U16Value).Value << 16) |
                        ((Channel2356891112CycleTime.DeviceValue as U16Value).Value));
            }
            set
            {
                // Reverses the packing. 0x0003000A gives 3 to Channel14710CycleTime and 10 to
                // Channel2356891112CycleTime; the mask and shift keep each half within ushort
                // range.
                uint u32Val = (value as U32Value).Value;
                Channel14710CycleTime.DeviceValue = new U16Value((ushort)((u32Val >> 16) & 0xFFFF));
                Channel2356891112CycleTime.DeviceValue = new U16Value((ushort)(u32Val & 0xFFFF));
            }
        }

        public class TimeStringDependency : ArgumentListeningDependencyBase<LocalizedStringDataObject, U16DataObject>
        {
            public override void Calculate(object sender)
            {
                // The two special values 0 and 0xFFFF are tested before the numeric case, so
                // neither is ever displayed as a plain count of seconds.
                if (Argument1.Value == 0)
                {
                    TargetObject.Value = new LocalizedStringValue(new UnlocalizedString("-"));
                }
                else if (Argument1.Value == 0xFFFF)
                {
                    TargetObject.Value = new LocalizedStringValue(EnumAttributeExtractor.GetEnumEntryLabel(ESensorOnTime.ConstantlyOn));
                }
                else
                {
                    TargetObject.Value = new LocalizedStringValue(
                        new UnlocalizedString(@"{0} {1}", Argument1.Value, EnumAttributeExtractor.GetEnumEntryLabel(UnitEnum.UnitSecondsNoUnit)));
                }
            }
        }
    }
}
