#pragma warning disable 0108, 0114
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    using System;

    /// <summary>
    /// Abstract with only a protected constructor, so it is never created directly. Signals are
    /// reached through the class and nested class names, and each one is created once, when its
    /// declaring class is initialized.
    /// </summary>
    public abstract class InternalSignals
    {
        protected InternalSignals() { }

        #region These signals are not declared in DTMStateStructure

        /// <summary>
        /// Declared directly on the outer class rather than in a nested group, so its owner type is
        /// InternalSignals itself, as for the two signals below.
        /// </summary>
        public static readonly AsyncHostSignal ContinueSequenceExecution = new HostInternalSignal("ContinueSequenceExecution", typeof(InternalSignals));

        /// <summary>
        /// Continue Async call after DC is set. 
        /// </summary>
        public static readonly AsyncHostSignal ContinueAsyncExecution = new HostInternalSignal("ContinueAsyncExecution", typeof(InternalSignals));

        /// <summary>
        /// Shares its owner type with the two signals above, so only the name string tells these
        /// three apart.
        /// </summary>
        public static readonly AsyncHostSignal ProcessDefaultResponse = new HostInternalSignal("ProcessDefaultResponse", typeof(InternalSignals));

        #endregion

        #region Configuration

        /// <summary>
        /// Configuration signals pass typeof(InternalSignals.Configuration) as owner, which keeps
        /// them apart from same-named signals in other groups.
        /// </summary>
        public abstract class Configuration
        {
            protected Configuration() { }

            /// <summary>
            /// Each name string repeats its field name exactly; the string, not the field name, is
            /// what is passed to the signal object, so keep the two in step when renaming.
            /// </summary>
            public static readonly AsyncHostSignal SetDeviceTypeInformation = new HostInternalSignal("SetDeviceTypeInformation", typeof(InternalSignals.Configuration));
            public static readonly AsyncHostSignal SetOperationPhase = new HostInternalSignal("SetOperationPhase", typeof(InternalSignals.Configuration));
            public static readonly AsyncHostSignal GetChannelIdentifiers = new HostInternalSignal("GetChannelIdentifiers", typeof(InternalSignals.Configuration));
            public static readonly AsyncHostSignal GetParentCommunicationProtocol = new HostInternalSignal("GetParentCommunicationProtocol", typeof(InternalSignals.Configuration));
            public static readonly AsyncHostSignal ReleaseCommunication = new HostInternalSignal("ReleaseCommunication", typeof(InternalSignals.Configuration));
            public static readonly AsyncHostSignal SetCommunication = new HostInternalSignal("SetCommunication", typeof(InternalSignals.Configuration));
            public static readonly AsyncHostSignal GetDtmType = new HostInternalSignal("GetDtmType", typeof(InternalSignals.Configuration));
            public static readonly AsyncHostSignal GetChannels = new HostInternalSignal("GetChannels", typeof(InternalSignals.Configuration));
        }

        #endregion

        #region Managers

        /// <summary>
        /// Unlike most groups, these four signals are declared as HostSignal rather than
        /// AsyncHostSignal, as is ExecutionEngine.Void.
        /// </summary>
        public abstract class Managers
        {
            protected Managers() { }

            public static readonly HostSignal Start = new HostInternalSignal("Start", typeof(InternalSignals.Managers));
            public static readonly HostSignal Close = new HostInternalSignal("Close", typeof(InternalSignals.Managers));
            public static readonly HostSignal Activate = new HostInternalSignal("Activate", typeof(InternalSignals.Managers));
            public static readonly HostSignal Deactivate = new HostInternalSignal("Deactivate", typeof(InternalSignals.Managers));
        }

        #endregion

        #region DTMStatemachine
        #region async
        /// <summary>
        /// Signals for the DTM state machine itself: one processing signal, one transfer signal per
        /// target area, and two online/offline pairs.
        /// </summary>
        public abstract class DTMStatemachine
        {
            protected DTMStatemachine() { }

            public static readonly AsyncHostSignal Processing = new HostInternalSignal("Processing", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal TransferToConfiguration = new HostInternalSignal("TransferToConfiguration", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal TransferToParameter = new HostInternalSignal("TransferToParameter", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal TransferToFunction = new HostInternalSignal("TransferToFunction", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal TransferToUserInteraction = new HostInternalSignal("TransferToUserInteraction", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal TransferToTopology = new HostInternalSignal("TransferToTopology", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal TransferToCommunication = new HostInternalSignal("TransferToCommunication", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal TransferToApplicationLifetimeManager = new HostInternalSignal("TransferToApplicationLifetimeManager", typeof(InternalSignals.DTMStatemachine));
            /// <summary>
            /// Online and offline are separate signal objects rather than one signal carrying a
            /// state value; the CommManager pair below follows the same pattern.
            /// </summary>
            public static readonly AsyncHostSignal OnOnlineStateChangedOnline = new HostInternalSignal("OnOnlineStateChangedOnline", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal OnOnlineStateChangedOffline = new HostInternalSignal("OnOnlineStateChangedOffline", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal CommManagerOnline = new HostInternalSignal("CommManagerOnline", typeof(InternalSignals.DTMStatemachine));
            public static readonly AsyncHostSignal CommManagerOffline = new HostInternalSignal("CommManagerOffline", typeof(InternalSignals.DTMStatemachine));
        }
        #endregion

        #endregion

        #region Controls

        /// <summary>
        /// Close here is a different object from Managers.Close, with a different declared field
        /// type (AsyncHostSignal against HostSignal) and a different owner type.
        /// </summary>
        public abstract class Controls
        {
            protected Controls() { }

            public static readonly AsyncHostSignal Initialize = new HostInternalSignal("Initialize", typeof(InternalSignals.Controls));
            public static readonly AsyncHostSignal Open = new HostInternalSignal("Open", typeof(InternalSignals.Controls));
            public static readonly AsyncHostSignal Close = new HostInternalSignal("Close", typeof(InternalSignals.Controls));
        }
        #endregion

        #region Functions
        #region async
        /// <summary>
        /// The class is named Function in the singular, and that type is passed as the owner of
        /// both of its signals.
        /// </summary>
        public abstract class Function
        {
            protected Function() { }

            public static readonly AsyncHostSignal GetDocumentation = new HostInternalSignal("GetDocumentation", typeof(InternalSignals.Function));
            public static readonly AsyncHostSignal IsApplication = new HostInternalSignal("IsApplication", typeof(InternalSignals.Function));
        }
        #endregion

        #endregion

        ///<summary>
        /// Functions are responsible for triggering the behaviour for onLoad / saveAs / InitNew.
        /// </summary>
        public abstract class ApplicationLifetimeManager
        {
            protected ApplicationLifetimeManager() { }

            /// <summary>
            /// All six lifetime signals pass typeof(InternalSignals.ApplicationLifetimeManager) as
            /// owner; the plain and persistency initialization signals are separate objects.
            /// </summary>
            public static readonly AsyncHostSignal InitializeApplication = new HostInternalSignal("InitializeApplication", typeof(InternalSignals.ApplicationLifetimeManager));
            public static readonly AsyncHostSignal InitializeApplicationFromPersistency = new HostInternalSignal("InitializeApplicationFromPersistency", typeof(InternalSignals.ApplicationLifetimeManager));
            public static readonly AsyncHostSignal DtmIsZombie = new HostInternalSignal("DtmIsZombie", typeof(InternalSignals.ApplicationLifetimeManager));
            public static readonly AsyncHostSignal TerminateApplication = new HostInternalSignal("TerminateApplication", typeof(InternalSignals.ApplicationLifetimeManager));
            public static readonly AsyncHostSignal Dirty = new HostInternalSignal("Dirty", typeof(InternalSignals.ApplicationLifetimeManager));
            public static readonly AsyncHostSignal FatalError = new HostInternalSignal("FatalError", typeof(InternalSignals.ApplicationLifetimeManager));
        }

        #region DirectExecution

        /// <summary>
        /// Direct execution is split into Incoming and Outgoing nested classes, and each holds one
        /// signal named ExecuteDirect.
        /// </summary>
        public abstract class DirectExecution
        {
            protected DirectExecution() { }

            #region Incoming

            public abstract class Incoming
            {
                protected Incoming() { }
                /// <summary>
                /// Same name as Outgoing.ExecuteDirect; only the owner type
                /// InternalSignals.DirectExecution.Incoming sets the two apart, and they are
                /// separate objects.
                /// </summary>
                public static readonly AsyncHostSignal ExecuteDirect = new HostInternalSignal("ExecuteDirect", typeof(InternalSignals.DirectExecution.Incoming));
            }

            #endregion

            #region Outgoing
            
            public abstract class Outgoing
            {
                protected Outgoing() { }
                public static readonly AsyncHostSignal ExecuteDirect = new HostInternalSignal("ExecuteDirect", typeof(InternalSignals.DirectExecution.Outgoing));
            }

            #endregion
        }

        #endregion

        #region Parameter

        /// <summary>
        /// Holds a single signal, whose owner type is InternalSignals.Parameter.
        /// </summary>
        public abstract class Parameter
        {
            protected Parameter() { }

            public static readonly AsyncHostSignal MakePersistent = new HostInternalSignal("MakePersistent", typeof(InternalSignals.Parameter));
        }

        #endregion

        #region UserInteraction

        public abstract class UserInteraction
        {
            protected UserInteraction() { }

            public static readonly AsyncHostSignal ShowErrorMessage = new HostInternalSignal("ShowErrorMessage", typeof(InternalSignals.UserInteraction));
            public static readonly AsyncHostSignal ShowInputDialog = new HostInternalSignal("ShowInputDialog", typeof(InternalSignals.UserInteraction));
            /// <summary>
            /// The progress signals form a create, update and close trio, all owned by
            /// InternalSignals.UserInteraction.
            /// </summary>
            public static readonly AsyncHostSignal CreateProgress = new HostInternalSignal("CreateProgress", typeof(InternalSignals.UserInteraction));
            public static readonly AsyncHostSignal UpdateProgress = new HostInternalSignal("UpdateProgress", typeof(InternalSignals.UserInteraction));
            public static readonly AsyncHostSignal CloseProgress = new HostInternalSignal("CloseProgress", typeof(InternalSignals.UserInteraction));
        }

        #endregion

        #region Lifetime

        /// <summary>
        /// Load and InitNew form their own group with their own owner type, separate from the
        /// ApplicationLifetimeManager signals.
        /// </summary>
        public abstract class Lifetime
        {
            protected Lifetime() { }

            public static readonly AsyncHostSignal Load = new HostInternalSignal("Load", typeof(InternalSignals.Lifetime));
            public static readonly AsyncHostSignal InitNew = new HostInternalSignal("InitNew", typeof(InternalSignals.Lifetime));
        }

        #endregion

        #region ExecutionEngine

        public abstract class ExecutionEngine
        {
            protected ExecutionEngine() { }

            /// <summary>
            /// The only ExecutionEngine signal; like the Managers signals, it is declared as
            /// HostSignal.
            /// </summary>
            public static readonly HostSignal Void = new HostInternalSignal("Void", typeof(InternalSignals.ExecutionEngine));
        }

        #endregion
    }
}
