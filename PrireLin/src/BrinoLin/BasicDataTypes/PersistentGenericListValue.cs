/*
 * Stores an ordered list of entries and converts it to and from XML. Serialize appends one child
 * element per entry, in list order, and lets each entry fill its own element. Deserialize reads
 * the child elements back in document order through one shared static T instance and returns a new
 * list value, leaving this instance unchanged.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;

using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.BasicDataTypes {
	/// <summary>
	/// Special implementation of <see cref="IGenericValue{T}"/> that represents a ordered list of <see cref="IValidValue"/>s.<br/>
	/// 
	/// Type T must either implement <see cref="IPersistenceSerializer"/> itself or use classes generated from our xml schema.
	/// </summary>
	/// <typeparam name="T">The list entries type.</typeparam>
	[Serializable]
	public sealed class PersistentGenericListValue<T> : GenericListValueBase<T>, IPersistenceSerializer
		where T : class, ICloneable, IPersistenceSerializer, new() {
		[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PersistentGenericListValue() { }

		public PersistentGenericListValue(IList<T> values) : base(values) { }

		#region XML Serializer

		private const string SerializerEntryName = "Entry";

		private static readonly T Deserialzer = new T();

		public void Serialize(XmlElement e) {
			foreach (T item in this.Value) {
				XmlElement entry = e.OwnerDocument.CreateElement(SerializerEntryName);
				item.Serialize(entry);
				e.AppendChild(entry);
			}
		}

		public object Deserialize(XmlElement e) {
			XmlNodeList nodes = e.ChildNodes;
			int count = nodes.Count;
			T[] items = new T[count];
			for (int idx = 0; idx < count; idx++) {
				// Every child node takes a slot in the array, so any child not named "Entry" is
				// reported through DbC.Fail. This includes text or comment nodes, whose names
				// start with '#'.
				if (nodes[idx].Name != SerializerEntryName) {
					DbC.Fail(this, "Cannot deserialize entry");
				}
				items[idx] = Deserialzer.Deserialize(nodes[idx] as XmlElement) as T;
			}

			return new PersistentGenericListValue<T>(items);
		}

		#endregion

		public override object Clone() {
			return new PersistentGenericListValue<T>(CloneInternal());
		}

		public static readonly PersistentGenericListValue<T> DefaultInstance = new PersistentGenericListValue<T>(DefaultValue);
	}
}
