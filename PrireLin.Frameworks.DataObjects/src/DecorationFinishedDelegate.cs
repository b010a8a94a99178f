/*
 * Parameterless void callback type, named for the end of decoration.
 */
namespace PrireLin.Frameworks.DataObjects
{
    public delegate void DecorationFinishedDelegate();
}
