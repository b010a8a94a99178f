using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Common part of the upload and download ports: the function that the function execution
    /// service starts ("Upload"/"Download"), the wait for the connection, and an offline session on
    /// the dataset that holds the data objects read from or written to the device.
    /// </summary>
    public abstract class UpDownloadPortBase : OnlineFunctionExecutionPortBase
    {
        /// <summary>
        /// Handed to the pre and post hooks; a hook that reports its own error sets ErrorHandled,
        /// so the port does not show its generic error message as well.
        /// </summary>
        public class HookArgs
        {
            public bool ErrorHandled { get; set; }
        }

        private IDataObjectContainer _offlineSession;
        private IDatasetSessionManager _offlineSessionManager;

        /// <summary>
        /// Creates the port with the online session that its hooks work on; the port locks the dataset (DataSync) while active.
        /// </summary>
        protected UpDownloadPortBase(OnlineSessionBase uploadSession) : base(true, false, uploadSession)
        {
        }

        /// <summary>
        /// Title of the operation, logged when the function starts.
        /// </summary>
        protected abstract LocalizedString GetProgressTitle();

        /// <summary>
        /// The upload or download itself, on the data objects of the offline session.
        /// </summary>
        protected abstract void Sequence_PerformUpDownload(SequenceContext context);

        /// <summary>
        /// Request identifier of the running read or write of all data objects.
        /// </summary>
        protected int ReadWriteMultipleClientReference { get; set; }

        /// <summary>
        /// Session on the offline dataset whose data objects are read from or written to the
        /// device; it is applied to the dataset after a successful upload.
        /// </summary>
        protected IDataObjectContainer OfflineSessionDataObjectContainer
        {
            get { return _offlineSession; }
        }

        protected IDatasetSessionManager OfflineSessionManager
        {
            get { return _offlineSessionManager; }
        }

        /// <summary>
        /// Reads and writes the offline session's data objects straight through the main port,
        /// without the online session in between.
        /// </summary>
        protected IExplicitDataObjectCommunicationServer DirectExplicitDataObjectCommunicationServer
        {
            get { return MainPort.ExplicitDataObjectCommunicationServer; }
        }

        /// <summary>
        /// Creates the offline session as a second instance of the dataset's type, decorated as the
        /// device model it is (no session-only objects, which only the session types' trees can
        /// satisfy), with the device as its device parameters' storage target, since they are read from and
        /// written to the device; connecting it to the dataset makes its objects session objects.
        /// </summary>
        protected internal override void InitializeInternal()
        {
            base.InitializeInternal();
            _offlineSession = (IDataObjectContainer)Activator.CreateInstance(Dataset.GetType());
            _offlineSession.InitializeFullOnline(ModuleName.Replace('.', '_') + "-" + PortInstanceName.Replace('.', '_') + "-Offline", false, ModuleConfig);
            _offlineSessionManager = new DatasetSessionManager(DataObjectSession.SessionType.Offline, _offlineSession.ToplevelTreenode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed && _offlineSessionManager != null)
            {
                _offlineSessionManager.Disconnect();
                _offlineSessionManager.Dispose();
                _offlineSession.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The device parameters of the offline session that an upload reads and a download writes.
        /// </summary>
        protected virtual IDataObjectBase[] GetDataObjects()
        {
            UpDownloadVisitor visitor = new UpDownloadVisitor();
            _offlineSession.ToplevelTreenode.VisitHierarchy(visitor);
            return visitor.UpDownloadDataObjects;
        }

        /// <summary>
        /// Logs the data objects of the offline session that break their constraints.
        /// </summary>
        protected void DumpInvalidDataObjects()
        {
            DataObjectCollectorVisitor visitor = new DataObjectCollectorVisitor(EDataObjectFlags.None,
                EDataObjectFlags.NotSourceSynchronized | EDataObjectFlags.ConstraintsSatisfied | EDataObjectFlags.NotApplicable | EDataObjectFlags.ConstraintsNotCalculatable);
            _offlineSession.ToplevelTreenode.VisitHierarchy(visitor);
            foreach (IDataObjectBase dataObject in visitor.GetDataObjects())
                Log.Warn(this, "Invalid data object: " + dataObject.FullQualifiedName + ": " + dataObject.VariantValue);
        }

        /// <summary>
        /// Start of the function: runs the up/download and reports its end to the function
        /// execution service. No reference is kept, as CancelFunctionExecution expects.
        /// </summary>
        protected object StartUpDownload(FunctionInstanceHandle handle, FunctionParameters parameters)
        {
            Log.Info(this, GetProgressTitle().DefaultText);
            SequenceContext context = new SequenceContext(SequenceDomain);
            context.OnExecutionFinished += delegate(SequenceContext finished)
            {
                FunctionExecutionServer.FunctionExecutionFinishedNotification(handle, finished.ExecutionResult.ResponseCode, null);
            };
            Sequence_UpDownload(context);
            return null;
        }

        #region Sequence_UpDownload
        private void Sequence_UpDownload(SequenceContext context)
        {
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_UpDownload_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_UpDownload_Proxy(SequenceContext context)
        {
            Sequence_UpDownload_Impl(context);
        }

        /// <summary>
        /// Waits for the connection (position 1), takes a frozen copy of the dataset into the
        /// offline session and runs the up/download (position 2), then leaves the session.
        /// </summary>
        private void Sequence_UpDownload_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            int position = context.ExecutionPosition;
            if (position > 2) throw new ExecutionFinishedException();

            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                Sequence_WaitOnline(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }
            if (position <= 1)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                if (!context.ExecutionResult.IsSuccessful())
                {
                    context.SetSequenceResult(context.ExecutionResult.ResponseCode);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
                _offlineSessionManager.Connect(Dataset.ToplevelTreenode);
                _offlineSessionManager.SessionManager.Freeze();
                Sequence_PerformUpDownload(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(2)) return;
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            CoDIAException result = context.ExecutionResult.ResponseCode;
            if (_offlineSessionManager.SessionManager.Frozen)
                _offlineSessionManager.SessionManager.Unfreeze();
            _offlineSessionManager.Disconnect();
            context.SetSequenceResult(result);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        #endregion
    }
}
