/*
 * Numbers seven node operations, 0 through 6, which IQuaneVelProjectNodeInt.FunctionAvailable
 * takes to report whether a node supports them.
 */
namespace PWID.Intern.Enumerations
{
    public enum QuaneVelEnumNodeFunction
    {
        ID_READDEVICEDATA = 0,
        ID_WRITEDEVICEDATA = 1,
        ID_CONNECT = 2,
        ID_DISCONNECT = 3,
        ID_ADDCHILDREN = 4,
        ID_REMOVECHILDREN = 5,
        ID_PROPERTY_WINDOW = 6
    }
}
