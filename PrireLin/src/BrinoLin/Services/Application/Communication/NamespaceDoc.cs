/*
 * Empty public class that holds no state and defines no members.
 */
namespace BrinoLin.Services.Application.Communication
{
    public class NamespaceDoc
    {
    }
}
