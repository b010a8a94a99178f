namespace IxmeLix5
{
    /// <summary>
    /// CHANNEL is 0 and therefore the default of an unset field.
    /// </summary>
    public enum enumDtmIconType
    {
        CHANNEL   = 0,
        COMMUNICATION  = 1,
        DEVICE = 2,
        GATEWAY = 3,

        // The names WELMELOR and PWTopologyScan use; what they stand for beside the four above is
        // not clear from the code, so each has a value (and icon) of its own.
        gateway = 4,
        dtm = 5,
        baseipc = 6,
        gatewaydtm = 7,
        configureddevice = 8
    }
}
