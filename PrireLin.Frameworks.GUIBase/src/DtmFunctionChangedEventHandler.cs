/*
 * Handler signature for DtmFunctionChangedEventArgs, used by
 * IInformationManager.DtmFunctionChanged.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void DtmFunctionChangedEventHandler(object sender, DtmFunctionChangedEventArgs e);
}
