/*
 * Sets a boolean data object to whether the redundancy partner is available, from a
 * system-diagnosis word in Arguments[0] and a mounting code in Arguments[1], both read through
 * casts.
 */
namespace Zenlavex.Components.DeviceModel.Container
{
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
  using Zenlavex.Components.DeviceModel.DataObjects;
  using BrinoLin.BasicDataTypes;
  using PrireLin.DataTypes;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.Framework;

  class RedundancyPartnerAvailableDependency : ArgumentListeningDependencyBase
  {
    public override void PerformDbCChecks()
    { }

    public override void Calculate(object sender)
    {
      bool isAvailable = false;
      ESystemDiagnosis ElectronicsSystemDiagnosis = (ESystemDiagnosis)((U32Value)Arguments[0].VariantValue).Value;
      EMountingInfo mounting = (EMountingInfo)((I32Value)Arguments[1].VariantValue).Value;

      // The result is true only on a left or right redundant board with RemoteDeviceMissing clear.
      // Any other mounting gives false, whatever the diagnosis bits.
      if (mounting == EMountingInfo.RedundantBoardLeft || mounting == EMountingInfo.RedundantBoardRight)
        if ((ElectronicsSystemDiagnosis & ESystemDiagnosis.RemoteDeviceMissing) == 0)
          isAvailable = true;
      DataObject.VariantValue = new BooleanValue(isAvailable);
    }
  }
}
