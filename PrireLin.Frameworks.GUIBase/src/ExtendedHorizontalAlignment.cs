using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// This enum describes local horizontal text alignment.
    /// </summary>
    public enum ExtendedHorizontalAlignment
    {
        /// <summary>
        /// Aligns text or images with the left edge.
        /// </summary>
        Left = 0,

        /// <summary>
        /// Aligns text or images with the right edge.
        /// </summary>
        Right = 1,

        /// <summary>
        /// Aligns text or images in the center.
        /// </summary>
        Center = 2,

        /// <summary>
        /// Aligns text or images according by the circumstances.
        /// </summary>
        Automatic = 3,
    }

    /// <summary>
    /// Provides some convenience methods.
    /// </summary>
    public static class ExtendedHorizontalAlignmentConverters
    {
        /// <summary>
        /// Converts a ExtendedHorizontalAlignment to a System.Windows.Forms.HorizontalAlignment.
        /// </summary>
        /// <param name="value">The ExtendedHorizontalAlignment to convert.</param>
        /// <param name="automaticValue">The value that should be taken if the ExtendedHorizontalAlignment has the value Automatic.</param>
        /// <returns>The converted System.Windows.Forms.HorizontalAlignment.</returns>
        public static HorizontalAlignment ConvertToHorizontalAlignment(ExtendedHorizontalAlignment value, HorizontalAlignment automaticValue)
        {
            // Automatic, and any undefined number cast to the enum, returns automaticValue; for
            // example Automatic with Right returns Right.
            switch (value)
            {
                case ExtendedHorizontalAlignment.Left:
                    return HorizontalAlignment.Left;

                case ExtendedHorizontalAlignment.Right:
                    return HorizontalAlignment.Right;

                case ExtendedHorizontalAlignment.Center:
                    return HorizontalAlignment.Center;

                default:
                    return automaticValue;
            }
        }
    }
}
