using PrireLin.Infrastructure.Helper;

namespace PrireLin.DataTypes
{
  /// <summary>
  /// Private dialog setting
  /// </summary>
  public enum EPrivateDialogSetting
  { 
    /// <summary>
    /// Dialogs are allowed
    /// </summary>
    Allowed,

    /// <summary>
    /// Show all dialogs as modal dialog but use FrameSharedForm without modal parent
    /// </summary>
    UseFakeModal,

    /// <summary>
    /// Dialogs are prohibited
    /// </summary>
    Prohibited,

    // The callers name the settings under these names as well.
    ModalDialogsAllowed = Allowed,
    ePrivateDialogEnabled = Allowed,
    ePrivateDialogDisabled = Prohibited,
  }

}
