/*
 * Provides a module's lifetime server once setup has gone through a fixed order of calls enforced
 * by a private state machine. The order runs from constructed to initialized through
 * SetCollaborators, which injects the class collector and the lifetime manager. It then runs from
 * initialized to assemblySet through SetAssembly, which makes the collector read the module
 * assembly. Only after that may GetModule be called, and it asks the lifetime manager for the
 * server. Every transition is one-way and checked, so each setup call can succeed only once and in
 * this order.
 */
using System.Reflection;
using System.ComponentModel;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ClassCollector;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Factory
{
    /// <summary>
    /// <list type="bullet">
    /// <item> Collaboration 
    ///       <list type="bullet">
    ///       <item> <see cref="Factory"/> uses a class collector for obtaining definitions from the (FCO-) assembly </item>
    ///       <item> <see cref="Factory"/> uses the lifetime manager for providing the module </item>
    ///       </list>
    /// </item>
    /// </list>
    /// </summary>
    internal class Factory : IFactory
    {
        #region constructors

        /// <summary>
        /// The state machine starts in constructed, because that is the enum's first member and
        /// therefore its default value.
        /// </summary>
        internal Factory() { _Statemachine = new Statemachine(); }
        /// <summary>
        /// Must run exactly once, before SetAssembly; a second call fails the precondition because
        /// the state is no longer constructed.
        /// </summary>
        internal void SetCollaborators(ClassCollector.ClassCollector ClassCollector, LifetimeManager.LifetimeManager LifetimeManager)
        {
            _Collaborators = new Collaborators(ClassCollector, LifetimeManager);
            _Statemachine.StateChange_ConstructedToInitialized();
        }
        #endregion

        #region IFactory

        public void SetAssembly(Assembly Assembly, object ModuleData, ISynchronizeInvoke CoDIAInvoke)
        {
            _Statemachine.AssertState(Statemachine.State.initialized);
            DbC.Require(this, Assembly != null, "assembly must not be null");
            // If CollectClasses throws, the state change below is never reached and the factory
            // stays in initialized.
            _Collaborators.ClassCollector.CollectClasses(Assembly);
            _Statemachine.StateChange_InitializedToAssemblySet();
        }

        public BrinoLin.Services.Infrastructure.ModuleLifetimeService.IModuleLifetimeServer GetModule()
        {
            _Statemachine.AssertState(Statemachine.State.assemblySet);
            // The module itself comes from the lifetime manager; this class only controls when
            // that call is allowed.
            return _Collaborators.LifetimeManager.GetModuleLifetimeServer();
        }
        #endregion

        #region struct Collaborators
        /// <summary>
        /// Until SetCollaborators assigns it, this field holds the struct's default value with null
        /// references, and the state checks keep those nulls from being used.
        /// </summary>
        private struct Collaborators
        {
            public readonly BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ClassCollector.ClassCollector ClassCollector;
            public readonly BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.LifetimeManager.LifetimeManager LifetimeManager;
            public Collaborators(ClassCollector.ClassCollector ClassCollector, LifetimeManager.LifetimeManager LifetimeManager)
            {
                this.ClassCollector = ClassCollector;
                this.LifetimeManager = LifetimeManager;
            }
        }

        #endregion
        #region class Statemachine
        /// <summary>
        /// Transitions check the current state with DbC.Require, while AssertState checks it with
        /// DbC.Assert.
        /// </summary>
        private class Statemachine
        {
            #region public Statemachine objects

            public enum State
            {
                constructed,
                initialized,
                assemblySet,
            }
            #endregion

            #region methods

            public void AssertState(State shouldState)
            {
                DbC.Assert(this, _State == shouldState, "bad State: " + _State);
            }
            #endregion

            #region State change object

            public void StateChange_ConstructedToInitialized()
            {
                DbC.Require(this, _State == State.constructed, "bad State: " + _State);
                _State = State.initialized;
            }

            public void StateChange_InitializedToAssemblySet()
            {
                DbC.Require(this, _State == State.initialized, "bad State: " + _State);
                _State = State.assemblySet;
            }
            #endregion

            #region instance Data
            /// <summary>
            /// Starts at the default value constructed.
            /// </summary>
            private State _State;
            #endregion
        }
        #endregion
        #region class Data
        private Collaborators _Collaborators;
        private readonly Statemachine _Statemachine;
        #endregion
    }
}
