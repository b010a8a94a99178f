/*
 * Maps upload and download requests onto the function execution service. Starting an upload or
 * download invokes the function named "Upload" or "Download" on the function execution server.
 * Cancelling cancels the function instance behind a given handle. Each request runs as a resumable
 * sequence: the interface method creates a SequenceContext, the proxy unpacks its parameters, and
 * the _Impl method sends the request, suspends, and on resumption reports the response code to the
 * IUploadDownloadClient. Successful starts are stored in a map from function handle to
 * upload/download handle, and client_FunctionFinished reads that map to turn a finished function
 * into an upload or download finished notification.
 */
namespace PrireLin.Frameworks.FunctionManager
{
  using System;
  using System.Diagnostics;
  using System.Collections;
  using System.Collections.Specialized;
  using System.Security.AccessControl;

  using BrinoLin.Infrastructure;
  using BrinoLin.Infrastructure.Localization;
  using BrinoLin.Infrastructure.Exceptions;
  using BrinoLin.Infrastructure.DesignByContract;
  using BrinoLin.Infrastructure.AsynchronousExecution;
  using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

  using BrinoLin.BasicDataTypes;

  using BrinoLin.Services;
  using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
  using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
  using BrinoLin.Services.Application.Communication.UploadDownloadService;
  using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
  using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.ProgressInformationService;
  using BrinoLin.Services.Implementation.Clients.Application.Communication.UploadDownloadService;
  using BrinoLin.Services.Implementation;
  using BrinoLin.Services.AbstractService;


  /// <summary>
  /// Extended handle to support additional service internals
  /// </summary>
  [Serializable]
  internal class PrireLinUploadDownloadHandle : UploadDownloadHandle
  {
    /// <summary>
    ///   Ctor.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="isUpload"></param>
    public PrireLinUploadDownloadHandle(FunctionInstanceHandle handle, bool isUpload)
    {
      // The handle wraps the function instance started on the execution server, so a later cancel
      // or finish can be traced back to that function.
      FunctionHandle = handle;
      IsUpload = isUpload;
    }

    /// <see cref="HandleBase.OnGetHashData"/>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      // gets called by base classes. the sequence for call is always from the base class to the derived classes.

      // Add 1st set of hash data (this class)
      customHashFields.Add(FunctionHandle);
      // Both fields feed the hash, so an upload handle and a download handle around the same
      // function instance hash differently.
      customHashFields.Add(IsUpload);
    }

    /// <summary>
    ///   Handle to the corresponding function.
    /// </summary>
    public readonly FunctionInstanceHandle FunctionHandle;

