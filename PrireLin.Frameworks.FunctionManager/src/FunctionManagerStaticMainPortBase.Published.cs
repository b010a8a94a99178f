namespace PrireLin.Frameworks.FunctionManager
{
	using System;
	using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
	using PrireLin.DataTypes;
	using PrireLin.Services.Application.DataAccess;

	public abstract partial class FunctionManagerStaticMainPortBase
	{
		/// <summary>
		/// Hands the host data values subscribed in the subscribe sequence (told apart by their
		/// reference ids) on to the function manager, which then rebuilds the function menu.
		/// </summary>
		private void baseSubscriptionClient_Published(PublishNotificationData[] data)
		{
			foreach (PublishNotificationData notification in data)
			{
				foreach (SubscriptionData item in notification.Data)
				{
					if (item.Value == null)
						continue;
					switch (item.ClientReference)
					{
						case OnlineFunctionsEnabledReference:
							_functionManager.OnlineAllowedStateChanged(Convert.ToBoolean(item.Value.BoxedValue));
							break;
						case LanguageIdReference:
							_functionManager.LanguageChanged();
							break;
						case UserCapabilitiesReference:
							_functionManager.UserCapabilitiesChanged((EUserCapabilities)Enum.ToObject(typeof(EUserCapabilities), item.Value.BoxedValue));
							break;
					}
				}
			}
		}
	}
}
