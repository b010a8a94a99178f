using System;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	/// <summary>
	/// Marks a sequence method whose resumable steps are written out by hand
	/// (<see cref="SequenceContext.Yield()"/>, <see cref="SequenceContext.WaitForResponse"/>, the locals pushed on the context).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SequenceDefinitionAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a sequence method that a public entry point starts with a new <see cref="SequenceContext"/>
	/// (and that a derived class may override).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SequenceEntryAttribute : Attribute
	{
	}
}
