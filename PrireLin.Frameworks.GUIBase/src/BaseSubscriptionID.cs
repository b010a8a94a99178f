namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Values just above int.MinValue, kept clear of ordinary non-negative subscription ids.
    /// </summary>
    public enum BaseSubscriptionID
    {
        Value = -2147483647,
        Label = -2147483646,
        Unit = -2147483645,
        Help = -2147483644,
        OutOfRangeText = -2147483643,
        // The names the enumeration adapter and the progress spinner use
        DataContainerValue = Value,
        TooltipText = Help
    }
}
