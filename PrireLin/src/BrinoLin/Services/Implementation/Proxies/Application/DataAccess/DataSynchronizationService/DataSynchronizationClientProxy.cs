using System;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services;

namespace BrinoLin.Services.Implementation.Proxies.Application.DataAccess.DataSynchronizationService
{
	/// <summary>
	/// This class is the proxy of the <see cref="CoDIA.Services.Application.DataAccess.DataSynchronizationService.DataSynchronizationClient"/>-service.
	/// </summary>
	public class DataSynchronizationClientProxy : ServiceBase, BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationClient, BrinoLin.Services.AbstractService.IAbstractClient
	{
		#region · Data Members ·

		/// <summary>
		/// Holds the real subject
		/// </summary>
		private BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationClient _realSubject;

		#endregion

		#region · Constructor ·

		/// <summary>
		/// This construtor initializes the real subject.
		/// </summary>
		/// <param name="realSubject">real subject</param>
		public DataSynchronizationClientProxy (BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationClient realSubject)
		{
			// Refuses a null subject, so every call below can forward without a null check until
			// Dispose clears it.
			DbC.RequireParameterNotNull(this,realSubject);

			this._realSubject = realSubject;
		}

		#endregion

		#region · Database Operations ·
		
		/// <summary> 
		/// Proxy version of <see cref="CoDIA.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationClient.LockDatasetResponse"/>
		/// </summary>
		public void LockDatasetResponse (
			int requestId,
			BrinoLin.Infrastructure.Exceptions.CoDIAException result)
		{
			// Forwarded unchanged; result is passed through as given, whether it is null or an
			// exception.
			_realSubject.LockDatasetResponse(requestId,result);
		}
		
		/// <summary> 
		/// Proxy version of <see cref="CoDIA.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationClient.UnlockDatasetResponse"/>
		/// </summary>
		public void UnlockDatasetResponse (
			int requestId,
			BrinoLin.Infrastructure.Exceptions.CoDIAException result)
		{
			_realSubject.UnlockDatasetResponse(requestId,result);
		}

		/// <summary> 
		/// Proxy version of <see cref="CoDIA.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationClient.LockStateChangedNotification"/>
		/// </summary>
		public void LockStateChangedNotification (
			BrinoLin.Services.Application.DataAccess.DataSynchronizationService.DatasetLockState oldLockState,
			BrinoLin.Services.Application.DataAccess.DataSynchronizationService.DatasetLockState newLockState)
		{
			// Old and new states go over in the same order they were received.
			_realSubject.LockStateChangedNotification(oldLockState,newLockState);
		}

		#endregion

		#region · Clean-Up ·
			
		/// <summary>
		/// See <see cref="ServiceBase.Dispose(bool)"/>
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The base class is cleaned up before the subject is released.
			base.Dispose(disposing);

			// The subject is only touched on an explicit Dispose, never from a finalizer, because
			// it is a managed object.
			if (disposing)
			{
				// Guards against a second Dispose, since the field is cleared below.
				if (this._realSubject != null)
				{
					// Invalidate Subject Channel
					if (this._realSubject is System.IDisposable)
						(this._realSubject as System.IDisposable).Dispose();
				}
				// After this, any forwarded call throws NullReferenceException, because the
				// methods above do not check for null.
				this._realSubject = null;
			}
		}

		#endregion
	}
}
