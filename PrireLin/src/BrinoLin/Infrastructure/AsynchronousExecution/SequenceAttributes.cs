using System;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	/// <summary>
	/// Marks a sequence that may be continued synchronously, i.e. before its Yield returned.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SynchronousExecutionAllowedAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks the implementation method of a sequence (the method that the entry point calls).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SequenceImplementationAttribute : Attribute
	{
	}
}
