namespace PrireLin.Components.GUI.NativeControls
{
	public enum AdvancedLabel3DBorderStyle
	{
		Default = 0,
		Thin = 1,
	}

	public enum AdvancedLabelEllipsis
	{
		None = 0,
		Character = 1,
		Word = 2,
		Path = 3,
		// Names the GUI framework uses for the ellipsis at the end of the text
		End = Character,
		EndEllipsis = Character,
		// An ellipsis at the start of the text (no drawing here handles it: the text is cut at its end)
		Start = 4,
	}

	public enum ApngBlendOperation
	{
		Source = 0,
		Over = 1,
	}

	public enum ApngDisposeOperation
	{
		None = 0,
		Background = 1,
		Previous = 2,
	}

	public enum AutoSizeBehaviorOld
	{
		Default = 0,
		GrowOnly = 1,
	}

	public enum AutoSizeDirection
	{
		Horizontal = 0,
		Vertical = 1,
		Both = 2,
		// The name the GUI framework uses for Vertical
		Vertically = Vertical,
		// Names the DTM screens use: the size that grows, or the direction it grows in
		Width = Horizontal,
		Height = Vertical,
		FitHeight = Vertical,
		VERTICAL = Vertical,
		Down = Vertical,
		BothDirections = Both,
		// The GUI framework's name for a panel docked to the top or bottom: it fills the width and
		// sizes its height
		FillHorizontally = Vertical,
		// No auto-size direction (nothing sets it here)
		None = -1,
	}

	public enum AutoSizeModeOld
	{
		None = 0,
		AutoHeight = 1,
		AutoSize = 2,
	}

	public enum BooleanSetting
	{
		/// <summary>
		/// Auto is -1 so that False and True keep the values 0 and 1.
		/// </summary>
		Auto = -1,
		False = 0,
		True = 1,
		// Names the GUI framework uses for "not set: negotiated" (Auto)
		Unchanged = Auto,
		Inactive = Auto,
		Default = Auto,
		Automatic = Auto,
		NotDefined = Auto,
		NotPresetted = Auto,
		Undefined = Auto,
		// Names the DTM screens use for False and True
		FALSE = False,
		Off = False,
		FalsePreset = False,
		On = True,
		PresetTrue = True,
		AlwaysTrue = True,
	}

	public enum BooleanThreeState
	{
		/// <summary>
		/// Indeterminate is -1 so that False and True keep the values 0 and 1.
		/// </summary>
		Indeterminate = -1,
		False = 0,
		True = 1,
		// The name the GUI framework uses for Indeterminate
		Undefined = Indeterminate,
	}

	public enum CollapsibleSplitterBackground
	{
		None = 0,
		Gradient = 1,
		ThinLine = 2,
	}

	public enum CollectionItemModification
	{
		None = 0,
		Added = 1,
		Removed = 2,
		Moved = 3,
		Changed = 4,
	}

	public enum DialogAction
	{
		Default = 0,
		Cancel = 1,
		// Names the GUI framework uses for the default (Enter) action
		Accept = Default,
		Enter = Default,
	}

	public enum FrameStyle
	{
		None = 0,
		GroupBox = 1,
		Border3D = 2,
		// The name the DTM screens use for Border3D
		Fixed3D = Border3D,
	}

	public enum GroupingSectionCollapseType
	{
		None = 0,
		CollapseToTop = 1,
		CollapseToBottom = 2,
	}

	public enum GroupingSectionHeaderType
	{
		Standard = 0,
		DottedLine = 1,
		Boxed = 2,
		BoxedRounded = 3,
	}

	public enum ObservableCollectionChangedAction
	{
		/// <summary>
		/// Each kind of change has a before and an after member, except Cleared, which has only
		/// one.
		/// </summary>
		Adding = 0,
		Added = 1,
		Removing = 2,
		Removed = 3,
		Replacing = 4,
		Replaced = 5,
		ReplacingItem = Replacing,
		ItemReplaced = Replaced,
		Cleared = 6,
	}

	public enum ProgressBarType
	{
		Default = 0,
		Marquee = 1,
		ExpectedTime = 2,
		// The name the GUI framework uses for the default (continuous) bar
		Continous = Default,
	}

	public enum TreeViewCheckBoxBehavior
	{
		OnlyEndNodesSelectable = 0,
		AllNodesSelectableWithInheritance = 1,
		AllNodesSelectable = 2,
	}

	public enum TreeViewCheckBoxState
	{
		/// <summary>
		/// None is 0, so a default value means no check box state rather than Unchecked.
		/// </summary>
		None = 0,
		Empty = 1,
		Unchecked = 2,
		Checked = 3,
		Indeterminate = 4,
		// Names the DTM screens use
		UNCHECKED = Unchecked,
		CHECKED = Checked,
		// The PnioComm topology screen's name for a node without a check box
		Ignored = None,
	}

	public enum VerticalAlignment
	{
		Top = 0,
		Center = 1,
		Bottom = 2,
		// Names the GUI framework and the DTM screens use for Center
		Middle = Center,
		CENTERED = Center,
	}
}
