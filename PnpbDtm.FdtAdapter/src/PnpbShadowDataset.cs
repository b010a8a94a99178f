using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using PrireLin.Frameworks.FdtParametersAdapter;
using PnpbDtm.Shared;


namespace PnpbDtm.FdtAdapter
{
  #region Dataset Definition

  /// <summary>
  /// Shadow data layout that adds the topology change counter to the PROFINET data.
  /// </summary>
  public class PnpbShadowDataset : ProfinetShadowDataset
  {
    // Defining data layout

    #region Data Definition

    /// <summary>
    /// Definition of the device tagged data space.
    /// </summary>
    [U32Default(1)]
    public U32DataObject TopologyChanged;

    #endregion    
  }

  #endregion  
}
