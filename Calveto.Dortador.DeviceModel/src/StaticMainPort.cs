/*
 * Acts as the main port of a Profinet device model. Initialize builds an Obtanor bridge and a
 * Profinet bridge, InitializeServicesRequest links each one to a merged parent communication
 * server, and the Get methods wrap them in transaction servers, so Initialize must run first.
 * Device identification is a resumable sequence: it reads the IaM0 record and checks its order ID
 * against the pattern for the configured device type. Every sequence runs through a public entry
 * that packs its parameters, a proxy that unpacks them, and an _Impl body that resumes at
 * context.ExecutionPosition. The activate and deactivate sequences finish in one step without
 * doing any work.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.Communication;
using PrireLin.Frameworks.Communication.Profinet;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Infrastructure.ModuleTimerService;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using Calveto.Dortador.DeviceModel.Structure;
using PrireLin.Frameworks.BaseModules.ProtocolSpecific;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using Calveto.Dortador.Shared;


namespace Calveto.Dortador.DeviceModel
{
    /// <summary>
    /// DEVICE MODEL
    /// </summary>
    [DynamicRequiredService("ParametersAdapter", typeof(PrireLin.Services.Application.StartStopServerService.IStartStopServerServer))]

    [RequiredService("Licensing", typeof(PrireLin.Services.Application.Licensing.LicensingService.ILicensingServer))]

    [RequiredService("FunctionManager", typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))]
    [RequiredService("HostData", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
    [RequiredService("FunctionManager", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
    [RequiredService("Messaging", typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer))]
    [RequiredService("Licensing", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]

    [DynamicRequiredService("Communication", typeof(IDeviceModelCommunicationServer))]
    [DynamicRequiredService("Communication", typeof(IDeviceParameterMonitoringServer))]
    public class StaticMainPort : ProfinetDeviceModelStaticMainPortBase
    {
        /// <summary>
        /// InitializeServicesRequest creates this and Dispose disposes it. It stays null if
        /// services were never initialized, and Dispose checks for that.
        /// </summary>
        PrireLin.Services.Implementation.Infrastructure.ModuleTimerService.ModuleTimerClient _timerClient;

        /// <summary>
        /// Both bridges are created once in Initialize. Every transaction server built by
        /// GetObtanorBridge or GetProfinetBridge shares them.
        /// </summary>
        private ObtanorBridge _obtanorBridge;
        private ProfinetBridge _profinetBridge;

        /// <summary>
        /// Records the kind of the last identification failure. DeviceType is the only failure
        /// value this class ever sets.
        /// </summary>
        private enum ELastDeviceIdentError
        {
            None,
            DeviceType
        }
        /// <summary>
        /// Kept across sequence runs on this instance. Once the mismatch message has been shown it
        /// holds DeviceType, so later mismatches fail silently until a match resets it to None.
        /// Example: the runs mismatch, mismatch, match, mismatch show the message on the first and
        /// fourth runs only.
        /// </summary>
        private ELastDeviceIdentError _lastDeviceIdentError = ELastDeviceIdentError.None;

        /// <summary>
        /// Passes SystemOnlineDeviceModel's type to the base constructor, and the OnlineDeviceModel
        /// property casts back to that type.
        /// </summary>
        public StaticMainPort()
            : base(typeof(SystemOnlineDeviceModel))
        {
        }

        /// <summary>
        /// Narrows the base dataset with as, so a dataset of another type gives null instead of an
        /// exception.
        /// </summary>
        public new SystemOfflineDeviceModel Dataset
        {
            get
            {
                return base.Dataset as SystemOfflineDeviceModel;
            }
        }

        /// <summary>
        /// Uses the same as-cast over the base online model. Device identification reads
        /// Dap.IaM.IaM0 through this property without a null check, so the model must be of this
        /// type when that sequence runs.
        /// </summary>
        public new SystemOnlineDeviceModel OnlineDeviceModel
        {
            get
            {
                return base.OnlineDeviceModel as SystemOnlineDeviceModel;
            }
        }

        /// <summary>
        /// Each call builds a new transaction server over the one shared Obtanor bridge, so this
        /// needs Initialize to have run first.
        /// </summary>
        public ITransactionManagementServer GetObtanorBridge(ITransactionManagementClient client)
        {
            return (new TransactionManagementServer(base.SequenceDomain, _obtanorBridge, client));
        }

        public ITransactionManagementServer GetProfinetBridge(ITransactionManagementClient client)
        {
            // Does the same as GetObtanorBridge over the Profinet bridge: it builds a new server
            // on each call and needs Initialize to have run.
            return (new TransactionManagementServer(base.SequenceDomain, _profinetBridge, client));
        }
        /// <summary>
        /// Not cached. Each read fetches the DeviceTypeId attribute and looks up its constants
        /// again.
        /// </summary>
        public DortadorConst.DortadorDeviceTypeConstBase DortadorDeviceTypeConsts
        {
            get
            {
                string deviceTypeId = GetConfigAttribute("DeviceTypeId");
                return DortadorConst.GetDeviceTypeConsts(deviceTypeId);
            }
        }

        /// <summary>
        /// SEQUENCE DEVICE IDENTIFICATION
        /// </summary>
        /// <param name="context">context parameter in C# style</param>
        /// <param name="explicitComm">explicit comm object for download/upload of explicit data object</param>
        /// <param name="numberOfOpenConnections">reference count for number of open connections</param>
        /// <param name="parameters">describes further instructions for open and close connections</param>
        private void Sequence_DeviceIdentification_Impl(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters)
        {
            // The locals are declared up front because a resumed call starts this method from the
            // top. They are then either assigned at position 0 or restored from the context.
            CoDIAException ex = default(CoDIAException);
            Calveto.Dortador.Shared.DortadorConst.DortadorDeviceTypeConstBase consts = default(Calveto.Dortador.Shared.DortadorConst.DortadorDeviceTypeConstBase);
            PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] dataobjects = default(PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[]);
            object[] messageboxparams = default(object[]);
            // A negative position means the coroutine runtime has not started this sequence.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // On any resume the four locals are popped in the reverse of the push order at the end
            // of this method. Both lists must change together, or the casts fail.
            if (context.ExecutionPosition != 0)
            {
                messageboxparams = ((object[])(context.PopObject()));
                dataobjects = ((PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])(context.PopObject()));
                consts = ((DortadorConst.DortadorDeviceTypeConstBase)(context.PopObject()));
                ex = ((CoDIAException)(context.PopObject()));
            }
            // Positions 0, 1 and 2 are the only entry points, so anything above them means the
            // sequence has already completed.
            if (context.ExecutionPosition > 2)
            {
                throw new ExecutionFinishedException();
            }
            int position = context.ExecutionPosition;
            bool suspended = false;
            if (position == 0)
            {
                // Diagnostic hook: when the automatic-breakpoint check returns true for this
                // context, the attached debugger stops here.
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // Failure is preset, so every path that does not reach the successful match ends
                // with this result. That includes a failed read and a suppressed message.
                ex = new PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager.DeviceIdentificationFailedException();
                // Only IaM0 is requested, and its OrderId is what position 1 checks.
                dataobjects = new PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] {
                        OnlineDeviceModel.Dap.IaM.IaM0};
                // The read runs in a child context of this sequence, and position 1 judges its
                // outcome by context.ExecutionResult.
                explicitComm.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, dataobjects);
                context.Yield();
                // If the response is still pending, the sequence suspends and the next call
                // resumes at position 1. Otherwise it sets BreakAfterYield and continues to
                // position 1 in this same call.
                if (context.WaitForResponse(1))
                {
                    suspended = true;
                }
                else
                {
                    context.BreakAfterYield = true;
                    position = 1;
                }
            }
            // Position 1 runs either on resume or directly after an immediate response.
            if (!suspended && position == 1)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // An unsuccessful read skips the check entirely. No message is shown,
                // _lastDeviceIdentError is left as it is, and the preset failure is returned.
                if (context.ExecutionResult.IsSuccessful())
                {
                    // The constants are looked up only after a successful read.
                    consts = DortadorDeviceTypeConsts;
                    // The supported-type pattern comes from DortadorDeviceTypeConsts for the configured
                    // DeviceTypeId.
                    if (consts.OrderIdRegex.IsMatch(OnlineDeviceModel.Dap.IaM.IaM0.OrderId.Value))
                    {
                        // device identification successful
                        ex = CoDIAException.Success;
                        // A match clears the remembered failure, so the next mismatch shows the
                        // message again.
                        _lastDeviceIdentError = ELastDeviceIdentError.None;
                    }
                    else if (_lastDeviceIdentError != ELastDeviceIdentError.DeviceType)
                    {
                        // The unsupported order ID becomes argument {0} of the message text.
                        messageboxparams = new Object[] {OnlineDeviceModel.Dap.IaM.IaM0.OrderId.Value};
                        // The sequence yields right after this request and continues at position
                        // 2, either on resume or at once.
                        MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                                new LocalizedStringValue(
                                    "Calveto.Dortador.DeviceModel.Strings",
                                    "DeviceIdentification.Error.Messageboxtitle",
                                    "3333f8ad-5b93-434d-95e2-ec2cfe7c0984",
                                    "Error identifying device",
                                    "Title of error message box stating that device identification failed (Device ID)"),
                                new LocalizedStringValue(
                                    "Calveto.Dortador.DeviceModel.Strings",
                                    "DeviceIdentification.Error.Messageboxtext",
                                    "00000000-0003-0000-0036-000000000001",
                                    "The detected product is not supported by this application: {0}",
                                    "Error message of device model when product code is incorrect during device identification",
                                    messageboxparams)
                                );

                        context.Yield();
                        // Makes the same suspend-or-continue choice as at position 0, here
                        // resuming at position 2.
                        if (context.WaitForResponse(2))
                        {
                            suspended = true;
                        }
                        else
                        {
                            context.BreakAfterYield = true;
                            position = 2;
                        }
                    }
                }
            }
            // Reached only through the message branch, whether resumed later or straight after it.
            if (!suspended && position == 2)
            {
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // The flag is set only after the message step, so consecutive mismatches do not
                // repeat the message. ex is still the preset failure here.
                _lastDeviceIdentError = ELastDeviceIdentError.DeviceType;
            }
            // Not being suspended means every step that runs is done. ex becomes the sequence
            // result and the state moves to Result.
            if (!suspended)
            {
                context.SetSequenceResult(ex);
                context.ExecutionState = SequenceContext.SequenceExecutionState.Result;
                return;
            }
            // Suspending saves the locals and writes the three parameters back into
            // SequenceParameters, so the proxy can pass them to this method again when it resumes.
            context.PushObject(ex);
            context.PushObject(consts);
            context.PushObject(dataobjects);
            context.PushObject(messageboxparams);
            ((object[])(context.SequenceParameters))[0] = explicitComm;
            ((object[])(context.SequenceParameters))[1] = numberOfOpenConnections;
            ((object[])(context.SequenceParameters))[2] = parameters;
        }
        /// <summary>
        /// Runs on every step and casts the three slots back to their types. The slot order must
        /// match the public entry and the write-back at the end of the Impl method.
        /// </summary>
        [SequenceImplementationFound()]
        private void Sequence_DeviceIdentification_Proxy(SequenceContext context)
        {
            object[] inParameters;
            inParameters = ((object[])(context.SequenceParameters));
            this.Sequence_DeviceIdentification_Impl(context, ((IExplicitDataObjectCommunicationServer)(inParameters[0])), ((int)(inParameters[1])), ((BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters)(inParameters[2])));
        }
        public override void Sequence_DeviceIdentification(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters parameters)
        {
            // The proxy, not the Impl method, becomes the function the context runs, so the
            // parameters travel inside the context between steps.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_DeviceIdentification_Proxy);
            // A null context starts a fresh run. A disposed context belongs to a finished run and
            // is rejected.
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Slot 0 holds explicitComm, slot 1 the connection count and slot 2 the open
            // parameters.
            object[] sequenceParameters = new object[3];
            sequenceParameters[0] = explicitComm;
            sequenceParameters[1] = numberOfOpenConnections;
            sequenceParameters[2] = parameters;
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// Maps an FDT Obtanor open request to bridge parameters. The channel number is made
        /// 1-based, so channel number 0 becomes 1, and the result is narrowed to ushort.
        /// </summary>
        public ObtanorBridge.ObtanorBridgeCommParams OpenRequestToCommParams(PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorOpenRequestParameters openRequest)
        {
            // Only the channel depends on the request, and the other four arguments are fixed.
            // Example: ChannelIdent2ChannelNo returning 3 gives 4.
            return new ObtanorBridge.ObtanorBridgeCommParams(0,
                (ushort)(Calveto.Dortador.Shared.DortadorConst.Fdt.ChannelIdent2ChannelNo(openRequest.Channel) + 1U),
                1,
                45442,
                240);
        }
        /// <summary>
        /// initialization communication services (obtanor bridge)
        /// </summary>
        protected override void Initialize()
        {
            // The bridge receives OpenRequestToCommParams as a delegate, so it maps each Obtanor
            // open request to parameters itself.
            _obtanorBridge = new ObtanorBridge(this.SequenceDomain, new ObtanorBridge.OpenRequestToCommParamsDelegate(this.OpenRequestToCommParams));
            // The Profinet bridge is built from the sequence domain alone, with no mapping
            // delegate.
            _profinetBridge = new ProfinetBridge(this.SequenceDomain);
        }

        /// <summary>
        /// INIT SERVICES REQUEST
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Each bridge gets a parent server built around its own client. This relies on the
            // bridge fields that Initialize sets.
            IDeviceModelCommunicationClient parentClient = _obtanorBridge.GetClient();
            IDeviceModelCommunicationServer parentServer = GetMergingDeviceModelParentCommunication(parentClient);
            _obtanorBridge.SetParent(parentServer);
            
            // Repeats the same wiring for the Profinet bridge.
            parentClient = _profinetBridge.GetClient();
            parentServer = GetMergingDeviceModelParentCommunication(parentClient);
            _profinetBridge.SetParent(parentServer);
            // The timer client must exist before CreateTimer. Only the Obtanor bridge is given a
            // timer.
            _timerClient = new ModuleTimerClient();

            _obtanorBridge.SetTimer(this.CreateTimer(_timerClient));

            // The response is reported only after both bridges have parents and the timer is set,
            // all within this call.
            base.InitializeServicesResponse();

        }
        /// <summary>
        /// ON PERSISTENCE SET
        /// </summary>
        public override void OnPersistenceSet()
        {
            // Adds nothing to the base behavior.
            base.OnPersistenceSet();
        }

        /// <summary>
        /// SEQUENCE ACTIVATEMODULE
        /// </summary>
        /// <param name="context">context parameter in C# style</param>
        private void Sequence_ActivateModule_Impl(SequenceContext context)
        {
            // A single-step sequence. It saves no locals, so nothing is restored on resume, and
            // any position above 0 means it has already completed.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();


            // Reaches Result without setting a sequence result or yielding.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Result;
        }
        [SequenceImplementationFound()]
        private void Sequence_ActivateModule_Proxy(SequenceContext context)
        {
            object[] inParameters;
            // The parameter array is empty for this sequence and is not used.
            inParameters = ((object[])(context.SequenceParameters));
            this.Sequence_ActivateModule_Impl(context);
        }
        /// <summary>
        /// Follows the same entry pattern as device identification, with an empty parameter array.
        /// </summary>
        protected override void Sequence_ActivateModule(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ActivateModule_Proxy);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// SEQUENCE DEACTIVATEMODULE
        /// </summary>
        /// <param name="context">context parameter in C# style</param>
        private void Sequence_DeactivateModule_Impl(SequenceContext context)
        {
            // Has the same single-step shape as ActivateModule: nothing to restore, no yield, and
            // it finishes at position 0.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();


            context.ExecutionState = SequenceContext.SequenceExecutionState.Result;
        }
        [SequenceImplementationFound()]
        private void Sequence_DeactivateModule_Proxy(SequenceContext context)
        {
            object[] inParameters;
            inParameters = ((object[])(context.SequenceParameters));
            this.Sequence_DeactivateModule_Impl(context);
        }
        /// <summary>
        /// Follows the same entry pattern with an empty parameter array.
        /// </summary>
        protected override void Sequence_DeactivateModule(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_DeactivateModule_Proxy);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// SEQUENCE ACTIVATEONLINESERVICES
        /// </summary>
        /// <param name="context">context parameter in C# style</param>
        private void Sequence_ActivateOnlineServices_Impl(SequenceContext context)
        {
            // Has the same single-step shape: any position above 0 is rejected as finished.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();


            context.ExecutionState = SequenceContext.SequenceExecutionState.Result;
        }
        [SequenceImplementationFound()]
        private void Sequence_ActivateOnlineServices_Proxy(SequenceContext context)
        {
            object[] inParameters;
            inParameters = ((object[])(context.SequenceParameters));
            this.Sequence_ActivateOnlineServices_Impl(context);
        }
        /// <summary>
        /// Follows the same entry pattern with an empty parameter array.
        /// </summary>
        protected override void Sequence_ActivateOnlineServices(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ActivateOnlineServices_Proxy);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// SEQUENCE DEACTIVATEONLINESERVICES
        /// </summary>
        /// <param name="context">context parameter in C# style</param>
        private void Sequence_DeactivateOnlineServices_Impl(SequenceContext context)
        {
            // Has the same single-step shape: the body only checks the position, offers the debug
            // break and sets Result.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();


            context.ExecutionState = SequenceContext.SequenceExecutionState.Result;
        }
        [SequenceImplementationFound()]
        private void Sequence_DeactivateOnlineServices_Proxy(SequenceContext context)
        {
            object[] inParameters;
            inParameters = ((object[])(context.SequenceParameters));
            this.Sequence_DeactivateOnlineServices_Impl(context);
        }
        protected override void Sequence_DeactivateOnlineServices(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_DeactivateOnlineServices_Proxy);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// SEQUENCE ACTIVATEOFFLINESERVICES
        /// </summary>
        /// <param name="context">context parameter in C# style</param>
        private void Sequence_ActivateOfflineServices_Impl(SequenceContext context)
        {
            // Has the same single-step shape as the other activate and deactivate sequences.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();


            context.ExecutionState = SequenceContext.SequenceExecutionState.Result;
        }
        [SequenceImplementationFound()]
        private void Sequence_ActivateOfflineServices_Proxy(SequenceContext context)
        {
            object[] inParameters;
            inParameters = ((object[])(context.SequenceParameters));
            this.Sequence_ActivateOfflineServices_Impl(context);
        }
        protected override void Sequence_ActivateOfflineServices(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ActivateOfflineServices_Proxy);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// SEQUENCE DEACTIVATEOFFLINESERVICES
        /// </summary>
        /// <param name="context">context parameter in C# style</param>
        private void Sequence_DeactivateOfflineServices_Impl(SequenceContext context)
        {
            // Has the same single-step shape: it completes in the call that starts it.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();


            context.ExecutionState = SequenceContext.SequenceExecutionState.Result;
        }
        [SequenceImplementationFound()]
        private void Sequence_DeactivateOfflineServices_Proxy(SequenceContext context)
        {
            object[] inParameters;
            inParameters = ((object[])(context.SequenceParameters));
            this.Sequence_DeactivateOfflineServices_Impl(context);
        }
        protected override void Sequence_DeactivateOfflineServices(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_DeactivateOfflineServices_Proxy);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
        /// <summary>
        /// Dispose by DAP dispatcher, freeing unmanaged resources (redundant services dispose)
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The timer client is disposed only when disposing is true, _disposed is not yet set
            // and InitializeServicesRequest has created it. base.Dispose runs in every case.
            if (disposing && !this._disposed && _timerClient != null)
            {
                _timerClient.Dispose();
            }

            base.Dispose(disposing);
        }

    }
}
