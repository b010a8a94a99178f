using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Implementation;
using PrireLin.Frameworks.DataObjects.Framework;
using DataReference=BrinoLin.Services.Application.DataAccess.DataReference;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
    /// <summary>
    /// This is a Server Implementation to the Data Access System Service
    /// This implementation can be used in the Server part of Access
    /// processes that implement a data access service
    /// </summary>
    public sealed class DataAccessServer : ServiceBase, IDataAccessServer, IAbstractServer, IInstanceInfo
    {
        #region Attributes

        /// <summary>
        /// Set once by SetClient; every request handler calls back through it, so a request before
        /// SetClient cannot deliver its response.
        /// </summary>
        IDataAccessClient _client;

        /// <summary>
        /// Null after Dispose; every request handler checks it to detect disposal.
        /// </summary>
        IDataObjectToplevelTreenode _tree;
        /// <summary>
        /// May be null when a plain application tree is served; then freeze, commit, rollback and
        /// apply-on-write are skipped.
        /// </summary>
        IDataObjectSession _session;
        /// <summary>
        /// Defaults to the enum's zero value until SetAccessModeRequest sets Direct or Block.
        /// </summary>
        DataAccessMode _dataAccessMode;

        readonly bool _checkDAWritable;


        /// <summary>
        /// Null means reference names are used exactly as the client sends them.
        /// </summary>
        IDataReferenceFilter _filter;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new DataAccessServer
        /// </summary>
        /// <param name="session">Session object of the session that the
        /// DataAccessServer should be implemented to</param>
        /// <param name="filter">The <see cref="IDataReferenceFilter"/> for this data access
        /// server. Filter allows the mapping of DataObjects inside a process with a different
        /// name or/and a different structure than the external side refers to.</param>
        public DataAccessServer(
            IDataObjectSession session,
            IDataReferenceFilter filter)
            :
            this(session, session.Session, true, filter)
        {
        }

        /// <summary>
        /// Can be used if only a session tree is available.
        /// </summary>
        /// <param name="session">Session object (or null in case that a 
        /// ServerApplicationTree should be implemented)</param>
        /// <param name="tree">The tree (Session or application tree) which should be accessed</param>
        /// <param name="checkDAWriable">Check if da writable flag is set if writing to data objects</param>
        /// <param name="filter">Alias filter for the data reference names</param>
        public DataAccessServer(
            IDataObjectSession session,
            IDataObjectToplevelTreenode tree,
            bool checkDAWriable, 
            IDataReferenceFilter filter)
        {
            // The session may be null but the tree may not; the disposal checks rely on the tree
            // being non-null until Dispose.
            DbC.RequireParameterNotNull(this, tree);
            _tree = tree;
            _filter = filter;
            _session = session;
            _checkDAWritable = checkDAWriable;
        }

        #endregion

        /// <summary>
        /// Allows only one client to be set
        /// (this set operation can only be done one time in the
        /// lifetime of this DataAccessServer)
        /// </summary>
        /// <param name="client"></param>
        public void SetClient(IDataAccessClient client)
        {
            // A second call fails the contract even if it passes the same client.
            DbC.Require(this, _client == null, "Only one client supported");
            _client = client;
        }

        /// <summary>
        /// Implements WriteMultipleDataObjectRequests as precessed by a DataAccessServer
        /// </summary>
        /// <param name="requestId">Provided Request id from the DataAccessClient</param>
        /// <param name="writeRequests">Request, or data objects that should be written</param>
        void IDataAccessServer.WriteDataObjectsRequest(
            int requestId,
            WriteRequestData[] writeRequests)
        {
            LogTrace.Method.Enter(this, "WriteMultipleDataObjectsRequest", requestId,
                                  writeRequests);
            
            DbC.RequireNotDisposed(this, _tree == null);

            // Do the actual work and collect the ResponseData
            int[] clientRefs = new int[writeRequests.Length];
            // Holds the last non-success result, so the client sees one error for the whole batch
            // while every request is still attempted.
            CoDIAException result = CoDIAException.Success;
            for (int i = 0; i < writeRequests.Length; i++)
            {
                WriteRequestData request = writeRequests[i]; 
                // Client references are echoed in request order so the client can match results to
                // its requests.
                clientRefs[i] = request.ClientReference;

                DataObjectReferenceValue objectReferenceValue;
                // The mapping gives the internal name of the object the client refers to under its
                // external name.
                if (_filter==null) 
                    objectReferenceValue = request.DataObjectReference;
                else
                    objectReferenceValue = new DataObjectReferenceValue(_filter.Filter(request.DataObjectReference.Value));


                CoDIAException res = WriteDataObject(
                    objectReferenceValue,
                    request.Value);
                // A later failure overwrites an earlier one; success never overwrites a failure.
                if (res!=CoDIAException.Success)
                    result = res;
            }

            // Send the response
            LogTrace.Method.Call(this,
                "WriteMultipleDataObjectsResponse",
                requestId, result, clientRefs);
            // The response goes out before the tree is told the transaction finished.
            _client.WriteDataObjectsResponse(
                requestId, result, clientRefs
            );

            // Ends the transaction even when some writes failed.
            _tree.TransactionFinished();
        }


        /// <summary>
        /// Implements ReadMultipleDataObjectRequests as processed by a DataAccessServer
        /// </summary>
        /// <param name="requestId">Provided Request id from the DataAccessClient</param>
        /// <param name="dataObjects">Request identifying the data objects that should
        /// be read</param>
        void IDataAccessServer.ReadDataObjectsRequest(
            int requestId, 
            DataReference[] dataObjects)
        {
            LogTrace.Method.Enter(this, "ReadMultipleDataObjectsRequest", requestId,
                                  dataObjects);

            DbC.RequireNotDisposed(this, _tree == null);

            // Mapping happens first, so lookups and error messages use internal names while client
            // references stay as sent.
            dataObjects = FilterReferences(dataObjects, _filter);

            // Do the actual work and collect the ResponseData
            ReadResponseData[] readResponseData =
                new ReadResponseData[dataObjects.Length];

            CoDIAException result = CoDIAException.Success;
            for (int i = 0; i < dataObjects.Length; i++)
            {
                DataReference dataReference = dataObjects[i];

                // A failed read leaves its response slot null; the array still has one entry per
                // requested reference.
                CoDIAException res = ReadDataObject(dataReference.ClientReference, 
                     dataReference.DataObjectReference, out readResponseData[i]);
                if (res != CoDIAException.Success)
                    result = res;
            }

            LogTrace.Method.Call(this, "ReadMultipleDataObjectsResponse",
                requestId, result, readResponseData);
            // Unlike writes and commits, a read does not call TransactionFinished.
            _client.ReadDataObjectsResponse(requestId, result, readResponseData);
        }

        /// <summary>
        /// Implements the CommitRequest as processed by a DataAccessServer
        /// </summary>
        /// <param name="requestId">Provided Request id from the DataAccessClient</param>
        void IDataAccessServer.CommitRequest(int requestId)
        {
            LogTrace.Method.Enter(this, "CommitRequest", requestId);

            DbC.RequireNotDisposed(this, _tree == null);

            CoDIAException errCode = CoDIAException.Success;
            if (_session != null)
            {
                try
                {
                    // Unfreeze comes before Apply so the session leaves block-mode freezing as
                    // part of the commit.
                    _session.Unfreeze();
                    _session.Apply();
                }
                catch (DesignByContractException e)
                {
                    // Only contract failures are turned into an error code; other exceptions
                    // propagate and no response is sent.
                    errCode = new CannotWriteDataObjectException(
                        "Exception while committing session", e);
                }
            }
            LogTrace.Method.Call(this, "CommitResponse",
                requestId, errCode);
            // Without a session, commit answers Success and changes nothing.
            _client.CommitResponse(requestId, errCode);
            _tree.TransactionFinished();
        }

        /// <summary>
        /// Implements the SetAccessModeRequest as processed by a DataAccessServer
        /// </summary>
        /// <param name="requestId">Provided Request id from the DataAccessClient</param>
        /// <param name="accessMode">The new access mode</param>
        void IDataAccessServer.SetAccessModeRequest(
            int requestId, 
            DataAccessMode accessMode)
        {
            LogTrace.Method.Enter(this, "SetAccessModeRequest",
                requestId, accessMode);

            DbC.RequireNotDisposed(this, _tree == null);
            // Only Block and Direct are accepted; the mode changes no session state until the next
            // freeze or write.
            DbC.Assert(this, accessMode == DataAccessMode.Block || 
                            accessMode == DataAccessMode.Direct, 
                       "Invalid access mode");
            _dataAccessMode = accessMode;
            LogTrace.Method.Call(this, "SetAccessModeResponse",
                requestId, CoDIAException.Success);

            _client.SetAccessModeResponse(requestId, CoDIAException.Success);
        }

        /// <summary>
        /// Implements the RollbackRequest as processed by a DataAccessServer
        /// </summary>
        /// <param name="RequestId">Provided Request id from the DataAccessClient</param>
        void IDataAccessServer.RollbackRequest(int RequestId)
        {
            LogTrace.Method.Enter(this, "RollbackRequest", RequestId);
            
            DbC.RequireNotDisposed(this, _tree == null);

            CoDIAException exc = CoDIAException.Success;
            if (_session!=null)
            {  
                try
                {_session.Unfreeze();
                    // Unfreeze before Reset so that, after rollback, the session is unfrozen like
                    // after a commit.
                    _session.Reset();
                }
                catch (DesignByContractException e)
                {
                    exc =  new CannotWriteDataObjectException(
                        "Exception while rolling back session", e);
                }
            }

            LogTrace.Method.Call(this, "RollbackResponse",
                RequestId, exc);
            _client.RollbackResponse(RequestId, exc);
            _tree.TransactionFinished();
        }

        /// <summary>
        /// Implements the FreezeRequest as processed by a DataAccessServer
        /// </summary>
        /// <param name="requestId">Provided request Id by the DataAccessClient</param>
        void IDataAccessServer.FreezeRequest(int requestId)
        {
            LogTrace.Method.Enter(this, "FreezeRequest", requestId);

            DbC.RequireNotDisposed(this, _tree == null);

            // Freezing is rejected in Direct mode, which keeps the Direct-mode rule checked in
            // WriteDataObject.
            if (_dataAccessMode == DataAccessMode.Direct)
                DbC.Fail(this, "Direct mode sessions can never be frozen.");

            // Without a session the freeze succeeds with no effect.
            if (_session != null)
                _session.Freeze();

            LogTrace.Method.Call(this, "FreezeResponse", requestId);
            _client.FreezeResponse(requestId, CoDIAException.Success);
            _tree.TransactionFinished();
        }

        private CoDIAException ReadDataObject(
            int clientRef,
            DataObjectReferenceValue dataObjectId,
            out ReadResponseData readResponse)
        {
            // The reference is already mapped by the caller.
            IAttribute dataObject = 
                _tree.FindDataObject(dataObjectId);

            CoDIAException errCode = CoDIAException.Success;
            readResponse = null;
            if (dataObject == null)
                errCode = new BrinoLin.Infrastructure.Exceptions.ApplicationModule.UnknownDataObjectException(
                        "DataObject not found: " + dataObjectId);
            else if (!dataObject.IsDAReadable)
                errCode =
                    new CannotReadDataObjectException(
                        "DataObject is not DA readable: " + dataObjectId);
            else
            {
                try
                {
                    // The response carries flags, the client reference, the value and the tag
                    // together.
                    readResponse = new ReadResponseData(
                        dataObject.Flags, clientRef, 
                        dataObject.VariantValue, dataObject.Tag);
                }
                catch (DesignByContractException e)
                {
                    errCode = new CannotReadDataObjectException(
                        "Exception while reading data object: " + dataObjectId,
                        e);
                }
            }
            return errCode;
        }

        /// <summary>
        /// Writes to a specific plain data object (dataobjectbase)
        /// </summary>
        /// <param name="dataObjectId">The Id of the data object to be written</param>
        /// <param name="value">The CoDIAValue to be written to the data object</param>
        /// <returns>Result of the operation in CoDIAException object</returns>
        private CoDIAException WriteDataObject(
            DataObjectReferenceValue dataObjectId,
            CoDIAValue value)
        {
            // Objects that exist but are not IDataObjectBase come back as null and are reported as
            // not found.
            IDataObjectBase dataObject =
                _tree.FindDataObject(dataObjectId)
                as IDataObjectBase;

            CoDIAException errCode = CoDIAException.Success;
            // Without a session, writes count as unfrozen and never go through Apply.
            bool frozen = false;
            if (_session!=null)
                frozen = _session.Frozen;

            if (dataObject == null)
                errCode = new BrinoLin.Infrastructure.Exceptions.ApplicationModule.UnknownDataObjectException(
                    "Data Object not found: " + dataObjectId);
            else if (_checkDAWritable && !dataObject.IsDAWritable)
                errCode =
                    new CannotWriteDataObjectException(
                        "Data object not DA writable: " +dataObject.FullQualifiedName);
            else
            {
                // check consistency of
                //  - Direct/Block Access
                //  - Igore_Frozen in Write Mode
                if (_dataAccessMode == DataAccessMode.Direct)
                {
                    // Direct mode forbids a frozen session; FreezeRequest refuses to freeze in
                    // that mode.
                    if (frozen)
	                    DbC.Fail( this, "Write access in DIRECT MODE on a FROZEN " +
	                                  "session detected! Direct mode sessions " +
	                                  "are never frozen.");
                }
                if (_dataAccessMode == DataAccessMode.Block)
                {
                    // In Block mode, objects flagged FreezeBeforeWrite can only be written after a
                    // FreezeRequest; other objects may be written unfrozen.
                    if (!frozen && dataObject.FreezeBeforeWrite)
                    {
                     	DbC.Fail( this, "Write access in BLOCK MODE on a NON-FROZEN " +
                     	                "session detected! You must freeze a session " +
                     	                "before performing write accesses! " +
                     	                "DataObject: " + dataObject.FullQualifiedName );
                    }

                }
                
                // we can assume, that the dataobject is writable
                try
                {
                    // Marks the object SessionModified so a later Apply or Reset can commit or
                    // roll back the change.
                    dataObject.SetVariantValueAndFlags(value, 
                        EDataObjectFlags.SessionModified, EDataObjectFlags.None);
                    // An unfrozen write is applied at once unless the object asks not to be;
                    // frozen writes wait for CommitRequest.
                    if (_session != null && 
                        !frozen &&
                        !dataObject.NoApplyOnWrite)
                        _session.Apply();
                }
                catch (DesignByContractException e)
                {
                    errCode = new CannotWriteDataObjectException(
                        "Exception while writing to data object: " + dataObjectId,
                        e);
                }
            }
            return errCode;

        }

        #region IInstanceInfo Members

        string IInstanceInfo.ContextInfo()
        {
            // No extra context is given for this instance.
            return null;
        }

        string IInstanceInfo.InstanceName()
        {
            // fail safe against disposal
            return _tree == null ? "Disposed" : _tree.FullQualifiedName.ToString();
        }
        #endregion

        /// <summary>
        /// Builds a new array instead of changing the caller's; without a filter the same array is
        /// returned.
        /// </summary>
        internal static DataReference[] FilterReferences(DataReference[] references, IDataReferenceFilter filter)
        {
            if (filter == null)
                return references;

            DataReference[] filteredRefs = new DataReference[references.Length];
            for (int i = 0; i < filteredRefs.Length; i++)
                filteredRefs[i] = new DataReference(
                    new DataObjectReferenceValue(filter.Filter(references[i].DataObjectReference.Value)),
                    references[i].ClientReference);
            return filteredRefs;
        }

        #region ServiceBase
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the tree marks the instance as disposed for the checks in each handler
                // and for InstanceName.
                _tree = null;
                _session = null;
                _client = null;
                _filter = null;
            }
            base.Dispose(disposing);
        }

        #endregion //ServiceBase
    }
}
