namespace Caltevia.DeviceModel
{
    /// <summary>
    /// CoDIA device model (V2.0.04) with implementation of PrireLin ObtanorDeviceModel (V2.2.16)
    /// </summary>
    /// <generatedperpersistencepath>Caltevia\DeviceModel</generatedperpersistencepath>
    public partial class Structure : BrinoLin.Frameworks.DeviceApplicationModules.DeviceModel.DeviceModelBase
    {
    }
}
