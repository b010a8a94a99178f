using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Remoting;

namespace PrireLin.Infrastructure.PersistentSettings
{
	/// <summary>
	/// PrireLin persistent settings storage base
	/// </summary>
	public abstract class PersistentSettingsStorageBase : MarshalByRefObject, IDisposable
	{
		#region XML keys :-)
		private const string KeyEntries = "Entries";
		private const string KeyEntry = "Entry";
		private const string KeyKey = "Key";
		private const string KeyValue = "Value";
		#endregion

		#region Reference-counted, thread safe storage
		/// <summary>
		/// One dictionary per file path, shared by every instance that uses that path. Both maps
		/// are guarded by locking _storages, so they always change together.
		/// </summary>
		private static readonly Dictionary<string, StringDictionary> _storages =
			new Dictionary<string, StringDictionary>();
		/// <summary>
		/// Number of live instances per path. The entry is created at 1 on first connect and
		/// removed when it reaches 0.
		/// </summary>
		private static readonly Dictionary<string, int> _storagesRefCount =
			new Dictionary<string, int>();
		#endregion

		#region Persistence fellowship
		private readonly string _persistencePath;
		#endregion

		#region Construction
		/// <summary>
		/// Creates a new persistent settings storage.
		/// </summary>
		/// <param name="baseFolder">Special folder of persistence</param>
		/// <param name="persistenceIdentifier">Identifier for persistence</param>
		protected PersistentSettingsStorageBase(
			Environment.SpecialFolder baseFolder,
			string persistenceIdentifier)
		{
			DbC.RequireParameterNotNull(this, persistenceIdentifier);

			// create persistence path for this storage
			_persistencePath = Path.Combine(Environment.GetFolderPath(baseFolder), "Dordevel+Quadalio");
			// An identifier "Layout" gives "<baseFolder>\Dordevel+Quadalio\Layout.xml". Instances
			// with the same folder and identifier share one set of values.
			_persistencePath = Path.Combine(_persistencePath, persistenceIdentifier + ".xml");

			// connect to the global storage
			Connect(_persistencePath);
		}
		#endregion

