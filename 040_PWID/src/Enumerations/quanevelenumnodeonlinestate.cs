namespace PWID.Enumerations
{
    /// <summary>
    /// Connection state of a node. UNKNOWN is the zero default.
    /// </summary>
    public enum QuaneVelEnumNodeOnlineState
    {
        ID_OSTATE_UNKNOWN,
        ID_OSTATE_NOCONNECTION,
        ID_OSTATE_CONNECTEDOFFLINE,
        ID_OSTATE_CONNECTEDONLINE,

        // The same values under the names the callers use.
        None = ID_OSTATE_UNKNOWN,
        Off = ID_OSTATE_NOCONNECTION,
        Disconnected = ID_OSTATE_NOCONNECTION,
        Online = ID_OSTATE_CONNECTEDONLINE,
        VBOnline = ID_OSTATE_CONNECTEDONLINE
    }
}
