/*
 * Builds a minimal device model module for the tests to load. The assembly attribute registers
 * four port types, a static main port and a dataset. The offline and online device models and
 * sessions each carry one I32 Setpoint, and its attributes decide how it may be written, whether
 * it is persisted and what refresh type its context holds. The ports work on sessions and a
 * dataset built from these classes. MainPort keeps the last instance in a static field and ends
 * every lifecycle sequence at once through Done, which makes Finish the sequence function and runs
 * it through CoRoutine.ExecuteSequence.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Licensing.LicensingService;
using PrireLin.Services.Application.StartStopServerService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

// The test assembly is a device model module, as a DTM's device model assembly declares one.
[assembly: ModuleDefinition(typeof(BaseModules.Tests.OfflinePort), typeof(BaseModules.Tests.OnlinePort), typeof(BaseModules.Tests.UploadPort), typeof(BaseModules.Tests.DataPort),
    StaticMainPort = typeof(BaseModules.Tests.MainPort), Dataset = typeof(BaseModules.Tests.Dataset))]

namespace BaseModules.Tests
{
    /// <summary>
    /// Of the four Setpoint declarations, only this offline model's carries Persistent, and Dataset
    /// is built from this model.
    /// </summary>
    public class OfflineDeviceModel : OfflineDeviceModelBase
    {
        [NoConstraints, DeviceParameterWritable, DAWritable, Persistent]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Normal)]
        public I32DataObject Setpoint;
    }

    /// <summary>
    /// Same Setpoint as the offline model but without Persistent; MainPort names this type to its
    /// base constructor.
    /// </summary>
    public class OnlineDeviceModel : OnlineDeviceModelBase
    {
        [NoConstraints, DeviceParameterWritable, DAWritable]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Normal)]
        public I32DataObject Setpoint;
    }

    public class OfflineSession : OfflineSessionBase
    {
        /// <summary>
        /// The offline session's Setpoint is only DAWritable, with no device-parameter write flag
        /// and no refresh-type context entry.
        /// </summary>
        [NoConstraints, DAWritable]
        public I32DataObject Setpoint;
    }

    public class OnlineSession : OnlineSessionBase
    {
        [NoConstraints, DeviceParameterWritable, DAWritable]
        [ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Normal)]
        public I32DataObject Setpoint;
    }

    public class Dataset : DataObjectContainerDatasetBase
    {
        /// <summary>
        /// Every Dataset instance wraps a new OfflineDeviceModel of its own, so no two datasets
        /// share data objects.
        /// </summary>
        public Dataset() : base(new OfflineDeviceModel(), 0) { }
    }

    /// <summary>
    /// Both data access ports need the service listed under the name "DataSync", which the upload
    /// port also requires.
    /// </summary>
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public class OfflinePort : DataAccessServerOfflinePortBase<OfflineSession>
    {
    }

    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public class OnlinePort : DataAccessServerOnlinePortBase<OnlineSession>
    {
    }

    /// <summary>The upload function of the device model; it locks the dataset through DataSync, as the DTMs' upload ports do.</summary>
    [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public class UploadPort : UploadPortBase
    {
        /// <summary>
        /// The upload port works on a new OnlineSession of its own, not on the one another port
        /// holds.
        /// </summary>
        public UploadPort() : base(new OnlineSession()) { }
        protected override void Initialize() { }
        /// <summary>
        /// Answers at once without touching the required services, so this port's service
        /// initialization finishes within the request.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices) { InitializeServicesResponse(); }
    }

    /// <summary>The function that reads device parameters on request.</summary>
    [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
    public class DataPort : DeviceDataAccessPortBase
    {
        public DataPort() : base(new OnlineSession()) { }
    }

    /// <summary>The device model's main port, with nothing of its own to do on (de)activation.</summary>
    [RequiredService("HostData", typeof(IBaseSubscriptionServer))]
    [RequiredService("Messaging", typeof(IMessagingServer))]
    [RequiredService("FunctionManager", typeof(IFunctionExecutionServer))]
    [RequiredService("FunctionManager", typeof(IBaseSubscriptionServer))]
    [RequiredService("Licensing", typeof(ILicensingServer))]
    [RequiredService("Licensing", typeof(IBaseSubscriptionServer))]
    [DynamicRequiredService("Communication", typeof(IDeviceModelCommunicationServer))]
    [DynamicRequiredService("Communication", typeof(IDeviceParameterMonitoringServer))]
    [DynamicRequiredService("ParametersAdapter", typeof(IStartStopServerServer))]
    public class MainPort : DeviceModelStaticMainPortBase
    {
        /// <summary>The main port the module builder created last.</summary>
        public static MainPort Instance;

        /// <summary>
        /// Each construction overwrites Instance, so if the builder creates several main ports,
        /// tests see only the newest.
        /// </summary>
        public MainPort() : base(typeof(OnlineDeviceModel)) { Instance = this; }

        /// <summary>
        /// Hides the base property with the concrete type; the explicit cast throws if the base
        /// dataset is not an OfflineDeviceModel.
        /// </summary>
        public new OfflineDeviceModel Dataset { get { return (OfflineDeviceModel)base.Dataset; } }

        /// <summary>
        /// The cast matches the type passed to the base constructor above.
        /// </summary>
        public new OnlineDeviceModel OnlineDeviceModel { get { return (OnlineDeviceModel)base.OnlineDeviceModel; } }

        protected override void Initialize() { }

        protected override void InitializeServicesRequest(RequiredServices requiredServices) { InitializeServicesResponse(); }

        /// <summary>
        /// None of these sequences has work to do, so each is finished through Done with no result
        /// values.
        /// </summary>
        protected override void Sequence_ActivateModule(SequenceContext context) { Done(context); }
        protected override void Sequence_DeactivateModule(SequenceContext context) { Done(context); }
        protected override void Sequence_ActivateOnlineServices(SequenceContext context) { Done(context); }
        protected override void Sequence_DeactivateOnlineServices(SequenceContext context) { Done(context); }
        protected override void Sequence_ActivateOfflineServices(SequenceContext context) { Done(context); }
        protected override void Sequence_DeactivateOfflineServices(SequenceContext context) { Done(context); }
        /// <summary>
        /// Completes with EDeviceDataState.Nothing as its only result, so the caller always hears
        /// that no device data changed.
        /// </summary>
        protected override void Sequence_IsDeviceDataChanged(SequenceContext context) { Done(context, EDeviceDataState.Nothing); }
        /// <summary>
        /// Ignores the communication server, connection count and open parameters and finishes at
        /// once.
        /// </summary>
        public override void Sequence_DeviceIdentification(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, OpenRequestParameters parameters) { Done(context); }

        /// <summary>
        /// Left empty, so no communication settings are copied from the offline model to the online
        /// one.
        /// </summary>
        public override void CopyCommunicationSettingsFromOfflineToOnlineDeviceModel() { }

        /// <summary>A sequence with nothing to wait for: it finishes at once with the given result.</summary>
        private static void Done(SequenceContext context, params object[] result)
        {
            // A null context is replaced with a new SequenceContext, so the two steps below always
            // have a context to work on.
            if (context == null) context = new SequenceContext();
            // Finish must be set as the sequence function before ExecuteSequence runs, because it
            // is the code that gets executed.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Finish);
            // The params array is wrapped in an outer array so that it arrives as one sequence
            // parameter; for Done(context, EDeviceDataState.Nothing), SequenceParameters[0] is
            // object[] { Nothing }, and with no results it is an empty array.
            CoRoutine.ExecuteSequence(context, new object[] { result });
        }

        /// <summary>
        /// The attribute marks Finish as a sequence implementation so that it can be used as the
        /// SequenceFunction.
        /// </summary>
        [SequenceImplementationFound]
        private static void Finish(SequenceContext context)
        {
            // The state passes through Executing to Finished, and the result is set between the
            // two, so the sequence ends with Success and the values Done was given.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            context.SetSequenceResult(CoDIAException.Success, (object[])context.SequenceParameters[0]);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
