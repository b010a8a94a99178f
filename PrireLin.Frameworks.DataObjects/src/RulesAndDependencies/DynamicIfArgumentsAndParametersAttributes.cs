using System;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
  /// <summary>
  /// Puts a <see cref="DynamicIfArgumentsAndParametersUnequalDependency"/> on the data object: its
  /// freezable and DA-writable state follow the comparison of the arguments with the parameters.
  /// </summary>
  [AttributeUsage (AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicIfArgumentsAndParametersUnequalAttribute : ParameterDependencyAttribute
  {
    /// <summary>
    /// The data object paths followed by as many parameters, e.g. ("A", "B", 0, 0).
    /// </summary>
    public DynamicIfArgumentsAndParametersUnequalAttribute(params object[] argumentsAndParameters)
       : this(EConstraintDependencyUsage.Both, argumentsAndParameters)
    {
    }

    public DynamicIfArgumentsAndParametersUnequalAttribute(EConstraintDependencyUsage usage, params object[] argumentsAndParameters)
       : base(typeof(DynamicIfArgumentsAndParametersUnequalDependency), usage, ParametersOf(argumentsAndParameters), ArgumentsOf(argumentsAndParameters))
    {
    }
  }

  /// <summary>
  /// Puts a <see cref="DynamicIfArgumentsAndParametersAnyUnequalDependency"/> on the data object: its
  /// freezable and DA-writable state follow the comparison of the arguments with the parameters.
  /// </summary>
  [AttributeUsage (AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicIfArgumentsAndParametersAnyUnequalAttribute : ParameterDependencyAttribute
  {
    /// <summary>
    /// The data object paths followed by as many parameters, e.g. ("A", "B", 0, 0).
    /// </summary>
    public DynamicIfArgumentsAndParametersAnyUnequalAttribute(params object[] argumentsAndParameters)
       : this(EConstraintDependencyUsage.Both, argumentsAndParameters)
    {
    }

    public DynamicIfArgumentsAndParametersAnyUnequalAttribute(EConstraintDependencyUsage usage, params object[] argumentsAndParameters)
       : base(typeof(DynamicIfArgumentsAndParametersAnyUnequalDependency), usage, ParametersOf(argumentsAndParameters), ArgumentsOf(argumentsAndParameters))
    {
    }
  }
}
