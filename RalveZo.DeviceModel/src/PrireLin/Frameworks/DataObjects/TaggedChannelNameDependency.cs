using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Dependency used to manage LocalizedString data that is calculated based on other parameters.
    /// </summary>
    /// <remarks>
    /// .Manages a <see cref="StringDataObject"/> <see cref="ArgumentListeningDependencyBase&lt;DependentDataObjectType, Argument1Type&gt;.Argument1Object" /> which contains the channel number.<br />
    /// .This number is substituted in the <see cref="PrireLin.Frameworks.DataObjects.LocalizedStringDataObject"/> <see cref="DataObjectDependencyBase.DependentDataObject"/>.
    /// </remarks>
    public class TaggedChannelNameDependency : ArgumentListeningDependencyBase<LocalizedStringDataObject, StringDataObject>
    {
        /// <summary>
        /// This always reports that it can calculate, whatever the state of the argument.
        /// </summary>
        public override bool Calculatable()
        {
            return (true);
        }

        /// <summary>
        /// Substitutes the argument's text (the channel's tag) into the dependent localized string; without a
        /// text of its own the dependent object shows the tag as it stands. An empty tag leaves the name as it is.
        /// </summary>
        public override void Calculate(object sender)
        {
            string tag = (Argument1 != null) ? Argument1.Value : null;
            if (string.IsNullOrEmpty(tag))
                return;

            LocalizedStringValue current = TargetObject.Value;
            LocalizedStringValue value = (current == null || current.Value is UnlocalizedString || string.IsNullOrEmpty(current.DefaultText))
                ? new LocalizedStringValue(new UnlocalizedString(tag))
                : new LocalizedStringValue(current.ResourceNamespace, current.Id, current.Uuid, current.DefaultText, ".", tag);
            TargetObject.SetVariantValueAndFlags(value, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None, PrireLin.Frameworks.DataObjects.Framework.EDataObjectFlags.None);
        }
    }
}
