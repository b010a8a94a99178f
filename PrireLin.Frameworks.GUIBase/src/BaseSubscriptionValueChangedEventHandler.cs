/*
 * Handler signature for events that carry a BaseSubscriptionValueChangedEventArgs payload, sender
 * first.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public delegate void BaseSubscriptionValueChangedEventHandler(object sender, BaseSubscriptionValueChangedEventArgs e);
}
