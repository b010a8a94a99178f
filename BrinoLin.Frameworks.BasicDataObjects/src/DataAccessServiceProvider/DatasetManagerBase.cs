/*
 * Base for dataset managers that hold a data object tree and a session, and keep every server they
 * create. Both factory methods build a server, bind it to the given client, record it in _servers
 * and return it: subscription servers work over the tree, and data access servers work over the
 * session. Dispose(true) disposes the session and then each recorded server. After that, _disposed
 * is set, so the public accessors and factories fail their DbC checks, while the tree itself is
 * not disposed here.
 */
using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using PrireLin.Services.Application.DataAccess;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.DataAccess.DataAccessService;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider{
	public abstract class DatasetManagerBase : IDisposable, IInstanceInfo {
		/// <summary>
		/// Disposed flag
		/// </summary>
		protected bool _disposed = false;

		/// <summary>
		/// Root of data object tree
		/// </summary>
		protected readonly IBasicDataObjectToplevelTreenode _tree = null;

		/// <summary>
		/// List of all servers referencing this data object provider
		/// </summary>
		private System.Collections.ArrayList _servers = new System.Collections.ArrayList();

		/// <summary>
		/// Supplied by the subclass and disposed in Dispose(bool) before any server.
		/// </summary>
		private readonly IDataObjectTreeSession _sessionManager = null;

		protected DatasetManagerBase(IBasicDataObjectToplevelTreenode tree, IDataObjectTreeSession sessionManager) {
			_tree = tree;
			_sessionManager = sessionManager;
		}

		#region Properties

		/// <summary>
		/// Treenode of this data access server
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IBasicDataObjectToplevelTreenode Treenode {
			get { 
				DbC.RequireNotDisposed(this, _disposed); 
				return _tree;
			}
		}

		/// <summary>
		/// Optional session manager for this data access server
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IDataObjectTreeSession SessionManager {
			get {
				DbC.RequireNotDisposed(this, _disposed);
				return _sessionManager;
			}
		}

		#endregion

		#region CreateSubscriptionServer
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer CreateSubscriptionServer(
			BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient client) {
			LogTrace.Method.Enter(this, "CreateSubscriptionServer", client);
			DbC.RequireNotDisposed(this, _disposed);

			// The SubscriptionServer constructor requires a non-null tree and subscribes to the
			// tree's TreeElementEvent.
			SubscriptionServer newServant = new SubscriptionServer(this.Treenode);
			// This is a fresh server, so its single-client check passes, but a null client fails
			// SetClient's DbC check.
			newServant.SetClient(client);
			// Servers are never removed from this list, so each stays referenced until the manager
			// is disposed, which disposes it.
			_servers.Add(newServant);
			return newServant;
		}
		#endregion
		#region CreateDataAccessServer
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IDataAccessServer CreateDataAccessServer(IDataAccessClient client) {
			LogTrace.Method.Enter(this, "CreateDataAccessServer", client);
			DbC.RequireNotDisposed(this, _disposed);

			// Goes through the SessionManager property, which repeats the disposed check.
			DataAccessServer newServant = new DataAccessServer(this.SessionManager);
			newServant.SetClient(client);
			_servers.Add(newServant);
			return newServant;
		}
		#endregion
		#region Dispose
		public virtual void Dispose() {
			// _disposed is still false here, so Dispose(bool) overrides can clean up before the
			// flag is set.
			Dispose(true);
			System.GC.SuppressFinalize(this);
			// Setting the flag only after cleanup makes a second Dispose call skip the guarded
			// block.
			_disposed = true;
		}
		
		protected virtual void Dispose(bool disposing) {
			if (disposing && !_disposed) {
				LogTrace.Method.Disposing(this);
				_sessionManager.Dispose();
				// Each entry is cast to IDisposable; both server types are added here.
				foreach (IDisposable o in _servers) {
					o.Dispose();
				}
			}
		}
		#endregion

		#region IInstanceInfo Member
		string IInstanceInfo.ContextInfo() {
			return null;
		}
		string IInstanceInfo.InstanceName() {
			// For a BasicDataObjectTreeNode, this is the name qualified by its parent chain.
			return _tree.FullQualifiedName.ToString();
		}
		#endregion
	}
}
