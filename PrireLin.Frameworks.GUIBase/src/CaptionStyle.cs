/*
 * Three caption choices: none, the parameter's label, or fixed text; None is 0.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public enum CaptionStyle
    {
        None,
        ParameterLabel,
        FixedText
    }
}
