using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.Units
{
    /// <summary>
    /// Units of the data objects; the label of an entry is the unit symbol that is shown beside a
    /// value. The callers name some units in several spellings; those spellings share one value.
    /// </summary>
    public enum UnitEnum
    {
        /// <summary>A value without unit.</summary>
        [EnumEntryLabel("")]
        None = 0,

        /// <summary>A time whose unit is chosen with the value.</summary>
        [EnumEntryLabel("")]
        Time,

        [EnumEntryLabel("s")]
        s,
        [EnumEntryLabel("s")]
        Second = s,
        [EnumEntryLabel("s")]
        SECONDS = s,
        [EnumEntryLabel("s")]
        Time_Second = s,

        /// <summary>Seconds, shown without unit symbol.</summary>
        [EnumEntryLabel("")]
        UnitSecondsNoUnit,

        [EnumEntryLabel("ms")]
        ms,
        [EnumEntryLabel("ms")]
        Time_MilliSecond = ms,

        [EnumEntryLabel("h")]
        h,

        [EnumEntryLabel("Hz")]
        UnitHertz,
        [EnumEntryLabel("Hz")]
        FrequencyPerSecond = UnitHertz,

        /// <summary>Duration in bit times of the bus.</summary>
        [EnumEntryLabel("bit times")]
        BitTime
    }
}
