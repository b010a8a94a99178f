namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	/// <summary>
	/// Names of the execution positions that a sequence written out by hand passes to
	/// <see cref="SequenceContext.WaitForResponse"/>: on resume, <see cref="SequenceContext.ExecutionPosition"/>
	/// holds the number of the step to continue at.
	/// </summary>
	public static class SequenceExecution
	{
		public static class Position
		{
			public const int Execution1 = 1;
			public const int Execution2 = 2;
			public const int Execution3 = 3;
			public const int Execution4 = 4;
			public const int Execution5 = 5;
			public const int Execution6 = 6;
			public const int Execution7 = 7;
			public const int Execution8 = 8;
			public const int Execution9 = 9;
		}
	}
}
