/*
 * Forwards each progress request, with the same requestId, name, handle or percent, to the real
 * subject given to the constructor, which refuses a null subject. Disposal first runs the base
 * disposal, then disposes the subject if it implements IDisposable and clears the field. Requests
 * must not be made after Dispose, because the field is then null.
 */
using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Services.Implementation.Proxies.Application.UserInteraction.MessagingService
{
	public class ProgressInformationServerProxy : ServiceBase, IProgressInformationServer
	{
		private IProgressInformationServer _realSubject;

		public ProgressInformationServerProxy(IProgressInformationServer realSubject)
		{
			DbC.RequireParameterNotNull(this, realSubject);
			this._realSubject = realSubject;
		}

		#region IProgressInformationServer Members

		public void CreateProgressRequest(int requestId, LocalizedStringValue name)
		{
			this._realSubject.CreateProgressRequest(requestId, name);
		}

		/// <summary>
		/// The percent is passed on unchanged as a uint, so this proxy neither clamps it nor checks
		/// it against 100.
		/// </summary>
		public void UpdateProgressRequest(int requestId, ProgressInformationHandle handle, uint percent)
		{
			this._realSubject.UpdateProgressRequest(requestId, handle, percent);
		}

		public void CloseProgressRequest(int requestId, ProgressInformationHandle handle)
		{
			this._realSubject.CloseProgressRequest(requestId, handle);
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
				this._realSubject = null;
			}
		}

		#endregion
	}
}
