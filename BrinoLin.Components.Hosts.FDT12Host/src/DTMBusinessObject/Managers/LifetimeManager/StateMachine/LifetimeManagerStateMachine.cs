using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager.StateMachine.ActionLayer;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager.StateMachine
{
   #region Imports Directives

   using System.ComponentModel;
   using Infrastructure.DesignByContract;
   using Infrastructure.Logging;
   using Types;

   #endregion

   /// <summary>
   /// State machine for the LifetimeManager.
   /// </summary>
   [Localizable(false)]
   internal class LifetimeManagerStateMachine : LifetimeManagerAbstractStateMachine
   {
      #region Fields
      private readonly LifetimeManagerActionLayer _actionLayer;
      private uint _SaveCounter;
      #endregion Fields

      #region Constructors
      /// <summary>
      /// Constructs a new LifetimeManagerStateMachine.
      /// </summary>
	  internal LifetimeManagerStateMachine(LifetimeManagerActionLayer actionLayer, HostRuntimeInformation hostRuntimeInformation)
      {
         DbC.RequireParameterNotNull(this, actionLayer);

         _actionLayer = actionLayer;

         // The count starts at zero, so SaveCounter_IsNull is true until the first
         // IncrementSaveCounter.
         _SaveCounter = 0;
         // The sequence domain must be set before any request arrives, because every sequence
         // action builds its SequenceContext from _sequenceDomain.
         SetSequenceDomain(hostRuntimeInformation, "LifetimeManager");
      }
      #endregion Constructors

      #region Methods
      /// <summary>
      /// Returns the name of a given state identifier.
      /// </summary>
      protected internal override string StateIdAsString(int stateId)
      {
         var state = (StateID)stateId;
         // Both the enum name and the raw number are shown, so a value with no StateID member
         // still shows up as its number in log text.
         return (" " + state.ToString() + " (" + stateId + ")");
      }
      
      /// <summary>
      /// This method provides access to the <c> RaiseDeactivatedEvent </c> action layer method.
      /// <m:// ref="RaiseDeactivatedEvent"/>
      /// </summary>
      protected override void RaiseDeactivatedEvent(object[] args)
      {
         _actionLayer.RaiseDeactivatedEvent();
      }
      
      /// <summary>
      /// This method provides access to the <c> RaiseReleasedEvent </c> action layer method.
      /// <m:// ref="RaiseReleasedEvent"/>
      /// </summary>
      protected override void RaiseReleasedEvent(object[] args)
      {
         _actionLayer.RaiseReleasedEvent();
      }

      /// <summary>
      /// This method provides access to the <c> ContinueSequenceExecution </c> action layer method.
      /// <m:// ref="ContinueSequenceExecution"/>
      /// </summary>
      protected override void ContinueSequenceExecution(object[] args)
      {
         _actionLayer.ContinueSequenceExecution(GetCallIdentifier(args), GetCallRuntimeInformation(args));
      }
      
      /// <summary>
      /// This method provides access to the <c> Respond </c> action layer method.
      /// <m:// ref="Respond"/>
      /// </summary>
      protected override void Respond(object[] args)
      {
         _actionLayer.Respond(GetCallIdentifier(args), GetCallRuntimeInformation(args));
      }
      
      /// <summary>
      /// This method provides access to the <c> Sequence_IDtm_InitNew </c> action layer method.
      /// <m:// ref="Sequence_IDtm_InitNew"/>
      /// </summary>
      protected override void IDtm_InitNew_Request(object[] args)
      {
         // Each sequence gets a fresh SequenceContext in the domain set in the constructor, so its
         // asynchronous steps are grouped under "LifetimeManager".
         _actionLayer.Sequence_IDtm_InitNew(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
      }
      
      /// <summary>
      /// This method provides access to the <c> Respond </c> action layer method.
      /// <m:// ref="Respond"/>
      /// </summary>
      protected override void IDtm_Environment_Request(object[] args)
      {
         // The extra true argument makes this a different Respond overload from the one used by
         // the Respond action. The plain environment request is answered at once, while the
         // extended variant starts the environment sequence.
         _actionLayer.Respond(GetCallIdentifier(args), GetCallRuntimeInformation(args), true);
      }
      
      /// <summary>
      /// Saves the transition parameters as entry action parameters.
      /// </summary>
      protected override void SaveTransitionParameters(object[] args)
      {
         // This stores the triggering signal's arguments so a later entry action, such as
         // EntryFatalError, can still reach its caller's identity.
         SaveEntryActionParameters(args);
      }
      
      /// <summary>
      /// This method provides access to the <c> Sequence_IDtm_Environment </c> action layer method.
      /// <m:// ref="Sequence_IDtm_Environment"/>
      /// </summary>
      protected override void IDtm_Environment_Request_Extended(object[] args)
      {
         _actionLayer.Sequence_IDtm_Environment(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
      }
      
      /// <summary>
      /// This method provides access to the <c> Sequence_IDtm_PrepareToRelease </c> action layer method.
      /// <m:// ref="Sequence_IDtm_PrepareToRelease"/>
      /// </summary>
      protected override void IDtm_PrepareToRelease_Request(object[] args)
      {
         _actionLayer.Sequence_IDtm_PrepareToRelease(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
      }
      
      /// <summary>
      /// Decrements the save counter.
      /// </summary>
      protected override void DecrementSaveCounter(object[] args)
      {
         // _SaveCounter is unsigned, so decrementing it at zero wraps to uint.MaxValue, after
         // which SaveCounter_IsNull stays false; the state machine has to pair every decrement
         // with an earlier increment.
         _SaveCounter--;
      }
      
      /// <summary>
      /// This method provides access to the <c> Sequence_IPersistXXX_Save </c> action layer method.
      /// <m:// ref="Sequence_IPersistXXX_Save"/>
      /// </summary>
      protected override void IPersistXXX_Save_Request(object[] args)
      {
         _actionLayer.Sequence_IPersistXXX_Save(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
      }
      
      /// <summary>
      /// Increments the save counter.
      /// </summary>
      protected override void IncrementSaveCounter(object[] args)
      {
         _SaveCounter++;
      }
      
      /// <summary>
      /// This method provides access to the <c> Sequence_IPersistXXX_Save </c> action layer method.
      /// <m:// ref="Sequence_IPersistXXX_Save"/>
      /// </summary>
      protected override void IDtmImportExport_Export_Request(object[] args)
      {
         // An export request runs the same save sequence as IPersistXXX_Save_Request, so both go
         // through the action layer's single save path.
         _actionLayer.Sequence_IPersistXXX_Save(new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext(_sequenceDomain), GetCallIdentifier(args), GetCallRuntimeInformation(args));
      }
      
      /// <summary>
      /// This method provides access to the <c> IDtm_PrepareToDelete </c> action layer method.
      /// <m:// ref="IDtm_PrepareToDelete"/>
      /// </summary>
      protected override void IDtm_PrepareToDelete_Request(object[] args)
      {
         _actionLayer.IDtm_PrepareToDelete(GetCallIdentifier(args), GetCallRuntimeInformation(args));
      }
      
      /// <summary>
      /// Enqueues the signal.
      /// </summary>
      protected override void Enqueue(object[] args)
      {
         // The signal is deferred through the base class queue rather than handled in the current
         // state.
         EnqueueSignal(args);
      }
      
      /// <summary>
      /// This method provides access to the <c> ProcessFatalError </c> action layer method.
      /// <m:// ref="ProcessFatalError"/>
      /// </summary>
      protected override void EntryFatalError()
      {
         // Entry actions get no arguments of their own, so the call identifier and runtime
         // information come from the parameters stored by SaveTransitionParameters. That
         // transition must run before the fatal-error state is entered, or stale or empty
         // parameters are reported.
         _actionLayer.ProcessFatalError(GetCallIdentifier(EntryActionParameters), GetCallRuntimeInformation(EntryActionParameters));
      }
      
      /// <summary>
      /// This method provides access to the <c> SaveCounter_IsNull </c> condition method.
      /// <m:// ref="SaveCounter_IsNull"/>
      /// </summary>
      protected override bool SaveCounter_IsNull(object[] args)
      {
         // "Null" here means a count of zero, not a null reference. A zero count means no save or
         // export is pending, so guards built on this condition can let release or delete go
         // ahead.
         return _SaveCounter == 0;
      }

      /// <summary>
      /// This method provides access to the <c> SaveCounter_NotNull </c> condition method.
      /// <m:// ref="SaveCounter_NotNull"/>
      /// </summary>
      protected override bool SaveCounter_NotNull(object[] args)
      {
         // This is defined as the negation of SaveCounter_IsNull, so the two guards can never both
         // be true or both be false for the same counter value.
         return (!SaveCounter_IsNull(args));
      }

        #endregion Methods
    }
}