    /// <summary>
    ///   true for upload, false for download
    /// </summary>
    public readonly bool IsUpload;
  }

  /// <summary>
  ///   A server with a InvokeRequest, InvokeRespone, ProgressInformation, ProgressAbort, FunctionFinished interface.
  /// </summary>
  internal class UpDownloadServer : ServiceBase, IUploadDownloadServer
  {
    #region constructors / destructors

    /// <summary>
    ///   Ctor.
    /// </summary>
    /// <param name="sequenceDomain"></param>
    public UpDownloadServer(string sequenceDomain)
    {
      // Every SequenceContext created by the interface methods is placed in this domain.
      _sequenceDomain = sequenceDomain;
    }

    #endregion constructors / destructors

    #region public configuration methods

    /// <summary>
    ///   Sets the function execution set that is used to issue calls to the client
    ///   This method is only to be used within the constructor.
    /// </summary>
    /// <param name="functionExecutionServer"></param>
    public void SetFunctionExecutionServer(IFunctionExecutionServer functionExecutionServer)
    {
      // Every request sequence calls _server without a null check, so this must be set before the
      // first request arrives.
      _server = functionExecutionServer;
    }

    /// <summary>
    ///   Sets the client interface that is used to issue calls to the client
    /// </summary>
    /// <param name="client"></param>
    public void SetClient(IUploadDownloadClient client)
    {
      // All responses and finished notifications go through _client without a null check, so it
      // too must be set before any request or function finish.
      _client = client;
    }

    #endregion public configuration methods

    #region IServer members

    /// <see cref="IService.GetClient" />
    public IFunctionExecutionClient GetClient()
    {
      // Each caller gets its own FunctionExecutionClient, and each one forwards FunctionFinished
      // to this server, so finish events reach client_FunctionFinished.
      FunctionExecutionClient fc =
        new FunctionExecutionClient();
      fc.FunctionFinished += client_FunctionFinished;
      return fc;
    }

    #endregion IServer members

    #region IUploadDownload member

    /// <see cref="IUploadDownloadServer.StartUploadRequest(int)" />
    void IUploadDownloadServer.StartUploadRequest(int requestId)
    {
      // Each request starts a fresh context in the server's sequence domain, so concurrent
      // requests never share sequence state.
      Sequence_StartUploadRequest(new SequenceContext(_sequenceDomain), requestId);
    }

    /// <see cref="IUploadDownloadServer.StartUploadRequest(int, UploadParameters)" />
    void IUploadDownloadServer.StartUploadRequest(int requestId, UploadParameters parameters)
    {
      // Only a null UploadParameters is accepted; any non-null value fails the precondition, and
      // no upload is started.
      DbC.Require(this, parameters == null, "UploadParameters are not supported");
      Sequence_StartUploadRequest(new SequenceContext(_sequenceDomain), requestId);
    }

    /// <summary/>
    private void Sequence_StartUploadRequest(SequenceContext context, int requestId)
    {
      // A null context falls back to a SequenceContext created without the server's domain.
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      // The proxy is registered as the function the coroutine runs, and requestId is handed over
      // as sequence parameter 0.
      context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StartUploadRequest_Proxy);
      CoRoutine.ExecuteSequence(context, requestId);
    }

    [SequenceImplementationFound]
    private void Sequence_StartUploadRequest_Proxy(SequenceContext context)
    {
      // Parameters arrive as an object array, so requestId is unboxed here from index 0, where it
      // was put by ExecuteSequence or by the save step at positionNone.
      object[] parameters = context.SequenceParameters;
      Sequence_StartUploadRequest_Impl(context, (int)parameters[0]);
    }

    private void Sequence_StartUploadRequest_Impl(SequenceContext context, int requestId)
    {
      FunctionExecutionClientData.InvokeFunctionResponse response = null;
      PrireLinUploadDownloadHandle upDownloadHandle = null;

      // ExecutionPosition chooses the entry point: 0 runs from the top, 1 resumes after the
      // response, and anything greater means the sequence already ran to its end.
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Progress;

      if (context.ExecutionPosition != 0)
      {
        // Locals are restored in reverse of the push order at positionNone: the handle was pushed
        // last, so it is popped first.
        upDownloadHandle = (PrireLinUploadDownloadHandle)context.PopObject();
        response = (FunctionExecutionClientData.InvokeFunctionResponse)context.PopObject();
      }

      if (context.ExecutionPosition == 1)
        goto position1;

      if (context.ExecutionPosition > 1)
        throw new ExecutionFinishedException();

      // astarte
      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      // eStarte

      _server.InvokeFunctionRequest(context.RequestIdentifier, new FunctionIdentifier("Upload"), null);

      // If WaitForResponse returns true, the method saves its locals and returns, and the sequence
      // is re-entered later at position 1; otherwise it falls through to position1 immediately.
      context.Yield();
      if (context.WaitForResponse(1))
        goto positionNone;

      context.BreakAfterYield = true;

    position1:

      // astarte
      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      // eStarte

      response = context.ExecutionResult.Result as FunctionExecutionClientData.InvokeFunctionResponse;
      // The cast above with as yields null for any other result type, so a mismatched response
      // fails this assertion.
      DbC.Assert(this, response != null, "Wrong response to InvokeFunctionRequest");

      upDownloadHandle = null;
      // A handle exists only for a successful invoke; on failure the client receives the response
      // code with a null handle, and nothing is added to the map.
      if (context.ExecutionResult.IsSuccessful())
      {
        upDownloadHandle = new PrireLinUploadDownloadHandle(response.FunctionHandle, true /*IsUpload*/);
        // Recording the handle lets client_FunctionFinished later report this function's end as an
        // upload finished notification.
        _functionHandleToUpDownloadHandle[response.FunctionHandle] = upDownloadHandle;
      }

      _client.StartUploadResponse(
        requestId,
        context.ExecutionResult.ResponseCode,
        upDownloadHandle);

      // Marking the sequence finished and returning skips the save step below, so no state is left
      // on the context stack.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      return;
    positionNone:

      context.PushObject(response);
      context.PushObject(upDownloadHandle);

      // Writing requestId back into the sequence parameters lets the proxy pass it to this method
      // again on resumption.
      context.SequenceParameters[0] = requestId;
    }

    /// <see cref="IUploadDownloadServer.StartDownloadRequest(int)" />
    void IUploadDownloadServer.StartDownloadRequest(int requestId)
    {
      // Same flow as the upload path, but the function invoked is named "Download" and the handle
      // is marked as a download.
      Sequence_StartDownloadRequest(new SequenceContext(_sequenceDomain), requestId);
    }

    /// <see cref="IUploadDownloadServer.StartDownloadRequest(int, DownloadParameters)" />
    void IUploadDownloadServer.StartDownloadRequest(int requestId, DownloadParameters parameters)
    {
      // Only a null DownloadParameters is accepted; any other value fails the precondition.
      DbC.Require(this, parameters == null, "DownloadParameters are not supported");
      Sequence_StartDownloadRequest(new SequenceContext(_sequenceDomain), requestId);
    }

    /// <summary/>
    private void Sequence_StartDownloadRequest(SequenceContext context, int requestId)
    {
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      // Registers the download proxy and passes requestId as sequence parameter 0.
      context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StartDownloadRequest_Proxy);
      CoRoutine.ExecuteSequence(context, requestId);
    }

    [SequenceImplementationFound]
    private void Sequence_StartDownloadRequest_Proxy(SequenceContext context)
    {
      // Unboxes requestId from the first sequence parameter on both the first run and a resumed
      // run.
      object[] parameters = context.SequenceParameters;
      Sequence_StartDownloadRequest_Impl(context, (int)parameters[0]);
    }

    private void Sequence_StartDownloadRequest_Impl(SequenceContext context, int requestId)
    {
      FunctionExecutionClientData.InvokeFunctionResponse response = null;
      PrireLinUploadDownloadHandle upDownloadHandle = null;

      // Position 0 means a first run, 1 means resume after the response, and greater than 1 means
      // already finished.
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Progress;

      if (context.ExecutionPosition != 0)
      {
        // Pops in reverse of the pushes at positionNone, handle first, then response.
        upDownloadHandle = (PrireLinUploadDownloadHandle)context.PopObject();
        response = (FunctionExecutionClientData.InvokeFunctionResponse)context.PopObject();
      }

      if (context.ExecutionPosition == 1)
        goto position1;

      if (context.ExecutionPosition > 1)
        throw new ExecutionFinishedException();

      // astarte
      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      // eStarte

      _server.InvokeFunctionRequest(context.RequestIdentifier, new FunctionIdentifier("Download"), null);

      // If WaitForResponse returns true, the method suspends through positionNone; otherwise it
      // continues straight into position1.
      context.Yield();
      if (context.WaitForResponse(1))
        goto positionNone;

      context.BreakAfterYield = true;

    position1:

      // astarte
      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      // eStarte

      response = context.ExecutionResult.Result as FunctionExecutionClientData.InvokeFunctionResponse;
      // A response of another type becomes null through as and fails this assertion.
      DbC.Assert(this, response != null, "Wrong response to InvokeFunctionRequest");

      upDownloadHandle = null;
      // Only a successful invoke creates and maps a handle; on failure the client gets the
      // response code and a null handle.
      if (context.ExecutionResult.IsSuccessful())
      {
        upDownloadHandle = new PrireLinUploadDownloadHandle(response.FunctionHandle, false /*IsUpload*/);
        // The mapping makes client_FunctionFinished send a download finished notification for this
        // function instance.
        _functionHandleToUpDownloadHandle[response.FunctionHandle] = upDownloadHandle;
      }

      _client.StartDownloadResponse(
        requestId,
        context.ExecutionResult.ResponseCode,
        upDownloadHandle);

      // Finishing here returns before positionNone, so nothing is pushed onto the context.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      return;
    positionNone:
      context.PushObject(response);
      context.PushObject(upDownloadHandle);

      // Keeps requestId available to the proxy for the resumed run.
      context.SequenceParameters[0] = requestId;
    }

    /// <see cref="IUploadDownloadServer.CancelRequest(int, UploadDownloadHandle)" />
    void IUploadDownloadServer.CancelRequest(int requestId, UploadDownloadHandle handle)
    {
      // Each cancel runs in its own fresh context within the server's sequence domain.
      Sequence_CancelRequest(new SequenceContext(_sequenceDomain), requestId, handle);
    }

    /// <summary/>
    private void Sequence_CancelRequest(SequenceContext context, int requestId, UploadDownloadHandle handle)
    {
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      // Both requestId and the handle become sequence parameters 0 and 1.
      context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_CancelRequest_Proxy);
      CoRoutine.ExecuteSequence(context, requestId, handle);
    }

    [SequenceImplementationFound]
    private void Sequence_CancelRequest_Proxy(SequenceContext context)
    {
      // The handle is cast back from parameter 1 and passed on with requestId.
      object[] parameters = context.SequenceParameters;
      Sequence_CancelRequest_Impl(context, (int)parameters[0], (UploadDownloadHandle)parameters[1]);
    }

    /// <summary>
    /// Locals here are pushed in the opposite order to the start sequences: the handle first, then
    /// the response.
    /// </summary>
    private void Sequence_CancelRequest_Impl(SequenceContext context, int requestId, UploadDownloadHandle handle)
    {
      PrireLinUploadDownloadHandle pfUpDownloadHandle = null;
      FunctionExecutionClientData.CancelResponse response = null;

      // Same position scheme: 0 runs from the top, 1 resumes after the response, and above 1 the
      // sequence has already finished.
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Progress;

      if (context.ExecutionPosition != 0)
      {
        // The response was pushed last at positionNone, so it is popped first here.
        response = (FunctionExecutionClientData.CancelResponse)context.PopObject();
        pfUpDownloadHandle = (PrireLinUploadDownloadHandle)context.PopObject();
      }

      // On resumption the cancel response is evaluated at position1 without sending a new request.
      if (context.ExecutionPosition == 1)
        goto position1;

      // Any position above 1 means this cancel sequence already completed.
      if (context.ExecutionPosition > 1)
        throw new ExecutionFinishedException();

      // astarte
      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      // eStarte

      pfUpDownloadHandle = handle as PrireLinUploadDownloadHandle;

      // The cancel goes to the function instance wrapped in the handle, not to the upload/download
      // handle itself.
      _server.CancelRequest(context.RequestIdentifier, pfUpDownloadHandle.FunctionHandle);

      // Suspends through positionNone when WaitForResponse returns true; otherwise it continues
      // directly to position1.
      context.Yield();
      if (context.WaitForResponse(1))
        goto positionNone;

      // This is set only on the path where execution falls through to position1 without
      // suspending.
      context.BreakAfterYield = true;

    position1:

      // astarte
      if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      // eStarte

      response = context.ExecutionResult.Result as FunctionExecutionClientData.CancelResponse;
      // A result that is not a CancelResponse becomes null through as and fails this assertion.
      DbC.Assert(this, response != null, "Wrong response to CancelRequest");

      // The client receives the same handle object it passed in, together with the response code
      // from the cancel.
      _client.CancelResponse(requestId, context.ExecutionResult.ResponseCode, handle);

      // Finishing here returns before the save step, so the context stack stays empty.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      return;
    positionNone:
      context.PushObject(pfUpDownloadHandle);
      context.PushObject(response);

      // Both parameters are written back so the proxy can rebuild the call when the sequence
      // resumes.
      context.SequenceParameters[0] = requestId;
      context.SequenceParameters[1] = handle;
    }
    #endregion IUploadDownload member

    #region private members

    /// <summary>
    /// This is the function execution server that receives the invoke and cancel requests.
    /// </summary>
    private IFunctionExecutionServer _server;

    /// <summary>
    /// The client interface that is used to issue calls to the client
    /// </summary>
    private IUploadDownloadClient _client;

    /// <summary>
    /// This is the domain used for every SequenceContext that the interface methods create.
    /// </summary>
    private string _sequenceDomain;
    /// <summary>
    /// Keyed by FunctionInstanceHandle; the start sequences add an entry only after a successful
    /// invoke, and client_FunctionFinished reads it.
    /// </summary>
    private HybridDictionary _functionHandleToUpDownloadHandle = new HybridDictionary();

    #endregion private members

    #region private methods

    /// <see cref="FunctionExecutionClient.FunctionFinished" />
    private void client_FunctionFinished(CoDIAException result, FunctionInstanceHandle functionHandle,
      FunctionResult functionResult)
    {
      // The HybridDictionary indexer returns null for an unknown key, and the check below then
      // drops finish events for functions this server did not start.
      PrireLinUploadDownloadHandle upDownloadHandle =
        _functionHandleToUpDownloadHandle[functionHandle] as PrireLinUploadDownloadHandle;
      // Search for the corresponding UpDownload(Handle)
      if (upDownloadHandle == null)
        return;

      // call UploadDownloadClient method
      if (upDownloadHandle.IsUpload)
        _client.
          UploadFinishedNotification(result, upDownloadHandle);
      else
        _client.
          DownloadFinishedNotification(result, upDownloadHandle);
    }
    #endregion private methods
  }
}
