using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;

namespace PWDB.Classes.Data
{
	/// <summary>
	/// The persistent data of one project object (a device object, project node or plant node): a
	/// value with named sub-items, each again an item. A root item is one row of the project
	/// database; bound to an open database, it reads its value and sub-items from there the first
	/// time they are used. Sub-items live in memory only and are stored with their root.
	/// </summary>
	internal class clsPersistentDataItem : IQuaneVelPersistentDataItem
	{
		private readonly object m_Sync;
		private readonly clsPersistentDataItem m_Parent;
		private readonly string m_DbName;
		private readonly string m_Name;
		private readonly QuaneVelEnumObjectTyp m_ObjectType;
		private readonly string m_PWDOId;
		private string m_ParentId;
		private int m_SortPos;
		private object m_Value;
		private List<clsPersistentDataItem> m_Items;
		private bool m_Changed;
		private clsPWDatabase m_PWDatabase;
		private bool m_Loaded;

		public event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;

		/// <summary>
		/// A root item: dbname is its row in the database, id its name. With a database its data
		/// is read from there when first used; without one it starts with value and no sub-items.
		/// </summary>
		public clsPersistentDataItem(string dbname, string id, object value, string parentid, QuaneVelEnumObjectTyp objecttyp, int sortpos, string pwdoid, clsPWDatabase pwdatabase)
		{
			m_Sync = new object();
			m_Parent = null;
			m_DbName = dbname;
			m_Name = id;
			m_Value = value;
			m_ParentId = parentid;
			m_ObjectType = objecttyp;
			m_SortPos = sortpos;
			m_PWDOId = pwdoid;
			m_Items = new List<clsPersistentDataItem>();
			m_PWDatabase = pwdatabase;
			m_Loaded = pwdatabase == null;
		}

		/// <summary>
		/// A sub-item below parent.
		/// </summary>
		private clsPersistentDataItem(clsPersistentDataItem parent, string name, object value)
		{
			m_Sync = parent.m_Sync;
			m_Parent = parent;
			m_DbName = name;
			m_Name = name;
			m_Value = value;
			m_ParentId = parent.m_Name;
			m_ObjectType = QuaneVelEnumObjectTyp.ID_PERSISTENTDATA;
			m_PWDOId = "";
			m_Items = new List<clsPersistentDataItem>();
			m_Loaded = true;
		}

		#region Project object

		/// <summary>
		/// The item's row in the project database.
		/// </summary>
		public string DbName => m_DbName;

		public string ParentId
		{
			get { return m_ParentId; }
			set { m_ParentId = value; }
		}

		public QuaneVelEnumObjectTyp ObjectType => m_ObjectType;

		/// <summary>
		/// The id of the device object that creates the node from this item.
		/// </summary>
		public string PWDOId => m_PWDOId;

		public int SortPos
		{
			get { return m_SortPos; }
			set { m_SortPos = value; }
		}

		/// <summary>
		/// Binds the item to db: its data is read from there when next used, and what it held in
		/// memory is dropped. Unbinding (null) first reads everything the item still lacks from
		/// the database it had.
		/// </summary>
		internal void SetPWDatabase(clsPWDatabase db)
		{
			lock (m_Sync)
			{
				if (db == null)
				{
					EnsureLoaded();
					m_PWDatabase = null;
				}
				else
				{
					m_PWDatabase = db;
					m_Value = null;
					m_Items = new List<clsPersistentDataItem>();
					m_Changed = false;
					m_Loaded = false;
				}
			}
		}

		/// <summary>
		/// Reads all of the item's data from its database, so that the database may be closed.
		/// </summary>
		internal void LoadAllData()
		{
			lock (m_Sync)
			{
				EnsureLoaded();
			}
		}

		/// <summary>
		/// Drops the link to the database (it has been closed); the data in memory stays.
		/// </summary>
		internal void ResetDataObject()
		{
			lock (m_Sync)
			{
				m_PWDatabase = null;
				m_Loaded = true;
			}
		}

		/// <summary>
		/// Empties the item and drops the link to the database, for a new project.
		/// </summary>
		internal void ResetData()
		{
			lock (m_Sync)
			{
				m_PWDatabase = null;
				m_Loaded = true;
				m_Value = null;
				m_Items = new List<clsPersistentDataItem>();
				m_Changed = false;
			}
		}

		private void EnsureLoaded()
		{
			if (!m_Loaded && m_Parent == null)
			{
				m_Loaded = true;
				if (m_PWDatabase != null)
				{
					byte[] data = m_PWDatabase.LoadData(m_DbName);
					if (data != null)
					{
						SetData(data);
					}
				}
			}
		}

