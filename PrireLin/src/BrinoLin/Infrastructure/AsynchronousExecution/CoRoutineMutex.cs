using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
/// <summary>
/// A cooperative mutex: a null queue means free, while an empty queue means held with nobody
/// waiting.
/// </summary>
public class CoRoutineMutex : IInstanceInfo
{
	Queue _waitingSequences;
	string _name;
	public CoRoutineMutex(string name) { _name = name; }

	/// <summary>
	/// Try to enter the state where other requests must 
	/// be queued until its freed by this sequence
	/// </summary>
	public bool TryWait()
	{
		if (_waitingSequences == null)
		{
			_waitingSequences = new Queue();
			return true;
		}
		else
		{
			return false;
		}
	}

	// waits for our turn to be processed and marks us as
	// occupying this mutex
	// Returns true if we must wait until the mutex is cleared
	// by other processes. Returns without waiting if false
	public bool WaitOne(int requestId) {
		// Each queued request id is continued later by exactly one ReleaseMutex call, in
		// first-in-first-out order.
		if (_waitingSequences != null) {
			// other sequence active - must wait
			LogTrace.Trace(this, "Other sequences active. Waiting necessary.");
			_waitingSequences.Enqueue(requestId);
			return true;
		} else {
			// this is the first sequence. Continue immediately
			LogTrace.Trace(this, "First sequence. No waiting necessary.");
			_waitingSequences = new Queue();
			return false;
		}
	}

	// releases the mutex and should only be called
	// when the mutex was successfully aquired by calling WaitOne
	public void ReleaseMutex() {
		DbC.Require(this, _waitingSequences != null, "Unsymmetric call of ReleaseMutex() detected (more often than WaitOne())");

		// Ownership passes straight to the dequeued sequence, so the queue stays non-null and the
		// mutex stays held.
		if(_waitingSequences.Count > 0) {
			int requestId = (int)_waitingSequences.Dequeue();
			LogTrace.Trace(this, "Other sequences are waiting. Continuing next sequence.");

			CoRoutine.ContinueSequence(requestId);

		} else {
			// nobody is waiting, release mutex
			_waitingSequences = null;
			LogTrace.Trace(this, "No other sequences are waiting.");
		}
	}

	/// <summary>
	/// False both when the mutex is free and when it is held with an empty queue.
	/// </summary>
	public bool SequencesWaiting() {
		if (_waitingSequences == null)
			return false;
		else
			return _waitingSequences.Count > 0;
	}

	string IInstanceInfo.ContextInfo() {
		return null;
	}

	string IInstanceInfo.InstanceName() {
		return _name;
	}
}
}
