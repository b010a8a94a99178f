#region Using Directives

using System;
using System.Diagnostics;
using System.Resources;
using System.Runtime.Remoting;
using System.Windows.Forms;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.ServiceSupport;
using BrinoLin.Services.AbstractService;
using PrireLin.Infrastructure.PersistentSettings;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Services.Implementation.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation.Proxies.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Implementation.Proxies.Application.UserInteraction.MessagingService;

#endregion

namespace PrireLin.Frameworks.GUIBaseModule
{
    /// <summary>
    /// This class represents a CoDIA module.
    /// <para>
    /// This module provides services to the Device Application for loading and 
    /// presenting GUIs.
    /// </para>
    /// Standard required services are:
    /// <list type="bullet">
    /// 	<item>
    /// 		<term>IDataAccessServer</term>
    /// 	</item>
    /// 	<item>
    /// 		<term>ISubscriptionServer</term>
    /// 	</item>
    /// 	<item>
    /// 		<term>IMessagingServer</term>
    /// 	</item>
    /// </list>
    /// <para>The GUIBase manages GUIs as defined in the GUIBase-GDE.</para>
    /// </summary>
    [RequiredService("Default", typeof (IExtendedBaseSubscriptionServer))]
    [RequiredService("Messaging", typeof (IMessagingServer))]
    [RequiredService("Default", typeof (IDataAccessServer))]
    [RequiredService("FunctionManager", typeof (IFunctionExecutionServer))]
    public sealed partial class GuiBaseControlPort : DynamicPortBase, IControlPort, IPortConnectServer
    {
        #region Constants

        public const String DefaultDataAccessPortName = "Default";

        #endregion

        #region Member Variables

        private int _activationContextRequestId;
        private int _deactivationContextRequestId;

        private IFunctionExecutionServer _functionExecutionServer;
        private GUIFunctionInitializationData _guiInitData;
        private PersistentSettingsStorageBase _dtmFamilySettings;

        #endregion
        #region Member Accessors

        /// <summary>
        /// Returns null when the control is not an IGuiBaseControl. The members below use it
        /// without a null check.
        /// </summary>
        private IGuiBaseControl Control
        {
            get { return _control as IGuiBaseControl; }
        }
        #endregion

        #region Plugin Overrides

        /// <summary>
        /// Constructor
        /// </summary>
        public GuiBaseControlPort()
            : base(false)
        {
        }

        /// <summary>
        /// Disposes this object if <paramref name="disposing"/> is true.
        /// </summary>
        /// <param name="disposing"><c>true</c> if <see cref="IDisposable.Dispose"/> is called. <c>false</c> if the destructor is called.</param>
        protected override void Dispose(bool disposing)
        {
            // _dtmFamilySettings is only created in Initialize. Disposing a port that was never
            // initialized would therefore throw a NullReferenceException here.
            if (disposing)
            {
                _dtmFamilySettings.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Triggers the initialization process of the <see cref="IControlPort"/> instance.
        /// </summary>
        protected override void Initialize()
        {
            // Control is _control cast with "as". If the attached control does not implement
            // IGuiBaseControl, Control is null and this call throws.
            Control.SetExecutionEnvironment(ApplicationFrameName, TechnicalFrameName);

            String family;
            // Settings are stored per user and per device family. Without a "DTM Family" config
            // attribute the module logs an error and shares the "Common" storage with other
            // modules that also lack the attribute.
            if (ModuleConfig.Contains("DTM Family"))
            {
                family = GetConfigAttribute("DTM Family");
            }
            else
            {
                Log.Error(this, "Config Attribute \"DTM Family\" not found in module config", null);
                family = "Common";
            }
            _dtmFamilySettings = new PerUserPersistentSettingsStorage(family);
        }

        /// <summary>
        /// <para>
        /// Called by the device application to request all services to be initialized that are required to do this.
        /// </para>
        /// <para>
        /// The subclass must call <see cref="DynamicPortBase.InitializeServicesResponse"/> after the service initialization is complete so that further initialization may complete.
        /// </para>
        /// </summary>
        /// <param name="requiredServices">Required service descriptions in a dictionary with StatemachinePortAlias keys.</param>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // No services need setting up here. The response is sent at once so that the rest of
            // the initialization can continue.
            InitializeServicesResponse();
        }

        /// <summary>
        /// <para>
        /// Gets an AbstractClient instance that may be used to access the service described by the parameters.
        /// </para>
        /// <para>
        /// The instance returned will return a proxy instance that connects to the service described.
        /// </para>
        /// </summary>
        /// <param name="portAliasName"><see cref="StatemachinePortAlias"/> of the instance that selects the service instance provider. Ignored for defaults.</param>
        /// <param name="requestedService">Type of the service referenced by this request. This is usually a client class derived from <see cref="PrireLin.Services.Implementation.Proxies.AbstractServiceClientProxy"/> or an interface derived from <see cref="PrireLin.Services.Application.AbstractApplicationService.IAbstractServerServiceClient"/>.</param>
        /// <returns>The <see cref="AbstractClient"/> instance that is used to access the server instance described by the parameters.</returns>
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            // Each GUI-facing service is handed out as a proxy or wrapper around the client the
            // control exposes. The casts throw InvalidCastException if the control's client does
            // not implement the expected client interface.
            if (requestedService == typeof(IExtendedBaseSubscriptionServer))
            {
                return new ExtendedBaseSubscriptionClientWrapper((IExtendedBaseSubscriptionClient) Control.GuiBaseSubscriptionClient);
            }
            if (requestedService == typeof(IDataAccessServer))
            {
                return new DataAccessClientProxy((IDataAccessClient) Control.GuiDataAccessClient);
            }
            if (requestedService == typeof(IMessagingServer))
            {
                return new MessagingClientProxy((IMessagingClient) Control.GuiMessagingClient);
            }
            if (requestedService == typeof(IFunctionExecutionServer))
            {
                // The function execution client is created new on every request rather than taken
                // from the control.
                return new FunctionExecutionClient();
            }

            // Any requested service type not handled above falls back to the base port's lookup.
            return base.GetServiceClient(portAliasName, requestedService);
        }
        #endregion
        #region Plugin