		/// <summary>
		/// The value and the sub-items, as stored in the database.
		/// </summary>
		internal byte[] GetData()
		{
			lock (m_Sync)
			{
				EnsureLoaded();
				using (MemoryStream stream = new MemoryStream())
				{
					using (BinaryWriter writer = new BinaryWriter(stream))
					{
						WriteItem(writer, this);
					}
					return stream.ToArray();
				}
			}
		}

		private void SetData(byte[] data)
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
			{
				reader.ReadString();
				ReadContent(reader, this);
			}
		}

		private static void WriteItem(BinaryWriter writer, clsPersistentDataItem item)
		{
			writer.Write(item.m_Name ?? "");
			WriteValue(writer, item.m_Value);
			writer.Write(item.m_Items.Count);
			foreach (clsPersistentDataItem child in item.m_Items)
			{
				WriteItem(writer, child);
			}
		}

		private static void ReadContent(BinaryReader reader, clsPersistentDataItem item)
		{
			item.m_Value = ReadValue(reader);
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				clsPersistentDataItem child = new clsPersistentDataItem(item, reader.ReadString(), null);
				ReadContent(reader, child);
				item.m_Items.Add(child);
			}
		}

		// value kinds: 0 none, 1 string, 2 byte[], 3 any other serializable value
		private static void WriteValue(BinaryWriter writer, object value)
		{
			if (value == null)
			{
				writer.Write((byte)0);
			}
			else if (value is string)
			{
				writer.Write((byte)1);
				writer.Write((string)value);
			}
			else if (value is byte[])
			{
				writer.Write((byte)2);
				writer.Write(((byte[])value).Length);
				writer.Write((byte[])value);
			}
			else
			{
				using (MemoryStream stream = new MemoryStream())
				{
					new BinaryFormatter().Serialize(stream, value);
					writer.Write((byte)3);
					writer.Write((int)stream.Length);
					writer.Write(stream.ToArray());
				}
			}
		}

		private static object ReadValue(BinaryReader reader)
		{
			switch (reader.ReadByte())
			{
				case 1:
					return reader.ReadString();
				case 2:
					return reader.ReadBytes(reader.ReadInt32());
				case 3:
					using (MemoryStream stream = new MemoryStream(reader.ReadBytes(reader.ReadInt32())))
					{
						return new BinaryFormatter().Deserialize(stream);
					}
				default:
					return null;
			}
		}

		private void OnChanged()
		{
			for (clsPersistentDataItem item = this; item != null; item = item.m_Parent)
			{
				item.m_Changed = true;
				item.ChangedEvent?.Invoke(item, new QuaneVelEventBaseArgs());
			}
		}

		#endregion

		#region Implements IQuaneVelPersistentDataItem

		public IQuaneVelPersistentDataItem AddItem(string name, object initialvalue)
		{
			clsPersistentDataItem item;
			lock (m_Sync)
			{
				EnsureLoaded();
				item = new clsPersistentDataItem(this, name, initialvalue);
				m_Items.Add(item);
			}
			OnChanged();
			return item;
		}

		public bool Changed => m_Changed;

		/// <summary>
		/// A copy of the item, its value and its sub-items, bound to no database.
		/// </summary>
		public IQuaneVelPersistentDataItem Clone()
		{
			lock (m_Sync)
			{
				EnsureLoaded();
				clsPersistentDataItem clone = new clsPersistentDataItem(m_DbName, m_Name, null, m_ParentId, m_ObjectType, m_SortPos, m_PWDOId, null);
				clone.SetData(GetData());
				return clone;
			}
		}

		/// <summary>
		/// The first sub-item of that name, or null.
		/// </summary>
		public IQuaneVelPersistentDataItem GetItem(string name)
		{
			lock (m_Sync)
			{
				EnsureLoaded();
				return m_Items.Find(item => string.CompareOrdinal(item.m_Name, name) == 0);
			}
		}

		public ReadOnlyCollection<IQuaneVelPersistentDataItem> Items
		{
			get
			{
				lock (m_Sync)
				{
					EnsureLoaded();
					return new List<IQuaneVelPersistentDataItem>(m_Items).AsReadOnly();
				}
			}
		}

		public string Name => m_Name;

		/// <summary>
		/// Removes the first sub-item of that name; false when there is none.
		/// </summary>
		public bool RemoveItem(string name)
		{
			bool removed;
			lock (m_Sync)
			{
				EnsureLoaded();
				int index = m_Items.FindIndex(item => string.CompareOrdinal(item.m_Name, name) == 0);
				removed = index >= 0;
				if (removed)
				{
					m_Items.RemoveAt(index);
				}
			}
			if (removed)
			{
				OnChanged();
			}
			return removed;
		}

		public object Value
		{
			get
			{
				lock (m_Sync)
				{
					EnsureLoaded();
					return m_Value;
				}
			}
			set
			{
				lock (m_Sync)
				{
					EnsureLoaded();
					m_Value = value;
				}
				OnChanged();
			}
		}

		#endregion
	}
}
