namespace PWID.Enumerations
{
    /// <summary>
    /// A project node is either a device or a channel.
    /// </summary>
    public enum QuaneVelEnumProjectNodeTyp
    {
        ID_DEVICE,
        ID_CHANNEL
    }
}
