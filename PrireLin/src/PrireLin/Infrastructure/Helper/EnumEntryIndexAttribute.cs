using System;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Metadata attribute which states the index that should be used for the enum value in
    /// list order.
    ///
    /// This attribute is optional and if it is not used, the index will be calculated as the enumValue.
    ///
    /// If you want to explicitly define the index-order of your enumvalues, you can do it quite easily
    /// with this attribute, but in that case, you must use the attribute on all fields of the enumeration,
    /// otherwise the annotator will assert.
    /// </summary>
    /// <example>
    /// <code language="c#" numLines="10" lang="en">
    /// /// This enum specifies all overscan settings that can be done with TV devices.
    /// public enum TVOverscanSettings
    /// {
    ///    /// Overscan is enabled (zoom into image with bounds).
    ///    [EnumEntryLabel(&quot;ExtenderStandardPrimitivesResource&quot;, &quot;Id_28602&quot;, &quot;aa511f3e-0810-40f5-ada5-096dfef2192b&quot;,
    ///        &quot;On&quot;, &quot;Enumeration: TVOverscanSettings&quot;)]
    ///    [EnumEntryIndex(0)]
    ///    On = 1,
    ///    ... other entries (must also have EnumEntryLabel attribute)
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumEntryIndexAttribute : EnumEntryAttributeBase
    {
        /// <summary>
        /// Creates an index attribute with the specified index value.
        /// </summary>
        /// <param name="index">The index how the enum value should be sorted in the list.</param>
        public EnumEntryIndexAttribute(long index)
            => Value = index;

        /// <summary>
        /// The index the new enum entry.
        /// </summary>
        public readonly long Value;
    }
}
