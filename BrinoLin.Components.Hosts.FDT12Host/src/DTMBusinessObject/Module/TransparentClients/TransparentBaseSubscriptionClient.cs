using BrinoLin.Infrastructure.DesignByContract;

using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using PrireLin.Services.Application.DataAccess;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module.TransparentClients
{
	/// <summary>
	/// The base subscription client of the FdtAdapterDataSetPort: it stands in for the parameter
	/// manager's client until SetClient gives it the real one, and hands each reply on to it.
	/// </summary>
	internal class TransparentBaseSubscriptionClient : TransparentBaseClient, IBaseSubscriptionClient
	{
		IBaseSubscriptionClient _Client = null;

		internal TransparentBaseSubscriptionClient()
		{
		}

		internal override void SetClient (BrinoLin.Services.AbstractService.IAbstractClient client)
		{
			// Only a base subscription client is accepted.
			DbC.Require(this, client as IBaseSubscriptionClient != null, "IBaseSubscriptionClient is necessary.");
			_Client = client as IBaseSubscriptionClient;
		}

		#region IBaseSubscriptionClient members
		public void SubscribeResponse(int requestId, BrinoLinException result, int[] clientReferences, int subscriptionId)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.SubscribeResponse(requestId, result, clientReferences, subscriptionId);
		}

		public void UnsubscribeResponse(int requestId, BrinoLinException result)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.UnsubscribeResponse(requestId, result);
		}

		public void PublishResponse(int requestId, BrinoLinException result, PublishNotificationData[] data)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.PublishResponse(requestId, result, data);
		}

		public void PublishNotification(PublishNotificationData[] data)
		{
			DbC.RequireMemberNotNull(this, _Client);
			_Client.PublishNotification(data);
		}
		#endregion
	}
}
