/*
 * Answers data access requests against a data object tree taken from a session. Each handler
 * checks that the server is not disposed, acts on the tree or the session, and then calls the
 * matching response method on the single registered client. Batched reads and writes handle every
 * item and report one status, which is the last failure seen, instead of throwing. The access mode
 * ties writes to the freeze state: Block mode writes need a frozen session and are applied or
 * discarded by commit or rollback, while Direct mode writes apply at once. SetClient must come
 * before any request, because every handler calls _client.
 */
using System;

using BrinoLin.Services;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.AbstractService;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider {

 	public sealed class DataAccessServer : ServiceBase, BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer, BrinoLin.Services.AbstractService.IAbstractServer, IInstanceInfo {

		/// <summary>
		/// The tree is read from the session only once. Dispose later sets it to null, and every
		/// request handler treats a null tree as the disposed state.
		/// </summary>
		public DataAccessServer( IDataObjectTreeSession session ) {
			DbC.RequireParameterNotNull( this, session );
			this._tree = session.Session;
			this._session = session;
		}

		#region IAbstractServer & IDataAccessServer Members
		/// <summary>
		/// Only one client is accepted. A second call fails the contract because _client is no
		/// longer null.
		/// </summary>
		public void SetClient( DataAccessService.IDataAccessClient client ) {
			DbC.Require(this, this._client == null, "Only one client supported");
			this._client = client;
		}

        /// <summary>
        /// Runs before any write. A frozen session in Direct mode fails, and so does an unfrozen
        /// session in Block mode, so each mode is paired with its required freeze state.
        /// </summary>
        void CheckAccessMode() {
            // DIRECT MODE session must never be frozen. We throw an exception in that case
            if (_dataAccessMode == DataAccessService.DataAccessMode.Direct && _session.Frozen) {
                DbC.Fail(this, "Write access in DIRECT MODE on a FROZEN session detected! Direct mode sessions are never frozen.");
            }

            // BLOCK MODE write access only allowed whe session frozen. We throw an exception otherwise
            if (_dataAccessMode == DataAccessService.DataAccessMode.Block && !_session.Frozen) {
                DbC.Fail(this, "Write access in BLOCK MODE on a NON-FROZEN session detected! You must freeze a session before performing write accesses!");
            }
        }

		/// <summary>
		/// Every entry is written in order, even after one fails. The client references are echoed
		/// in request order so the client can match them. For example, if the second of three
		/// writes fails, status is that second error and clientRefs still holds all three
		/// references. TransactionFinished runs after the response is sent.
		/// </summary>
		void DataAccessService.IDataAccessServer.WriteDataObjectsRequest( int RequestId, DataAccessService.WriteRequestData[] WriteRequests ) {
			LogTrace.Method.Enter( this, "WriteMultipleDataObjectsRequest", RequestId, WriteRequests);
			DbC.RequireNotDisposed( this, _tree == null );
            CheckAccessMode();

			int[] clientRefs = new int[WriteRequests.Length];
			BrinoLinException status = BrinoLinException.Success;
			for ( int index = 0; index < WriteRequests.Length; ++index ){
				DataAccessService.WriteRequestData current = WriteRequests[index];

				clientRefs[index] = current.ClientReference;

				BrinoLinException tmpStatus = WriteDataObject(current.DataObjectReference,current.Value);
				if ( tmpStatus != BrinoLinException.Success ){
					status = tmpStatus;
				}
			}

			LogTrace.Method.Call(this, "WriteMultipleDataObjectsResponse", RequestId, status, clientRefs );
			_client.WriteDataObjectsResponse(RequestId,status,clientRefs);
			_tree.TransactionFinished();
		}

		/// <summary>
		/// Missing objects leave their readResponse slot null, because ReadDataObject sets it to
		/// null before returning. The status reports the last failure in the batch.
		/// </summary>
		void DataAccessService.IDataAccessServer.ReadDataObjectsRequest( int RequestId, DataReference[] DataObjects ) {
			LogTrace.Method.Enter( this, "ReadMultipleDataObjectsRequest", RequestId, DataObjects);
			DbC.RequireNotDisposed( this, _tree == null );

			DataAccessService.ReadResponseData[] readResponse = new DataAccessService.ReadResponseData[DataObjects.Length];
			BrinoLinException status = BrinoLinException.Success;
			for ( int index = 0; index < DataObjects.Length; ++index ){
				DataReference current = DataObjects[index];
				BrinoLinException tmpStatus = ReadDataObject(current.ClientReference,current.DataObjectReference,out readResponse[index]);
				if ( tmpStatus != BrinoLinException.Success ){
					status = tmpStatus;
				}
			}

			LogTrace.Method.Call(this, "ReadMultipleDataObjectsResponse", RequestId, status, readResponse );
			_client.ReadDataObjectsResponse(RequestId,status,readResponse);
		}

		/// <summary>
		/// The session is unfrozen before Apply. A contract failure in either step becomes a
		/// CannotWriteDataObjectException status, so the client still receives a CommitResponse.
		/// </summary>
		void DataAccessService.IDataAccessServer.CommitRequest( int RequestId ) {
			LogTrace.Method.Enter( this, "CommitRequest", RequestId);
			DbC.RequireNotDisposed( this, _tree == null );

			BrinoLinException status = BrinoLinException.Success;
			try {
				_session.Unfreeze();
				_session.Apply();
			} catch ( DesignByContractException ex ) {
				status = new DataAccessService.CannotWriteDataObjectException("Exception while committing session",ex);
			}
			LogTrace.Method.Call(this, "CommitResponse", RequestId, status );
			_client.CommitResponse(RequestId,status);
			_tree.TransactionFinished();
		}

		/// <summary>
		/// Only Block or Direct pass the assertion. Changing the mode does not touch the session's
		/// freeze state, so a later write may still fail CheckAccessMode.
		/// </summary>
		void DataAccessService.IDataAccessServer.SetAccessModeRequest( int RequestId, DataAccessService.DataAccessMode AccessMode ) {
			LogTrace.Method.Enter( this, "SetAccessModeRequest", RequestId, AccessMode);
			DbC.RequireNotDisposed( this, _tree == null );

			DbC.Assert( this, (AccessMode==DataAccessService.DataAccessMode.Block) || (AccessMode==DataAccessService.DataAccessMode.Direct),"");
			_dataAccessMode = AccessMode;
			LogTrace.Method.Call(this, "SetAccessModeResponse", RequestId, BrinoLinException.Success );
			_client.SetAccessModeResponse(RequestId, BrinoLinException.Success);
		}

		/// <summary>
		/// Mirrors CommitRequest, but Reset discards the pending changes instead of applying them.
		/// </summary>
		void DataAccessService.IDataAccessServer.RollbackRequest( int RequestId ) {
			LogTrace.Method.Enter( this, "RollbackRequest", RequestId);
			DbC.RequireNotDisposed( this, _tree == null );

			BrinoLinException status = BrinoLinException.Success;
			try {
				_session.Unfreeze();
				_session.Reset();
			} catch ( DesignByContractException ex ) {
				status = new DataAccessService.CannotWriteDataObjectException("Exception while rolling back session",ex);
			}

			LogTrace.Method.Call(this, "RollbackResponse", RequestId, status );
			_client.RollbackResponse(RequestId,status);
			_tree.TransactionFinished();
		}

		/// <summary>
		/// Freezing in Direct mode fails the contract. In Block mode the freeze is what lets later
		/// writes pass CheckAccessMode.
		/// </summary>
		void DataAccessService.IDataAccessServer.FreezeRequest( int RequestId ) {
            LogTrace.Method.Enter(this, "FreezeRequest", RequestId);
            DbC.RequireNotDisposed(this, _tree == null);
     
            if ( _dataAccessMode==DataAccessService.DataAccessMode.Direct ) {
              DbC.Fail(this, "Direct mode sessions can never be frozen.");
            }

			// freeze tree session
			_session.Freeze();

			// respond with no error condition
            LogTrace.Method.Call(this, "FreezeResponse", RequestId);
            _client.FreezeResponse(RequestId, BrinoLinException.Success);
			_tree.TransactionFinished();
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Returns UnknownDataObjectException when the reference is not in the tree. Otherwise it
		/// packs flags, client reference, value and tag, and turns a contract failure into
		/// CannotReadDataObjectException.
		/// </summary>
		BrinoLinException ReadDataObject( int ClientRef, DataObjectReferenceValue DataObjectId, out DataAccessService.ReadResponseData readResponse ) {
			IBasicObject treenode = _tree.FindDataObject( DataObjectId );
			BrinoLinException status = BrinoLinException.Success;
			readResponse = null;
			if (treenode == null) {
				status = new UnknownDataObjectException("DataObject not found");
				return status;
			}

			try {
				readResponse = new DataAccessService.ReadResponseData(
                                                                      treenode.Flags, ClientRef, treenode.VariantValue, 
                                                                      treenode.Tag);
			} catch ( DesignByContractException ex ) {
				status = new DataAccessService.CannotReadDataObjectException("Exception while reading data object",ex);
			}
			return status;
		}

		/// <summary>
		/// Checks run in order: a missing object gives UnknownDataObjectException, then an object
		/// not writable through data access gives CannotWriteDataObjectException with its full
		/// name. Otherwise the value is assigned and applied at once when the session is unfrozen
		/// (Direct mode), or left pending until CommitRequest when it is frozen.
		/// </summary>
		BrinoLinException WriteDataObject( DataObjectReferenceValue DataObjectId, BrinoLinValue DataObject ) {
			IBasicObject basicobject = _tree.FindDataObject( DataObjectId );
			BrinoLinException status = BrinoLinException.Success;
			if ( basicobject == null ) {
				status = new UnknownDataObjectException("Data Object not found");
			} else if ( ! ( (IBasicDataObjectStateWritable) basicobject ).IsDAWritable ) {
				status = new DataAccessService.CannotWriteDataObjectException("Data object not DA writable: " + ((IBasicDataObjectName)basicobject).FullQualifiedName);
			} else {
				try {
					basicobject.VariantValue = DataObject;
					if ( ! _session.Frozen )
						_session.Apply();
				} catch ( DesignByContractException ex ) {
					status = new DataAccessService.CannotWriteDataObjectException("Exception while writing to data object",ex);
				}
			}
			return status;
		}
		#endregion

		#region IInstanceInfo Members

		string BrinoLin.Infrastructure.Logging.IInstanceInfo.ContextInfo() {
			return null;
		}

		string BrinoLin.Infrastructure.Logging.IInstanceInfo.InstanceName() {
			// After Dispose sets the tree to null, log output names this instance "Disposed".
			return ( _tree != null ? _tree.FullQualifiedName.ToString() : "Disposed" );
		}
		#endregion
	    
		/// <summary>
		/// Dropping the tree is what makes later requests fail RequireNotDisposed.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			_client = null;
			_tree = null;
			base.Dispose(disposing);
		}

		#region Private Member Vars
		DataAccessService.IDataAccessClient _client = null;
		IBasicDataObjectToplevelTreenode _tree = null;
		IDataObjectTreeSession _session;

		/// <summary>
		/// Set only by SetAccessModeRequest. Until that request arrives, it holds the enum's
		/// default value.
		/// </summary>
		DataAccessService.DataAccessMode _dataAccessMode;
		#endregion
	}
}
