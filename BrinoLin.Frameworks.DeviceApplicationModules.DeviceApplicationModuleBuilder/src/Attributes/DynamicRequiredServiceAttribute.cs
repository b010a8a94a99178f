/*
 * Declares a class attribute, repeatable on one class, that pairs a port alias name with a
 * required service type and an optional flag, and orders instances by the ordinal string form of
 * their service type.
 */
using System;
using System.ComponentModel;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes {
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class DynamicRequiredServiceAttribute : Attribute, IComparable {
    public readonly string PortAliasName;
    public readonly Type RequiredService;
    /// <summary>
    /// Stays false through the public constructor; only the protected constructor used by derived
    /// attributes sets it.
    /// </summary>
    public readonly bool IsOptional;

    public DynamicRequiredServiceAttribute(string portAliasName, Type requiredService) {
      this.PortAliasName = portAliasName;
      this.RequiredService = requiredService;
    }

    protected DynamicRequiredServiceAttribute(string portAliasName, Type requiredService, bool isOptional)
      : this(portAliasName, requiredService) {
      this.IsOptional = isOptional;
    }
    #region IComparable Members

    public int CompareTo(object obj) {
      // A null argument casts to null and yields -1; any other type throws InvalidCastException
      // here.
      DynamicRequiredServiceAttribute target = (DynamicRequiredServiceAttribute)obj;
      if (target == null) return -1;
      return String.CompareOrdinal(this.RequiredService.ToString(), target.RequiredService.ToString());
    }

    #endregion
  }
}
