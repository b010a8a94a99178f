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
        GATEWAY = 3
    }
}
