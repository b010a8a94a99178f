/*
 * Marks a class with an optional dynamic service requirement, fixing IsOptional to true through
 * the protected base constructor.
 */
using System;
using System.ComponentModel;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes {
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class OptionallyDynamicRequiredServiceAttribute : DynamicRequiredServiceAttribute {
    public OptionallyDynamicRequiredServiceAttribute(string portAliasName, Type requiredService)
      : base(portAliasName, requiredService, true) {}
  }
}
