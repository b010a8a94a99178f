namespace BrinoLin.Infrastructure.AsynchronousExecution  {
/// <summary>
/// Each instance begins its wait during construction, so creating one and never calling Wait leaves
/// that wait handle begun but never ended.
/// </summary>
public class WaitSequence {
	public readonly SequenceContext context;
	SequenceWaitHandle _waitHandle;
	string _sequenceDomain;

	public WaitSequence(string sequenceDomain) {
		this._sequenceDomain = sequenceDomain;
		this.context = new SequenceContext(_sequenceDomain, SequenceSynchronizationType.Required);
		// begin wait. Do not yet wait until Wait is called (_waitHandle is passed along)
		this._waitHandle = CoRoutine.BeginWait(_sequenceDomain);
	}

	public WaitSequence() {
		this._sequenceDomain = "WaitSequence";
		this.context = new SequenceContext(_sequenceDomain, SequenceSynchronizationType.Required);
		// begin wait. Do not yet wait until Wait is called (_waitHandle is passed along)
		this._waitHandle = CoRoutine.BeginWait();
	}

	/// <summary>
	/// Blocks in the cooperative sense until the handle begun in the constructor is ended; call it
	/// once per instance.
	/// </summary>
	public void Wait() {
		CoRoutine.EndWait(_waitHandle);
	}
}
}
