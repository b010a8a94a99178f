/*
 * Main-port contract: the common port members plus the module's state machine contribution.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public interface IMainPort : IAbstractPort
    {
        IStatemachineContribution StatemachineContribution { get; }
    }
}
