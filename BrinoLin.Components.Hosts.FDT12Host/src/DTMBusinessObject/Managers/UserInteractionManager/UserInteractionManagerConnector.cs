/*
 * Connector through which provided services reach the user interaction manager; it adds only a
 * reference to that manager's state machine.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager
{
    /// <summary>
    /// Execute and the other sending members come from ManagerConnectorBase.
    /// </summary>
    internal class UserInteractionManagerConnector : ManagerConnectorBase
    {
        /// <summary>
        /// UserInteractionManager state machine reference.
        /// </summary>
        public UserInteractionManagerStateMachine UserInteractionManagerStateMachineRef { get; set; }
    }
}
