using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase.Design
{
	/// <summary>
	/// The designer of PFW.GUI.ScrollableControlDataPathProvider Controls
	/// </summary>
	public class ScrollableControlDataPathProviderDesigner : ScrollableControlDesigner
	{
		/// <summary>
		/// Standard constructor
		/// </summary>
		public ScrollableControlDataPathProviderDesigner()
		{
		}

		/// <summary>
		/// Initializes changeservice,.
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);

			// The service can be absent outside a design host, so the handler is only attached
			// when one is found.
			IComponentChangeService componentChange = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (componentChange != null)
			{
				componentChange.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}
		}
		
		/// <summary>
		/// Cleans up the component changed event handler.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IComponentChangeService componentChange = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (componentChange != null)
				{
					// Detaching keeps the change service from holding this designer and calling it
					// after disposal; a new delegate over the same method removes the one added in
					// Initialize.
					componentChange.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				}
			}
			// The base dispose runs last so the service is still reachable while the handler is
			// removed.
			base.Dispose (disposing);
		}


		/// <summary>
		/// Method for the event coming from the IComponentChangeService
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			/// Workararound to make the Control Validate on DataPath assignment.

			if (e.Member != null && e.Member.Name == "DataPath" && e.Component == Control && Control is IDataPathProvider && e.OldValue is DataPath && (e.OldValue as DataPath).Length == 0 && e.NewValue is DataPath && (e.NewValue as DataPath).Length>0)
			{
				(Control as IDataPathProvider).DataPathValid = true;
			}
		}

	}
}
