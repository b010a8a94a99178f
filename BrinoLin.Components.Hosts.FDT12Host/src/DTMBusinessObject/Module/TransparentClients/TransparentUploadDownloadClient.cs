using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.UploadDownloadService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	/// <summary>
	/// The <c>TransparentUploadDownloadClient</c> implementation.
	/// </summary>
	///
	/// <version> $Revision: 10238 $ </version>
	///
	/// <remarks> Created 24.04.2009 13:27:48 </remarks>
	internal class TransparentUploadDownloadClient : TransparentBaseClient, IUploadDownloadClient
	{
        /// <summary>
        /// Null until SetClient is called; every forwarding method below requires it to be set, so
        /// replies arriving before SetClient fail the contract check instead of being dropped.
        /// </summary>
        private IUploadDownloadClient _Client = null;

        internal TransparentUploadDownloadClient()
        {
        }

        /// <summary>
        /// Any client passed here must implement IUploadDownloadClient; a client of another service
        /// type fails the precondition rather than leaving _Client null.
        /// </summary>
        internal override void SetClient(IAbstractClient client)
        {
            DbC.Require(this, client as IUploadDownloadClient != null, "IUploadDownloadClient is necessary.");

            // A later call replaces the previous client, so replies go to whichever client was set
            // last.
            _Client = client as IUploadDownloadClient;
        }

        #region IUploadDownloadClient Members

        /// <summary>
		/// Is called by the server object as response to the <see cref="BrinoLin.Services.Application.Communication.UploadDownloadService.IUploadDownloadServer"/>.StartUpload()
		/// operation.
		/// This operation is mandatory and indicates the end of the operation execution process. This operation also transport
		/// the execution result.
		/// </summary>
		/// <param name="requestId">Represents the identifier that identifies the request.</param>
		/// <param name="result"> <see langword="null"/> if the upload started sucessfully, a concrete exception otherwise. Refer to
		/// <see cref="BrinoLin.Infrastructure.Exceptions.BrinoLinException"/> for further information.</param>
		/// <param name="handle">Represents the unique handle for identifing the correct upload operation.</param>
		public void StartUploadResponse(int requestId, BrinoLinException result, UploadDownloadHandle handle)
		{
			// Guards against a reply arriving before SetClient, which would otherwise be a null
			// reference on the forward below.
			DbC.RequireMemberNotNull(this, _Client);

            // Request id, result and handle are passed through unchanged, so the real client
            // matches the reply to its own StartUpload request.
            _Client.StartUploadResponse(requestId, result, handle);
        }

		/// <summary>
		/// Is called by the server object as response to the <see cref="BrinoLin.Services.Application.Communication.UploadDownloadService.IUploadDownloadServer"/>.StartDownload()
		/// operation.
		/// This operation is mandatory and indicates the end of the operation execution process. This operation also transport
		/// the execution result.
		/// </summary>
		/// <param name="requestId">Represents the identifier that identifies the request.</param>
		/// <param name="result"> <see langword="null"/> if the download started sucessfully, a concrete exception otherwise. Refer to
		/// <see cref="BrinoLin.Infrastructure.Exceptions.BrinoLinException"/> for further information.</param>
		/// <param name="handle">Represents the unique handle for identifing the correct download operation.</param>
		public void StartDownloadResponse(int requestId, BrinoLinException result, UploadDownloadHandle handle)
		{
			DbC.RequireMemberNotNull(this, _Client);

            // Passed through unchanged; a null result still means the download started, as seen by
            // the real client.
            _Client.StartDownloadResponse(requestId, result, handle);
        }

		/// <summary>
		/// Is called by the server object as response to the <see cref="BrinoLin.Services.Application.Communication.UploadDownloadService.IUploadDownloadServer"/>.Cancel()
		/// operation.
		/// This operation is mandatory and indicates the end of the operation execution process. This operation also transport
		/// the execution result.
		/// </summary>
		/// <param name="requestId">Represents the identifier that identifies the request.</param>
		/// <param name="result"> <see langword="null"/> if the upload/download was canceled sucessfully, a concrete exception otherwise. Refer to
		/// <see cref="BrinoLin.Infrastructure.Exceptions.BrinoLinException"/> for further information.</param>
		/// <param name="handle">Represents the unique handle for identifing the correct cancel operation.</param>
		public void CancelResponse(int requestId, BrinoLinException result, UploadDownloadHandle handle)
		{
			DbC.RequireMemberNotNull(this, _Client);

            // The handle identifies which transfer the cancel reply belongs to; it is not checked
            // or mapped here.
            _Client.CancelResponse(requestId, result, handle);
        }

		/// <summary>
		/// Forwards the notification that an upload has finished to the encapsulated client.
		/// </summary>
		/// <param name="error"><see langword="null"/> if the upload finished sucessfully, a concrete exception otherwise.</param>
		/// <param name="handle">Specifies the handle of the file represented by the port.</param>
		public void UploadFinishedNotification(BrinoLinException error, UploadDownloadHandle handle)
		{
			DbC.RequireMemberNotNull(this, _Client);

            // A null error is forwarded as is and means success to the encapsulated client.
            _Client.UploadFinishedNotification(error, handle);
        }

		/// <summary>
		/// Forwards the notification that a download has finished to the encapsulated client.
		/// </summary>
		/// <param name="error"><see langword="null"/> if the download finished sucessfully, a concrete exception otherwise.</param>
		/// <param name="handle">Specifies the handle of the file represented by the port.</param>
		public void DownloadFinishedNotification(BrinoLinException error, UploadDownloadHandle handle)
		{
			DbC.RequireMemberNotNull(this, _Client);

            // Same pass-through as the upload case; no state is kept between start and finish.
            _Client.DownloadFinishedNotification(error, handle);
        }

		/// <summary>
		/// Forwards the progress of an upload or download to the encapsulated client.
		/// </summary>
		/// <param name="handle">Specifies the handle of the file represented by the port.</param>
		/// <param name="percent">Specifies the percentage of bytes that are already transfered (upload or download).</param>
		public void ProgressNotification(UploadDownloadHandle handle, uint percent)
		{
			DbC.RequireMemberNotNull(this, _Client);

            // The percentage is not range-checked here; whatever value the server sends reaches
            // the client.
            _Client.ProgressNotification(handle, percent);
        }
		#endregion
	}
}
