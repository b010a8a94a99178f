/*
 * Declares a data-object container with a writable COMMAND byte and a read-back R_COMMAND byte,
 * both allowed to fail and unconstrained; ESk3Commands names three byte codes, 1 to 3.
 */
namespace Zenlavex.Components.DeviceModel.Container
{
  using BrinoLin.BasicDataTypes;
  using PrireLin.DataTypes;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

  public class CommandContainer : DataObjectContainerBase
  {
    public enum ESk3Commands : byte
    {
      Restart = 1,
      RestartWithDefaults = 2,
      ForceSwitchover = 3
    }
    [DeviceParameterWritable]
    [ConstantContextEntry("MayFail", true)]
    [NoConstraints]
    public U8DataObject COMMAND;

    [DeviceParameter]
    [ConstantContextEntry("MayFail", true)]
    [NoConstraints]
    public U8DataObject R_COMMAND;
  }
}
