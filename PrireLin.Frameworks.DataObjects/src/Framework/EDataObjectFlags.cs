using System;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	/// <summary>
	/// Each flag uses its own bit, 0 to 28, so the flags fit in an int with room left; values
	/// should stay stable because they may be stored.
	/// </summary>
	[ Flags ]
	public enum EDataObjectFlags
	{
		None							= 0,
		SessionModified					= 1 << 0,
		NoApplyOnWrite					= 1 << 1,

		WriteCommandActive				= 1 << 2,
		/// <summary>
		/// Many bits are stored inverted, so a cleared bit means the common state; for example
		/// NotSourceSynchronized is 0 while synchronized.
		/// </summary>
		NotSourceSynchronized			= 1 << 3,
		ConstraintsSatisfied			= 1 << 4,
		DAWritable						= 1 << 5,
		NotDAReadable					= 1 << 6,
		NotApplicable					= 1 << 7,

		Persistent						= 1 << 8,

		Device							= 1 << 9,

		Printable						= 1 << 10,
		Freezable						= 1 << 11,

		BypassSessionManagement			= 1 << 12,

		StorageTargetDevice				= 1 << 13,
		StorageTargetSession			= 1 << 14,

		VirtualDeviceParameter			= 1 << 15,
		DeviceAccessDenied				= 1 << 16,
		DeviceWritable					= 1 << 17,

		NoFreezeBeforeWrite				= 1 << 18,

		ConstraintsNotCalculatable		= 1 << 19,
		DependenciesNotCalculatable		= 1 << 20,

		FireEventOnEveryWrite			= 1 << 21,

		DoNotInstantiateInSession		= 1 << 22,
		DoNotInstantiateInDeviceModel	= 1 << 23,

		OnlinePersistent				= 1 << 24,
		NoRevert						= 1 << 25,
		RevertToDefault					= 1 << 26,
		RevertToLastAppliedValue		= 1 << 27,

		ApplicablePropagationInhibited	= 1 << 28,

		// Named by the PnpbDtm device model (083) as the flags to clear when it takes over a list: the value
		// is final, neither unsynchronized nor modified in the session. And a device value outside the
		// visible value range.
		VIS_NOT_IN_VALUE_RANGE			= 1 << 30,

		// The flags that an object without consistency faults has unset (the static main port lists
		// the inconsistent objects of a dataset with them, as DataObjectSession.Apply does).
		ConsistencyAll					= NotSourceSynchronized | ConstraintsSatisfied | NotApplicable | ConstraintsNotCalculatable,
		Final							= NotSourceSynchronized | SessionModified
	}
}
