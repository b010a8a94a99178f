namespace RalveZo.DeviceModel
{
    /// <summary>
    /// Resource class of the RalveZo device model texts (resource namespace "RalveZo.DeviceModel.Strings"):
    /// the name and the text keys that the data objects' label and help attributes pass. The text resources
    /// themselves are not in the repository, so every text falls back to the default text given with its key.
    /// </summary>
    public static class Strings
    {
        public const string ResourceName = "RalveZo.DeviceModel.Strings";

        public static class PhysicalBlock
        {
            public static class ActivateWriteLock
            {
                public const string Caption = "PhysicalBlock.ActivateWriteLock.Caption";
                public const string Help = "PhysicalBlock.ActivateWriteLock.Help";
            }

            public static class RestartDevice
            {
                public const string Caption = "PhysicalBlock.RestartDevice.Caption";
                public const string Help = "PhysicalBlock.RestartDevice.Help";
            }

            public static class ResetToFactoryDefaults
            {
                public const string Caption = "PhysicalBlock.ResetToFactoryDefaults.Caption";
                public const string Help = "PhysicalBlock.ResetToFactoryDefaults.Help";
            }

            public static class ResetBusAddress
            {
                public const string Caption = "PhysicalBlock.ResetBusAddress.Caption";
                public const string Help = "PhysicalBlock.ResetBusAddress.Help";
            }
        }

        public static class TempTransducerBlock
        {
            public static class PRIMARY_VALUE
            {
                public const string Label = "TempTransducerBlock.PRIMARY_VALUE.Label";
                public const string Help = "TempTransducerBlock.PRIMARY_VALUE.Help";
            }
        }
    }
}
