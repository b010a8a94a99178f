namespace PrireLin
{
    /// <summary>
    /// The subscriptions of a progress shown by the progress spinner: its value (BaseSubscriptionID.Value)
    /// and the message shown beside it.
    /// </summary>
    public static class ProgressBase
    {
        public enum SubscriptionID
        {
            Message = 1
        }
    }
}
