namespace PWID.Enumerations
{
    public enum QuaneVelEnumProjectNodeDiagnosisState
    {
        /// <summary>
        /// Values have gaps (2, 5, 6 and 8 to 253 are unused). Keep the numbers because stored or
        /// exchanged states depend on them.
        /// </summary>
        DIAGNOSIS_ACTIVE = 0,
        MAINTENANCE_REQUIRED = 1,
        FAILURE = 3,
        OUT_OF_SPECIFICATION = 4,
        CHECK_FUNCTION = 7,
        DIAGNOSIS_PASSIVE = 254,
        NOT_SUPPORTED = 255,

        // States the declared ones do not cover, each with a value of its own (callers key
        // dictionaries by value and loop over Enum.GetValues, so no name shares a value).
        Invalid_ = 256,
        Checking,
        Maintenance,
        Undefined,
        UNKNOWN,
        OK,
        NOT_OK,
        SIMULATION_ACTIVE,
    }
}
