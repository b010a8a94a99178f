using System;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
	/// <summary>
	/// Marks a sequence whose locals are pushed and popped by hand
	/// (<see cref="SequenceContext.PushObject(object)"/>/<see cref="SequenceContext.PopObject"/>).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ManualLocalVariablesStorageAttribute : Attribute
	{
	}
}
