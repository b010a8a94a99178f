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
        ID_OSTATE_CONNECTEDONLINE
    }
}