        /// <summary>
        /// This method shows the GUIs window.
        /// </summary>
        /// <param name="requestId">RequestId of the activation request.</param>
        private void Port_ActivateRequest(int requestId)
        {
            // Activation runs in SequenceDomain. Deactivation uses SequenceDomainShutdown, so the
            // two kinds of sequence are scheduled in separate domains.
            SequenceContext context = new SequenceContext(SequenceDomain);
            // The request id is stored so that ActivateServiceFinished can resume this exact
            // sequence. If a second activation starts before the first one finishes, it overwrites
            // this id.
            _activationContextRequestId = context.RequestIdentifier;
            Sequence_Port_ActivateRequest(context, requestId);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.AllowCallingCoDIAThread)]
        [SynchronousExecutionAllowed]
        private void Sequence_Port_ActivateRequest_Proxy_F66D5412(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_Port_ActivateRequest_Impl_F66D5412(context, (Int32) parameters[0]);
        }


        /// <summary>
        /// Starts the activation coroutine. The requestId goes into the parameter array and is
        /// unboxed again as Int32 at index 0 in the proxy.
        /// </summary>
        private void Sequence_Port_ActivateRequest(SequenceContext context, int requestId)
        {
            SequenceFunction aFunction = new SequenceFunction(Sequence_Port_ActivateRequest_Proxy_F66D5412);

            if (context == null)
                context = new SequenceContext();

            // A context whose sequence has already finished cannot be reused. A caller must pass a
            // new context, or null to get a fresh one.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = aFunction;

            Object[] parameters = new object[1];
            parameters[0] = requestId;
            SequenceContext coded_context = context;

            CoRoutine.ExecuteSequence(coded_context, parameters);
        }

        /// <summary>
        /// Called from the GUI when the activation has finished.
        /// </summary>
        /// <param name="result">The result of the (de-) activation process.</param>
        public void ActivateServiceFinished(CoDIAException result)
        {
            // Resumes the activation sequence that is waiting for the GUI. The CoDIAException
            // result becomes that sequence's execution result.
            CoRoutine.ContinueSequence(_activationContextRequestId, result);
        }


        /// <summary>
        /// Called from the device application to close the control.
        /// </summary>
        public void CloseControlRequest()
        {
            // Close requests are rejected once this port has been disposed.
            DbC.RequireNotDisposed(this, _disposed);

            SequenceContext context = new SequenceContext(SequenceDomain);
            Sequence_CloseControlRequest(context);
        }

