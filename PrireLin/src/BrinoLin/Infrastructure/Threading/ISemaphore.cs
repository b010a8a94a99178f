namespace BrinoLin.Infrastructure.Threading
{
	/// <summary>
	/// A counting semaphore: producers announce work, consumers wait for it.
	/// </summary>
	public interface ISemaphore
	{
		/// <summary>
		/// Announces one unit of work and wakes one waiting consumer.
		/// </summary>
		void ProduceOne();

		/// <summary>
		/// Waits until a unit of work is there and takes it.
		/// </summary>
		void WaitConsumeOne();

		/// <summary>
		/// As <see cref="WaitConsumeOne()"/>, but gives up after the timeout; false then.
		/// </summary>
		bool WaitConsumeOne(int millisecondsTimeout);
	}
}
