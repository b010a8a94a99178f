/*
 * Copies the help text of the selected entry of its single enumeration argument into its own data
 * object when Calculate runs.
 */
namespace Zenlavex.Components.DeviceModel.Container
{
  using BrinoLin.BasicDataTypes;
  using BrinoLin.Infrastructure.DesignByContract;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

  /// <summary>
  /// Sets the module description to the help text of the selected module's enumeration entry.
  /// </summary>
  class ModuleDescriptionForwarder : ArgumentListeningDependencyBase
  {
    public override void PerformDbCChecks()
    {
      // Makes the cast in Calculate hold: one argument, and it must be an enumeration data object.
      DbC.Require(this, this.Arguments.Length == 1 && this.Arguments[0] is EnumerationDataObjectBase, "ModuleDescriptionForwarder requires the module configuration as its argument");
    }

    public override void Calculate(object sender)
    {
      EnumerationDataObjectBase module = (EnumerationDataObjectBase)this.Arguments[0];
      // The argument's current I32Value keys its entry table, and that entry's Help becomes this
      // object's value.
      this.DataObject.VariantValue = module.EnumEntries[module.VariantValue as I32Value].Help;
    }
  }
}
