/*
 * Settable boolean view of a data object's flags on top of the read-only IDataObjectFlags. It
 * covers storage targets, device parameter roles, freezing, printing and session-management
 * switches.
 */
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectFlagsWritable : IDataObjectFlags
	{
		bool StorageTargetIsDataset { get; set; }
		bool StorageTargetIsDevice { get; set; }
		bool StorageTargetIsSession { get; set; }

		bool IsPrintable { get; set; }

		bool IsDeviceParameter { get; set; }
		bool IsVirtualDeviceParameter { get; set; }
		bool IsDeviceAccessDenied { get; set; }
		bool IsDeviceWritable { get; set; }
		bool IsFreezable { get; set; }
		bool BypassSessionManagement { get; set; }
		bool FreezeBeforeWrite { get; set; }
		bool NoApplyOnWrite { get; set; }
		bool ApplicablePropagationInhibited { get; set; }
	}
}
