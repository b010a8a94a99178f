using System;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Metadata attribute which states the (language specific) image which should be displayed for
    /// a specific enumeration value.
    /// </summary>
    /// <example>
    /// <code language="c#" numLines="9" lang="en">
    /// /// This enum specifies all overscan settings that can be done with TV devices.
    /// public enum TVOverscanSettings
    /// {
    ///    /// Overscan is enabled (zoom into image with bounds).
    ///    [EnumEntryLabel(&quot;ExtenderStandardPrimitivesResource&quot;, &quot;Id_28602&quot;, &quot;aa511f3e-0810-40f5-ada5-096dfef2192b&quot;,
    ///        &quot;On&quot;, &quot;Enumeration: TVOverscanSettings&quot;)]
    ///    [EnumEntryImage(&quot;ExtenderStandardPrimitivesResource&quot;, &quot;TVOverscanOn&quot;, &quot;aa511f3e-0810-40f5-ada5-096dfef2192b&quot;,
    ///        &quot;Enumeration: TVOverscanSettings&quot;)]
    ///    On = 0,
    ///    ... other entries (must also have EnumEntryLabel attribute)
    /// }
    /// </code>
    /// </example>
    /// <remarks>
    /// For an explanation of LocalizedString constructor parameters see (<see cref="CoDIA.Infrastructure.LocalizedString"/>).
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumEntryImageAttribute : EnumEntryAttributeBase
    {
        /// <summary>
        /// The image that will be used in the enum list.
        /// </summary>
        public readonly LocalizedImage Value;

        /// <summary>
        /// Creates a new image without any image.
        /// </summary>
        public EnumEntryImageAttribute()
            => Value = LocalizedImage.Empty;

        /// <summary>
        /// Creates a new empty image (only with dimension).
        /// </summary>
        /// <param name="entryId">Must be unique per label */</param>
        public EnumEntryImageAttribute(string entryId, int emptyImageWidth, int emptyImageHeight)
            => Value = new LocalizedImage(emptyImageWidth, emptyImageHeight);

        /// <summary>
        /// Creates a new image with a localizable text.
        /// For an explanation of LocalizedImage constructor parameters see (<see cref="CoDIA.Infrastructure.LocalizedImage"/>).
        /// </summary>
        public EnumEntryImageAttribute(string resourceNamespace, string imageIdentifier)
            => Value = new LocalizedImage(resourceNamespace, imageIdentifier);

        /// <summary>
        /// Creates a new image with a localizable text.
        /// For an explanation of LocalizedImage constructor parameters see (<see cref="CoDIA.Infrastructure.LocalizedImage"/>).
        /// </summary>
        public EnumEntryImageAttribute(string resourceNamespace, string imageIdentifier, string uuid)
            => Value = new LocalizedImage(resourceNamespace, imageIdentifier, uuid);

        /// <summary>
        /// Creates a new image with a localizable text.
        /// For an explanation of LocalizedImage constructor parameters see (<see cref="CoDIA.Infrastructure.LocalizedImage"/>).
        /// </summary>
        public EnumEntryImageAttribute(string resourceNamespace, string imageIdentifier, string uuid,
            string metaInformation)
            => Value = new LocalizedImage(resourceNamespace, imageIdentifier, uuid, metaInformation);
    }
}
