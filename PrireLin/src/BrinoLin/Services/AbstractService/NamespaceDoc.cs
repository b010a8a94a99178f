/*
 * Declares an empty public class with no members or behavior.
 */
namespace BrinoLin.Services.AbstractService
{
	public class NamespaceDoc
	{
	}
}
