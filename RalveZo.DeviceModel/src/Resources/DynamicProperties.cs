namespace RalveZo.DeviceModel.Resources
{
    /// <summary>
    /// Fixed (unlocalized) texts that the device model's dynamic attributes pass.
    /// </summary>
    public static class DynamicProperties
    {
        /// <summary>The channel assignment's module selection carries no label of its own (the grid's column names it).</summary>
        public const string NoChannelAssignmentSelection = "";
    }
}
