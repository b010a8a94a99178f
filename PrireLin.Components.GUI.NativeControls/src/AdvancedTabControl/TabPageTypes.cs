namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
	/// <summary>Control hosted in a tab page that provides the page caption.</summary>
	public interface IAdvancedTabPageControl
	{
		/// <summary>Gets the caption of the tab page.</summary>
		string Caption { get; }
	}

	/// <summary>Handles a cancelable tab page event.</summary>
	public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);

	/// <summary>Handles a tab page event.</summary>
	public delegate void TabPageEventHandler(object sender, TabPageEventArgs e);

	/// <summary>Handles the change of a tab page property.</summary>
	public delegate void TabPagePropertyChangedEventHandler(object sender, TabPagePropertyChangedEventArgs e);
}
