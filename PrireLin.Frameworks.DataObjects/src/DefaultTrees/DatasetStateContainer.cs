/*
 * Groups three Boolean data objects that describe a dataset's state. DataSetLocked starts with a
 * constant default of true, OfflineDatasetChangedSinceLastUpDownload is marked persistent, and all
 * three carry NoConstraints.
 */
using System.Globalization; // CultureInfo
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
  public class DatasetStateContainer : DataObjectContainerBase
  {
    #region DSstate container fields

    [NoConstraints]
    public BooleanDataObject ModifiedInDevice;

    [ConstantBooleanDefault(true)]
    [NoConstraints]
    public BooleanDataObject DataSetLocked;

    [Persistent]
    [NoConstraints]
    public BooleanDataObject OfflineDatasetChangedSinceLastUpDownload;

    #endregion

    public DatasetStateContainer() { }
  }
}
