/*
 * A record is both a data object and a container of data objects. Beside the inherited state it
 * adds Record-prefixed state properties, and RecordIsPersistent is the only one that is read-only.
 */
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IRecordDataObjectBase :
		IDataObjectBase,
		PrireLin.DataTypes.IDataObjectState,
		IDataObjectStateWritable,
		IDeviceStateWritable,
		IDataObjectContainer
	{
		bool RecordIsWriteCommandActive { get; set; }
		bool RecordIsSourceSynchronized { get; set; }
		bool RecordIsNotApplicable { get; set; }
		bool RecordIsApplicable { get; set; }
		bool RecordIsDAWritable { get; set; }

		bool RecordIsPersistent { get; }
	}
}
