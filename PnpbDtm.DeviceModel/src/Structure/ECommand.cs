/*
 * Codes 0 to 3 for restart, factory reset and locate start and stop.
 */
using PrireLin.Infrastructure.Helper;

namespace PnpbDtm.DeviceModel.Structure
{
    public enum ECommand
    {
        COMMAND_RESTART = 0,
        COMMAND_FACTORY_RESET = 1,
        COMMAND_LOCATE_START = 2,
        COMMAND_LOCATE_STOP = 3,
    }
}
