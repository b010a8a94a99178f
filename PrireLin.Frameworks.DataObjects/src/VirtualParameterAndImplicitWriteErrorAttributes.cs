using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects
{

  #region CoDIA specific attribute (or better said) base classes

  /// <summary>
  /// Device parameter attribute which additionally marks the data object as a
  /// virtual device parameter.
  /// </summary>
  [AttributeUsage (AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class VirtualDeviceParameterAttribute : DeviceParameterAttribute
  {
    #region Methods re-coded from base class

    /// <summary>
    /// <seealso cref="DataObjectAttributeBase.ApplyToDataObject"/>
    /// </summary>
    public override void ApplyToDataObject (IDataObjectBase dataObject)
    {
      // The base device-parameter setup must run first. The virtual marker is added afterwards so
      // that the base call cannot overwrite it.
      base.ApplyToDataObject (dataObject);
      dataObject.IsVirtualDeviceParameter = true;
    }

    #endregion

  } // End VirtualDeviceParameterAttribute


  #endregion

  #region Attribute specific to the Framework Microprofile

  /// <summary>
  /// Used by the Dialogs.
  /// If the data provider cannot write on the dependant of a dependee, than a dialog is
  /// displayed which will prompt for confirmation to write the data regardless. If the
  /// driver can handle the dependency issues then the data can be written successfully. The
  /// text of this dialog is by default a standard text for all dependency error messages. This
  /// text can be changed using this attribute.
  /// </summary>
  [AttributeUsage (AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class ConstantImplicitWriteErrorMessage : ConstantValueInitializerAttributeBase
  {

    /// <summary>
    /// Same as the base constructor, but the name parameter is set automatically.
    /// </summary>
    public ConstantImplicitWriteErrorMessage (string ns, string id, string uuid, string defaultText, string metaInfo)
      : base ("ImplicitWriteErrorMessage", new LocalizedStringValue (ns, id, uuid, defaultText, metaInfo))
    { }
  }

  #endregion

} // End namespace PrireLin.Frameworks.DataObjects
