using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase;
using RalveZo.DeviceModel;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace RalveZo.Gui.FirmwareUpdate
{
  /// <summary>
  /// The observer's update: the device's command revision decides whether the wizard may go on.
  /// </summary>
  public partial class FirmwareUpdateGui
  {
    /// <summary>
    /// A device on command revision VCR0 (a firmware older than the update-capable one) shows the "firmware
    /// too old" message on the first page and keeps its Next action off; from VCR1 on the message is hidden
    /// and the Next action follows the wizard again.
    /// </summary>
    private void observer_Update(object sender, ObserverUpdateEventArgs e)
    {
      foreach (BaseSubscriptionService.SubscriptionData sub in e.Updates)
      {
        BrinoLin.BasicDataTypes.GenericEnumValue<RalveZoConst.VirtualCommandRevision> revision =
          sub.Value as BrinoLin.BasicDataTypes.GenericEnumValue<RalveZoConst.VirtualCommandRevision>;
        if (sub.ClientReference != 0 || revision == null)
          continue;

        bool capable = revision.Value >= RalveZoConst.VirtualCommandRevision.VCR1;
        this.messageareaFirmwareTooOld.Visible = !capable;
        this.wizardpageFileSelection.NextAction.Enabled = capable ? BooleanSetting.Auto : BooleanSetting.False;
      }
    }
  }
}
