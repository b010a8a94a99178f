using System;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Metadata attribute which states if an enum value of the enum list should be selectable or not.
    ///
    /// The selectable flag is an abstract value with no meaning in the context of this library.
    /// It is typically used together with GUIComballoxes or ViewableProperties to indicate that a specific enum value
    /// of the enum list should not be allowed to be selected for the editor or property.
    /// </summary>
    /// <example>
    /// <code language="c#" numLines="10" lang="en">
    /// /// This enum specifies all overscan settings that can be done with TV devices.
    /// public enum TVOverscanSettings
    /// {
    ///    /// Overscan is enabled (zoom into image with bounds).
    ///    [EnumEntryLabel(&quot;ExtenderStandardPrimitivesResource&quot;, &quot;Id_28602&quot;, &quot;aa511f3e-0810-40f5-ada5-096dfef2192b&quot;,
    ///        &quot;On&quot;, &quot;Enumeration: TVOverscanSettings&quot;)]
    ///    [EnumEntrySelectable(false)]
    ///    On = 0,
    ///    ... other entries (must also have EnumEntryLabel attribute)
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumEntrySelectableAttribute : EnumEntryAttributeBase
    {
        /// <summary>
        /// Creates a selectable attribute with the specified selectable value.
        /// </summary>
        /// <param name="entrySelectable">True if this enum value should be set to selectable.</param>
        public EnumEntrySelectableAttribute(bool entrySelectable)
            => Value = entrySelectable;

        /// <summary>
        /// The selectable state of the new enum entry.
        /// </summary>
        public readonly bool Value;
    }
}
