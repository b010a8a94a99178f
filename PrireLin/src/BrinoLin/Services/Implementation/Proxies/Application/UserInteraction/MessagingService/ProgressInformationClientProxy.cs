using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;

namespace BrinoLin.Services.Implementation.Proxies.Application.UserInteraction.MessagingService {

  /// <summary>
  /// Client proxy for receiving the asynchronous service method responses from the service provider.
  /// </summary>
  public class ProgressInformationClientProxy : ServiceBase, IProgressInformationClient, IAbstractClient {

    private IProgressInformationClient _realSubject;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="realSubject">The real subject.</param>
    public ProgressInformationClientProxy(IProgressInformationClient realSubject) {

      // The proxy owns the real subject: Dispose disposes it when it implements IDisposable.
      DbC.RequireParameterNotNull(this, realSubject);
      _realSubject = realSubject;
    }

    #region IProgressInformationClient Members

    /// <summary>
    /// Called when the progress is created.
    /// </summary>
    public void CreateProgressResponse(Int32 requestId, CoDIAException result, ProgressInformationHandle handle) {
      // Forwards the call unchanged. After Dispose the subject is null, so any call throws
      // NullReferenceException.
      _realSubject.CreateProgressResponse(requestId, result, handle);
    }

    /// <summary>
    /// Called when the progress is updated.
    /// </summary>
    public void UpdateProgressResponse(Int32 requestId, CoDIAException result) {
      _realSubject.UpdateProgressResponse(requestId, result);
    }

    /// <summary>
    /// Called when the progress is closed.
    /// </summary>
    public void CloseProgressResponse(Int32 requestId, CoDIAException result) {
      _realSubject.CloseProgressResponse(requestId, result);
    }

    #endregion

    /// <summary>
    /// Cleanup all resources.
    /// </summary>
    /// <param name="disposing">Must be <c>true</c> if called from Dispose().</param>
    protected override void Dispose(bool disposing) {

      // Dispose() also calls Dispose() on all base classes
      base.Dispose(disposing);

      /* clean up members */
      if (disposing) {
        // Here the base is disposed before the subject. The subject is then cleared, so a second
        // Dispose does not dispose it again.
        if (_realSubject != null && _realSubject is IDisposable)
          ((IDisposable)_realSubject).Dispose();

        _realSubject = null;
      }
    }
  }
}
