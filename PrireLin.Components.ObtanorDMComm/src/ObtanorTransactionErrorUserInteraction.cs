/*
 * Shows error dialogs for failed connection opens, failed transactions and responses that could
 * not be converted, and avoids showing the same error twice in a row. Each public Sequence_ method
 * prepares a SequenceContext, registers its private proxy as the sequence function and starts it
 * through CoRoutine.ExecuteSequence. The proxy unpacks the parameters and calls the matching
 * _Impl, which runs in two steps around a yield. All three sequences share _lastErrorCode, and
 * SetMessagingServer must be called before any of them runs.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Components.ObtanorDMComm
{
  /// <summary>
  /// Defines the error user interactions for the Obtanor DM Comm Master Server
  /// </summary>
  public class ObtanorTransactionErrorUserInteraction : ITransactionErrorUserInteraction
  {
    /// <summary>
    /// Negative sentinel codes stored in _lastErrorCode alongside the codes composed from device
    /// error bytes.
    /// </summary>
    private const int Success = -1;
    private const int ErrorCodeUnknown = -2;
    private const int ErrorCodeConversionFailed = -3;

    /// <summary>
    /// Shared by all three sequences: a dialog is shown only when the new code differs from this
    /// one, and a success sets it back so that a recurring error is shown again.
    /// </summary>
    private int _lastErrorCode = Success;
    private IMessagingServer _messagingServer;

    /// <summary>
    /// Sets the MessagingServer
    /// </summary>
    public void SetMessagingServer(IMessagingServer server)
    {
      _messagingServer = server;
    }

    /// <summary>
    /// Accepts the TimerServer; it is not used
    /// </summary>
    public void SetTimerServer(IModuleTimerServer timerServer)
    {
    }

    /// <summary>
    /// Shows an error message to the user when an open connection response is received.
    /// </summary>
    public void Sequence_OpenResponseReceived(SequenceContext context, CoDIAException result, OpenResponseParameters parameters, OpenRequestParameters relatedRequestParameters)
    {
      // A null context starts a fresh sequence; a disposed context cannot be resumed and must be
      // replaced or passed as null.
      if (context == null) context = new SequenceContext();
      if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      // CoRoutine calls the registered proxy, so this assignment must happen before
      // ExecuteSequence.
      context.ContextInformation.SequenceFunction = Sequence_OpenResponseReceived_Proxy;
      CoRoutine.ExecuteSequence(context, result, parameters, relatedRequestParameters);
    }

    [SequenceImplementationFound]
    private void Sequence_OpenResponseReceived_Proxy(SequenceContext context)
    {
      // The indices follow the order of the arguments given to ExecuteSequence: result, then
      // responses, then requests.
      object[] p = context.SequenceParameters;
      Sequence_OpenResponseReceived_Impl(context, (CoDIAException)p[0], (OpenResponseParameters)p[1], (OpenRequestParameters)p[2]);
    }

    private void Sequence_OpenResponseReceived_Impl(SequenceContext context, CoDIAException result, OpenResponseParameters parameters, OpenRequestParameters relatedRequestParameters)
    {
      // Only positions 0 and 1 are valid: 0 is the first run, and 1 is the resume after the yield,
      // which skips the block and only marks the sequence Done.
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition == 0)
      {
        // Checked on every first run, even on success, so a missing SetMessagingServer call is
        // caught early.
        DbC.RequireMemberNotNull(this, _messagingServer);

        int errorCode;
        string errorDescription;

        if (result.IsSuccess())
        {
          _lastErrorCode = Success;
        }
        else
        {
          ObtanorOpenResponseParameters respParams = parameters as ObtanorOpenResponseParameters;

          errorDescription = string.Empty;
          if (respParams != null)
          {
            // The three code bytes are packed big-endian into one int; for example, bytes 0x01,
            // 0x02, 0x03 give 0x010203, which is 66051.
            errorCode = (respParams.ErrorCode[0] << 16)
              + (respParams.ErrorCode[1] << 8)
              + (respParams.ErrorCode[2]);
            errorDescription = respParams.ErrorDescription;
          }
          else
          {
            // Without Obtanor-specific parameters there is no code, so the shared unknown code is
            // used and the description stays empty.
            errorCode = ErrorCodeUnknown;
          }

          // The same failure reported again is not shown again until a different code or a success
          // has been recorded.
          if (_lastErrorCode != errorCode)
          {
            _messagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
              new LocalizedStringValue("ObtanorDMComm.Strings", "OpenConnectionFailedTitle", "24967262-b157-4da9-8690-9e1c3f65d1f6", "Unable to open connection", "Title of error message showing reason why connection cannot be openend"),
              new LocalizedStringValue("ObtanorDMComm.Strings", "OpenConnectionFailedMsg", "2a0c5bf6-ff30-4de5-8ecb-f46f8957863f", "Unable to open connection. Error Code: {0}, Description: {1}", "Error message showing reason why connection cannot be openend", errorCode, errorDescription)
            );
            // The code is stored only when the dialog is shown, so it is what later calls compare
            // against.
            _lastErrorCode = errorCode;

            // If WaitForResponse reports a wait, the method returns and is resumed later at
            // position 1; otherwise BreakAfterYield is set and execution falls through to Done.
            context.Yield();
            if (context.WaitForResponse(1)) return;
            context.BreakAfterYield = true;
          }
        }
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Done;
    }

    /// <summary>
    /// Shows an error message to the user when a transaction response is received which indicates a failure.
    /// </summary>
    public void Sequence_TransactionResponseReceived(SequenceContext context, CoDIAException result,
      TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
    {
      if (context == null) context = new SequenceContext();
      if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = Sequence_TransactionResponseReceived_Proxy;
      CoRoutine.ExecuteSequence(context, result, transactionResponses, relatedTransactionRequests);
    }

    [SequenceImplementationFound]
    private void Sequence_TransactionResponseReceived_Proxy(SequenceContext context)
    {
      object[] p = context.SequenceParameters;
      Sequence_TransactionResponseReceived_Impl(context, (CoDIAException)p[0], (TransactionResponseBase[])p[1], (TransactionRequestBase[])p[2]);
    }

    private void Sequence_TransactionResponseReceived_Impl(SequenceContext context, CoDIAException result,
      TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
    {
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition == 0)
      {
        DbC.RequireMemberNotNull(this, _messagingServer);

        int errorCode;
        // Requests and responses are paired by index, so transactionResponses must have at least
        // as many entries as relatedTransactionRequests.
        for (int i = 0; i < relatedTransactionRequests.Length; i++)
        {
          ObtanorErrorResponse errorResponse = transactionResponses[i] as ObtanorErrorResponse;
          // The request is cast only when the response is an error, because && skips the right
          // side otherwise; requests marked MayFail never produce a dialog.
          if (errorResponse != null && !(relatedTransactionRequests[i] as ObtanorRequest).MayFail)
          {
            // The packing matches the open case: ErrorDecode 0x80, ErrorCode1 0xB0 and ErrorCode2
            // 0x00 give 0x80B000.
            errorCode = (errorResponse.ErrorDecode << 16)
              + (errorResponse.ErrorCode1 << 8)
              + (errorResponse.ErrorCode2);

            // A new code shows a dialog; a code equal to the last one shown is skipped without
            // resetting the state.
            if (_lastErrorCode != errorCode)
            {
              _messagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                new LocalizedStringValue("ObtanorDMComm.Strings", "TransactionFailedTitle", "41504ed0-deae-4b86-a66d-30d2171c0b94", "Communication error", "Title of error message showing reason why a transaction failed"),
                new LocalizedStringValue("ObtanorDMComm.Strings", "TransactionFailedErrorMsg", "00000000-0003-0000-001E-000000000001", "Transaction failed. Error Code: {0}, Description: {1}", "Error message shown when a Obtanor transaction fails", ObtanorErrorResponse.DecodeErrorCode(errorResponse.ErrorCodeAsByteArray) + "; Related request: " + relatedTransactionRequests[i], errorResponse.Description)
              );
              _lastErrorCode = errorCode;

              context.Yield();
              if (context.WaitForResponse(1)) return;
              context.BreakAfterYield = true;
              // At most one dialog per call: once one is shown, the remaining responses in the
              // batch are not examined and leave _lastErrorCode unchanged.
              break;
            }
          }
          else
          {
            // Any non-error response, or any error on a MayFail request, resets the state. An
            // error earlier in the same batch that was skipped as a repeat can therefore be shown
            // again next time.
            _lastErrorCode = Success;
          }
        }

      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Done;
    }

    /// <summary>
    /// Shows an error message to the user when a the conversion of a transaction response failed.
    /// </summary>
    public void Sequence_TransactionResponseConversionFailed(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
    {
      if (context == null) context = new SequenceContext();
      if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = Sequence_TransactionResponseConversionFailed_Proxy;
      CoRoutine.ExecuteSequence(context, result, transactionResponses, relatedTransactionRequests);
    }

    [SequenceImplementationFound]
    private void Sequence_TransactionResponseConversionFailed_Proxy(SequenceContext context)
    {
      object[] p = context.SequenceParameters;
      Sequence_TransactionResponseConversionFailed_Impl(context, (CoDIAException)p[0], (TransactionResponseBase[])p[1], (TransactionRequestBase[])p[2]);
    }

    private void Sequence_TransactionResponseConversionFailed_Impl(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
    {
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if (context.ExecutionPosition == 0)
      {
        DbC.RequireMemberNotNull(this, _messagingServer);

        // All conversion failures share one code, so only the first of a run is shown, whatever
        // its message says, until another code or a success replaces it.
        if (_lastErrorCode != ErrorCodeConversionFailed)
        {
          // Here the code is recorded before the dialog is requested; the other two sequences
          // record it afterwards.
          _lastErrorCode = ErrorCodeConversionFailed;
          _messagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
            new LocalizedStringValue("ObtanorDMComm.Strings", "TransactionResponseConversionFailedTitle", "f893a080-ac4e-4076-8587-b5bb910b4c80", "Communication error", "Title of error message showing reason why a transaction failed"),
            new LocalizedStringValue("ObtanorDMComm.Strings", "TransactionResponseConversionFailedErrorMsg", "00000000-0003-0000-001E-000000000002", "Invalid transaction response:\r\n{0}", "Converting transaction response failed", result.Message)
          );

          context.Yield();
          if (context.WaitForResponse(1)) return;
          context.BreakAfterYield = true;
        }
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Done;
    }
  }
}
