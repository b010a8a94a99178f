/*
 * Project node lifecycle states numbered 0 to 12 in declaration order. STATE_NOTLOADED is the
 * default, and inserting a state renumbers every later one.
 */
namespace PWID.Enumerations
{
    public enum QuaneVelEnumProjectNodeState
    {
        STATE_NOTLOADED,
        STATE_UP,
        STATE_NEWCREATED,
        STATE_EXISTINGCREATED,
        STATE_NEWENABLED,
        STATE_RUNNING,
        STATE_CONFIGURED,
        STATE_COMMUNICATIONSET,
        STATE_GOINGONLINE,
        STATE_ONLINE,
        STATE_GOINGOFFLINE,
        STATE_DESTROYED,
        STATE_ZOMBIE
    }
}
