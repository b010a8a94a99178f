namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// Implemented by objects that tell the log which instance wrote an entry.
	/// </summary>
	public interface IInstanceInfo
	{
		/// <summary>
		/// Name of the instance, e.g. the full name of a data object.
		/// </summary>
		string InstanceName();

		/// <summary>
		/// Further context of the instance; may be null.
		/// </summary>
		string ContextInfo();
	}
}
