namespace PWID.Enumerations
{
    /// <summary>
    /// A project node is either a device or a channel.
    /// </summary>
    public enum QuaneVelEnumProjectNodeTyp
    {
        ID_DEVICE,
        ID_CHANNEL,

        // The same values under the names the callers use.
        DEVICE_DTM = ID_DEVICE,
        DeviceDTM = ID_DEVICE,
        Device = ID_DEVICE,
        VBDevice = ID_DEVICE,
        eDevice = ID_DEVICE,
        Dtm = ID_DEVICE,
        NormalNode = ID_DEVICE,
        enumChildHasToBeInstanziated = ID_DEVICE,
        FDT2Channelnode = ID_CHANNEL,
        Protocol = ID_CHANNEL,
        VIRTUAL = ID_CHANNEL,

        // Node kinds whose value the code does not show get values of their own.
        DPC_HOST = ID_CHANNEL + 1,
        KBusContainer,
        NodeDTMGateway
    }
}
