/*
 * Declares the install states of a catalogue node, each with a Description text, and the columns
 * of the project view.
 */
using System.ComponentModel;

namespace IxmeLix.WPF.Classes.ViewModel
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// Installation state of a Catalogue Node
  /// </summary>
  public enum enumCatalogueNodeInstallState
  {
    /// <summary>
    /// Installed is fixed at 0, so the later states follow as 1 to 3.
    /// </summary>
    [Description("installed")]
    Installed=0,
    [Description("not installed")]
    NotInstalled,
    [Description("in cloud")]
    InCloud,
    [Description("installed update available")]
    InstalledUpdateAvailable,
  }

  public enum enumProjectViewColumn
  {
    // GUI setting
    NodeCaption = 0,
    Protocol = 1,
  }
}
