using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization; // CultureInfo
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
  #region UpDownloadVisitor

  /// <summary>
  /// Collects the device parameters to save and reload, applying the read-only policy chosen by
  /// Mode.
  /// </summary>
  public sealed class UpDownloadVisitor : IDataObjectVisitor
  {
    public enum Mode
    {
      /// <summary>
      /// Read-only data objects are included, but a contract check fails for them.
      /// </summary>
      Default = 0,
      /// <summary>
      /// Read-only data objects are included as they are.
      /// </summary>
      IncludeReadOnlyObjects,
      /// <summary>
      /// Read-only data objects are omitted.
      /// </summary>
      ExcludeReadOnlyObjects,
      };

    #region Fields

    private Mode _mode;
    private List<IDataObjectBase> _dataObjects = new List<IDataObjectBase>();

    #endregion

    #region Constructor

    public UpDownloadVisitor(Mode mode = Mode.Default)
    {
      _mode = mode;
    }

    #endregion

    #region Properties

    public IDataObjectBase[] UpDownloadDataObjects
    {
      get { return _dataObjects.ToArray(); }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Read-only objects fail a contract check in Default mode, are dropped in
    /// ExcludeReadOnlyObjects, and are added in IncludeReadOnlyObjects.
    /// </summary>
    private void AddDataObject(IDataObjectBase obj)
    {
      if (!obj.IsDeviceWritable)
        if (_mode == Mode.Default)
          DbC.Fail(this, "DeviceParameter data objects included in persistence must be DeviceWritable: " + obj.FullQualifiedName);
        else if (_mode == Mode.ExcludeReadOnlyObjects)
          return;  // fine, omitted as a device parameter cannot be written
      _dataObjects.Add(obj);
    }
    #endregion

    #region IDataObjectVisitor Methods

    void IDataObjectVisitor.VisitDataObject(IDataObjectBase d)
    {
      // Record members are marked virtual device parameters during decoration, so only the record
      // itself is collected here and never its members one by one.
      if (d.IsDeviceParameter && !d.IsDeviceAccessDenied && !d.IsVirtualDeviceParameter)
      {
        // records are included if at least one member is persistent
        // attributes (returned as data objects themselves) are ignored seamlessly
        if (d.IsRecord)
        {
          // Looks for members that are persistent and not access-denied.
          DataObjectCollectorVisitor subtreeCollector = new DataObjectCollectorVisitor(EDataObjectFlags.Persistent, EDataObjectFlags.DeviceAccessDenied);
          (d as RecordDataObjectBase).Treenode.VisitHierarchy(subtreeCollector);
          if (subtreeCollector.GetDataObjects().Count > 0)
            AddDataObject(d);
          else
          {
            // A writable record with nothing persistent is logged but still left out.
            if (d.IsDeviceWritable)
              Log.Warn(d, "UpDownloadVisitor: Record is DeviceParameter and DeviceWritable, but not persistent.");
            return;
          }
        }
        else
        {
          if (d.IncludeInPersistence)
            AddDataObject(d);
          else if (d.IsDeviceWritable)
            Log.Warn(d, "UpDownloadVisitor: DataObject is DeviceParameter and DeviceWritable, but not persistent.");
        }
      }
    }

    void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
    {
    }

    void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
    {
    }

    #endregion
  }

  #endregion
}
