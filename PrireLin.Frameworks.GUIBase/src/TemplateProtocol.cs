namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// The client references that the GUI framework itself gives to observer subscriptions: Void for a
    /// subscription that has none yet, Template for the value of a parameter control (the value subscription
    /// every ParameterControlBase adds).
    /// </summary>
    public static class TemplateProtocol
    {
        public enum InternalClientReferences
        {
            Void = int.MinValue,
            Template = (int)BaseSubscriptionID.Value
        }
    }
}
