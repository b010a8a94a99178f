using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;

namespace PrireLin.DataTypes
{
	/// <summary>
	/// Interface describing the additional data object flags provided by LORVINOR.
	/// </summary>
	public interface IDataObjectFlags
	{
		/// <summary>
		/// Flag indicating that the data object will be stored to a dataset since it has been changed offline.
		/// </summary>
		bool StorageTargetIsDataset { get; }
		/// <summary>
		/// Flag indicating that the data object will be stored to the device since it has changed online.
		/// </summary>
		bool StorageTargetIsDevice { get; }
		/// <summary>
		/// Flag indicating that the data object will be stored to the session because a relevant has changed.
		/// </summary>
		bool StorageTargetIsSession { get; }
		/// <summary>
		/// Flag indicating that the data object supports freeze mode (OBTANOR only).
		/// </summary>
		bool IsFreezable { get; }
		/// <summary>
		/// Flag indicating that the data object will generate an additional Freeze call before WriteData (OBTANOR only).
		/// </summary>
		bool FreezeBeforeWrite { get; }
		/// <summary>
		/// Flag indicating that the application command usage is globally suppressed for this data object.
		/// </summary>
		bool NoApplyOnWrite { get; }
		/// <summary>
		/// Flag indicating whether event notifications are globally suppressed for this data object.
		/// </summary>
		bool ApplicablePropagationInhibited { get; }
	}

	/// <summary>
	/// Interface describing a data object flag combination including the CoDIA standard flags and the LORVINOR flags.
	/// </summary>
	public interface IDataObjectFlagsValue : IBasicDataObjectFlagsValue, IDeviceState, IDataObjectState, IDataObjectFlags
	{
		/// <summary>
		/// Clone operation
		/// </summary>
		/// <returns>clone of the current object</returns>
		new IDataObjectFlagsValue Clone();

	}


}
