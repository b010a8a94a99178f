using System;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Metadata attribute which states the (language specific) image which should be displayed for
    /// a specific enumeration value.
    /// </summary>
    /// <example>
    /// <code language="c#" numLines="13" lang="en">
    /// /// This enum specifies all overscan settings that can be done with TV devices.
    /// public enum TVOverscanSettings
    /// {
    ///    /// Overscan is enabled (zoom into image with bounds).
    ///    [EnumEntryLabel(&quot;ExtenderStandardPrimitivesResource&quot;, &quot;Id_28602&quot;, &quot;aa511f3e-0810-40f5-ada5-096dfef2192b&quot;,
    ///        &quot;On&quot;, &quot;Enumeration: TVOverscanSettings&quot;)]
    ///    [EnumEntryImageEntry(&quot;on&quot;, &quot;ExtenderStandardPrimitivesResource&quot;, &quot;TVOverscanOn&quot;, &quot;aa511f3e-0810-40f5-ada5-096dfef2192b&quot;,
    ///        &quot;Enumeration: TVOverscanSettings&quot;, true)]
    ///    [EnumEntryImageEntry(&quot;hover&quot;, 300, 30)]
    ///    On = 0,
    ///    ... other entries (must also have EnumEntryLabel attribute)
    /// }
    /// </code>
    /// </example>
    /// <remarks>
    /// For an explanation of LocalizedString constructor parameters see (<see cref="CoDIA.Infrastructure.LocalizedString"/>).
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class EnumEntryImageEntryAttribute : EnumEntryAttributeBase
    {
        /// <summary>
        /// An image entry that should be registered for this enum value.
        /// </summary>
        public readonly LocalizedImageEntry Value;

        /// <summary>
        /// If this image entry is the default image of the current enum value.
        /// </summary>
        public bool IsDefault;

        /// <summary>
        /// Empty, not localizable image.
        /// </summary>
        public EnumEntryImageEntryAttribute(string entryId)
            => Value = new LocalizedImageEntry(entryId);

        /// <summary>
        /// Empty, not localizable image with geometric information.
        /// </summary>
        public EnumEntryImageEntryAttribute(string entryId, int emptyImageWidth, int emptyImageHeight)
            => Value = new LocalizedImageEntry(entryId, emptyImageWidth, emptyImageHeight);

        /// <summary>
        /// Creates an image entry to the enum list which has a static, not localizable image.
        /// A default image of a LocalizedImageEntry will not be distinguished from other image entries.
        /// </summary>
        public EnumEntryImageEntryAttribute(string entryId, string resourceNamespace, string imageIdentifier)
            => Value = new LocalizedImageEntry(entryId, resourceNamespace, imageIdentifier);

        /// <summary>
        /// Creates a default image entry to the enum list which has a static, not localizable image.
        /// A default image of a LocalizedImageEntry will not be distinguished from other image entries.
        /// </summary>
        public EnumEntryImageEntryAttribute(string entryId, string resourceNamespace, string imageIdentifier,
            string uuid)
            => Value = new LocalizedImageEntry(entryId, resourceNamespace, imageIdentifier, uuid);

        /// <summary>
        /// Creates a default image entry to the enum list which has a static, not localizable image.
        /// A default image of a LocalizedImageEntry will not be distinguished from other image entries.
        /// </summary>
        public EnumEntryImageEntryAttribute(string entryId, string resourceNamespace, string imageIdentifier,
            string uuid, string metaInformation)
            => Value = new LocalizedImageEntry(entryId, resourceNamespace, imageIdentifier, uuid, metaInformation);
    }
}
