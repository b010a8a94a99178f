namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
  public enum SelectionState
  {
    Undefined,
    Selected,
    NotSelected,
  }

  //This enum contains the possible display modes for the taskitem images
  public enum ImageStretchMode
  {
    Normal,
    Transparent = 2,
    Tile = 3,
    Horizontal = 5,
    Stretch = 6,
    ARGBImage = 7,
  }

  /// <summary>
  /// Controls how an expando's height is computed when its content or the window changes.
  /// </summary>
  public enum ExpandoSizeMode
  {
    // Height does not change
    FixedHeight,

    // Height adjust to fit Expando (fits content plus margins)
    AutoSize,

    // Fills rest of window space
    Fill,

    // Fills rest of window space w/o changing any margin
    FillAllContent,

    // Names the designers use for the modes above
    Fixed = FixedHeight,
    FitToContent = AutoSize
  };
  public enum ThemeType
  {
    Default,
    Classic,
    Custom,
    DordevelAndQuadalio
  }
}
