using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Engineering unit codes of the fieldbus profiles (the "Units_Index" parameters); the label
    /// is the unit symbol. Each code has one name, because the enumeration lists of the data
    /// objects are built from the fields.
    /// </summary>
    public enum EUnit
    {
        /// <summary>Selects the list of the units in common use (no single unit).</summary>
        [EnumEntryLabel("")]
        COMMON_USE_UNITS = 0,

        [EnumEntryLabel("K")]
        Kelvin = 1000,

        [EnumEntryLabel("°C")]
        DegreeC = 1001,

        [EnumEntryLabel("°F")]
        DegreeF = 1002,

        [EnumEntryLabel("°R")]
        DegreeR = 1003,

        [EnumEntryLabel("s")]
        Second = 1054,

        [EnumEntryLabel("Ω")]
        Ohm = 1281,

        [EnumEntryLabel("%")]
        PERCENT = 1342,

        /// <summary>The unit is not known yet (a value whose unit a transducer block gives later).</summary>
        [EnumEntryLabel("")]
        Unknown = 1998
    }
}
