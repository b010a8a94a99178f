namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// The temperature units of the PA profile (unit codes as in EUnit) that the linearization type allows
    /// for the transducer block's PRIMARY_VALUE_UNIT.
    /// </summary>
    public enum TemperatureUnits
    {
        DegreeK = 1000,
        DegreeC = 1001,
        DegreeF = 1002,
        DegreeR = 1003,
        Ohm = 1281
    }
}
