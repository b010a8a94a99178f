/*
 * Wraps a data object tree with a persistence manager, and hands the base a DummyDataObjectSession
 * built over the same tree as its session. The constructor creates the persistence manager from
 * the tree and encoding version, then attaches the caller's dirty-notification delegate to its
 * PersistenceDirtyChangeEvent. Dispose first lets the base dispose the session and servers, then
 * detaches that same delegate and disposes the persistence manager.
 */
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
	public class DatasetManager : DatasetManagerBase {
		private DataObjectPersistenceManager		_persistenceManager				= null;

		/// <summary>
		/// Kept so Dispose can detach the exact delegate instance that the constructor attached.
		/// </summary>
		private readonly DataObjectPersistenceManager.PersistenceDirtyNotificationDelegate _persistenceDirtyDelegate;

		public DatasetManager(IBasicDataObjectToplevelTreenode datasetTree, int encodingVersion,
				DataObjectPersistenceManager.PersistenceDirtyNotificationDelegate persistenceDirtyDelegate)
			: base(datasetTree, new DummyDataObjectSession(datasetTree)) {

			// Uses the base's _tree, which is set before this body runs.
			_persistenceManager = new DataObjectPersistenceManager(this._tree, encodingVersion);
			this._persistenceDirtyDelegate = persistenceDirtyDelegate;
			this._persistenceManager.PersistenceDirtyChangeEvent += this._persistenceDirtyDelegate;
		}

		#region Properties

		/// <summary>
		/// Corresponding persistence manager for this data set collection
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public DataObjectPersistenceManager PersistenceManager {
			get { 
				DbC.RequireNotDisposed(this, _disposed); 
				return _persistenceManager; }
		}

		#endregion

		#region Dispose
		protected override void Dispose(bool disposing) {
			base.Dispose (disposing);

			// The base's public Dispose sets _disposed only after Dispose(true) returns, so on the
			// first call this check still passes after base.Dispose.
			if (disposing && !_disposed) {
				this._persistenceManager.PersistenceDirtyChangeEvent -= this._persistenceDirtyDelegate;
				_persistenceManager.Dispose();
			}
		}

		#endregion

	}
}
