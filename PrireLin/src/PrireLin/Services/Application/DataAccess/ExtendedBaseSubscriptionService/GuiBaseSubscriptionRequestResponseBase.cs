/*
 * Serializable base for request and response parameters that carry a client reference, set once by
 * the subclass constructor.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService
{
	[Serializable]
	public abstract class GuiBaseSubscriptionRequestResponseBase : CustomHashDataServiceParameterBase
	{
		public readonly int ClientReference;

		protected GuiBaseSubscriptionRequestResponseBase(int clientReference)
		{
			this.ClientReference = clientReference;
		}

		#region BaseSubscriptionRequestResponseBase Members

		/// <summary>
		/// Adds ClientReference to the fields the base collects for its hash data.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			customHashFields.Add(ClientReference);
		}
		#endregion
	}
}
