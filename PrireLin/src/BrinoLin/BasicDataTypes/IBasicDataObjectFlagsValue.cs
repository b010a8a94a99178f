namespace BrinoLin.BasicDataTypes
{
	/// <summary>
	/// The flags of a data object as carried in data access and subscription responses.
	/// </summary>
	public interface IBasicDataObjectFlagsValue : IBasicDataObjectState
	{
		/// <summary>
		/// True when this value and the other one have a flag in common.
		/// </summary>
		bool TestBinaryAnd(IBasicDataObjectFlagsValue other);

		IBasicDataObjectFlagsValue Clone();
	}

	/// <summary>
	/// The state of a data object that its flags tell.
	/// </summary>
	public interface IBasicDataObjectState
	{
		/// <summary>
		/// The object may be written through data access.
		/// </summary>
		bool IsDAWritable { get; }

		bool IsNotApplicable { get; }

		bool IsApplicable { get; }
	}
}
