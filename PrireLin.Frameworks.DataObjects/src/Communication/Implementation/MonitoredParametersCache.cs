using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Communication.Implementation
{
	/// <summary>
	/// Cache IDataObject <=> int ClientId
	/// </summary>
	internal class MonitoredParametersCache : IEnumerable
	{
		#region private

		private int _clientIdCounter;
		
		/// <summary>
		/// The two id maps are kept as exact inverses; Count asserts their sizes match.
		/// </summary>
		private readonly Hashtable _dataObjectToInt  = new Hashtable();
		private readonly Hashtable _intToDataObject  = new Hashtable();
		private readonly Hashtable _dataObjectToContext  = new Hashtable();

		private int NewClientId
		{
			get
			{
				int newId;
				int i=0;
				do
				{
					// Ids come from an increasing counter, skipping ids already in use, which ids
					// set by Add(dataObject, clientId) or ChangeId may occupy.
					newId = ++_clientIdCounter;
					i++;
					DbC.Assert(this, i < int.MaxValue, "searched for too long!");
				} 
				while ( _intToDataObject[newId] != null );

				return newId;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Does this cache contain a dataobject as key?
		/// </summary>
		public bool Contains(IDataObjectBase dataObject)
		{
			return _dataObjectToInt.ContainsKey(dataObject);
		}

		/// <summary>
		/// Gets clientId by dataobject (key)
		/// </summary>
		public int GetClientId(IDataObjectBase dataObject)
		{
			DbC.Assert(this, Contains(dataObject), "DataObject is not in list!");

			return (int)_dataObjectToInt[dataObject];
		}

		/// <summary>
		/// Gets dataobject by clientId (key)
		/// </summary>
		public IDataObjectBase GetDataObject(int clientId)
		{
			return _intToDataObject[clientId] as IDataObjectBase;
		}
		
		/// <summary>
		/// Add a dataobject, that's clientId is automatically assigned
		/// </summary>
		/// <param name="dataObject"></param>
		/// <returns></returns>
		public int Add(IDataObjectBase dataObject)
		{
			int clientId = NewClientId;
			this._intToDataObject [clientId] = dataObject;
			// No duplicate check here: re-adding a dataobject leaves its old id orphaned in
			// _intToDataObject, and the Count assertion then fails.
			this._dataObjectToInt[dataObject] = clientId;
			
			return clientId;
		}

		/// <summary>
		/// Add a dataobject with a given ClientId
		/// </summary>
		/// <param name="dataObject"></param>
		/// <param name="clientId"></param>
		protected void Add(IDataObjectBase dataObject, int clientId)
		{
			DbC.Assert(this, !_intToDataObject.ContainsKey(clientId), "clientId already in list: " + clientId);
			DbC.Assert(this, !_dataObjectToInt.ContainsKey(dataObject), "dataObject already in list");
			
			_intToDataObject [clientId] = dataObject;
			_dataObjectToInt[dataObject] = clientId;
		}

		/// <summary>
		/// Remove(key)
		/// </summary>
		/// <param name="dataObject"></param>
		/// <returns>the clientId of that dataobject before removing</returns>
		public virtual int Remove(IDataObjectBase dataObject)
		{
			DbC.Assert(this, _dataObjectToInt.ContainsKey(dataObject), "dataObject not in list");
			// Id 0 is treated as "not present"; the counter's first id is 1.
			DbC.Assert(this, (int)_dataObjectToInt[dataObject] != 0  , "dataObject not in list");
			
			int clientId = (int)_dataObjectToInt[dataObject];

			DbC.Assert(this, _intToDataObject[clientId] != null      , "dataObject not in list");

			this._dataObjectToInt.Remove(dataObject);
			this._intToDataObject.Remove(clientId);
			// Context is removed together with the id, so a later re-add starts without context.
			this._dataObjectToContext.Remove(dataObject);

			return clientId;
		}

		public void SetContext(IDataObjectBase dataObject, System.Collections.IDictionary context)
		{
			DbC.Assert(this, _dataObjectToInt.ContainsKey(dataObject), "dataObject not in list");

			// Context may be set only for dataobjects already in the cache.
			_dataObjectToContext[dataObject] = context;
		}
		
		public System.Collections.IDictionary GetContext(IDataObjectBase dataObject)
		{
			return _dataObjectToContext[dataObject] as System.Collections.IDictionary;
		}

		/// <summary>
		/// Change the clientId of a dataobject by giving the new clientId (assures unique clientIds)
		/// </summary>
		/// <param name="dataObject"></param>
		/// <param name="newId"></param>
		/// <returns>the old ClientId of this dataobject</returns>
		public int ChangeId(IDataObjectBase dataObject, int newId)
		{
			DbC.Assert(this, !_intToDataObject.ContainsKey(newId), "newId is already used: " + newId);

			// Throws if the dataobject is not cached; the old id is freed for reuse by
			// NewClientId.
			int oldId = (int)_dataObjectToInt[dataObject];
			_intToDataObject.Remove(oldId);

			_intToDataObject [newId] = dataObject;
			_dataObjectToInt[dataObject] = newId;

			return oldId;
		}

		/// <summary>
		/// Count
		/// </summary>
		public int Count
		{
			get
			{
				DbC.Assert(this, _dataObjectToInt.Count == _intToDataObject.Count, "_dataObjectToInt.Count != _intToDataObject.Count");
				return _dataObjectToInt.Count;
			}
		}

		/// <summary>
		/// clears the cache
		/// </summary>
		public virtual void Clear()
		{
			_dataObjectToInt.Clear();
			_intToDataObject.Clear();
			_dataObjectToContext.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates DictionaryEntry items of clientId to dataobject.
			return _intToDataObject.GetEnumerator();
		}
		#endregion
	}
}
