using System.Threading;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
	/// <summary>
	/// Hands out the request identifiers of sequence contexts: 0, 1, 2, ... wrapping back to 0
	/// after int.MaxValue, so that an identifier is never negative (-1 means "not assigned").
	/// </summary>
	internal sealed class SequenceIdentifierFactory
	{
		private int _last = -1;

		public int Create()
		{
			int next = Interlocked.Increment(ref _last);
			if (next < 0)
			{
				Interlocked.CompareExchange(ref _last, 0, next);
				next = Interlocked.Increment(ref _last);
				if (next < 0)
					next = 0;
			}
			return next;
		}
	}
}
