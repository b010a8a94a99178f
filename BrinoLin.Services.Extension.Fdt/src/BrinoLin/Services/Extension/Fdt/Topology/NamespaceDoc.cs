/*
 * Empty class with no members, data or behaviour.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Helper;


namespace BrinoLin.Services.Extension.Fdt.Topology
{
  public class NamespaceDoc
  {
  }
}