		#region Thread-safe string dictionary lookup
		/// <summary>
		/// Get storage for given persistence path.
		/// </summary>
		/// <param name="path">Persistence path.</param>
		/// <returns>Storage associated with the given path.</returns>
		/// <remarks>The method needs to be called while inside the <see cref="_storages"/> monitor.</remarks>
		private static StringDictionary GetStorage(string path)
		{
			// The Dictionary indexer throws KeyNotFoundException if this path is not connected, so
			// this only works between Connect and Disconnect.
			StringDictionary storage = _storages[path];
			DbC.Ensure(typeof(PersistentSettingsStorageBase), (storage != null), "Storage not connected??");
			return storage;
		}
		/// <summary>
		/// Get string with given key.
		/// </summary>
		/// <param name="key">Key of the string value.</param>
		/// <param name="defaultValue">Value used when no value associated with the key exists.</param>
		/// <returns>String value with given key or default value.</returns>
		public string GetString(
			string key,
			string defaultValue)
		{
			lock (_storages)
			{
				StringDictionary storage = GetStorage(_persistencePath);

				// StringDictionary keys are case-insensitive, so "Width" and "width" are the same
				// setting. A null key throws.
				string value = storage[key];
				// A stored null counts as missing and yields the default.
				if (value == null)
					value = defaultValue;

				return value;
			}
		}
		/// <summary>
		/// Set string with given key.
		/// </summary>
		/// <param name="key">Key to set the string value for.</param>
		/// <param name="value">String value.</param>
		public void SetString(
			string key,
			string value)
		{
			lock (_storages)
			{
				StringDictionary storage = GetStorage(_persistencePath);
				storage[key] = value;
			}
		}
		/// <summary>
		/// Get <see cref="Int32"/> with given key.
		/// </summary>
		/// <param name="key">Key of the <see cref="Int32"/> value.</param>
		/// <param name="defaultValue">Value used when no value associated with the key exists.</param>
		/// <returns><see cref="Int32"/> value with given key or default value.</returns>
		public int GetInt32(
			string key,
			int defaultValue)
		{
			lock (_storages)
			{
				StringDictionary storage = GetStorage(_persistencePath);

				string storedText = storage[key];
				if (storedText == null)
					return defaultValue;

				int value;
				// Invariant culture matches SetInt32. Text that is not a number or does not fit in
				// Int32 (for example "12a" or "99999999999") yields the default.
				if (int.TryParse(storedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
					return value;

				return defaultValue;
			}
		}
		/// <summary>
		/// Set <see cref="Int32"/> with given key.
		/// </summary>
		/// <param name="key">Key to set the <see cref="Int32"/> value for.</param>
		/// <param name="value"><see cref="Int32"/> value.</param>
		public void SetInt32(
			string key,
			int value)
		{
			lock (_storages)
			{
				StringDictionary storage = GetStorage(_persistencePath);
				storage[key] = value.ToString(CultureInfo.InvariantCulture);
			}
		}
		/// <summary>
		/// Get <see cref="Boolean"/> with given key.
		/// </summary>
		/// <param name="key">Key of the <see cref="Boolean"/> value.</param>
		/// <param name="defaultValue">Value used when no value associated with the key exists.</param>
		/// <returns><see cref="Boolean"/> value with given key or default value.</returns>
		public bool GetBoolean(
			string key,
			bool defaultValue)
		{
			lock (_storages)
			{
				StringDictionary storage = GetStorage(_persistencePath);

				string storedText = storage[key];
				if (storedText == null)
					return defaultValue;

				bool value;
				// Accepts "True"/"false" in any letter case. "1" or "yes" yields the default.
				if (bool.TryParse(storedText, out value))
					return value;

				return defaultValue;
			}
		}
		/// <summary>
		/// Set <see cref="Boolean"/> with given key.
		/// </summary>
		/// <param name="key">Key to set the <see cref="Boolean"/> value for.</param>
		/// <param name="value"><see cref="Boolean"/> value.</param>
		public void SetBoolean(
			string key,
			bool value)
		{
			lock (_storages)
			{
				StringDictionary storage = GetStorage(_persistencePath);
				// Written as "True" or "False", which GetBoolean reads back.
				storage[key] = value.ToString(CultureInfo.InvariantCulture);
			}
		}
		#endregion

		#region Thread-safe storage connect/disconnect/load/save
		/// <summary>
		/// Loads the persistent values from the given filename.
		/// </summary>
		/// <param name="storage">Storage.</param>
		/// <param name="path">File path.</param>
		/// <remarks>Assumes that the needed lock was acquired prior to calling this method.</remarks>
		private static void Load(StringDictionary storage, string path)
		{
			// file existing?
			try
			{
				if (File.Exists(path))
				{
					// load xml document
					var doc = new XmlDocument();
					doc.XmlResolver = null; // since we are parsing a trusted document, disable the XML parser's url resolver!
					doc.Load(path);

					// get entries
					XmlElement entries = doc.GetElementsByTagName(KeyEntries)[0] as XmlElement;
					// A later Entry with the same key, ignoring case, overwrites an earlier one.
					foreach (XmlElement entry in entries.GetElementsByTagName(KeyEntry))
						storage[entry.GetAttribute(KeyKey)] = entry.GetAttribute(KeyValue);
				}
			}
			catch (Exception ex)
			{
				Log.Error(typeof(PersistentSettingsStorageBase), "Exception while loading: " + path, ex);
			}
		}
		/// <summary>
		/// Saves the values to the given filename.
		/// </summary>
		/// <param name="storage">Storage.</param>
		/// <param name="path">File path.</param>
		/// <remarks>Assumes that the needed lock was acquired prior to calling this method.</remarks>
		private static void Save(
			StringDictionary storage,
			string path)
		{
			var doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", string.Empty));

			// create entries node
			XmlElement entries = doc.CreateElement(KeyEntries);
			doc.AppendChild(entries);

			// append all key value pairs
			XmlElement entry;
			// StringDictionary returns its keys in lower case, so the file is always written with
			// lower-case keys.
			foreach (string key in storage.Keys)
			{
				// create entry element and add it as child to entries
				entry = doc.CreateElement(KeyEntry);
				entry.SetAttribute(KeyKey, key);
				entry.SetAttribute(KeyValue, storage[key]);
				entries.AppendChild(entry);
			}

			// With no entries nothing is written, and an existing file on disk is left as it was.
			if (entries.HasChildNodes)
			{
				try
				{
					// check if folders exist
					string dirName = Path.GetDirectoryName(path);
					if (!Directory.Exists(dirName))
						Directory.CreateDirectory(dirName);

					doc.Save(path);
				}
				catch (Exception ex)
				{
					Log.Error(typeof(PersistentSettingsStorageBase), "Exception while saving: " + path, ex);
				}
			}
		}
		/// <summary>
		/// Connects to a storage for given path.
		/// </summary>
		/// <param name="path">Path.</param>
		private static void Connect(string path)
		{
			lock (_storages)
			{
				if (!_storages.ContainsKey(path))
				{
					_storages[path] = new StringDictionary();
					_storagesRefCount[path] = 1;
					// Loading runs inside the lock, so other threads connecting to the same path
					// wait until the file has been read.
					Load(_storages[path], path);
				}
				else
				{
					_storagesRefCount[path] = _storagesRefCount[path] + 1;
				}
			}
		}
		/// <summary>
		/// Disconnects from a storage for given path.
		/// </summary>
		/// <param name="path">Path.</param>
		private static void Disconnect(string path)
		{
			lock (_storages)
			{
				DbC.Require(
					typeof(PersistentSettingsStorageBase),
					_storagesRefCount.ContainsKey(path),
					"Tried to disconnect from storage that was not connected");

				// Each Dispose lowers the count once, so every instance must be disposed exactly
				// once.
				var refCount = _storagesRefCount[path] - 1;
				_storagesRefCount[path] = refCount;

				if (refCount == 0)
				{
					StringDictionary storage = _storages[path];
					// Saving before removal, still under the lock, keeps a concurrent Connect for
					// this path from reading the file before the new values are written.
					Save(storage, path);
					_storages.Remove(path);
					_storagesRefCount.Remove(path);
				}
			}
		}
		#endregion

		#region CoDIA remoting support
		public override object InitializeLifetimeService()
		{
			object lease = base.InitializeLifetimeService();
			// Hands the lease to the sponsor so the remoting lease can be renewed while the
			// instance is in use. Dispose unregisters it.
			RemoteObjectLifetimeSponsor.RegisterSponsor(lease as System.Runtime.Remoting.Lifetime.ILease);
			return lease;
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// disconnect from storage (will also save)
				Disconnect(_persistencePath);

				// unregister sponsor
				RemoteObjectLifetimeSponsor.UnregisterSponsor(this);
			}
			else
				Trace.WriteLine("PersistentSettingsStorageBase was not disposed! Settings were not saved!");
		}
		#endregion
	}
}
