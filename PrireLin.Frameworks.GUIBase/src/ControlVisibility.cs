/*
 * Three visibility values; Visible is 0, so an unset field reads Visible.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public enum ControlVisibility
    {
        Visible,
        Invisible,
        Hidden
    }
}
