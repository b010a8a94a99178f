namespace BrinoLin.Infrastructure.Threading
{
	/// <summary>
	/// Counting semaphore without upper limit. It waits on a semaphore handle, not on a monitor:
	/// several threads wait on one of them (a device application's threads on their queue set), and
	/// Mono's Environment.Exit hangs while several threads wait on one monitor.
	/// </summary>
	public class Semaphore : ISemaphore
	{
		private readonly System.Threading.Semaphore _semaphore = new System.Threading.Semaphore(0, int.MaxValue);

		public void ProduceOne()
		{
			_semaphore.Release();
		}

		public void WaitConsumeOne()
		{
			_semaphore.WaitOne();
		}

		public bool WaitConsumeOne(int millisecondsTimeout)
		{
			return _semaphore.WaitOne(millisecondsTimeout);
		}
	}
}
