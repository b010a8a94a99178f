/*
 * Sets a PnpbShadowDataset as the base dataset's container and exposes it under that type, so
 * callers can reach fields such as TopologyChanged without casting.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.FdtParametersAdapter;


namespace PnpbDtm.FdtAdapter
{
  #region Dataset Definition

  public class PnpbDataset : ProfinetDataset
  {
    // Defining data layout

    #region Constructors

    public PnpbDataset() : base(new PnpbShadowDataset())
    {
    }

    #endregion

    #region Data Definition

    /// <summary>
    /// Definition of the device tagged data space.
    /// </summary>
    public new PnpbShadowDataset DataObjectContainer
    {
      // Yields null if the base container has been replaced by another type.
      get { return (base.DataObjectContainer as PnpbShadowDataset); }
    }

    #endregion

  }

  #endregion  
}
