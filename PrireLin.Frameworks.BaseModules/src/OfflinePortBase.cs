/*
 * Provides the common activation and deactivation behaviour for ports bound to an offline session.
 * Both are written as resumable sequences that CoRoutine runs: each public Sequence_ method stores
 * a proxy delegate in the context, and the proxy enters a switch keyed by ExecutionPosition. Every
 * step starts a child sequence, yields, and resumes at the next case once the child answers.
 * Activation connects the session, optionally requests online/offline sync, registers with
 * MainPort, acquires a license, runs the offline hook and raises the activate event. Deactivation
 * undoes these steps and uses the licensed flag that activation wrote to decide whether a license
 * has to be released.
 */
namespace PrireLin.Frameworks.BaseModules
{
   #region Using directives.

   using System;
   using System.Windows.Forms;

   using PrireLin;
   using PrireLin.Frameworks.DataObjects;
   using PrireLin.Frameworks.DataObjects.Framework;

   using static PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.DataObjectSession;
   using PrireLin.Frameworks.DataObjects.DefaultTrees;

   using BrinoLin.Infrastructure.AsynchronousExecution;
   using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
   using BrinoLin.Infrastructure.DesignByContract;

   
   #endregion

    /// <summary>
    /// Derived classes customise the offline part by overriding Sequence_ActivateOfflinePort and
    /// Sequence_DeactivateOfflinePort. The default versions of both finish in a single pass without
    /// doing any work.
    /// </summary>
    public abstract class OfflinePortBase : DeviceModelSessionPortBase
    {
      #region Private fields and consts.

      #region Used for available after compilation only, optimize to remove.

      // Is generated automatically. // *** Automatic generated field *** //

      private readonly Boolean _onlineOfflineSyncDesired;

      #endregion

      #endregion

      #region Constructors.

      /// <summary>
      /// Chains to this(false, session) and then to this(false, true, session), so dataset locking
      /// is off and online/offline sync is requested.
      /// </summary>
      protected OfflinePortBase(OfflineSessionBase session) : this(false, session)
      {}

      /// <summary>
      /// Leaves online/offline sync turned on; only the three-argument constructor can turn it off.
      /// </summary>
      protected OfflinePortBase(Boolean supportLockDataset, OfflineSessionBase session) :
      this(supportLockDataset, true, session)
      {}

      /// <summary>
      /// The base receives SessionType.OfflineSession, which fixes the session kind for every
      /// derived port.
      /// </summary>
      protected OfflinePortBase(Boolean supportLockDataset, Boolean onlineOfflineSyncDesired, OfflineSessionBase session) :
      base(supportLockDataset, session, SessionType.OfflineSession)
      {
         // Read at activation step 0 and at deactivation step 5. Because the field is readonly, a
         // sync request and its withdrawal always depend on the same value.
         _onlineOfflineSyncDesired = onlineOfflineSyncDesired;
      }

      #endregion

      #region Public, internal properties.

      /// <summary>
      /// Hides the base property with a narrower type. The as cast yields null when the base
      /// container is not an OfflineSessionBase, and the not-disposed check runs before any access.
      /// </summary>
      public new OfflineSessionBase SessionDataObjectContainer
      { get { DbC.RequireNotDisposed(this, IsDisposed); return (base.SessionDataObjectContainer as OfflineSessionBase); } }

      #endregion

      #region Protected, protected internal, internal methods.

      protected internal override void InitializeInternal()
      {
         // Base initialization runs first, and only then is the function-execution command set up
         // on the session container.
         base.InitializeInternal();
         // The command name is SequenceDomain with "FunctionExecution" appended, so a domain of
         // "Port1." gives "Port1.FunctionExecution".
         SessionDataObjectContainer.FunctionExecution.FunctionExecutionCommand.Initialize
            (SequenceDomain + "FunctionExecution", MainPort.FunctionServer); // *** Automatic generated code fragment *** //
      }

      #region Sequences.

      #region Used for available after compilation only, optimize to remove.

      // Is generated automatically. // *** Automatic generated code fragment *** //

      #region Sequence activation.

      protected internal override void Sequence_ActivatePort(SequenceContext context)
      {
         // The context holds the proxy delegate so that CoRoutine can re-enter the proxy each time
         // a child sequence responds.
         SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ActivatePort_Proxy_F8B1A262);

         // A null context starts a fresh top-level run. A disposed context belongs to a finished
         // run and cannot be reused.
         if (context == null) { context = new SequenceContext(); }
         if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }

         context.ContextInformation.SequenceFunction = sequenceFunction;
         Object[] sequenceParameters = new Object[] 
      { 
      }; 

