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
        VBOnline = ID_OSTATE_CONNECTEDONLINE,
        // A node without a project node reads as OFFLINE: not connected.
        OFFLINE = ID_OSTATE_NOCONNECTION,

        // States the declared values do not cover; they get values of their own.
        Connected = ID_OSTATE_CONNECTEDONLINE + 1,
        Connecting,
        Disconnecting,
        Error,
        OnlineDifferent,
        VBBusy,
        ConnectionError = Error,
        enumConnecting = Connecting,
        enumDisconnecting = Disconnecting
    }
}
