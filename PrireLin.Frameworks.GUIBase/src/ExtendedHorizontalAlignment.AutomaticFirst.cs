/*
 * Horizontal alignment with Automatic declared first, so Automatic is value 0 and the default.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public enum ExtendedHorizontalAlignment
    {
        Automatic,
        Left,
        Center,
        Right
    }
}
