using System;
using System.Collections;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using System.Security.Permissions;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
  /// <summary>
  /// Provides synchronization between sequences.
  /// </summary>
  /// <remarks>
  /// To use:
  /// 1. Call BeginWait for all sequences.
  /// 2. Call EndWait to wait for end of all sequences.
  /// </remarks>
  internal class SequenceSynchronization : IDisposable     
  {
    /// <summary>
    /// Synchronization event, signaled when the last waited-on sequence has finished.
    /// </summary>
    private System.Threading.ManualResetEvent _SyncEvent;
    /// <summary>
    /// Number of sequences still executing.
    /// </summary>
    private int _WaitingSequencesCounter;
    /// <summary>
    /// Last exception raised in any waited-on sequence.
    /// </summary>
    private System.Exception _LastException;
    /// <summary>
    /// Determines if waiting is started.
    /// </summary>
    private bool _IsWaitStarted;
    /// <summary>
    /// Sequence contexts with which this object is working.
    /// </summary>
    /// <remarks>
    /// All the contexts of sequences those are added to _SyncEvent objects with BeginWait method call are stored to be used for freeing
    /// memory of when the EndWait method is called.
    /// </remarks>
    private System.Collections.ArrayList _Contexts;
    /// <summary>
    /// Name of sequence domain for which this object is waiting
    /// </summary>
    /// <remarks>
    /// All the sequences registered with CoRoutine, having the same _DomainName, will
    /// be registered with this object if OnSequenceContextRegistered event is used.
    /// </remarks>
    private string _DomainName;
    /// <summary>
    /// An indicator for usage of the OnSequenceContextRegistered event.
    /// </summary>
    /// <remarks>
    /// Determines if the OnSequenceContextRegistered unregistration is necessary.
    /// </remarks>
    private bool _IsOnSequenceContextRegisteredEventUsed;
    /// <summary>
    /// Determines if object is disposed
    /// </summary>
    private bool _Disposed = false;

    /// <summary>
    /// Synchonization event.
    /// </summary>
    protected System.Threading.ManualResetEvent SyncEvent {
      get { return _SyncEvent; }
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    internal SequenceSynchronization() 
    {
      // The event starts unsignaled, so EndWait blocks until context_OnExecutionFinished brings
      // the counter to zero and sets it.
      _SyncEvent = new System.Threading.ManualResetEvent(false);
      _WaitingSequencesCounter = 0; 
      _IsWaitStarted = false;
      _Contexts = null;
      _DomainName = String.Empty;
      _Contexts = new ArrayList();
    }

    /// <summary>
    /// Destroys the synchronization object.
    /// </summary>
    public void Dispose()
    { 
      Dispose(true); 
      GC.SuppressFinalize(this); 
    } 

    /// <summary>
    /// Dispose the sync object.
    /// </summary>
    /// <param name="disposing">The disposing.</param>
    private void Dispose(bool disposing) 
    { 
      if (disposing && !_Disposed) 
      {
        // Handlers attached in BeginWait are detached so finished sequences no longer call into a
        // closed event.
        foreach (SequenceContext context in _Contexts)
          context.OnExecutionFinished -=
            new SequenceContext.OnExecutionFinishedEventHandler(context_OnExecutionFinished);

        if (_IsOnSequenceContextRegisteredEventUsed)
          BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.OnSequenceContextRegistered -=
            new BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.RegisterContextEventHandler(CoRoutine_OnSequenceContextRegistered);

        _SyncEvent.Close();
        _SyncEvent = null;
        _Contexts = null;
      }
      // Set even when called without disposing, so a second Dispose call does nothing.
      _Disposed = true;
    }

    /// <summary>
    /// Starts waiting for execution of specified sequences to be finished.
    /// </summary>
    /// <param name="contexts">Contexts of sequences for which to wait.</param>
    /// <remarks>
    /// This method can be called multiple times to add more sequences to the
    /// waiting list for a synchronization object.
    /// </remarks>
    internal void BeginWait(SequenceContext[] contexts)
    {
      // check method parameter validity
      DbC.RequireParameterNotNull(this, contexts);

      // add the contexts
      _Contexts.AddRange(contexts);

      // The lock keeps the counter and handler lists consistent with context_OnExecutionFinished
      // and CoRoutine_OnSequenceContextRegistered running on sequence threads.
      lock(this)
      {
        // An empty array adds nothing but still marks waiting as started, so EndWait can follow
        // without blocking.
        if (contexts.Length > 0)
        {
          // Adding more contexts after waiting has started trips this assertion, so only the first
          // call may pass a non-empty array.
          DbC.Assert(this, !_IsWaitStarted, "Waiting is already started.");

          // add specified contexts to the waiting list
          for (int i = 0; i < contexts.Length; i++)
          {
            SequenceContext sequenceContext = contexts[i];
            DbC.Assert(this, (sequenceContext != null), "Sequence context cannot be null.");
            sequenceContext.OnExecutionFinished += new SequenceContext.OnExecutionFinishedEventHandler(context_OnExecutionFinished);
            // A disposed context is not counted and gets no exception handler, so EndWait does not
            // wait on it.
            if (!sequenceContext.IsDisposed())
            {
              _WaitingSequencesCounter++;
              sequenceContext.ExecutionResult.UnhandledExceptions.OnUnhandledException += new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceExceptionsHandler.UnhandledExceptionEventHandler(this.UnhandledExceptions_OnUnhandledException);
            }
          }
        }
        // mark that waiting is started
        _IsWaitStarted = true;
      }
    }
    /// <summary>
    /// Waits for a Single Object - default behavior
    /// </summary>
    /// <remarks>This method might be overriden to implement a thread interruptible waiting</remarks>
    protected virtual void WaitForSingleObject()
    {
      // Waits with no timeout, since -1 means infinite; the calling thread cannot be interrupted
      // during this wait.
      PrireLin.Infrastructure.Win32.Win32Api.WaitForSingleObject(_SyncEvent.SafeWaitHandle.DangerousGetHandle(), -1);
    }
    /// <summary>
    /// Waits for all the sequences to complete their execution.
    /// </summary>
    internal void EndWait()
    {
      // wait
      if (_WaitingSequencesCounter > 0)
        WaitForSingleObject();

      // The wait above happens outside the lock, so finishing sequences can take the lock to
      // decrement the counter.
      lock(this)
      {
        DbC.Assert(this, _IsWaitStarted, "Waiting is not started.");

        // unregister from sequence-caused events
        for (int i = 0; i < _Contexts.Count; i++)
        {
          SequenceContext sequenceContext = _Contexts[i] as SequenceContext;
          DbC.Assert(this, (sequenceContext != null), "Sequence context cannot be null.");

          sequenceContext.OnExecutionFinished -= new SequenceContext.OnExecutionFinishedEventHandler(context_OnExecutionFinished);
          if (!sequenceContext.IsDisposed())
            sequenceContext.ExecutionResult.UnhandledExceptions.OnUnhandledException -= new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceExceptionsHandler.UnhandledExceptionEventHandler(this.UnhandledExceptions_OnUnhandledException);
        }

        // Everything is reset here so the object can be reused for another BeginWait and EndWait
        // round.
        _IsWaitStarted = false;
        _Contexts.Clear();

        if (_IsOnSequenceContextRegisteredEventUsed)
          BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.OnSequenceContextRegistered -=
            new BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.RegisterContextEventHandler(CoRoutine_OnSequenceContextRegistered);

        _DomainName = String.Empty;
        _IsOnSequenceContextRegisteredEventUsed = false;

        // Reset after the wait, so a counter left from handlers that were not detached does not
        // block the next round.
        _WaitingSequencesCounter = 0;
        _SyncEvent.Reset();
      }

      // rethrow the last exception if there is one 
      if (_LastException != null)
      {
        // A new exception wraps the stored one, so its original stack trace survives as the inner
        // exception.
        Exception exceptionToThrow;
        // try to create a new instance of an exception
        try
        {
          exceptionToThrow =
            (Exception) Activator.CreateInstance(
            _LastException.GetType(), 
            new object[] { _LastException.Message, _LastException });
        }
        catch (Exception)
        {
          // Used when the exception type has no constructor taking a message and an inner
          // exception.
          exceptionToThrow = new CoRoutineException(
            "Unhandled exception in sequence function", 
            _LastException);
        }
        _LastException = null;
        throw exceptionToThrow;
      }
    }

    /// <summary>
    /// Prepare to wait for all sequences from specified domain..
    /// </summary>
    /// <param name="sequenceDomainName">Sequence domain name.</param>
    internal void BeginWait(string sequenceDomainName) 
    { 
      // Set before subscribing, so EndWait knows to remove the registration handler.
      _IsOnSequenceContextRegisteredEventUsed = true;
      _DomainName = sequenceDomainName; 
      // Sequences already in the domain are collected now; sequences registered later arrive
      // through CoRoutine_OnSequenceContextRegistered.
      SequenceContext[] contexts = CoRoutine.SequenceDomains.GetDomainSequences(sequenceDomainName);
      CoRoutine.OnSequenceContextRegistered += new CoRoutine.RegisterContextEventHandler(CoRoutine_OnSequenceContextRegistered); 
      BeginWait(contexts); 
    }

    /// <summary>
    /// Prepare to wait for all sequences registered with this object.
    /// </summary>
    /// <param name="contexts">All sequences contexts.</param>
    internal void BeginWaitAllSequences(SequenceContext[] contexts) 
    { 
      // No domain name is set, so every sequence registered from now on is added to the wait.
      _IsOnSequenceContextRegisteredEventUsed = true;
      CoRoutine.OnSequenceContextRegistered += new CoRoutine.RegisterContextEventHandler(CoRoutine_OnSequenceContextRegistered); 
      BeginWait(contexts); 
    }

    /// <summary>
    /// Handles termination of a sequence.
    /// </summary>
    private void context_OnExecutionFinished(SequenceContext context)
    {
      // The assertion reads the counter outside the lock and is only a check; the decrement below
      // is locked.
      DbC.Assert(this, _WaitingSequencesCounter > 0, "There are no waiting sequences. Perhaps it is wrong number of OnExecutionFinished events.");
      lock(this)
      {
        _WaitingSequencesCounter--;
        // signal event if this is the last sequence
        if (_WaitingSequencesCounter == 0)
          _SyncEvent.Set();
      }      
    }

    /// <summary>
    /// Handles an unhandled exception of a sequence.
    /// </summary>
    private void UnhandledExceptions_OnUnhandledException(SequenceContext context, Exception exception)
    {
      // remember the exception
      lock(this)
      {
        // Only the most recent exception is kept; earlier ones from other sequences are
        // overwritten.
        _LastException = exception;
      }
    }

    /// <summary>
    /// Called when a sequence is registered
    /// </summary>
    /// <param name="context">The sequence context</param>
    private void CoRoutine_OnSequenceContextRegistered(SequenceContext context) 
    {
      // the context may not be null
      DbC.RequireParameterNotNull(this, context);

      lock(this)
      {
        // Check if this sequence should be watched
        if ((_DomainName == String.Empty) ||
          (context.ContextInformation.SequenceDomainName == _DomainName))
        {
          // Stored even when disposed, so EndWait still removes the finish handler from it.
          _Contexts.Add(context);
          // register for sequence-caused events
          context.OnExecutionFinished +=
            new SequenceContext.OnExecutionFinishedEventHandler(context_OnExecutionFinished);
          if (!context.IsDisposed())
          {
            _WaitingSequencesCounter++;
            context.ExecutionResult.UnhandledExceptions.OnUnhandledException += new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceExceptionsHandler.UnhandledExceptionEventHandler(this.UnhandledExceptions_OnUnhandledException);
          }
        }
      }
    }
  }
}
