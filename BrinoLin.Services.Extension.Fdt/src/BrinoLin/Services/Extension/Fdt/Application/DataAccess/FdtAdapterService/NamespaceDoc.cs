/*
 * Declares an empty public class with no members in this namespace.
 */
namespace BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService
{
  public class NamespaceDoc
  {
  }
}
