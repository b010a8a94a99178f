using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Indicates that the marked method asserts something.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class AssertionMethodAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the value of marked element is never <c>null</c>
	/// </summary>
	[AttributeUsage(
			AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate,
			AllowMultiple = false, Inherited = true
		)]
	public sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a parameter of an assertion method as the condition it checks
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
	public sealed class AssertionConditionAttribute : Attribute
	{
		/// <summary>
		/// Records which kind of condition the marked parameter represents. Only this constructor
		/// can set it, since the setter is private.
		/// </summary>
		public AssertionConditionAttribute(AssertionConditionType conditionType)
		{
			ConditionType = conditionType;
		}

		public AssertionConditionType ConditionType { get; private set; }
	}
}
