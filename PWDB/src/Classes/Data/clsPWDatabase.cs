using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using PWID.Enumerations;
using PWID.Exceptions;

namespace PWDB.Classes.Data
{
	/// <summary>
	/// An open project file: an SQLite database made from the embedded template
	/// (Resources/PWTemplate.sql tells its tables). The table QuaneVel holds the project's settings
	/// by name, ProjectNodes one row per persistent-data item. The file stays open until Dispose.
	/// </summary>
	internal class clsPWDatabase : IDisposable
	{
		/// <summary>
		/// The name of the empty project embedded in the assembly, after "PWDB.".
		/// </summary>
		public const string DatabaseTemplate = "PWTemplate.TP6";

		private const string CSETTING_VERSION = "Version";
		private const string CSETTING_CHANGEDATE = "ChangeDate";

		private SqliteConnection m_Connection;
		private readonly string m_Filename;
		private readonly enumPWVersion m_Version;
		private readonly HashSet<string> m_Removed = new HashSet<string>();

		/// <summary>
		/// Opens filename. With create set it is a fresh copy of the template, which gets the
		/// version given; otherwise it must be a project file of a known version, or the user message
		/// for an invalid project file is thrown.
		/// </summary>
		public clsPWDatabase(enumPWVersion version, string filename, bool create)
		{
			m_Filename = filename;
			if (!File.Exists(filename))
			{
				throw new FileNotFoundException("Project file <" + filename + "> not found", filename);
			}
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			builder.DataSource = filename;
			builder.Mode = SqliteOpenMode.ReadWrite;
			// Without a pool the file is closed on Dispose, so that a save can overwrite it.
			builder.Pooling = false;
			m_Connection = new SqliteConnection(builder.ToString());
			try
			{
				m_Connection.Open();
				if (create)
				{
					SetSetting(CSETTING_VERSION, ((int)version).ToString(CultureInfo.InvariantCulture));
					m_Version = version;
				}
				else
				{
					string stored = GetSetting(CSETTING_VERSION);
					int number;
					if (!int.TryParse(stored, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) || !Enum.IsDefined(typeof(enumPWVersion), number))
					{
						throw new QuaneVelExceptionUserMessage(modMessage.GetMessage(modMessage.MSG_INVALID_PROJECTFILE, filename));
					}
					m_Version = (enumPWVersion)number;
				}
			}
			catch (SqliteException ex)
			{
				// not an SQLite file, or one without the project tables
				m_Connection.Dispose();
				m_Connection = null;
				throw new QuaneVelExceptionUserMessage(modMessage.GetMessage(modMessage.MSG_INVALID_PROJECTFILE, filename + "|" + ex.Message));
			}
			catch
			{
				m_Connection.Dispose();
				m_Connection = null;
				throw;
			}
		}

		public string Filename => m_Filename;

		/// <summary>
		/// The format the file has (as opened) or gets (as created).
		/// </summary>
		public enumPWVersion Version => m_Version;

		private SqliteCommand CreateCommand(string sql, params object[] namevalues)
		{
			if (m_Connection == null)
			{
				throw new ObjectDisposedException("clsPWDatabase", "Project file <" + m_Filename + "> is closed");
			}
			SqliteCommand command = m_Connection.CreateCommand();
			command.CommandText = sql;
			for (int i = 0; i + 1 < namevalues.Length; i += 2)
			{
				command.Parameters.AddWithValue((string)namevalues[i], namevalues[i + 1] ?? DBNull.Value);
			}
			return command;
		}

		private string GetSetting(string name)
		{
			lock (this)
			{
				using (SqliteCommand command = CreateCommand("SELECT Value FROM QuaneVel WHERE Name = $name", "$name", name))
				{
					object value = command.ExecuteScalar();
					return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
				}
			}
		}

