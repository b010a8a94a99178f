/*
 * Exposes NestedCallHandle values through a get-only array property.
 */
using BrinoLin.Services.Extension.Fdt.Topology;

namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution {
  public interface INestedCallHandleProvider {
    NestedCallHandle[] NestedCallHandles {
      get;
    }
  }
}
