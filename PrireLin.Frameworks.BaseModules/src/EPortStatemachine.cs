using StateId = BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.Statemachine.CAbstractAppModuleStatemachine.StateId;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// The states of a module's lifetime state machine (the module builder's application module
    /// state machine) that the ports check through their state machine contribution.
    /// </summary>
    public static class EPortStatemachine
    {
        public enum AbstractDAMState
        {
            /// <summary>The module runs its Initialize().</summary>
            Initialize = StateId.initializing,
            /// <summary>The module's persistent data (or its defaults) is being set.</summary>
            PersistenceSet = StateId.configurable
        }

        public enum DynamicState
        {
            /// <summary>The module is configurable, not running.</summary>
            ManualConfiguration = StateId.configurable
        }
    }
}
