using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.GUIBase;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace RalveZo.Gui.Simulate
{
	/// <summary>
	/// The tag observer's update: each channel's name becomes the title of its navigation item.
	/// </summary>
	public partial class SimulateGui
	{
		private void tagObserver_Update(object sender, ObserverUpdateEventArgs e)
		{
			foreach (BaseSubscriptionService.SubscriptionData sub in e.Updates)
			{
				// The client reference is the channel index given to the subscription in the constructor.
				LocalizedStringValue name = sub.Value as LocalizedStringValue;
				if (name != null && sub.ClientReference >= 0 && sub.ClientReference < channelTaskItems.Length)
					channelTaskItems[sub.ClientReference].Text = resourceManagerProvider.ResourceManager.GetString(name.Value);
			}
		}
	}
}
