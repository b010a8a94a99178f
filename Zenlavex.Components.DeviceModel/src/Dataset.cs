namespace Zenlavex.Components.DeviceModel
{
    /// <summary>
    /// Dataset Class (= Root of the container tree)
    /// </summary>
    public class Dataset : PrireLin.Frameworks.BaseModules.DataObjectContainerDatasetBase
    {
        /// <summary>
        /// Dataset constructor
        /// </summary>
        public Dataset() : base(new Zenlavex.Components.DeviceModel.Structure.SystemOfflineDeviceModel(), 0) { }
    }
}
