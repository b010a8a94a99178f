/*
 * Handler signature for ConnectionStateChangedEventArgs, as used by
 * IInformationManager.ConnectionStateChanged.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void ConnectionStateChangedEventHandler(object sender, ConnectionStateChangedEventArgs e);
}
