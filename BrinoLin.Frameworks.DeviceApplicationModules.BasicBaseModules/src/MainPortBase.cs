/*
 * Base for a module's static main port, whose instance name must contain StaticMainPort. For
 * transactional datasets it watches persistence loads and set-defaults. It asserts that these
 * happen only in module state 7, and that the first of them finds the dataset still in its initial
 * state. Finished deactivation is reported to the state machine contribution, and both frame names
 * come from module configuration.
 */
using System;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Threading;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;

using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;

using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public abstract class
        MainPortBase :
        AbstractPort,
        IMainPort,
        IStaticMainPort
    {
        public IStatemachineContribution StatemachineContribution
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _statemachineContribution;
            }
        }

        protected override void InitializeInternal()
        {
            Log.Debug(this, "InitializeInternal");

            DbC.Require(this, PortInstanceName.IndexOf("StaticMainPort", StringComparison.Ordinal) != -1,
                        "You have chosen the wrong base class for your port (you should use DynamicPortBase (or a subclass of it))");
            // Other dataset types get no persistence hooks, so the checks in the handler apply
            // only to transactional datasets.
            if(ModuleDataset is TransactionalDataObjectContainerDatasetBase)
            {
                TransactionalDataObjectContainerDatasetBase localModuleDataset =
                    ModuleDataset as TransactionalDataObjectContainerDatasetBase;
                // Loading and setting defaults share one handler, so either can be the first event
                // that the startup check applies to.
                localModuleDataset.DatasetManager.PersistenceManager.PersistenceSetDefaultEvent +=
                    new DataObjectPersistenceManager.PersistenceEventDelegate(PersistenceManager_PersistenceEvent);
                localModuleDataset.DatasetManager.PersistenceManager.PersistenceLoadEvent +=
                    new DataObjectPersistenceManager.PersistenceEventDelegate(PersistenceManager_PersistenceEvent);
            }
        }

        protected override void InitializeServicesInternal(RequiredServices requiredServices)
        {
            Log.Debug(this, "InitializeServicesInternal");
        }

        /// <summary>
        /// True until the first persistence event, which clears it so the initial-state assertion
        /// runs once per port instance.
        /// </summary>
        private bool _firstStartup = true;

        public override void OnPersistenceSet()
        {
        }

        private void PersistenceManager_PersistenceEvent(DataObjectPersistenceManager sender)
        {
            DbC.Assert(this, StatemachineContribution.GetCurrentModuleState() == 7, "Attempt to SET persistency (or SetDefaults) in wrong DAM state");
            // Example: SetDefaults followed by Load checks DatasetIsInInitialState only for
            // SetDefaults, and Load then overwrites its values unchecked.
            if(_firstStartup)
            {
                DbC.Assert(this, sender.DatasetIsInInitialState, "Dataset of this DAM is not in initial state. The following persistence loading or SetDefaults would overwrite the changes you made so far.");
                _firstStartup = false;
            }
        }

        public string TechnicalFrameName
        {
            get { return GetConfigAttribute("TechnicalEnvironmentName"); }
        }

        public string ApplicationFrameName
        {
            get { return GetConfigAttribute("ApplicationEnvironmentName"); }
        }

        /// <summary>
        /// Sealed; main ports report finished deactivation to the state machine contribution,
        /// whereas dynamic ports answer their port connect client.
        /// </summary>
        internal sealed override void DeactivationFinishedNoMoreRunningCoRoutines(int requestId)
        {
            StatemachineContribution.ModuleDeactivateResponse(requestId, CoDIAException.Success);
        }
    }
}
