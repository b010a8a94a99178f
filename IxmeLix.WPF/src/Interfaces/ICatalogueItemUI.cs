using System.Collections.Generic;
using System.Windows;
using IxmeLix.WPF.Classes.ViewModel;

namespace IxmeLix.WPF.Interfaces
{
  /// <summary>
  /// User interface functions for catalogue items
  /// </summary>
  public interface ICatalogueItemUI
  {
    List<clsVMCatalogueNodeItem> GetCatalogueList();

    /// <summary>
    /// The fillitems replace the %s1, %s2 placeholders in the text.
    /// </summary>
    string GetString(enumCatalogueItemText item, params string[] fillitems);

    enumMsgBoxResult MessageBox(enumCatalogueItemText text, enumMsgBoxButtons buttons, params string[] textitems);

    PWID.Interfaces.IQuaneVelUIKernel2 UIKernel { get; }

    Window MainWindow { get; }
  }

  /// <summary>
  /// Button sets for the MessageBox call of ICatalogueItemUI.
  /// </summary>
  public enum enumMsgBoxButtons
  {
    Ok = 0,
    OkCancel = 1,
    YesNo = 2,
    YesNoCancel = 3,
    // The names the frame and the DC add-in use for the same button sets.
    OK = Ok,
    OKCancel = OkCancel,
  }

  /// <summary>
  /// Cancel is 0, so a default value reads as cancelled.
  /// </summary>
  public enum enumMsgBoxResult
  {
    Cancel = 0,
    Ok = 1,
    Yes = 2,
    No = 3,
    // The name the frame and the DC add-in use for the same result.
    OK = Ok,
  }
}
