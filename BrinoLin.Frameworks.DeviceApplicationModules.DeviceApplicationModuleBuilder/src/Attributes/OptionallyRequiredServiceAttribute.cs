/*
 * Variant of RequiredServiceAttribute, repeatable on one class, that passes true as the third base
 * constructor argument.
 */
using System;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes {
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class OptionallyRequiredServiceAttribute : RequiredServiceAttribute {
    public OptionallyRequiredServiceAttribute(string portAliasName, Type requiredService)
      : base(portAliasName, requiredService, true) {}
  }
}