      // This sequence takes no parameters, so the array is empty.
      CoRoutine.ExecuteSequence(context, sequenceParameters);
      }

      [SequenceImplementationFound]
      private void Sequence_ActivatePort_Proxy_F8B1A262(SequenceContext context)
      {
         Object[] sequenceParameters = context.SequenceParameters;
         Sequence_ActivatePort_Impl_F8B1A262(context);
      }

      private void Sequence_ActivatePort_Impl_F8B1A262(SequenceContext context)
      {
         // A negative position means CoRoutine has not started this context yet.
         if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
         context.ExecutionState = SequenceContext.SequenceExecutionState.isRunning;

         // Each case is one step. WaitForResponse(n) is given the number of the next case: when it
         // returns true the method exits and is re-entered later at case n. When it returns false
         // the code falls through to case n in the same call and sets BreakAfterYield.
         switch (context.ExecutionPosition)
         {
            case 0:
            {
               // Every step begins with the automatic-breakpoint check, so a debugger can stop
               // between steps.
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               // The session takes the dataset's values first, so the lock state written next is
               // not overwritten by the dataset's.
               SessionManager.Connect(Dataset.ToplevelTreenode);
               // The port's lock state is copied into the session's dataset state.
               this.SessionDataObjectContainer.DatasetState.DataSetLocked.Value = IsDatasetLocked;
               // Sync is requested before the port registers with MainPort.
               if(_onlineOfflineSyncDesired)MainPort.OnlineOfflineSyncDesired();
               // NewChild gives the MainPort sequence its own context, whose response resumes this
               // sequence at step 1.
               MainPort.Sequence_AddOfflinePort(context.NewChild(), this);
               context.Yield();
               if (context.WaitForResponse(1)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 1;

            case 1:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               this.Sequence_GetLicense(context.NewChild());
               context.Yield();
               if (context.WaitForResponse(2)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 2;

            case 2:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               // At this point ExecutionResult holds the outcome of the license sequence started
               // in step 1. A failure leaves the session unlicensed, and deactivation then skips
               // the license release.
               this.SessionDataObjectContainer.Licensing.IsSessionLicensed.Value = context.ExecutionResult.IsSuccessful();
               // This virtual hook runs after licensing, so an override can read
               // IsSessionLicensed.
               Sequence_ActivateOfflinePort(context.NewChild());
               context.Yield();
               if (context.WaitForResponse(3)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 3;

            case 3:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               // The activate event receives the current context wrapped in its arguments, and the
               // sequence resumes at step 4.
               this.OnActivatePort(new SequenceEventArgs(context));
               context.Yield();
               if (context.WaitForResponse(4)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 4;

            case 4:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               ((DataObjectContainerBase)this.SessionDataObjectContainer).ToplevelTreenode.TransactionFinished();
               // Once the state is finished, re-entering at any position above 4 reaches the
               // default case and throws.
               context.ExecutionState = SequenceContext.SequenceExecutionState.isFinished;
               break;
            }

            default:
            {
               throw new ExecutionFinishedException();
            }
         }
      }

      #endregion

      #region Sequence activation of offline port.

      /// <summary>
      /// The default hook only checks for a breakpoint and then finishes at once. Overrides replace
      /// the whole sequence.
      /// </summary>
      protected virtual void Sequence_ActivateOfflinePort(SequenceContext context)
      {
         SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ActivateOfflinePort_Proxy_4D93818E);

         if (context == null) { context = new SequenceContext(); }
         if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
         context.ContextInformation.SequenceFunction = sequenceFunction;
         Object[] sequenceParameters = new Object[] 
      { 
      }; 

      CoRoutine.ExecuteSequence(context, sequenceParameters);
      }

      [SequenceImplementationFound]
      private void Sequence_ActivateOfflinePort_Proxy_4D93818E(SequenceContext context)
      {
         Object[] sequenceParameters = context.SequenceParameters;
         Sequence_ActivateOfflinePort_Impl_4D93818E(context);
      }

      private void Sequence_ActivateOfflinePort_Impl_4D93818E(SequenceContext context)
      {
         if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
         context.ExecutionState = SequenceContext.SequenceExecutionState.isRunning;

         switch (context.ExecutionPosition)
         {
            case 0:
            {
               // Position 0 leaves the switch and continues to the common tail below. Any other
               // position throws.
               break; 
            }

            default:
            {
               throw new ExecutionFinishedException();                
            }
         }
         {  
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
         }
         // The sequence finishes within the same call that started it, so a caller's
         // WaitForResponse can return false and let the caller carry on without leaving.
         context.ExecutionState = SequenceContext.SequenceExecutionState.isFinished;
      }

      #endregion
   
      #region Sequence deactivation.

      protected internal override void Sequence_DeactivatePort(SequenceContext context)
      {
         SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DeactivatePort_Proxy_E8004818);

         if (context == null) { context = new SequenceContext(); }
         if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
         context.ContextInformation.SequenceFunction = sequenceFunction;
         Object[] sequenceParameters = new Object[] 
      { 
      }; 

      CoRoutine.ExecuteSequence(context, sequenceParameters);
      }

      [SequenceImplementationFound]
      private void Sequence_DeactivatePort_Proxy_E8004818(SequenceContext context)
      {
         Object[] sequenceParameters = context.SequenceParameters;
         Sequence_DeactivatePort_Impl_E8004818(context);
      }

      private void Sequence_DeactivatePort_Impl_E8004818(SequenceContext context)
      {
         if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
         context.ExecutionState = SequenceContext.SequenceExecutionState.isRunning;

         // This local is reset on every re-entry and matters only when case 2 jumps directly to
         // case 3 within the same call.
         Boolean licenseReleaseSkipped = false;

         switch (context.ExecutionPosition)
         {
            case 0:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               // The offline-specific teardown runs first, before the deactivate event and before
               // the license is released.
               Sequence_DeactivateOfflinePort(context.NewChild());
               context.Yield();
               if (context.WaitForResponse(1)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 1;

            case 1:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               OnDeactivatePort(new SequenceEventArgs(context));
               context.Yield();
               if (context.WaitForResponse(2)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 2;

            case 2:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               // When activation did not obtain a license, the release is skipped and the code
               // goes straight to waiting for the domain.
               if (!SessionDataObjectContainer.Licensing.IsSessionLicensed.Value) { licenseReleaseSkipped = true; goto case 3; }
               this.Sequence_ReleaseLicense(context.NewChild());
               context.Yield();
               if (context.WaitForResponse(3)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 3;

            case 3:
            {
               // After a skip, case 2 has already done the breakpoint check in this call, so the
               // flag prevents a second break. When the method is resumed at position 3 the flag
               // is false and the check runs.
               if (!licenseReleaseSkipped && AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               // The wait is scoped by SequenceDomain, the same prefix used for the
               // function-execution command name.
               this.Sequence_WaitSequenceDomainEmpty(context.NewChild(), SequenceDomain); 
               context.Yield();
               if (context.WaitForResponse(4)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 4;

            case 4:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               // Disconnecting happens before removal from MainPort, the reverse of activation,
               // where the session connects before the port is added.
               SessionManager.Disconnect();
               MainPort.Sequence_RemoveOfflinePort(context.NewChild(), this);
               context.Yield();
               if (context.WaitForResponse(5)) { return; }
               else { context.BreakAfterYield = true; }
            }
            goto case 5;

            case 5:
            {
               if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
               // Sync is withdrawn only if it was requested during activation, because both steps
               // read the same readonly flag.
               if(_onlineOfflineSyncDesired)MainPort.OnlineOfflineSyncNotDesired();
               context.ExecutionState = SequenceContext.SequenceExecutionState.isFinished;
               break; 
            }

            default:
            {
               throw new ExecutionFinishedException();
            }
         }
      }

      #endregion

      #region Sequence deactivation of offline port.

      /// <summary>
      /// The default deactivation hook only checks for a breakpoint and then finishes in one pass.
      /// </summary>
      protected virtual void Sequence_DeactivateOfflinePort(SequenceContext context)
      {
         SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DeactivateOfflinePort_Proxy_7F2D9932);

         if (context == null) { context = new SequenceContext(); }
         if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
         context.ContextInformation.SequenceFunction = sequenceFunction;
         Object[] sequenceParameters = new Object[] 
      { 
      }; 

      CoRoutine.ExecuteSequence(context, sequenceParameters);
      }

      [SequenceImplementationFound]
      private void Sequence_DeactivateOfflinePort_Proxy_7F2D9932(SequenceContext context)
      {
         Object[] sequenceParameters = context.SequenceParameters;
         Sequence_DeactivateOfflinePort_Impl_7F2D9932(context);
      }

      private void Sequence_DeactivateOfflinePort_Impl_7F2D9932(SequenceContext context)
      {
         if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
         context.ExecutionState = SequenceContext.SequenceExecutionState.isRunning;

         switch (context.ExecutionPosition)
         {
            case 0:
            {
               // Position 0 goes straight to the tail. Since the tail sets the finished state, the
               // sequence cannot be resumed at a later position.
               break; 
            }

            default:
            {
               throw new ExecutionFinishedException();                
            }
         }
         {  
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
         }
         context.ExecutionState = SequenceContext.SequenceExecutionState.isFinished;
      }

      #endregion

      #endregion

      #endregion

      #endregion
   }
}
