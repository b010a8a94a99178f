using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// How a symbol marked with UsedImplicitly/MeansImplicitUse is used; only read by code analysis.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		Default = 0
	}

	/// <summary>
	/// Which parts of a symbol marked with UsedImplicitly/MeansImplicitUse are used; only read by code analysis.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = 0
	}

	/// <summary>
	/// The kind of condition an AssertionCondition parameter checks; only read by code analysis.
	/// </summary>
	public enum AssertionConditionType
	{
	}
}
