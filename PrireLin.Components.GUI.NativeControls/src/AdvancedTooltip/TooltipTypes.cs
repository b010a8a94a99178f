using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip
{
	public delegate ITooltipTemplate GetTooltipDelegate(object destObject, TooltipEvent ttEvent);

	/// <summary>
	/// This also receives the help arguments, so a subscriber can mark the request handled.
	/// AdvancedListBox calls the base handler after it.
	/// </summary>
	public delegate void ObjectHelpEventHandler(object sender, ObjectEventArgs objectArgs, HelpEventArgs helpArgs);

	public delegate void TooltipLocationEventHandler(object sender, TooltipLocationEventArgs e);

	public delegate void TooltipModificationEventHandler(object sender, TooltipModificationEventArgs e);

	/// <summary>Control that can show tooltips.</summary>
	public interface ITooltipClient
	{
		event ObjectEventHandler TooltipMouseEnter;

		event ObjectEventHandler TooltipMouseLeave;

		event ObjectHelpEventHandler TooltipHelpRequested;

		/// <summary>
		/// Implementations may return null when they have nothing to show, as AdvancedListBox does
		/// when its text is empty.
		/// </summary>
		ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent);
	}

	public interface ITooltipManager : ITooltipProvider
	{
		void RegisterTooltipClient(ITooltipClient tooltipClient);

		void RegisterTooltipClient(ITooltipProxy tooltipProxy);

		void UnregisterTooltipClient(ITooltipClient tooltipClient);

		void UnregisterTooltipClient(ITooltipProxy tooltipProxy);
	}

	public interface ITooltipProvider
	{
		bool ShowTooltip(ITooltipTemplate tooltipTemplate);

		void HideTooltip(ITooltipTemplate tooltipTemplate);

		void HideTooltip();
	}

	public interface ITooltipProxy
	{
		void InitializeTooltipProxy(ITooltipManager tooltipManager);

		void ReleaseTooltipProxy();
	}

	public interface ITooltipTemplate : ICloneable
	{
		TooltipType Type { get; set; }

		event EventHandler Hide;

		Control PositioningControl { get; set; }

		Point PositioningPoint { get; set; }

		TooltipPosition Position { get; set; }

		int MaximumWidth { get; set; }

		string Caption { get; set; }

		string Text { get; set; }

		string HelplinkText { get; set; }

		bool IsHelplinkTextAmbient { get; }

		string HelpFile { get; set; }

		bool IsHelpFileAmbient { get; }

		TooltipHelpOpenMode HelpOpenMode { get; set; }

		string HelpOpenParams { get; set; }

		bool IsHelpOpenParamsAmbient { get; }

		Image Icon { get; set; }

		bool IsIconAmbient { get; }

		uint VisibilityTime { get; set; }

		bool IsVisibilityTimeAmbient { get; }

		TooltipFadingStyle Fading { get; set; }

		bool ClaimFocus { get; set; }

		uint Priority { get; set; }

		TooltipStatus Status { get; }

		int ErrorCode { get; }

		/// <summary>
		/// This is hidden from the property grid and editor listings. Status and ErrorCode are
		/// read-only on the interface and are set through this method.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetState(TooltipStatus status, int errorCode);
	}

	public enum TooltipEvent
	{
		ShowTooltip = 0,
		ContextHelpRequestedByMouse = 1,
		ContextHelpRequestedByKey = 2,
		ShowHelp = 3,
		// The GUI framework asks for the tooltip of a control that became enabled (nothing raises it here)
		Enabled = 4,
	}

	public enum TooltipFadingStyle
	{
		None = 0,
		FadeIn = 1,
		FadeOut = 2,
		FadeInOut = 3,
	}

	public enum TooltipHelpOpenMode
	{
		Ambient = 0,
		Default = 1,
		/// <summary>
		/// Ambient and Default are 0 and 1, while the remaining members use fixed large negative
		/// values. Code must not assume the values are contiguous or non-negative.
		/// </summary>
		AssociateIndex = -2147483643,
		Find = -2147483644,
		Index = -2147483645,
		KeywordIndex = -2147483642,
		TableOfContents = -2147483646,
		Topic = -2147483647,
	}

	public enum TooltipPosition
	{
		Point = 0,
		Mouse = 1,
		Control = 2,
		// The name the GUI framework uses for Point
		AtPoint = Point,
		// The names the Xceed grid wrappers use: a fixed point on the screen (Point), a point under
		// the positioning control (Control)
		Position = Point,
		SouthRelativeToMouse = Point,
		ScreenBoundPointFixed = Point,
		ClientBoundPointFixed = Control,
		// The GUI framework's names for places relative to the control (or grid cell) the tooltip
		// belongs to
		RightTop = Control,
		Right = Control,
		TopLeft = Control,
		AboveRight = Control,
		Below = Control,
		BelowLeft = Control,
		BelowCenter = Control,
		Cell = Control,
		Align_To_The_Cell = Control,
	}

	public enum TooltipStatus
	{
		None = 0,
		Success = 1,
		Pending = 2,
		Visible = 3,
		/// <summary>
		/// Members from 4 upward are error states. SetState records them together with an error
		/// code.
		/// </summary>
		ErrorInvalidArguments = 4,
		ErrorTooltipNotShown = 5,
		ErrorHelpFileOpenFailed = 6,
		// The name the GUI framework uses for Visible
		Showing = Visible,
		Active = Visible,
		WaitForHiding = Visible,
	}

	public enum TooltipType
	{
		OpenHelpFile = 0,
		ClassicTooltip = 1,
	}
}
