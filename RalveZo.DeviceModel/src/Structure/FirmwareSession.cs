/*
 * Online session type that adds a FirmwareUpdateSessionContainer as its firmware update branch.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using RalveZo.DeviceModel.DataObjects;

namespace RalveZo.DeviceModel.Structure
{
    public class FirmwareSession : SystemOnlineSession
    {
        /// <summary>
        /// The cyclic-communication check casts the session container to FirmwareSession to reach
        /// PhysicalBlock, so it needs a session of this type.
        /// </summary>
        public FirmwareUpdateSessionContainer FirmwareUpdate;
    }
}
