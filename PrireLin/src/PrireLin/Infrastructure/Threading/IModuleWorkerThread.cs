namespace PrireLin.Infrastructure.Threading
{
	/// <summary>
  /// Interface for the module worker thread
	/// </summary>
  public interface IModuleWorkerThread
	{
    /// <summary>
    /// Abort worker thread
    /// </summary>
    void AbortWorkerThread();
	}
}
