/*
 * Main port that does no initialization work and needs no services: service initialization is
 * acknowledged right away. It also lets module code register and unregister worker threads with
 * the state machine contribution.
 */
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public class
        EmptyStaticMainPort :
        MainPortBase
    {
        protected override void Initialize()
        {
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            InitializeServicesResponse();
        }

        public void AddModuleWorkerThread(PrireLin.Infrastructure.Threading.IModuleWorkerThread workerThread)
        {
            // _disposed is tested first so the getter's not-disposed contract is never reached;
            // after disposal, or without a contribution, the call does nothing.
            if(!_disposed && StatemachineContribution != null)
                StatemachineContribution.AddModuleWorkerThread(workerThread);
        }

        public void RemoveModuleWorkerThread(PrireLin.Infrastructure.Threading.IModuleWorkerThread workerThread)
        {
            if(!_disposed && StatemachineContribution != null)
                StatemachineContribution.RemoveModuleWorkerThread(workerThread);
        }
    }
}
