namespace PrireLin.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Resource class of the Obtanor data object texts (resource namespace
    /// "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings"): the name and the text keys that the
    /// RalveZo temperature transducer block passes. The text resources are not in the repository, so every
    /// text falls back to the default text given with its key.
    /// </summary>
    public static class Strings
    {
        public const string ResourceName = "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings";

        public static class TempTransducerBlock
        {
            public static class UPPER_SENSOR_LIMIT
            {
                public const string Label = "TempTransducerBlock.UPPER_SENSOR_LIMIT.Label";
                public const string Help = "TempTransducerBlock.UPPER_SENSOR_LIMIT.Help";
            }

            public static class LOWER_SENSOR_LIMIT
            {
                public const string Label = "TempTransducerBlock.LOWER_SENSOR_LIMIT.Label";
                public const string Help = "TempTransducerBlock.LOWER_SENSOR_LIMIT.Help";
            }
        }
    }
}
