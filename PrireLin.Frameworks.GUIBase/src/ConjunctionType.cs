/*
 * Two combination modes: And, which is 0 and the default, and Or, which is 1.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public enum ConjunctionType
    {
        And,
        Or
    }
}
