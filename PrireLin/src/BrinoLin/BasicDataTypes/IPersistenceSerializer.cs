using System.Xml;

namespace BrinoLin.BasicDataTypes
{
	/// <summary>
	/// A value that can be stored in and read back from the persistence XML of a data set.
	/// </summary>
	public interface IPersistenceSerializer
	{
		/// <summary>
		/// Writes the value into the given element.
		/// </summary>
		void Serialize(XmlElement e);

		/// <summary>
		/// Reads a new value from an element written by <see cref="Serialize"/>; the instance itself stays unchanged.
		/// </summary>
		object Deserialize(XmlElement e);
	}
}
