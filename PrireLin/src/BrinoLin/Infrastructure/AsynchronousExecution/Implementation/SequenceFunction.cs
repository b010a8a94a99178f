namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
	/// <summary>
	/// Entry point of a sequence: the engine calls it on start and again on each continue; the
	/// function resumes at <see cref="SequenceContext.ExecutionPosition"/>.
	/// </summary>
	public delegate void SequenceFunction(SequenceContext context);
}
