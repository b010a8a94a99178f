namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
	/// <summary>
	/// <c>CoDIA.Infrastructure.AsynchronousExecution.Implementation</c> namespace contains
	/// the classes and mechanisms to allow
	/// services and applications to advance to the next execution step in anypoint using threads.
	/// </summary>
	/// <remarks>
	/// <para>The Asynchronous Execution Infrastructure handles services executing in different
	/// threads. It is very important to notice that it works only for in-process
	/// services and in-library services (multiple appdomain executing processes).
	/// For allowing to advance to the next execution step in any point also for out-of-process
	/// service layers, please refer to <see cref="CoDIA.Infrastructure.TaskExecution"/>
	/// </para>
	/// </remarks>
	public class NamespaceDoc
	{
		/// <summary>
		/// This type carries no behaviour; it exists only so the namespace description above has a
		/// class to attach to.
		/// </summary>
		public NamespaceDoc()
		{
		}
	}
}
