/*
 * Holds an ordered list of DataObjectReferenceValue items and converts it to and from XML.
 * Instances are built from reference values or from strings, with each string turned into one
 * DataObjectReferenceValue. The indexer hands out clones of the stored items. Serialize writes one
 * Entry child per item holding its ToString text, and Deserialize reads such children back into a
 * new instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Infrastructure.Helper;

namespace BrinoLin.BasicDataTypes
{
	[Serializable]
	public class DataObjectReferenceListValue : GenericListValueBase<DataObjectReferenceValue>, IPersistenceSerializer
	{
		public static readonly DataObjectReferenceListValue DefaultInstance = new DataObjectReferenceListValue();

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
		public DataObjectReferenceListValue()
			: base()
		{
		}

		public DataObjectReferenceListValue(IList<DataObjectReferenceValue> value)
			: base(value)
		{
		}

		public DataObjectReferenceListValue(IList<string> value)
			: base(ToDataObjectReferenceValues(value))
		{
		}

		/// <summary>
		/// Converts the strings one to one and keeps their order; an empty list gives an empty
		/// array, and the list and every element go through DbC.RequireParameterNotNull first.
		/// </summary>
		private static DataObjectReferenceValue[] ToDataObjectReferenceValues(IList<string> value)
		{
			DbC.RequireParameterNotNull(typeof(DataObjectReferenceListValue), value);

			DataObjectReferenceValue[] values = new DataObjectReferenceValue[value.Count];
			for (int i = 0; i < value.Count; i++)
			{
				DbC.RequireParameterNotNull(typeof(DataObjectReferenceListValue), value[i]);
				values[i] = new DataObjectReferenceValue(value[i]);
			}
			return values;
		}

		public new DataObjectReferenceValue this [int index]
		{
			get
			{
				// Returns the result of Clone() on the stored item, cast with as, so the result is
				// null if Clone yields another type.
				return Value[index].Clone() as DataObjectReferenceValue;
			}
		}

		#region IPersistenceSerializer Members

		public void Serialize(XmlElement e)
		{
			foreach (DataObjectReferenceValue value in Value)
			{
				XmlElement element = e.OwnerDocument.CreateElement("Entry");
				element.InnerText = value.ToString();
				e.AppendChild(element);
			}
		}

		/// <summary>
		/// Builds and returns a new list instead of filling this one. ChildNodes also counts text
		/// and comment nodes, whose names are not Entry, so the element must hold only Entry
		/// children.
		/// </summary>
		public object Deserialize(XmlElement e)
		{
			XmlNodeList nodeList = e.ChildNodes;
				int count = nodeList.Count;

				DataObjectReferenceValue[] values = new DataObjectReferenceValue[count];
				for (int i=0; i < count; i++)
				{
					if (nodeList[i].Name != "Entry")
						DbC.Fail(this, "Cannot deserialize entry of "+typeof(DataObjectReferenceListValue).Name, null);
						
					values[i] = new DataObjectReferenceValue(nodeList[i].InnerText);
				}

				return new DataObjectReferenceListValue(values);
			}

		#endregion
	}
}
