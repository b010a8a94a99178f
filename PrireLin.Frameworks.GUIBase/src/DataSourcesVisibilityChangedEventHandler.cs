/*
 * Handler signature for events carrying DataSourcesVisibilityChangedEventArgs, sender first.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void DataSourcesVisibilityChangedEventHandler(object sender, DataSourcesVisibilityChangedEventArgs e);
}
