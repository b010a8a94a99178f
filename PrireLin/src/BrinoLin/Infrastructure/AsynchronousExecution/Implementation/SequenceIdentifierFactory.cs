namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
	/// <summary>
	/// Hands out the request identifiers of sequence contexts: 0, 1, 2, ... wrapping back to 0
	/// after int.MaxValue, so that an identifier is never negative (-1 means "not assigned").
	/// Called only under CoRoutine's lock, so it needs no interlocked operations.
	/// </summary>
	internal sealed class SequenceIdentifierFactory
	{
		private int _last = -1;

		public int Create()
		{
			_last = _last == int.MaxValue ? 0 : _last + 1;
			return _last;
		}
	}
}