		private void SetSetting(string name, string value)
		{
			lock (this)
			{
				using (SqliteCommand command = CreateCommand("INSERT OR REPLACE INTO QuaneVel (Name, Value) VALUES ($name, $value)", "$name", name, "$value", value))
				{
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Stores the time of this save.
		/// </summary>
		public void UpdateChangeDate()
		{
			SetSetting(CSETTING_CHANGEDATE, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes the item with its data; an item of the same id is replaced.
		/// </summary>
		public void SaveDataItem(clsPersistentDataItem item)
		{
			byte[] data = item.GetData();
			lock (this)
			{
				using (SqliteCommand command = CreateCommand("INSERT OR REPLACE INTO ProjectNodes (NodeId, ParentNode, NodeTypeId, PWDOId, SortPos, NodeData) VALUES ($id, $parent, $type, $pwdo, $sortpos, $data)",
				                                             "$id", item.DbName, "$parent", item.ParentId, "$type", (int)item.ObjectType, "$pwdo", item.PWDOId, "$sortpos", item.SortPos, "$data", data))
				{
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// The stored data of the item dbname, or null.
		/// </summary>
		public byte[] LoadData(string dbname)
		{
			lock (this)
			{
				if (m_Removed.Contains(dbname))
				{
					return null;
				}
				using (SqliteCommand command = CreateCommand("SELECT NodeData FROM ProjectNodes WHERE NodeId = $id", "$id", dbname))
				{
					return command.ExecuteScalar() as byte[];
				}
			}
		}

		/// <summary>
		/// Takes the item id out of the open project: its stored data is no longer read. The file
		/// changes only through a save, which writes the project anew without it.
		/// </summary>
		public void RemoveRootNode(string id)
		{
			lock (this)
			{
				m_Removed.Add(id);
			}
		}

		/// <summary>
		/// Registers the items that are neither project nor plant nodes (the device objects' data)
		/// with pwdb, bound to this database.
		/// </summary>
		public void LoadRootNodes(clsPWDB pwdb)
		{
			foreach (object[] row in ReadNodes("NodeTypeId <> $project AND NodeTypeId <> $plant"))
			{
				AddNode(pwdb, row);
			}
		}

		/// <summary>
		/// Registers the items of the object type with pwdb, bound to this database, in their stored
		/// order. A failure ends the list and is passed back in exception.
		/// </summary>
		public List<clsPersistentDataItem> LoadNodes(clsPWDB pwdb, QuaneVelEnumObjectTyp objecttyp, ref Exception exception)
		{
			List<clsPersistentDataItem> nodes = new List<clsPersistentDataItem>();
			try
			{
				foreach (object[] row in ReadNodes("NodeTypeId = $type", (int)objecttyp))
				{
					nodes.Add(AddNode(pwdb, row));
				}
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			return nodes;
		}

		private List<object[]> ReadNodes(string where, int objecttyp = 0)
		{
			List<object[]> rows = new List<object[]>();
			lock (this)
			{
				using (SqliteCommand command = CreateCommand("SELECT NodeId, ParentNode, NodeTypeId, PWDOId, SortPos FROM ProjectNodes WHERE " + where + " ORDER BY SortPos, rowid",
				                                             "$type", objecttyp, "$project", (int)QuaneVelEnumObjectTyp.enProject, "$plant", (int)QuaneVelEnumObjectTyp.enNode))
				{
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							object[] row = new object[5];
							reader.GetValues(row);
							rows.Add(row);
						}
					}
				}
			}
			return rows;
		}

		private clsPersistentDataItem AddNode(clsPWDB pwdb, object[] row)
		{
			string id = Convert.ToString(row[0]);
			return pwdb.GetOrAddPersistentObject(id, id, row[1] as string, (QuaneVelEnumObjectTyp)Convert.ToInt32(row[2]), row[3] as string ?? "", this, false, Convert.ToInt32(row[4]));
		}

		public void Dispose()
		{
			lock (this)
			{
				if (m_Connection != null)
				{
					m_Connection.Dispose();
					m_Connection = null;
				}
			}
		}
	}
}
