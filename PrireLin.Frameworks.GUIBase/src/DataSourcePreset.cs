/*
 * Same numbers as DataSource for 0 to 3, plus Automatic at 0xff (255).
 */
namespace PrireLin.Frameworks.GUIBase
{
    public enum DataSourcePreset
    {
        None = 0,
        Dataset = 1,
        Device = 2,
        DatasetAndDevice = 3,
        Automatic = 0xff
    }
}
