/*
 * Handler signature for ApplicationTypeChangedEventArgs, in the usual sender-plus-arguments event
 * form.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void ApplicationTypeChangedEventHandler(object sender, ApplicationTypeChangedEventArgs e);
}
