using System;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Metadata attribute which states the (language specific) text which should be displayed for
    /// a specific enumeration value.
    /// </summary>
    /// <example>
    /// <code language="c#" numLines="11" lang="en">
    /// /// <summary>
    /// /// This enum specifies all overscan settings that can be done with TV devices.
    /// /// </summary>
    /// public enum TVOverscanSettings
    /// {
    ///    /// <summary>
    ///    /// Overscan is enabled (zoom into image with bounds).
    ///    /// </summary>
    ///    [EnumEntryLabel(&quot;ExtenderStandardPrimitivesResource&quot;, &quot;Id_28602&quot;, &quot;aa511f3e-0810-40f5-ada5-096dfef2192b&quot;,
    ///        &quot;On&quot;, &quot;Enumeration: TVOverscanSettings&quot;)]
    ///    On = 0,
    ///    ... other entries (must also have EnumEntryLabel attribute)
    /// }
    /// </code>
    /// </example>
    /// <remarks>
    /// For an explanation of LocalizedString parameters see (<see cref="CoDIA.Infrastructure.LocalizedString"/>).
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumEntryLabelAttribute : EnumEntryAttributeBase
    {
        /// <summary>
        /// The label that should be used for the corresponding enum entry.
        /// </summary>
        public readonly LocalizedString Value;

        /// <summary>
        /// Creates a new empy label.
        /// </summary>
        public EnumEntryLabelAttribute()
            => Value = LocalizedString.Empty;

        /// <summary>
        /// Creates a new lable with a custom (not localizable) text.
        /// </summary>
        /// <param name="unlocalizedString">The custom text to display for this entry.</param>
        /// <remarks>String.Empty and null are valid values for unlocalizedString.</remarks>
        public EnumEntryLabelAttribute(string unlocalizedString)
            => Value = string.IsNullOrEmpty(unlocalizedString) ? LocalizedString.Empty : new UnlocalizedString(unlocalizedString);

        // The resource class (typeof(Strings)) names the resource namespace by its full name.
        public EnumEntryLabelAttribute(Type resourceType, string identifier, string uuid, string defaultText, string metaInformation, params object[] stringArgs)
            : this(resourceType.FullName, identifier, uuid, defaultText, metaInformation, stringArgs) { }

        /// <summary>
        /// Creates a new label with a localizable text.
        /// </summary>
        /// <remarks>
        /// For an explanation of LocalizedString parameters see (<see cref="CoDIA.Infrastructure.LocalizedString"/>).
        /// </remarks>
        public EnumEntryLabelAttribute(string resourceNamespace, string identifier, string uuid, string defaultText, string metaInformation)
            : this(resourceNamespace, identifier, uuid, defaultText, metaInformation, null) { }

        /// <summary>
        /// Creates a new label with a localizable text.
        /// </summary>
        /// <remarks>
        /// For an explanation of LocalizedString parameters see (<see cref="CoDIA.Infrastructure.LocalizedString"/>).
        /// </remarks>
        public EnumEntryLabelAttribute(string resourceNamespace, string identifier, string uuid, string defaultText, string metaInformation, params object[] stringArgs)
            => Value = new LocalizedString(resourceNamespace, identifier, uuid, defaultText, metaInformation, stringArgs);
    }
}