        /// <summary>
        /// Resumable body of the close sequence. It runs again after each awaited response.
        /// ExecutionPosition says which step to resume at: 0 is a fresh start, 1 is after the
        /// thread synchronization, 2 is after the cancel response. Any higher value means the
        /// sequence already ran to the end.
        /// </summary>
        private void Sequence_CloseControlRequest_Impl_B6B006BE(SequenceContext context)
        {
            SequenceContext syncContext = null;
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionStateRunning;
            // On every resume after the first pass, the sync context pushed before the previous
            // return sits on the context stack. It must be popped here so the stack stays balanced
            // and syncContext is available to the later steps.
            if (context.ExecutionPosition != 0)
                syncContext = (SequenceContext) context.PopObject();

            int position = context.ExecutionPosition;
            if (position > 2)
                throw new ExecutionFinishedException();

            if (position < 1)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                Log.Debug(this, "Sequence_CloseControlRequest", null);
                syncContext = new SequenceContext(context);
                Sequence_SynchronizeToCoDIAThread(syncContext);
                context.Yield();
                // If a response is still outstanding, the sync context is saved and the method
                // returns. The coroutine runtime calls back in with position 1 once the switch to
                // the CoDIA thread has finished.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(syncContext);
                    return;
                }
                // The response was already present, so execution falls through to the next step in
                // the same call instead of waiting for a resume.
                context.BreakAfterYield = true;
            }

            if (position < 2)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // Cancels the GUI's function instance through the function execution server. This
                // step runs on the CoDIA thread because the synchronization step has already
                // completed. It uses _guiInitData, so that data must be set before a close request
                // arrives.
                _functionExecutionServer.CancelRequest(context.RequestIdentifier, _guiInitData.FunctionInstanceHandle);
                context.Yield();
                // Waits for the CancelResponse. The final block checks that the result has that
                // type and reports success.
                if (context.WaitForResponse(2))
                {
                    context.PushObject(syncContext);
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // The result at this point must be the cancel response. Any other response type means
            // the resume positions and the awaited requests have fallen out of step.
            DbC.Assert(this, context.ExecutionResult.Result is FunctionExecutionClientData.CancelResponse, "Wrong response received", null);
            DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "CancelRequest failed", null);
            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionStateFinished;
        }

        [SequenceImplementationFound(SequenceSynchronizationType.AllowCallingCoDIAThread)]
        private void Sequence_CloseControlRequest_Proxy_B6B006BE(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_CloseControlRequest_Impl_B6B006BE(context);
        }


        private void Sequence_CloseControlRequest(SequenceContext context)
        {
            SequenceFunction aFunction = new SequenceFunction(Sequence_CloseControlRequest_Proxy_B6B006BE);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = aFunction;

            Object[] parameters = new object[0];

            CoRoutine.ExecuteSequence(context, parameters);
        }


        /// <summary>
        /// This method starts the deactivation of the GUI.
        /// </summary>
        /// <param name="requestId">RequestId of the deactivation request.</param>
        private void Port_DeactivateRequest(int requestId)
        {
            SequenceContext context = new SequenceContext(SequenceDomainShutdown);
            // The id is kept so that GuiBaseControlDeactivationFinished can continue this
            // sequence. Only the most recent deactivation can be resumed.
            _deactivationContextRequestId = context.RequestIdentifier;
            Sequence_StatemachineContribution_DeactivateRequest(context, requestId);
        }

        /// <summary>
        /// Called from the GUI when the deactivation has finished.
        /// </summary>
        /// <param name="result">The result of the (de-) activation process.</param>
        public void GuiBaseControlDeactivationFinished(CoDIAException result)
        {
            // Resumes the pending deactivation sequence with the result the GUI reported.
            CoRoutine.ContinueSequence(_deactivationContextRequestId, result);
        }


        [SynchronousExecutionAllowed]
        [SequenceImplementationFound(SequenceSynchronizationType.AllowCallingCoDIAThread)]
        private void Sequence_StatemachineContribution_DeactivateRequest_Proxy_7D6E147B(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_StatemachineContribution_DeactivateRequest_Impl_7D6E147B(context, (Int32) parameters[0]);
        }


        private void Sequence_StatemachineContribution_DeactivateRequest(SequenceContext context, int requestId)
        {
            SequenceFunction aFunction = new SequenceFunction(Sequence_StatemachineContribution_DeactivateRequest_Proxy_7D6E147B);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = aFunction;

            Object[] parameters = new object[1];
            parameters[0] = requestId;
            SequenceContext coded_context = context;

            CoRoutine.ExecuteSequence(coded_context, parameters);
        }
        /// <summary>
        /// Dispatches a delegate to the CoDIA thread. When the invoke target lives in another
        /// AppDomain, the call goes through the control's own BeginInvoke path instead of the
        /// remoting proxy. When the caller is already on the right thread, the delegate runs
        /// synchronously and inline.
        /// </summary>
        private void BeginInvoke(Delegate aDelegate, object[] args)
        {
            if (RemotingServices.IsObjectOutOfAppDomain(CoDIAInvoke))
            {
                Control.CustomBeginInvoke(aDelegate, args);
            }
            else if (CoDIAInvoke.InvokeRequired)
            {
                CoDIAInvoke.BeginInvoke(aDelegate, args);
            }
            else
            {
                aDelegate.DynamicInvoke(args);
            }        
        }

        public static void ForceRealReference()
        {
        }
        #endregion
    }
}
