using BrinoLin.Frameworks.BasicDataObjects;
using PrireLin.Frameworks.FdtParametersAdapter;

namespace Calveto.Dortador.FdtAdapter
{
  public class DortadorShadowDataset : ProfinetShadowDataset
  {
    /// <summary>
    /// Starts at 1, and each add or remove raises it by one, so after two changes it reads 3.
    /// </summary>
    [U32Default(1)]
    public U32DataObject TopologyChanged;
  }

  /// <summary>
  /// Specifies the structure of the shared data segment.
  /// </summary>
  public class DortadorDataset : ProfinetDataset
  {
    public DortadorDataset() : base(new DortadorShadowDataset())
    {
    }

    /// <summary>
    /// Hides the base property with the Dortador-specific type; the cast gives null if the container is
    /// of another type.
    /// </summary>
    public new DortadorShadowDataset DataObjectContainer => base.DataObjectContainer as DortadorShadowDataset;
  }
}
