using System;
using System.Collections;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder {
  /// <summary>
  /// Holds a module's data; Initialize is expected before the set and get calls.
  /// </summary>
  public interface IModuleDataset : IDisposable {
    event DatasetModificationStateChanged DatasetModificationStateChanged;

    void Initialize(string moduleName, string instanceName, IDictionary moduleConfig);

    /// <summary>
    /// Records which stored dataset the current content matches.
    /// </summary>
    void SetPersistentState(int DatasetId);

    /// <summary>
    /// IsPersistent tells whether the reset counts as stored state or only as a working change.
    /// </summary>
    void SetDefault(bool IsPersistent);

    /// <summary>
    /// Set the modules dataset according to the supplied data.
    /// </summary>
    /// <param name="Data"></param>
    /// <param name="DataEncodingVersion">version the module supports</param>
    /// <param name="DataEncodingFormat">format the module uses (seems to be DEPRECATED)</param>
    /// <param name="IsPersistent"></param>
    void SetDataset(
      Byte[] Data,
      int DataEncodingVersion,
      int DataEncodingFormat,
      bool IsPersistent);

    /// <summary>
    /// Return the dataset managed by the module.
    /// </summary>
    /// <param name="DatasetId"></param>
    /// <param name="DataEncodingVersion"></param>
    /// <param name="DataEncodingFormat"></param>
    /// <returns></returns>
    Byte[] GetDataset(
      out int DatasetId,
      out int DataEncodingVersion,
      out int DataEncodingFormat);
  }
}
