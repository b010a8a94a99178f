/*
 * Forwards each IMessagingServer request, with the same requestId and arguments, to the real
 * subject given to the constructor, which refuses a null subject. Disposal first runs the base
 * disposal, then disposes the subject if it implements IDisposable and clears the field. Requests
 * must not be made after Dispose, because the field is then null.
 */
using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Services.Implementation.Proxies.Application.UserInteraction.MessagingService
{
	public class MessagingServerProxy : ServiceBase, IMessagingServer
	{
		private IMessagingServer _realSubject;

		public MessagingServerProxy(IMessagingServer realSubject)
		{
			DbC.RequireParameterNotNull(this, realSubject);
			this._realSubject = realSubject;
		}

		#region IMessagingServer Members

		public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description)
		{
			this._realSubject.ShowErrorMessageRequest(requestId, title, description);
		}

		public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
		{
			this._realSubject.ShowInputDialogRequest(requestId, title, description, icon, buttons, defaultButton);
		}

		#endregion



		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			if (disposing)
			{
				if (this._realSubject != null && this._realSubject is IDisposable)
					(this._realSubject as IDisposable).Dispose();
				// Clearing the field drops the proxy's reference even when the subject is not
				// disposable.
				this._realSubject = null;
			}
		}

		#endregion
	}
}
