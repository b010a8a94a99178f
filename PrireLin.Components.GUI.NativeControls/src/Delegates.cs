/*
 * Declares the event handler delegates of this namespace; each takes the sender and one event-args
 * type named after its event.
 */
namespace PrireLin.Components.GUI.NativeControls
{
	public delegate void BarRangeEventHandler(object sender, BarRangeEventArgs e);

	public delegate void BarRangePropertyChangedEventHandler(object sender, BarRangePropertyChangedEventArgs e);

	public delegate void CheckedChangedEventHandler(object sender, CheckedChangedEventArgs e);

	public delegate void ColorEventHandler(object sender, ColorEventArgs e);

	public delegate void ControlStateChangedEventHandler(object sender, ControlStateChangedEventArgs e);

	public delegate void CursorEventHandler(object sender, CursorEventArgs e);

	public delegate void DialogClosedEventHandler(object sender, DialogClosedEventArgs e);

	public delegate void EventHandledEventHandler(object sender, EventHandledEventArgs e);

	public delegate void IPFieldChangedEventHandler(object sender, IPFieldChangedEventArgs e);

	/// <summary>
	/// ObjectEventHandler is the handler type of the TooltipMouseEnter and TooltipMouseLeave events
	/// in ITooltipClient; AdvancedListBox raises those events with ObjectEventArgs.Empty, and only
	/// while its tooltip text is not null or empty.
	/// </summary>
	public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

	public delegate void ObservableCollectionChangedEventHandler(object sender, ObservableCollectionChangedEventArgs e);

	public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);
}
