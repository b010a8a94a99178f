namespace Caltevia.DeviceModel.DataObjects
{
    using BrinoLin.BasicDataTypes;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.Framework;
    using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

    /// <summary>
    /// Implements the calculation rule which defines the "technical" name of a function block taking into account that it can be tagged or not.
    /// </summary>
    public class TaggedChannelNameDependency : ArgumentListeningDependencyBase<LocalizedStringDataObject, StringDataObject, NonExtendableEnumerationDataObject>
    {
        /// <summary>
        /// Indicates that the name of the function block can always be calculated.
        /// </summary>
        public override bool Calculatable()
        {
            // A name can always be produced: without a tag the channel number or domain is used
            // instead.
            return true;
        }

        /// <summary>
        /// Calculates the name for the function block based on the Tag assigned to it or its channel number.
        /// </summary>
        /// <param name="sender">The sender of the calculation.</param>
        public override void Calculate(object sender)
        {
            string tag = null;

            // Read the value as string, which must not be modified, valid and completely loaded.
            if (!this.Argument1.IsInsecure && !this.Argument1.IsSessionModified)
            {
                tag = this.Argument1.Value;
            }

            // A value of 1 selects the BI channel format with a single channel number; any other
            // value uses the VC format with three channels.
            if (this.Argument2.Value == 1)
            {
                // The cast throws if the context holds no integer under this key.
                int channelNumber = (int)this.Argument1.Context["BiChannelIndex"];

                if (string.IsNullOrEmpty(tag))
                {
                    // Use the constructor with parameters containing the placeholder to handle it dependent on Id and parameter.
                    this.TargetObject.SetVariantValueAndFlags(new LocalizedStringValue(
                            "Caltevia.DeviceModel.Strings",
                            "FunctionBlock.BIChannelWithoutTag.FormatString",
                            "c85bc83f-6e30-4f21-a152-848cce79affa",
                            "Channel {0}",
                            "The formatstring used for channel texts in navigation area, when no tag is defined yet (0=Ch.No).",
                            channelNumber), EDataObjectFlags.None, EDataObjectFlags.None);
                }
                else
                {
                    this.TargetObject.SetVariantValueAndFlags(new LocalizedStringValue(
                            "Caltevia.DeviceModel.Strings",
                            "FunctionBlock.BIChannelWithTag.FormatString",
                            "4d21f756-b647-4a9f-b42f-3205045af10b",
                            "{0} [{1}]",
                            "The formatstring used for channel texts in navigation area, when a tag is already defined. (0=tag, 1=Ch.No)",
                            tag,
                            channelNumber), EDataObjectFlags.None, EDataObjectFlags.None);
                }
            }
            else
            {
                // Each VC domain covers three consecutive 1-based channels: domain 0 gives 1,2,3
                // and domain 2 gives 7,8,9.
                U32Value domain = this.Argument1.Context["DOFunctionBlock"] as U32Value;

                // With no U32 domain in the context the target is left unchanged.
                if (domain != null)
                {
                    LocalizedStringValue value;

                    if (string.IsNullOrEmpty(tag))
                    {
                        value = new LocalizedStringValue(
                                "Caltevia.DeviceModel.Strings",
                                "FunctionBlock.VCChannelTag.NoTagPlaceholder",
                                "ed6f0219-795c-492c-95c2-2be703393f35",
                                "VC Channel {0},{1},{2}",
                                "The text used for VC channels when no tag is assigned",
                                domain.Value * 3 + 1,
                                domain.Value * 3 + 2,
                                domain.Value * 3 + 3);
                    }
                    else
                    {
                        value = new LocalizedStringValue(
                                "Caltevia.DeviceModel.Strings",
                                "FunctionBlock.VCChannelTag.FormatString",
                                "7b831035-5e02-45b5-be54-af543a86f10b",
                                "{0} [{1},{2},{3}]",
                                "The formatstring used for VC channel texts in navigation area, when a tag is already defined. (0=tag, 1=Ch.No)",
                                tag,
                                domain.Value * 3 + 1,
                                domain.Value * 3 + 2,
                                domain.Value * 3 + 3,
                                System.Environment.NewLine);
                    }

                    this.TargetObject.SetVariantValueAndFlags(value, EDataObjectFlags.None, EDataObjectFlags.None);
                }
            }
        }
    }
}
