using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;

namespace BrinoLin.Services.Implementation.Proxies.Application.UserInteraction.MessagingService {

  /// <summary>
  /// Client proxy for receiving the asynchronous service method responses from the service provider.
  /// </summary>
  public class MessagingClientProxy : ServiceBase, IMessagingClient, IAbstractClient {

    private IMessagingClient _realSubject;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="realSubject">The real subject.</param>
    public MessagingClientProxy(IMessagingClient realSubject) {

      // The proxy owns the real subject and disposes it when it implements IDisposable.
      DbC.RequireParameterNotNull(this, realSubject);
      _realSubject = realSubject;
    }

    #region IMessagingClient Members

    /// <summary>
    /// Called when the message is displayed.
    /// </summary>
    public void ShowErrorMessageResponse(Int32 requestId, CoDIAException result) {

      // Forwards the call unchanged. After Dispose the subject is null, so any call throws
      // NullReferenceException.
      _realSubject.ShowErrorMessageResponse(requestId, result);
    }

    /// <summary>
    /// Called when the message is displayed.
    /// </summary>
    public void ShowInputDialogResponse(Int32 requestId, CoDIAException result,
      InputDialogButton messageBoxButton) {

      _realSubject.ShowInputDialogResponse(requestId, result, messageBoxButton);
    }

    #endregion

    /// <summary>
    /// Cleanup all resources.
    /// </summary>
    /// <param name="disposing">Must be <c>true</c> if called from Dispose().</param>
    protected override void Dispose(bool disposing) {

      /* clean up members */
      if (disposing) {
        // Here the subject is disposed and cleared before the base, and clearing it stops a second
        // Dispose from disposing it again.
        if (_realSubject != null && _realSubject is IDisposable)
          ((IDisposable)_realSubject).Dispose();

        _realSubject = null;
      }

      // Dispose() also calls Dispose() on all base classes
      base.Dispose(disposing);
    }
  }
}
