using System;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Metadata attribute which states if an enum value of the enum list should be visible or not.
    ///
    /// The visibility flag is an abstract value with no meaning in the context of this library. It
    /// is typically used together with GUIComballoxes or ViewableProperties to indicate that a specific entry
    /// of the either the comballox or viewbaleproperty list should no be displayed.
    /// </summary>
    /// <example>
    /// <code language="c#" numLines="9" lang="en">
    /// /// This enum specifies all overscan settings that can be done with TV devices.
    /// public enum TVOverscanSettings
    /// {
    ///    /// Overscan is enabled (zoom into image with bounds).
    ///    [EnumEntryLabel(&quot;ExtenderStandardPrimitivesResource&quot;, &quot;Id_28602&quot;, &quot;aa511f3e-0810-40f5-ada5-096dfef2192b&quot;,
    ///        &quot;On&quot;, &quot;Enumeration: TVOverscanSettings&quot;)]
    ///    [EnumEntryVisible(false)]
    ///    On = 0,
    ///    ... other entries (must also have EnumEntryLabel attribute)
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumEntryVisibleAttribute : EnumEntryAttributeBase
    {
        /// <summary>
        /// Creates a visibility attribute with the specified visibility value.
        /// </summary>
        /// <param name="entryVisible">True if this enum value should be set to visible.</param>
        public EnumEntryVisibleAttribute(bool entryVisible)
            => Value = entryVisible;

        /// <summary>
        /// The visibility state of the new enum entry.
        /// </summary>
        public readonly bool Value;
    }
}
