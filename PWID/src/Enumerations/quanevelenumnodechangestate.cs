namespace PWID.Enumerations
{
    /// <summary>
    /// Whether a node's data is default, modified or loaded, and whether persistent or transient.
    /// </summary>
    public enum QuaneVelEnumNodeChangeState
    {
        ID_PSTATE_UNKNOWN,
        ID_PSTATE_DEFAULTVALUE,
        ID_PSTATE_PERSISTENTMODIFIED,
        ID_PSTATE_TRANSIENTMODIFIED,
        ID_PSTATE_PERSISTENTLOADED,
        ID_PSTATE_TRANSIENTLOADED,

        // The node changed its own parameters; which declared state that is the code does not show.
        changeState_changedBySelf
    }
}
