using System.Threading;

namespace BrinoLin.Infrastructure.Threading
{
	/// <summary>
	/// Counting semaphore without upper limit.
	/// </summary>
	public class Semaphore : ISemaphore
	{
		private readonly object _syncRoot = new object();
		private int _count;

		public void ProduceOne()
		{
			lock (_syncRoot)
			{
				_count++;
				Monitor.Pulse(_syncRoot);
			}
		}

		public void WaitConsumeOne()
		{
			WaitConsumeOne(Timeout.Infinite);
		}

		public bool WaitConsumeOne(int millisecondsTimeout)
		{
			lock (_syncRoot)
			{
				while (_count == 0)
					if (!Monitor.Wait(_syncRoot, millisecondsTimeout))
						return false;
				_count--;
				return true;
			}
		}
	}
}
