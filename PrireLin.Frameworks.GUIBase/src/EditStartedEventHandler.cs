/*
 * Handler signature for EditStartedEventArgs, used by IManagedDataControl.EditStarted.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void EditStartedEventHandler(object sender, EditStartedEventArgs e);
}
