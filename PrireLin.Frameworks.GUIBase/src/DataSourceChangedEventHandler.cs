/*
 * Handler signature for DataSourceChangedEventArgs, used by IManagedDataControl.DataSourceChanged.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void DataSourceChangedEventHandler(object sender, DataSourceChangedEventArgs e);
}
