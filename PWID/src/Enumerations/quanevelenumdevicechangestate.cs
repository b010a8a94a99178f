/*
 * Three device change states numbered 0 to 2; ID_DSTATE_UNKNOWN is the default value.
 */
namespace PWID.Enumerations
{
    public enum QuaneVelEnumDeviceChangeState
    {
        ID_DSTATE_UNKNOWN,
        ID_DSTATE_UNCHANGED,
        ID_DSTATE_CHANGED
    }
}
