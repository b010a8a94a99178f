using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Infrastructure.AsynchronousExecution 
{
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

/// <summary>
/// Creates a wait handle which allows to implement CoRoutine.Wait()
/// </summary>
public sealed class SequenceWaitHandle : System.IDisposable
{
	#region internal members
		
	/// <summary>
	/// Gets access to SequenceSynchronization instance which is wrapped by this class
	/// </summary>
	internal SequenceSynchronization SequenceSynchronization
	{
		get 
			{ 
				CheckDisposedState();
				return _SequenceSynchronization; 
			}
	}
	#endregion
	#region internal construction
		
	/// <summary>
	/// Only framework code creates handles; the wrapped synchronization object must not be null.
	/// </summary>
	internal SequenceWaitHandle(SequenceSynchronization sequenceSynchronization)
	{
		DbC.RequireParameterNotNull(this, sequenceSynchronization);

		_SequenceSynchronization = sequenceSynchronization;
	}
	#endregion

	#region IDisposable-Schnittstelle

	/// <summary>
	/// Releases the object.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
	}
		
	/// <summary>
	/// Only the first disposing call releases the wrapped object; later calls change nothing, and
	/// the property throws after disposal.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (disposing && !_Disposed)
		{
			_SequenceSynchronization.Dispose();
			_SequenceSynchronization = null;
		}
		_Disposed = true;
	}
	#endregion

	#region private members

	SequenceSynchronization _SequenceSynchronization;
	bool _Disposed;

	/// <summary>
	/// Checks the DisposedState and raises a ObjectDisposedException exception if the objet is not in the valid state.
	/// </summary>
	private void CheckDisposedState()
	{
		DbC.RequireNotDisposed(this, _Disposed);
	}

	#endregion
	}
}
