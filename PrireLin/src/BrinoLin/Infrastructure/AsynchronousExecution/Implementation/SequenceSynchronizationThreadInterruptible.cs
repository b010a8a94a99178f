using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
  /// <summary>
  /// A thread interruptible version of the SequenceSynchronization class
  /// </summary>
  internal class SequenceSynchronizationThreadInterruptible : BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceSynchronization
  {
    /// <summary>
    /// The thread interruptible version
    /// Uses the .NET wait handle for waiting instead of the Win32 wait function
    /// </summary>
    protected override void WaitForSingleObject()
    {
      // WaitOne is a managed wait, so Thread.Interrupt can break it, unlike the Win32 wait in the
      // base class.
      SyncEvent.WaitOne();
    }
  }
}
