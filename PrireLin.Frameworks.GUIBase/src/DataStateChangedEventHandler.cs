/*
 * Handler signature for DataStateChangedEventArgs; the IDataStateProvider and IInformationManager
 * events use it.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void DataStateChangedEventHandler(object sender, DataStateChangedEventArgs e);
}
