/*
 * Callback signature reporting a dataset's new modification state plus free-text detail.
 */
namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder {
  public delegate void DatasetModificationStateChanged(
    DatasetModificationState newState, string additionalInfo);
}
