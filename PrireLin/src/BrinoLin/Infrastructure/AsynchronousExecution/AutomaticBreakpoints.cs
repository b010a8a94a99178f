namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	/// <summary>
	/// Short form of <c>CoRoutine.Diagnostic.AutomaticBreakpoints</c> for the sequence code.
	/// </summary>
	public static class AutomaticBreakpoints
	{
		/// <summary>
		/// True when the sequence should stop in the debugger at this step.
		/// </summary>
		public static bool ProcessAtomaticBreak(SequenceContext context)
		{
			return CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context);
		}
	}
}
