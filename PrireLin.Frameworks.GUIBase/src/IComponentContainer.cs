/*
 * Exposes the ComponentCollection of System.ComponentModel components that an implementer holds.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using System.ComponentModel;

    public interface IComponentContainer
    {
        ComponentCollection Components { get; }
    }
}
