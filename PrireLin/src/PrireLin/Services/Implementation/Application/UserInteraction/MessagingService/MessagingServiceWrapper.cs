/*
 * Passes the two messaging requests straight to the IMessagingServer implementation given at
 * construction. The constructor stores that implementation as given, with no check. Disposal
 * disposes the implementation if it implements IDisposable, clears the field and only then calls
 * the base disposal.
 */
using System;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.BasicDataTypes;


namespace PrireLin.Services.Implementation.Application.UserInteraction.MessagingService
{
	public class MessagingServiceWrapper : ServiceBase, IMessagingServer
	{
		private IMessagingServer	_implementation;

		public MessagingServiceWrapper(IMessagingServer implementation)
		{
			this._implementation = implementation;
		}

		/// <summary>
		/// Here the implementation is disposed and dropped before base.Dispose runs, which is the
		/// reverse of the base-first order.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(this._implementation != null) 	
				{								
					if ( typeof(IDisposable).IsInstanceOfType(this._implementation) )
						((IDisposable) this._implementation).Dispose();										
				}
				this._implementation = null;
			}

			base.Dispose(disposing);
		}


		public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
		{
			this._implementation.ShowInputDialogRequest(requestId, title, description, icon, buttons, defaultButton);
		}

		public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description)
		{
			this._implementation.ShowErrorMessageRequest(requestId, title, description);
		}
	}
}
