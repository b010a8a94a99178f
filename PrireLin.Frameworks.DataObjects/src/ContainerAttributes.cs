using System;

using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{

  #region Base classes for container attributes

  /// <summary>
  /// Attribute which applies only to containers. Every usage attribute is derived from this
  /// class
  /// </summary>
  public abstract class ContainerUsageAttribute : DataObjectFrameworkAttributeBase
  {
  } // End class ContainerUsageAttribute

  #endregion

  #region Concrete container attribute classes

  /// <summary>
  /// All isntances of this container class will not be stored in the device model
  /// record pool
  /// </summary>
  [AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
  public sealed class SessionOnlyContainerAttribute : ContainerUsageAttribute
  {
  } // End class SessionOnlyContainerAttribute

  /// <summary>
  /// All isntances of this container class will not be stored in the device session
  /// record pool
  /// </summary>
  [AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
  public sealed class DeviceModelOnlyContainerAttribute : ContainerUsageAttribute
  {
  } // End class DeviceModelOnlyContainerAttribute

  #endregion

} // end namespace PrireLin.Frameworks.DataObjects
