/*
 * Holds the category names used in property-grid Category attributes, keeping the framework's own
 * properties apart from the standard designer categories.
 */
namespace PrireLin.Frameworks.GUIBase.Design
{
  public class Categories
  {
    public const string CodiaAppearance = "Codia Appearance";
    public const string CodiaData = "Codia Data";
    public const string CodiaEvents = "Codia Events";
    public const string CodiaSettings = "Codia Settings";
    public const string VSAppearance = "Appearance";
    public const string VSBehavior = "Behavior";
    public const string VSLayout = "Layout";
  }
}
