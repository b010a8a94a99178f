using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;						

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// This class implements a LocalizedStringDataObject
	/// </summary>
	public class LocalizedStringDataObject : SimpleBasicDataObjectBase
	{
		/// <summary>
		/// Constructs a LocalizedStringDataObject with default value Empty
		/// </summary>
		public LocalizedStringDataObject()
		{
			_value = LocalizedStringValue.Empty;
			DefaultValue = LocalizedStringValue.Empty;
		}

		/// <summary>
		/// Constructs a LocalizedStringDataObject with an initial value
		/// </summary>
		/// <param name="value">The initial value</param>
		public LocalizedStringDataObject(LocalizedStringValue value)
		{
			// The given value is stored as passed, including null, while the default stays Empty.
			_value = value;
			DefaultValue = LocalizedStringValue.Empty;
		}

		/// <summary>
		/// Constructs a LocalizedStringDataObject by passing its parameters.
		/// </summary>
		/// <param name="ns">Resource namespace</param>
		/// <param name="id">Resource identifier</param>
		/// <param name="uuid">Unique resource identifier</param>
		/// <param name="defaultText">default text</param>
		/// <param name="metaInfo">meta information for a translator</param>
		/// <param name="stringArgs">Arguments for a formatted string</param>
		public LocalizedStringDataObject(string ns, string id, string uuid, string defaultText, string metaInfo, params object[] stringArgs) : this(new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo, stringArgs))
		{
		}

		/// <summary>
		/// Gets and sets the default value of type LocalizedStringValue
		/// </summary>
		public LocalizedStringValue Default
		{
			get { return (DefaultValue as LocalizedStringValue); }
			set { DefaultValue = value; }
		}

		/// <summary>
		/// Gets and sets the value as LocalizedStringValue
		/// </summary>
		public LocalizedStringValue Value
		{
			// Null when the stored value is not a LocalizedStringValue.
			get
			{
				return (VariantValue as LocalizedStringValue);
			}
			set
			{
				VariantValue = value;
			}
		}

		/// <summary>
		/// Gets the identifier of the stored LocalizedStringValue
		/// </summary>
		public string Id
		{
			// This and the following accessors read through Value, so they throw when Value is
			// null.
			get { return Value.Id; }
		}

		/// <summary>
		/// Gets the namespace of the stored LocalizedStringValue
		/// </summary>
		public string ResourceNamespace
		{
			get { return Value.ResourceNamespace; }
		}

		/// <summary>
		/// Gets the unique ressource identifier of the stored LocalizedStringValue
		/// </summary>
		public string Uuid
		{
			get { return Value.Uuid; }
		}

		/// <summary>
		/// Gets the default text of the stored LocalizedStringValue
		/// </summary>
		public string DefaultText
		{
			get { return Value.DefaultText; }
		}

		/// <summary>
		/// Gets the arguments for a formatted string of the stored LocalizedStringValue
		/// </summary>
		public object[] StringArgs
		{
			get { return Value.StringArgs; }
		}
	}
}
