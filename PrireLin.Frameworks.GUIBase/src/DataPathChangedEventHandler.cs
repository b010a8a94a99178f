/*
 * Handler signature for DataPathChangedEventArgs, as IDataPathProvider.FullDataPathChanged uses
 * it.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void DataPathChangedEventHandler(object sender, DataPathChangedEventArgs e);
}
