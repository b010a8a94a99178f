using BrinoLin.Infrastructure.DesignByContract;

// ReSharper disable once CheckNamespace
namespace BrinoLin.Infrastructure.AsynchronousExecution
{
	public sealed partial class SequenceAttribute
	{
		/// <summary>
		/// Labels a sequence with the name under which it is known (e.g. in the sequence diagnostics).
		/// Does nothing on program execution, is only recognized by the CoRoutine Weaver.
		/// </summary>
		/// <param name="sequenceName">Name of the sequence.</param>
		public SequenceAttribute(string sequenceName)
		{
			// Same failure as the other constructors; the weaving step is expected to replace
			// this body too.
			DbC.Fail(this, CoRoutine.WeaverMissing, null);
		}
	}
}
