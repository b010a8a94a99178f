/*
 * Operations on a method call queue: closing, running calls, resetting, counting references.
 */
namespace BrinoLin.Components.DeviceApplicationServer.ComponentGlue
{
	public interface IMethodCallQueue
	{
		void Close();
		bool IsClosed();

		void DequeueAndCallOne();

		void Reset();

		void AddRefCount();
	}
}
