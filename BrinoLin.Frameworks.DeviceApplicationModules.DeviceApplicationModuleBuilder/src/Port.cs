/*
 * Port tracks the live instances of one port class and the state flags of each instance. OpenPort
 * either reuses the open instance or creates a new one through the class's parameterless
 * constructor, taking an id from a static counter shared by every Port. Each id maps to its
 * instance in one dictionary and to its initialized, activated and deactivating flags in another;
 * the flag accessors require an id that has flag data. ClosePortInstance disposes and removes the
 * instance but keeps its flag data.
 */
using System;
using System.Collections.Specialized;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using DesignByContract = BrinoLin.Infrastructure.DesignByContract;

 
namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
	#region ClassCollector

	#region ClassCollector
	namespace ClassCollector
	{
		#region Port
		public class Port
		{
		    public Port(string Name, Type DefiningClass, PortKind PortKind)
			{
				this.Name = Name;
				this.PortKind = PortKind;
				this.DefiningClass = DefiningClass;
			}

		    #region private_static_methods
			/// <summary>
			/// Starts at -1 so the first id handed out is 0; shared by all Port objects, so ids
			/// differ across ports, not just within one.
			/// </summary>
			private static int _LastPortId = -1;
			private static int NewPortId()
			{
				_LastPortId++;
				return _LastPortId;
			}
			#endregion private_static_methods


			#region private_methods
		    /// <summary>
		    /// Returns true when OpenPort must create a new instance. Dynamic and control ports
		    /// always get a new instance; a static main port gets one only while none is open.
		    /// Example: the first OpenPort on a static main port sees 0 open instances and creates
		    /// id 0; a second call sees 1 and reuses id 0.
		    /// </summary>
		    private bool RequiresOpenPort()
		    {
				bool mayBeOpen;
				switch (PortKind)
				{
					case PortKind.IsDynamic: 
						mayBeOpen = false;		// dynamic provided ports always act as if not open (they are RealTime, not statemachine dependent)
						break;
					case PortKind.IsControlPort: 
						mayBeOpen = false;		// control ports always act as if not open (they are RealTime, not statemachine dependent)
						break;
					case PortKind.IsStaticMain: 
						mayBeOpen = true;		// this is a real port with statemachine dependent lifetime management
						break;
					default:
						// An unknown kind is reported and then treated like a dynamic port, so a
						// new instance is created.
						DesignByContract.DbC.Fail(this, "unknown PortKind:" + PortKind);
						mayBeOpen = false;		// use a sane default value, anyway
						break;
				}
				return !mayBeOpen || _OpenProvidedPortInstances.Count == 0;
		    }
			#endregion private_methods


			#region public_methods
			public int OpenPort(out IPortConnectServer Port, out bool IsNewPortInstance)
			{
				// Only a static main port with an open instance reaches this branch; the loop
				// leaves theID at the last key, which is the single open id when the assertion
				// holds.
				if (!RequiresOpenPort())
				{
					DesignByContract.DbC.Assert(this, _OpenProvidedPortInstances.Count == 1, "unexpected count of OpenPortInstances");
					int theID=0;
					foreach (int i in _OpenProvidedPortInstances.Keys)
						theID = i;
					Port = (IPortConnectServer)_OpenProvidedPortInstances[theID];
					IsNewPortInstance = false;
					return theID;
				}
				else
				{
					try
					{
						// DefiningClass needs a public parameterless constructor; on failure the
						// exception is logged as fatal, its stack trace kept and rethrown, and no
						// id is used up.
						Port = (IPortConnectServer)Activator.CreateInstance(DefiningClass);
					}
					catch (Exception eX)
					{
						Infrastructure.Logging.Log.Fatal(this, "Exception while trying to instanciate class " + DefiningClass, eX);
						PrireLin.Infrastructure.Exceptions.ExceptionHelper.PreserveFullStackTrace(eX);
						throw;
					}
					// An id is taken only after the instance exists; the new PortData starts with
					// every flag false.
					int newID = NewPortId();
					_OpenProvidedPortInstances.Add(newID, Port);
					_PortIdToPortData.Add(newID, new PortData());
					IsNewPortInstance = true;
					return newID;
				}
			}
			/// <summary>
			/// An unknown id gives null from the indexer and fails the assertion. The PortData
			/// entry stays, so state queries for a closed id still find it.
			/// </summary>
			internal void ClosePortInstance(int PortId)
			{
				IPortConnectServer portInst = _OpenProvidedPortInstances[PortId] as IPortConnectServer;
				DesignByContract.DbC.Assert(this, portInst != null,
                    new Infrastructure.Text.LazyString("no open port found with port id:", PortId, " for PortName: ", Name));
				portInst.Dispose();
				_OpenProvidedPortInstances[PortId] = null;
				_OpenProvidedPortInstances.Remove(PortId);
			}

			/// <summary>
			/// Returns a copy of the ids, so callers can close ports while iterating over the
			/// result.
			/// </summary>
			public int[] GetOpenProvidedPortIds()
			{
				int[] theResult = new int[_OpenProvidedPortInstances.Count];
				_OpenProvidedPortInstances.Keys.CopyTo(theResult,0);
				return theResult;
			}

			/// <summary>
			/// An id with no open instance returns null.
			/// </summary>
			public IPortConnectServer GetProvidedPortInstance(int PortId)
			{
				return (IPortConnectServer) _OpenProvidedPortInstances[PortId];
			}

			internal bool HasPortId(int PortId)
			{
				return _OpenProvidedPortInstances.Contains(PortId);
			}
			/// <summary>
			/// Reads only RequiredServiceAttribute declared directly on the defining class, since
			/// inherited attributes are excluded.
			/// </summary>
			public RequiredServiceAttribute[] GetRequiredServices()
			{
				DesignByContract.DbC.Assert(this, DefiningClass != null,"DefiningClass not set");
				return ClassCollector.ReflectionCache.GetCustomAttributes(DefiningClass, typeof(Attributes.RequiredServiceAttribute), false) as Attributes.RequiredServiceAttribute[];
			}
			#endregion public_methods

			#region internal_methods

			/// <summary>
			/// Each state accessor below fails its precondition for an id that was never opened.
			/// </summary>
			internal bool IsPortDeactivating(int PortId)
			{
				var pd = _PortIdToPortData[PortId] as PortData;
				DesignByContract.DbC.Require(this, pd != null, "no PortData stored for PortId: " + PortId);
				return pd.IsDeactivating;
			}

			internal void SetPortStateDeactivating(int PortId, bool state)
			{
                var pd = _PortIdToPortData[PortId] as PortData;
				DesignByContract.DbC.Require(this, pd != null, "no PortData stored for PortId: " + PortId);
				pd.IsDeactivating=state;
			}
			internal bool IsPortActivated(int PortId)
			{
                var pd = _PortIdToPortData[PortId] as PortData;
				DesignByContract.DbC.Require(this, pd != null, "no PortData stored for PortId: " + PortId);
				return pd.IsActivated;
			}
			internal void SetPortStateActivated(int PortId)
			{
                var pd = _PortIdToPortData[PortId] as PortData;
				DesignByContract.DbC.Require(this, pd != null, "no PortData stored for PortId: " + PortId);
				pd.IsActivated = true;
			}
			internal void SetPortStateDeactivated(int PortId)
			{
                var pd = _PortIdToPortData[PortId] as PortData;
				DesignByContract.DbC.Require(this, pd != null, "no PortData stored for PortId: " + PortId);
				pd.IsActivated = false;
			}
			public bool IsInitialized(int PortId)
			{
                var pd = _PortIdToPortData[PortId] as PortData;
				DesignByContract.DbC.Require(this, pd != null, "no PortData stored for PortId: " + PortId);
				return pd.IsInitialized;
			}
			internal void SetPortStateInitialized(int PortId)
			{
                var pd = _PortIdToPortData[PortId] as PortData;
				DesignByContract.DbC.Require(this, pd != null, "no PortData stored for PortId: " + PortId);
				pd.IsInitialized = true;
			}
			#endregion internal_methods
			#region internal_classes
            private class PortData
            {
                public bool IsActivated;
                public bool IsInitialized;
				public bool IsDeactivating;
            }
			#endregion internal_classes

			#region public_fields
			public readonly string Name;
		    internal readonly PortKind PortKind;
		    public readonly Type DefiningClass;
			#endregion public_fields

			#region private_fields
			/// <summary>
			/// ListDictionary searches linearly, which suits the few instances and ids a port
			/// holds.
			/// </summary>
			private readonly ListDictionary _OpenProvidedPortInstances = new ListDictionary();
			private readonly ListDictionary _PortIdToPortData = new ListDictionary();
			#endregion private_fields

		}
		#endregion Port
	}
	#endregion ClassCollector

	#endregion	ClassCollector
}
