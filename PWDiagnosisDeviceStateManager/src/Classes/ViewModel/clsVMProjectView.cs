/*
 * Project view model for this add-in that starts with select mode off and always reports Protocol
 * as its frozen column.
 */
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Classes.General;
using PWID.Enumerations;
using IxmeLix.WPF.Classes.Action;
using IxmeLix5;

namespace PWDiagnosisDeviceStateManager.Classes.ViewModel
{
  public class clsVMProjectView : clsVMProjectViewBase
    {
      public clsVMProjectView():base()
      {
          IsSelectModeActive = false;
      }

      #region Overridden properties
      public override enumProjectViewColumn? FrozenColumn 
      {
          get
          {
              return enumProjectViewColumn.Protocol;
          }
      }
      #endregion

    }
}
