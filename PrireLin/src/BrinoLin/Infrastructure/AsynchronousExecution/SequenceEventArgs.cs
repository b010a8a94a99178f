using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
namespace BrinoLin.Infrastructure.AsynchronousExecution
{
  public class SequenceEventArgs : EventArgs
  {
    private readonly SequenceContext _context;
    private List<SequenceContext> _childContexts;

    /// <summary>
    /// Contains all results of the child sequence contexts.
    /// </summary>
    private List<ExecutionResult> _results;
    private AsyncResult _overallResult;

    /// <summary>
    /// A sequence continues straight after yielding unless GetContext is called later.
    /// </summary>
    public SequenceEventArgs(SequenceContext context)
    {
      _context = context;
      _context.BreakAfterYield = false;
    }

    /// <summary>
    /// Gets a new SequenceContext instance that can be used to asynchronously execute operations concurrently.
    /// A call to the SequenceContext.WaitForAll() method, resumes the sequence execution after all child operations are ready.
    /// </summary>
    public SequenceContext GetContext()
    {
      if (_childContexts == null)
      {
        // The first child context makes the parent sequence pause after yielding until all
        // children have finished.
        _context.BreakAfterYield = true;
        _childContexts = new List<SequenceContext>();
        _results = new List<ExecutionResult>();
      }

      SequenceContext childContext = new SequenceContext(_context.ContextInformation.SequenceDomainName);
      childContext.OnExecutionFinished += ChildContext_ExecutionFinished;
      _childContexts.Add(childContext);
      return childContext;
    }

    private void ChildContext_ExecutionFinished(SequenceContext childContext)
    {
      // Removal is what lets the count reach zero; a child that finishes twice or belongs to
      // another parent fails the contract.
      bool removeOk = _childContexts.Remove(childContext);
      if (removeOk ==false)
        DbC.Fail(this, "OnExecutionFinished event raised for unknown SequenceContext!");

      _results.Add(childContext.ExecutionResult);
      
      // incorporate exceptions / event results
      if (!childContext.ExecutionResult.IsSuccessful() ||
          _overallResult == null ||
          _overallResult.IsSuccessful())
      {
        _overallResult = childContext.ExecutionResult.Result;
      }

      if (_childContexts.Count == 0)
      {
        // Resumes the parent only after the last child has finished, passing the combined result.
        CoRoutine.ContinueSequence(_context.RequestIdentifier, _overallResult);
      }
    }

    public IList<ExecutionResult> Results
    {
      get
      {
        // Before any child has been requested, the result list is empty rather than null.
        if (_results == null)
          return new ExecutionResult[0];

        return _results.AsReadOnly();
      }
    }
  }
}
