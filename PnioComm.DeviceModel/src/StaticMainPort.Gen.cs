/*
 * Defines two device-module ports. StaticMainPort runs its lifecycle sequences (module activation
 * and deactivation, online and offline services, device identification and the data-change check)
 * through the coroutine runner, and each finishes in a single step. OfflineGuiPort provides
 * data-access and extended subscription services and starts topology management when the offline
 * port is activated. Every sequence follows the same three-part shape: an entry method wraps a
 * private proxy in a SequenceFunction, packs its arguments into an array and hands the context to
 * CoRoutine.ExecuteSequence; the proxy reads the arguments back from context.SequenceParameters
 * and calls the implementation; the implementation uses context.ExecutionPosition to tell a start,
 * a resume and a finished run apart. OfflineGuiPort relies on InitializeServicesRequest having
 * initialised its topology member before its activation sequence calls into that member.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Communication;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using PrireLin.Services.Application.Licensing.LicensingService;
using PrireLin.Services.Application.StartStopServerService;
using PrireLin.Services.Implementation.Application.Licensing.LicensingService;
using PrireLin.Services.Implementation.Application.StartStopServerService;
using PnioComm.DeviceModel.Structure;
using PrireLin.Frameworks.DataObjects.DefaultTrees;

namespace PnioComm.DeviceModel
{
    #region DeviceModel
        /// <summary>
        /// Each attribute pairs an alias with an interface, and the same alias may appear with
        /// several interfaces, as FunctionManager and Licensing both do here, so each pair is a
        /// separate requirement. ParametersAdapter is the only entry declared through
        /// DynamicRequiredService rather than RequiredService.
        /// </summary>
        [RequiredService("FunctionManager", typeof (IBaseSubscriptionServer))]
        [RequiredService("Messaging", typeof (IMessagingServer))]
        [RequiredService("Licensing", typeof (ILicensingServer))]
        [DynamicRequiredService("ParametersAdapter", typeof(IStartStopServerServer))]
        [RequiredService("HostData", typeof (IBaseSubscriptionServer))]
        [RequiredService("FunctionManager", typeof (IFunctionExecutionServer))]
        [RequiredService("Licensing", typeof (IBaseSubscriptionServer))]
        public class StaticMainPort : DeviceModelStaticMainPortBase
        {
            #region Constructor for StaticMainPort
            /// <summary>
            /// Passes null to the base constructor, so the main port is built without an online
            /// device model; the empty body adds no state of its own.
            /// </summary>
            public StaticMainPort()
                : base(null)
            {
            }
            #endregion
            
            #region Protected functions
            /// <summary>
            /// Left empty because this class declares no fields that need setting up.
            /// </summary>
            protected override void Initialize()
            {
            }

            /// <summary>
            /// None of the declared services is fetched from requiredServices here; the method
            /// answers straight away by calling InitializeServicesResponse and keeps no service
            /// reference.
            /// </summary>
            protected override void InitializeServicesRequest(RequiredServices requiredServices)
            {
                InitializeServicesResponse();
            }
            #endregion

            #region this overrides are not generated but defined here because they use same data model generated from ALO or DALB and we do not bother generating the same code again
            #region Functions for description
            /// <summary>
            /// Runs the base handling first, then sets the help file name in the dataset's
            /// environment information to a localized string taken from the
            /// PnioComm.DeviceModel.Strings resources under the HELPFILE key.
            /// </summary>
            public override void OnPersistenceSet()
            {
                base.OnPersistenceSet();

                // Because this assignment comes after base.OnPersistenceSet, it replaces any value
                // the base may have written to HelpFileName during the same call.
                this.Dataset.EnvironmentInformation.HelpFileName.Value = new LocalizedStringValue("PnioComm.DeviceModel.Strings", "HELPFILE", "4cbbd6ad-fcfd-4abf-a273-eb8d369cd2bf", "TDOCT-5050__ENG.pdf", "Filename of help file");
            }

            #endregion

            #region Functions for Activate Module

            #region Variable definition for Activate Module
        
            #endregion
    
            #region The implementation of Activate Module
            /// <summary>
            /// ExecutionPosition is the resume point kept in the context. A negative value means
            /// the sequence was never started and raises ExecutionNotStartedException, zero is the
            /// only valid entry, and any positive value raises ExecutionFinishedException because
            /// this body has no resume points. On the normal path it marks the context Running,
            /// offers an automatic debugger break and marks it Ready again, with no other work in
            /// between.
            /// </summary>
            private void Sequence_ActivateModule_Impl_1F689515(SequenceContext context)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                // Running is set before the finished check, so a context entered at a positive
                // position is left marked Running when the exception is thrown.
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                if (context.ExecutionPosition != 0)
                {
                }
        
                if (context.ExecutionPosition > 0)
                    throw new ExecutionFinishedException();
        
                // When the diagnostic hook reports an automatic breakpoint for this context, an
                // attached debugger stops here, just before the sequence completes.
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // Ready marks the run as complete; unlike DeviceIdentification and
                // IsDeviceDataChanged, this sequence sets no result before finishing.
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            /// <summary>
            /// This proxy is the method wrapped in the SequenceFunction delegate. It adapts the
            /// runner's single-argument shape to the implementation and forwards only the context,
            /// since this sequence takes no arguments.
            /// </summary>
            [SequenceImplementationFound]
            private void Sequence_ActivateModule_Proxy_1F689515(SequenceContext context)
            {
                object[] sequenceParameters = context.SequenceParameters;
                Sequence_ActivateModule_Impl_1F689515(context);
            }

            /// <summary>
            /// Init the Sequence_ActivateModule_Impl_1F689515() sequence with passed parameters
            ///
            /// Activates all services and the module itself
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            protected override void Sequence_ActivateModule(SequenceContext context)
            {
                // The delegate is stored on the context before the run starts, so the context
                // carries the body it is to execute.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ActivateModule_Proxy_1F689515);
        
                // A null context is replaced by a fresh one, so callers can start the sequence
                // without building a context; the new context exists only inside this call, and
                // the caller gets no reference to it.
                if (context == null) context = new SequenceContext();
                // A disposed context cannot be reused; the message tells the caller to pass a new
                // context or null instead.
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                // The empty array is the argument list handed to ExecuteSequence, and it matches a
                // proxy that reads no arguments.
                object[] identifier = {};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion

            #region Functions for Deactivate Module

            #region Variable definition for Deactivate Module
        
            #endregion
    
            #region The implementation of Deactivate Module
            /// <summary>
            /// Same single-step shape as the module-activation body: a negative or positive
            /// position throws, and position zero goes straight to Ready with no work.
            /// </summary>
            private void Sequence_DeactivateModule_Impl_79FB6235(SequenceContext context)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                // As in every body here, Running is set before the finished check, so a thrown
                // ExecutionFinishedException leaves this state behind.
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                if (context.ExecutionPosition != 0)
                {
                }
        
                if (context.ExecutionPosition > 0)
                    throw new ExecutionFinishedException();
        
                // The automatic breakpoint hook is checked just before the context returns to
                // Ready.
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            /// <summary>
            /// Forwards only the context, because the deactivation entry passes an empty argument
            /// list.
            /// </summary>
            [SequenceImplementationFound]
            private void Sequence_DeactivateModule_Proxy_79FB6235(SequenceContext context)
            {
                object[] sequenceParameters = context.SequenceParameters;
                Sequence_DeactivateModule_Impl_79FB6235(context);
            }

            /// <summary>
            /// Init the Sequence_DeactivateModule_Impl_79FB6235() sequence with passed parameters
            ///
            /// Deactivates all services and the module itself
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            protected override void Sequence_DeactivateModule(SequenceContext context)
            {
                // Same entry pattern as Sequence_ActivateModule: a null context is replaced, a
                // disposed one is rejected, the proxy delegate is stored and an empty argument
                // list goes to the runner.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DeactivateModule_Proxy_79FB6235);
        
                if (context == null) context = new SequenceContext();
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                object[] identifier = {};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion

            #region Functions for Activate Online Services

            #region Variable definition for Activate Online Services
        
            #endregion
    
            #region The implementation of Activate Online Services
            /// <summary>
            /// Same single-step body: position zero completes at once with state Ready and no
            /// result; a negative position throws ExecutionNotStartedException and a positive one
            /// throws ExecutionFinishedException.
            /// </summary>
            private void Sequence_ActivateOnlineServices_Impl_31B51EEE(SequenceContext context)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                if (context.ExecutionPosition != 0)
                {
                }
        
                if (context.ExecutionPosition > 0)
                    throw new ExecutionFinishedException();
        
                // Last chance to stop in a debugger before the online-services activation is
                // reported Ready.
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            [SequenceImplementationFound]
            private void Sequence_ActivateOnlineServices_Proxy_31B51EEE(SequenceContext context)
            {
                object[] sequenceParameters = context.SequenceParameters;
                Sequence_ActivateOnlineServices_Impl_31B51EEE(context);
            }

            /// <summary>
            /// Init the Sequence_ActivateOnlineServices_Impl_31B51EEE() sequence with passed parameters
            ///
            /// Activates all online services. I.e. services that are needed only when the associated device is online
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            protected override void Sequence_ActivateOnlineServices(SequenceContext context)
            {
                // The delegate built here must point at the matching proxy, because it is the only
                // link between this entry point and its implementation.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ActivateOnlineServices_Proxy_31B51EEE);
        
                // The null replacement and the disposed check below apply in the same way to every
                // entry method in this file.
                if (context == null) context = new SequenceContext();
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                object[] identifier = {};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion

            #region Functions for Deactivate Online Services

            #region Variable definition for Deactivate Online Services
        
            #endregion
    
            #region The implementation of Deactivate Online Services
            /// <summary>
            /// Single-step body for deactivating online services; the trace matches the activation
            /// body: position 0 runs to Ready, position 1 throws ExecutionFinishedException,
            /// position -1 throws ExecutionNotStartedException.
            /// </summary>
            private void Sequence_DeactivateOnlineServices_Impl_5C6DCC31(SequenceContext context)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                if (context.ExecutionPosition != 0)
                {
                }
        
                if (context.ExecutionPosition > 0)
                    throw new ExecutionFinishedException();
        
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            [SequenceImplementationFound]
            private void Sequence_DeactivateOnlineServices_Proxy_5C6DCC31(SequenceContext context)
            {
                object[] sequenceParameters = context.SequenceParameters;
                Sequence_DeactivateOnlineServices_Impl_5C6DCC31(context);
            }

            /// <summary>
            /// Init the Sequence_DeactivateOnlineServices_Impl_5C6DCC31() sequence with passed parameters
            ///
            /// Deactivates all online services. I.e. services that are needed only when the associated device is online
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            protected override void Sequence_DeactivateOnlineServices(SequenceContext context)
            {
                // Builds the delegate for the deactivation proxy and starts it through the same
                // runner call used by every sequence here.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DeactivateOnlineServices_Proxy_5C6DCC31);
        
                if (context == null) context = new SequenceContext();
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                object[] identifier = {};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion

            #region Functions for Activate Offline Services

            #region Variable definition for Activate Offline Services
        
            #endregion
    
            #region The implementation of Activate Offline Services
            /// <summary>
            /// Single-step body for activating offline services, with the same guards and the same
            /// Running-then-Ready transition as the other bodies.
            /// </summary>
            private void Sequence_ActivateOfflineServices_Impl_B061AFE0(SequenceContext context)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                if (context.ExecutionPosition != 0)
                {
                }
        
                if (context.ExecutionPosition > 0)
                    throw new ExecutionFinishedException();
        
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            /// <summary>
            /// Forwards the context unchanged; the offline-services activation takes no arguments.
            /// </summary>
            [SequenceImplementationFound]
            private void Sequence_ActivateOfflineServices_Proxy_B061AFE0(SequenceContext context)
            {
                object[] sequenceParameters = context.SequenceParameters;
                Sequence_ActivateOfflineServices_Impl_B061AFE0(context);
            }

            /// <summary>
            /// Init the Sequence_ActivateOfflineServices_Impl_B061AFE0() sequence with passed parameters
            ///
            /// Activates all offline services, i.e. services that are needed only when the associated device is offline
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            protected override void Sequence_ActivateOfflineServices(SequenceContext context)
            {
                // A context left disposed by an earlier run throws ObjectDisposedException here
                // before anything is stored on it.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ActivateOfflineServices_Proxy_B061AFE0);
        
                if (context == null) context = new SequenceContext();
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                object[] identifier = {};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion

            #region Functions for Deactivate Offline Services

            #region Variable definition for Deactivate Offline Services
        
            #endregion
    
            #region The implementation of Deactivate Offline Services
            /// <summary>
            /// Single-step body for deactivating offline services: position zero completes without
            /// work, and any other position throws.
            /// </summary>
            private void Sequence_DeactivateOfflineServices_Impl_664B679D(SequenceContext context)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                if (context.ExecutionPosition != 0)
                {
                }
        
                if (context.ExecutionPosition > 0)
                    throw new ExecutionFinishedException();
        
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            [SequenceImplementationFound]
            private void Sequence_DeactivateOfflineServices_Proxy_664B679D(SequenceContext context)
            {
                object[] sequenceParameters = context.SequenceParameters;
                Sequence_DeactivateOfflineServices_Impl_664B679D(context);
            }

            /// <summary>
            /// Init the Sequence_DeactivateOfflineServices_Impl_664B679D() sequence with passed parameters
            ///
            /// Deactivates all offline services, i.e. services that are needed only when the associated device is offline
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            protected override void Sequence_DeactivateOfflineServices(SequenceContext context)
            {
                // Entry point that starts the offline-services deactivation with an empty argument
                // list.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DeactivateOfflineServices_Proxy_664B679D);
        
                if (context == null) context = new SequenceContext();
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                object[] identifier = {};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion

            #region Functions for Device Identification

            #region Variable definition for Device Identification
        
            #endregion
    
            #region The implementation of Device Identification
            /// <summary>
            /// Device-identification body. It follows the single-step pattern, but at position zero
            /// it also records CoDIAException.Success as the sequence result before finishing; the
            /// other positions throw as in the other bodies.
            /// </summary>
            private void Sequence_DeviceIdentification_Impl_627A28E8(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, OpenRequestParameters parameters)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                if (context.ExecutionPosition != 0)
                {
                }
        
                if (context.ExecutionPosition > 0)
                    throw new ExecutionFinishedException();
        
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // The result is stored before the state changes to Ready, so it is already in
                // place when the run is marked complete.
                context.SetSequenceResult(CoDIAException.Success);
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            /// <summary>
            /// Unpacks the argument array by position: index 0 is the communication server, 1 the
            /// open-connection count and 2 the open parameters, the same order the entry method
            /// builds.
            /// </summary>
            [SequenceImplementationFound]
            private void Sequence_DeviceIdentification_Proxy_627A28E8(SequenceContext context)
            {
                object[] sequenceParameters = context.SequenceParameters;
                // The (int) cast unboxes, so element 1 must be a boxed int: a boxed long throws
                // InvalidCastException and null throws NullReferenceException, while null at
                // indexes 0 or 2 passes the reference casts.
                Sequence_DeviceIdentification_Impl_627A28E8(context, (IExplicitDataObjectCommunicationServer) sequenceParameters[0], (int) sequenceParameters[1], (OpenRequestParameters) sequenceParameters[2]);
            }

            /// <summary>
            /// Init the Sequence_DeviceIdentification_Impl_627A28E8() sequence with passed parameters
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            /// <param name="explicitComm">Server object of IExplicitDataObjectCommunicationServer interface. Use this parameter to establish communication with devices. In FDT 1.2 specific, restriction exists
            ///               when some channel is opened, another channel causes SUSPEND_CONNECTION error. In that case function should notify device to close acyclic channel, after that
            ///               it is possible to communicate with device using second opened channel. After device identification is ended function has to ensure that opened connections are closed.</param>
            /// <param name="numberOfOpenConnections">Represents the number of connections that are open. Is used when device is online to determine if device is connected.
            ///               If numberOfOpenConnections is equal to 0, connections are not established, but function can use them to communicate with device.</param>
            /// <param name="parameters">Communication parameters.</param>
            public override void Sequence_DeviceIdentification(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, OpenRequestParameters parameters)
            {
                // Public, unlike the other entry methods here, so code outside the class hierarchy
                // can start device identification directly.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DeviceIdentification_Proxy_627A28E8);
        
                if (context == null) context = new SequenceContext();
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                // The argument order here must match the indexes the proxy casts: explicitComm at
                // 0, numberOfOpenConnections boxed at 1, parameters at 2. Reordering either side
                // breaks the casts.
                object[] identifier = {explicitComm, numberOfOpenConnections, parameters};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion

            /// <summary>
            /// The communication DTM has no online device model (the base gets none), so there are
            /// no communication settings to copy.
            /// </summary>
            public override void CopyCommunicationSettingsFromOfflineToOnlineDeviceModel()
            {
            }

            #region Functions for Sequence_IsDeviceDataChanged

            #region Variable definition for Sequence_IsDeviceDataChanged
        
            #endregion
    
            #region The implementation of Sequence_IsDeviceDataChanged
            /// <summary>
            /// Data-change check body. On any entry with a nonzero position it first pops an object
            /// from the context as the saved parameter array, and only then does the
            /// positive-position check throw. At position zero it reports Success together with
            /// EDeviceDataState.Nothing and finishes.
            /// </summary>
            private void Sequence_IsDeviceDataChanged_Impl_359C8C71(SequenceContext context)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                object[] sequenceParameters;
                // Trace: position -1 has already thrown above; position 2 pops here, then throws
                // ExecutionFinishedException below; position 0 skips the pop entirely.
                if (context.ExecutionPosition != 0)
                    sequenceParameters = (object[]) context.PopObject();
        
                if (context.ExecutionPosition > 0)
                    throw new ExecutionFinishedException();
        
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // This overload carries a device data state alongside the status, and this port
                // returns EDeviceDataState.Nothing every time the check completes.
                context.SetSequenceResult(CoDIAException.Success, EDeviceDataState.Nothing);
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            /// <summary>
            /// Forwards only the context; the argument array is not unpacked for this sequence.
            /// </summary>
            [SequenceImplementationFound]
            private void Sequence_IsDeviceDataChanged_Proxy_359C8C71(SequenceContext context)
            {
                object[] sequenceParameters = context.SequenceParameters;
                Sequence_IsDeviceDataChanged_Impl_359C8C71(context);
            }

            /// <summary>
            /// Init the Sequence_IsDeviceDataChanged_Impl_359C8C71() sequence with passed parameters
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            protected override void Sequence_IsDeviceDataChanged(SequenceContext context)
            {
                // Starts the data-change check with an empty argument list, using the same null,
                // disposal and delegate handling as the other entry methods.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_IsDeviceDataChanged_Proxy_359C8C71);
        
                if (context == null) context = new SequenceContext();
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                object[] identifier = {};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion
            #endregion
        }
        #endregion
        #region OfflineGuiPort
        /// <summary>
        /// Requires the topology management service under the alias held in
        /// TopologyManagementPortAlias and the DataSync synchronization service, and provides the
        /// data-access and extended subscription services, each paired with its client interface.
        /// </summary>
        [RequiredService(OfflineGuiPort.TopologyManagementPortAlias, typeof (ITopologyManagementServer))]
        [ProvidedService(typeof (IDataAccessServer), typeof (IDataAccessClient))]
        [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
        [ProvidedService(typeof (IExtendedBaseSubscriptionServer), typeof (IExtendedBaseSubscriptionClient))]
        public class OfflineGuiPort : DataAccessServerOfflinePortBase
        {
#region Constants for OfflineGuiPort
           /// <summary>
           /// InitializeServicesRequest, InternalGetServiceClient and the attribute above all
           /// compare against this single constant, so changing it keeps the three in step, whereas
           /// a literal copy elsewhere would not follow the change.
           /// </summary>
           public const string TopologyManagementPortAlias = "TopologyManagement";
#endregion

            #region Constructor for OfflineGuiPort
            /// <summary>
            /// Passes true and a new SystemOfflineSession to the base; the
            /// SessionDataObjectContainer property below expects the base container to be of this
            /// type.
            /// </summary>
            public OfflineGuiPort()
                : base(true, new SystemOfflineSession())
            {
            }
            #endregion

            #region Protected Fields and Properties
            /// <summary>
            /// Typed view of the base container. The as cast yields null if the base holds another
            /// type, and both uses in this class dereference it directly, so such a mismatch would
            /// show up as a NullReferenceException.
            /// </summary>
            protected SystemOfflineSession SessionDataObjectContainer
            {
                get { return base.SessionDataObjectContainer as SystemOfflineSession; }
            }
            #endregion

            #region Protected Functions for Child Classes
            /// <summary>
            /// Left empty because this port has no fields of its own beyond the session passed to
            /// the base.
            /// </summary>
            protected override void Initialize()
            {
            }

            /// <summary>
            /// Fetches the topology service under its alias and casts it with as, so an object of
            /// another type reaches Init as null. Init runs before InitializeServicesResponse, so
            /// the session's topology member is prepared before the request is answered; the
            /// activation sequence later calls Sequence_Activate on that same member.
            /// </summary>
            protected override void InitializeServicesRequest(RequiredServices requiredServices)
            {
                SessionDataObjectContainer.TopologyManagement.Init(requiredServices.GetService(TopologyManagementPortAlias, typeof (ITopologyManagementServer)) as ITopologyManagementServer);
                InitializeServicesResponse();
            }

            /// <summary>
            /// Only the exact pair of the topology alias and ITopologyManagementServer gets a
            /// TopologyManagementClient, newly created on each call. Any other alias or type,
            /// including the topology alias with a different interface, falls through to the base.
            /// </summary>
            protected override IAbstractClient InternalGetServiceClient(string portAliasName, Type requestedService)
            {
                 if ((portAliasName == TopologyManagementPortAlias) && (requestedService == typeof (ITopologyManagementServer)))
                     return new TopologyManagementClient();
                  else
                    return base.InternalGetServiceClient(portAliasName, requestedService);
            }
            #endregion
            #region Functions for Activate Offline Port

            #region Variable definition for Activate Offline Port
        
            #endregion
    
            #region The implementation of Activate Offline Port
            /// <summary>
            /// Two-position body. At position zero it starts topology activation as a child
            /// sequence, yields, and returns early, still Running, when WaitForResponse(1) is true.
            /// When the context comes back at position 1, the whole block is skipped and the method
            /// goes straight to the Ready step. Position 2 or more throws
            /// ExecutionFinishedException, and negative positions throw
            /// ExecutionNotStartedException.
            /// </summary>
            private void Sequence_ActivateOfflinePort_Impl_7B55715B(SequenceContext context)
            {
                if (context.ExecutionPosition < 0)
                    throw new ExecutionNotStartedException();
        
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                if (context.ExecutionPosition != 0)
                {
                }
        
                // Trace: position 0 enters this block and runs the child call; position 1 skips
                // it; position 3 enters it and hits the throw just below.
                if (context.ExecutionPosition != 1)
                {
                // The finished limit is 1 here rather than 0 because position 1 is this sequence's
                // valid resume point.
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
        
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // The topology activation runs in the child context returned by
                // context.NewChild(), separate from this sequence's own context.
                SessionDataObjectContainer.TopologyManagement.Sequence_Activate(context.NewChild());
                // Yield comes after the child is started and before the wait check, so the check
                // runs once the child call has been made.
                context.Yield();
        
                // When WaitForResponse(1) is true, the method exits here without reaching Ready;
                // the 1 is the same position the guard above tests, and completion is left to an
                // entry at that position.
                if (context.WaitForResponse(1)) return;
        
                // Reached only when WaitForResponse(1) is false: BreakAfterYield is set and
                // control drops out of the block to the Ready step in this same call.
                context.BreakAfterYield = true;
            }
            // Common exit for both paths, the one that continued after the child call and the one
            // that re-entered at position 1.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
                return;
            }

            [SequenceImplementationFound]
            private void Sequence_ActivateOfflinePort_Proxy_7B55715B(SequenceContext context)
            {
                // Forwards only the context, because offline-port activation takes no arguments.
                object[] sequenceParameters = context.SequenceParameters;
                Sequence_ActivateOfflinePort_Impl_7B55715B(context);
            }

            /// <summary>
            /// Init the Sequence_ActivateOfflinePort_Impl_7B55715B() sequence with passed parameters
            /// </summary>
            /// <param name="context">Context of executing sequence, provides access to
            /// members used in sequence execution</param>
            protected override void Sequence_ActivateOfflinePort(SequenceContext context)
            {
                // Starts offline-port activation with an empty argument list; a caller that keeps
                // its own context can pass it here to see the run's state.
                SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ActivateOfflinePort_Proxy_7B55715B);
        
                if (context == null) context = new SequenceContext();
                if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceFunction;
        
                object[] identifier = {};
                CoRoutine.ExecuteSequence(context, identifier);
            }
            #endregion

            #endregion
        }
        #endregion
}
