namespace RalveZo.DeviceModel.DataObjects
{
    using PrireLin;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
    using PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies;
    using BrinoLin.Infrastructure.DesignByContract;

    /// <summary>
    /// Online session version of the AI function block.
    /// </summary>
    /// <remarks>
    /// Online session version of the AI function block.
    /// </remarks>
    public class AIFunctionBlockOnlineSession : AIFunctionBlockOnline
    {
        #region Added Parameters

        #region TaggedChannelName

        /// <summary>
        /// A combination of the TAG_DESC parameter and the device tag.
        /// </summary>
        /// <remarks>
        /// A combination of the TAG_DESC parameter and the device tag.
        /// </remarks>
        [Dependency(typeof(TaggedChannelNameDependency), "StdBlockParameters.TAG_DESC")]
        [NoConstraints]
        [NoRevert]
        public LocalizedStringDataObject TaggedChannelName;

        #endregion TaggedChannelName

        #region CombinedStRev

        /// <summary>
        /// Static revision of the transducer block as well as function block of this channel.
        /// </summary>
        /// <remarks>
        /// This field includes both the static revision of the transducer and the one of the
        /// function block of this channel.
        /// </remarks>
        [SessionOnlyDataObject]
        [NoConstraints]
        [NoRevert]
        [VirtualDeviceParameter]
        [ConstantHelp(
                "RalveZo.DeviceModel.Strings",
                "AIFunctionBlock.CombinedStRev.Help",
                "3eb9fd62-c5c9-4d78-afa3-af17b1e098f8",
                "Shows the static revision of the transducer block as well as function block of this channel.",
                ".")]
        [ParameterDependency(
                   typeof(StringFormatParameterDependency),
                   new object[] {
                   "RalveZo.DeviceModel.Strings",
                   "AIFunctionBlock.CombinedStRev.FormatString",
                   "8ab80962-8259-4b70-b851-39f576965336",
                   "TB: {0} / FB: {1}",
                   "." },
                   new string[] {
                   "^[x].TempTransducerBlock[x].StdBlockParameters.ST_REV",
                   "StdBlockParameters.ST_REV" })]
        [ConstantLabel(
               "RalveZo.DeviceModel.Strings",
               "AIFunctionBlock.CombinedStRev.Label",
               "21a703f0-5150-4070-b1ee-161211cfa8de",
               "Static revision",
               ".")]
        public LocalizedStringDataObject CombinedStRev;

        #endregion

        #endregion
    }
}
