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
    }
}
