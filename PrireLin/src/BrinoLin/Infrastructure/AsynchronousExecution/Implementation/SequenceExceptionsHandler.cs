using System;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
  /// <summary>
  /// Handles an exception raised by a sequence.
  /// </summary>
  public class SequenceExceptionsHandler
  {
    /// <summary>
    /// Unhandled exception raised by the sequence.
    /// </summary>
    private System.Exception _UnhandledException;

    /// <summary>
    /// Context in which the exception has been raised.
    /// </summary>
    private SequenceContext _Context;

    /// <summary>
    /// Sequence unhandled exception delegate for event.
    /// </summary>
    public delegate void UnhandledExceptionEventHandler(SequenceContext context, System.Exception exception);
    /// <summary>
    /// Occurs on unhandled sequence exception(s).
    /// </summary>
    /// <remarks>
    /// None of the sequences that depend on current sequence are going to be 
    /// invoked. If any event handler is specified, the exception is not re-thrown 
    /// in an object that will try to wait on completion of this sequence.
    /// </remarks>
    public event UnhandledExceptionEventHandler OnUnhandledException;

    /// <summary>
    /// Creates a sequence exception handler.
    /// </summary>
    /// <param name="context">The context of the sequence.</param>
    internal SequenceExceptionsHandler(SequenceContext context)
    {
      DbC.RequireParameterNotNull(this, context);
      // Kept so that OnUnhandledException can report which sequence raised the exception.
      _Context = context;
    }

    /// <summary>
    /// Creates a sequence exception handler with a dummy parameter.
    /// </summary>
    /// <param name="context">The context of the sequence.</param>
    /// <param name="dummy">Can be any constant - only needed to prevent SEHException to be thrown.</param>
    protected SequenceExceptionsHandler(SequenceContext context, int dummy)
    {
      // Do not remove this if! It is needed to prevent the following error invoked at runtime:
      // "CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceExceptionsHandler constructor threw an exception"
      if (dummy == 123454321)
        DbC.Fail(this, "This is a dummy DbC only to use the dummy parameter!");

      DbC.RequireParameterNotNull(this, context);
      _Context = context;
    }

    /// <summary>
    /// User access to the unhandled exception raised in the sequence.
    /// </summary>
    protected System.Exception UnhandledExceptionInt 
    {
      // When an OnUnhandledException handler is attached, this stays null, because the exception
      // was passed to the handler instead of being stored.
      get { return _UnhandledException; }
      set 
      { 
        // an attempt to overwrite an unhandled sequence exception
        DbC.Assert(this, UnhandledException == null, "An attempt to overwrite an unhandled sequence exception in the sequence with a new one", UnhandledException);
        // With a subscriber attached, the exception goes to the subscriber and is never stored, so
        // Rethrow and Catch find nothing.
        if (OnUnhandledException != null)
        {
          if (value != null)
            // raise an event where the unhandled exception is exported
            OnUnhandledException(_Context, value);
          // Re-throwing the exception would deadlock the owner
          _UnhandledException = null;
        }
        else
        {
          _UnhandledException = value;
        }
      }
    }

    /// <summary>
    /// Returns the stored exception, or null if there is none, and clears it so the next call
    /// returns null.
    /// </summary>
    public System.Exception Catch()
    {
      System.Exception ex = _UnhandledException;
      _UnhandledException = null;
      return ex;
    }
    /// <summary>
    /// Catches a specific type of exception only and returns null otherwise
    /// </summary>
    public System.Exception Catch(System.Type type)
    {
      System.Exception ex = _UnhandledException;
      // An exception of a different type stays stored, so a later Catch or Rethrow can still see
      // it.
      if (ex != null)
      {
        // The exception is caught if it is of the given type or derived from it
        if (Object.ReferenceEquals(ex.GetType(), type) || ex.GetType().IsSubclassOf(type))
        {
          _UnhandledException = null;
        }
        else
        {
          ex = null;
        }
      }
      return ex;
    }

    /// <summary>
    /// Returns the exception a CoDIAeception or CoDIAException.Success
    /// </summary>
    /// <returns>Can not return null</returns>
    public CoDIAException CatchCoDIA()
    {
      // An exception that is not a CoDIAException stays stored and Success is returned in its
      // place.
      System.Exception ex = _UnhandledException;
      CoDIAException coDIAException = ex as CoDIAException;
      if (coDIAException != null)
      {
        _UnhandledException = null;
      }
      if (coDIAException == null)
      {
        coDIAException = CoDIAException.Success;
      }
      return coDIAException;
    }

    /// <summary>
    /// If exception was raised - rethrows it. 
    /// </summary>
    /// <remarks>
    /// An exception is rethrown from the user's thread,
    /// not from sequence execution thread.
    /// </remarks>
    public void Rethrow()
    {
      // Cleared before throwing, so a second call does nothing.
      System.Exception ex = _UnhandledException;
      _UnhandledException = null;
      if (ex != null)
      {
        // if this is a CoDIA exception - throw a copy (otherwise the stack trace is overwritten)
        if (ex is CoDIAException)
        {
          CoDIAException codiaEx = ex as CoDIAException;
          // Throwing the stored instance itself would replace its stack trace, so a clone is
          // thrown.
          ex = codiaEx.Clone() as System.Exception;
        }
        else
        {
          // Needs a constructor that takes a message and an inner exception, otherwise a plain
          // Exception wraps it instead.
          try
          {
            ex = (System.Exception) Activator.CreateInstance(ex.GetType(), new object[] { ex.Message, ex });
          }
          catch (MissingMethodException)
          {
            ex = new System.Exception(ex.Message, ex);
          }
        }
        // Log that we're rethrowing
        Log.Warn(this, "Rethrowing sequence execption: " + ex, null);
        throw ex;
      }    
    }

    /// <summary>
    /// If exception was raised - rethrows it within a specified exception type. 
    /// </summary>
    public void Rethrow(System.Type exceptionType, string message)
    {
      System.Exception innerException = _UnhandledException;
      _UnhandledException = null;
      if (innerException != null)
      {
        // exceptionType must have a constructor that takes a string and an Exception.
        Exception exception = 
          Activator.CreateInstance(exceptionType, new object[] { message, innerException }) as Exception;
        throw exception;
      }
    }

    /// <summary>
    /// Check if an exception has been raised
    /// </summary>
    public bool IsExceptionRaised()
    {
      return _UnhandledException != null;
    }

    /// <summary>
    /// If exception was raised, calls the handler.
    /// </summary>
    /// <remarks>
    /// The exception handler is called from sequence thread. If the 
    /// exception handler throws an exception, it is raised in the 
    /// sequence thread.
    /// </remarks>
    internal System.Exception UnhandledException
    {
      get { return UnhandledExceptionInt; }
      set { UnhandledExceptionInt = value; }
    }
  }
}
