/*
 * Handler signature for events carrying DelayedCancelEventArgs, in sender-plus-arguments form.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void DelayedCancelEventHandler(object sender, DelayedCancelEventArgs e);
}
