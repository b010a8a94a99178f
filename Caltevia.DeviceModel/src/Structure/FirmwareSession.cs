/*
 * Session container type that adds a firmware-update session container field to the system online
 * session.
 */
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects;
namespace Caltevia.DeviceModel.Structure
{
    public class FirmwareSession : SystemOnlineSession
    {
        public Caltevia.DeviceModel.DataObjects.FirmwareUpdateSessionContainer FirmwareUpdate;
    }
}
