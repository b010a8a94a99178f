/*
 * Handler signature for events carrying CompareSubscriptionValueEventArgs, in
 * sender-plus-arguments form.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void CompareSubscriptionValueEventHandler(object sender, CompareSubscriptionValueEventArgs e);
}
