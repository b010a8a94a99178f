#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Frameworks.GUIBase.ServiceSupport;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

#endregion

namespace PrireLin.Frameworks.GUIBaseModule
{
    /// <summary>
    /// The port's part in the module's lifetime, written out as the CoRoutine compiler would: it takes the
    /// function execution server and the GUI function's initialization data when the services are handed
    /// over, hooks the port's activation and deactivation, and runs the two sequences that hand the
    /// services to the GUI (BaseForm.ActivateServices) and take them back (DeactivateServices), each
    /// answered to the module builder when the GUI reports that it has finished.
    /// </summary>
    public sealed partial class GuiBaseControlPort
    {
        protected override void InitializeServicesInternal(RequiredServices requiredServices)
        {
            base.InitializeServicesInternal(requiredServices);

            _functionExecutionServer = requiredServices.GetService("FunctionManager", typeof(IFunctionExecutionServer)) as IFunctionExecutionServer;
            _guiInitData = requiredServices.GetPortInitializationData() as GUIFunctionInitializationData;
            // the GUI's managers take their servers on the GUI thread, in order before the activation
            BeginInvoke(new InitializeServiceDelegate(Control.GuiMessagingClient.InitializeService), new object[] { requiredServices.GetService("Messaging", typeof(IMessagingServer)) });
            BeginInvoke(new InitializeDataAccessServiceDelegate(Control.GuiDataAccessClient.InitializeService), new object[] { null, requiredServices.GetService(DefaultDataAccessPortName, typeof(IDataAccessServer)) });
            BeginInvoke(new InitializeBaseSubscriptionServiceDelegate(Control.GuiBaseSubscriptionClient.InitializeService), new object[] { null, requiredServices.GetService(DefaultDataAccessPortName, typeof(IExtendedBaseSubscriptionServer)) });

            PortConnectClient.PortActivateRequest += new StateChangeRequestDelegate(Port_ActivateRequest);
            PortConnectClient.PortDeactivateRequest += new StateChangeRequestDelegate(Port_DeactivateRequest);
        }

        /// <summary>
        /// The GUI's open arguments: the values the GUI function was started with, as text.
        /// </summary>
        private string[] GetFunctionOpenParams()
        {
            List<string> openParams = new List<string>();
            CoDIAValueFunctionParameters valueParameters = (_guiInitData == null) ? null : _guiInitData.FunctionParameters as CoDIAValueFunctionParameters;
            if (valueParameters != null && valueParameters.Parameter != null)
            {
                foreach (CoDIAValue value in valueParameters.Parameter)
                {
                    openParams.Add(value == null ? null : value.ToString());
                }
            }
            return openParams.ToArray();
        }

        /// <summary>
        /// Position 0 hands the services to the GUI (on the GUI thread) and waits until it calls
        /// ActivateServiceFinished; position 1 goes back to the module's thread, which the GUI's call left;
        /// position 2 answers the activation with the GUI's result.
        /// </summary>
        private void Sequence_Port_ActivateRequest_Impl_F66D5412(SequenceContext context, int requestId)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 2)
                throw new ExecutionFinishedException();
            CoDIAException result = context.ExecutionPosition == 2 ? (CoDIAException)context.PopObject() : null;

            if (context.ExecutionPosition == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                Log.Debug(this, "Sequence_Port_ActivateRequest", null);
                BeginInvoke(new ActivateServicesDelegate(Control.ActivateServices), new object[] { ResourceManager,
                                         new Hashtable(ModuleConfig),
                                         _dtmFamilySettings,
                                         GetFunctionOpenParams(),
                                         new CloseControlRequestDelegate(CloseControlRequest),
                                         new DeactivateServiceFinishedDelegate(ActivateServiceFinished),
                                         null });
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = requestId;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (context.ExecutionPosition < 2)
            {
                result = context.ExecutionResult.ResponseCode ?? CoDIAException.Success;
                Sequence_SynchronizeToCoDIAThread(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.PushObject(result);
                    context.SequenceParameters[0] = requestId;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            PortConnectClient.PortActivateResponse(requestId, result);
            context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedOk;
        }

        /// <summary>
        /// Position 0 asks the GUI (on the GUI thread) to give its services back and waits until it calls
        /// GuiBaseControlDeactivationFinished; position 1 goes back to the module's thread, which the GUI's
        /// call left; position 2 answers the deactivation with the GUI's result.
        /// </summary>
        private void Sequence_StatemachineContribution_DeactivateRequest_Impl_7D6E147B(SequenceContext context, int requestId)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 2)
                throw new ExecutionFinishedException();
            CoDIAException result = context.ExecutionPosition == 2 ? (CoDIAException)context.PopObject() : null;

            if (context.ExecutionPosition == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                Log.Debug(this, "Sequence_StatemachineContribution_DeactivateRequest", null);
                BeginInvoke(new DeactivateServiceDelegate(Control.DeactivateServices), new object[] { new DeactivateServiceFinishedDelegate(GuiBaseControlDeactivationFinished) });
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = requestId;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (context.ExecutionPosition < 2)
            {
                result = context.ExecutionResult.ResponseCode ?? CoDIAException.Success;
                Sequence_SynchronizeToCoDIAThread(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.PushObject(result);
                    context.SequenceParameters[0] = requestId;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            PortConnectClient.PortDeactivateResponse(requestId, result);
            context.ExecutionState = SequenceContext.SequenceExecutionState.FinishedOk;
        }
    }
}
