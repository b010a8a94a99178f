/*
 * Passes upload, download and cancel requests unchanged to the IUploadDownloadServer given at
 * construction, adding no logic of its own. The two start methods that take parameters are
 * explicit interface members, so callers reach them only through an IUploadDownloadServer
 * reference. Disposing the proxy also disposes the wrapped server when it implements IDisposable
 * and then clears the reference, so any forwarding call made after that meets a null field.
 */
using System;

using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Services.Application.Communication.UploadDownloadService
{
	/// <summary>
	/// Forwards upload and download requests to the real server.
	/// </summary>
	public class UploadDownloadServerProxy: BrinoLin.Services.Implementation.ServiceBase, BrinoLin.Services.Application.Communication.UploadDownloadService.IUploadDownloadServer
	{
		private IUploadDownloadServer _realSubject;

		public UploadDownloadServerProxy(IUploadDownloadServer realSubject)
		{
			// A null server is rejected here, so the forwarding methods below call it without null
			// checks of their own.
			BrinoLin.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, realSubject);
			_realSubject=realSubject;
		}
		public void StartUploadRequest(int requestId)
		{
			_realSubject.StartUploadRequest(requestId);
		}
		public void StartDownloadRequest(int requestId)
		{
			_realSubject.StartDownloadRequest(requestId);
		}
		void IUploadDownloadServer.StartUploadRequest(int requestId, UploadDownloadService.UploadParameters parameters)
		{
			_realSubject.StartUploadRequest(requestId, parameters);
		}
		void IUploadDownloadServer.StartDownloadRequest(int requestId, UploadDownloadService.DownloadParameters parameters)
		{
			_realSubject.StartDownloadRequest(requestId, parameters);
		}
		public void CancelRequest(int requestId, UploadDownloadHandle handle)
		{
			_realSubject.CancelRequest(requestId, handle);
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			if (disposing)
			{
				// Once the field is cleared below, a repeated Dispose(true) skips this step.
				if (_realSubject != null && _realSubject is IDisposable)
					((IDisposable)_realSubject).Dispose();
				_realSubject=null;
			}
		}
	}
}
