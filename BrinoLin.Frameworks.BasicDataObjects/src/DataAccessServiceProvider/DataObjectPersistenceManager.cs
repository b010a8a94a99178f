//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    DataObjectPersistenceManager
//
// DESCRIPTION:     Provides persistence management for a given
//                  IBasicDataObjectTreeNode object.  
//
//////////////////////////////////////////////////////////////////////////////
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using PrireLin.Infrastructure.Helper;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
	/// <summary>
	/// Tracks whether a data-object tree is still in its initial (default) state and whether it
	/// holds unsaved persistence-relevant changes, and converts the tree to and from an XML byte
	/// buffer. The constructor subscribes to the tree's element events, so later value and flag
	/// changes update these two states through TreeEvent.
	/// </summary>
	public class DataObjectPersistenceManager : IInstanceInfo, IDisposable
	{
		/// <summary>
		/// Raised only when the dirty state actually flips. additionalInfo carries the full
		/// qualified name of the changed object, or "unknown cause" when the change comes from a
		/// save, a load or a default reset.
		/// </summary>
		public delegate void PersistenceDirtyNotificationDelegate(bool dirty, string additionalInfo);
	    public event PersistenceDirtyNotificationDelegate PersistenceDirtyChangeEvent;
		
		public delegate void PersistenceEventDelegate(DataObjectPersistenceManager sender);
	    public event PersistenceEventDelegate PersistenceSetDefaultEvent;
	    public event PersistenceEventDelegate PersistenceLoadEvent;
	    public event PersistenceEventDelegate PersistenceSaveEvent;
		
		/// <summary>
		/// Invoked during a load before the tree is filled, and only when the buffer's encoding
		/// version is lower than the version given to the constructor, so a subscriber can rewrite
		/// the older XML document in place.
		/// </summary>
		public delegate void PersistenceLoadHookDelegate(DataObjectPersistenceManager sender, XmlDocument doc, int encodingVersion);
	    public event PersistenceLoadHookDelegate OldPersistenceLoadHook;


	    private IBasicDataObjectTreeNode _tree;
		private bool _disposed = false;
		/// <summary>
		/// True after construction and after SetDefault. A successful load clears it, as does any
		/// value or flag change reported outside a transaction.
		/// </summary>
		private bool _initial;
		private bool _dirty;
		private int _encodingVersion;
		/// <summary>
		/// While set, TreeEvent ignores tree notifications. Bulk writes during a load, a default
		/// reset or a caller's DisableDirtyNotification/EnableDirtyNotification bracket therefore
		/// neither clear _initial nor mark the tree dirty.
		/// </summary>
		private bool _transactionInProgress;


		public DataObjectPersistenceManager(IBasicDataObjectTreeNode tree, int encodingVersion)
		{
			_tree = tree;
			_initial = true;
			_tree.TreeElementEvent += new DataObjectTreeElementEventDelegate(TreeEvent);
			_encodingVersion = encodingVersion;
		}
		
		public bool DatasetIsInInitialState
		{
			get
			{
				return _initial;
			}
		}
		
		public void DisableDirtyNotification()
		{
			_transactionInProgress = true;
		}
		
		public void EnableDirtyNotification()
		{
			_transactionInProgress = false;
		}
		
		/// <summary>
		/// Builds an XML document with the root element and lets SavePersistenceVisitor append an
		/// element for each persisted data object, then returns the document as UTF-8 bytes. The
		/// encoding format is always 0. Saving clears the dirty state before PersistenceSaveEvent
		/// is raised.
		/// </summary>
		public byte[] GetPersistence(out int encodingVersion, out int encodingFormat)
		{
			LogTrace.Method.Enter(this, "GetPersistence", new object[0]);
			DbC.RequireNotDisposed(this, _disposed);
			
			encodingVersion = _encodingVersion;
			encodingFormat = 0;
			XmlDocument doc = new XmlDocument();
			XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			doc.AppendChild(dec);
			XmlElement root = doc.CreateElement("CoDIAPersistence");
			doc.AppendChild(root);						
			
			IDataObjectVisitor visitor = new SavePersistenceVisitor(doc);
			_tree.VisitHierarchy(visitor);
			
			// With debug logging on, a formatted copy goes to the temp directory, named for
			// example "<tree name>_V3_F0_save.xml" for encoding version 3.
			if (Log.IsEnabledFor.Debug(this))
			{
				XmlDocumentFormatter.SaveToFileFormatted(doc, Path.Combine(Path.GetTempPath(), _tree.FullQualifiedName + "_V" + encodingVersion + "_F" + encodingFormat + "_save.xml"));
			}
			MemoryStream ms = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
			doc.WriteTo(writer);
			writer.Flush();
			ms.Flush();
			// Rewinds the stream before reading, so the byte copy starts at the XML declaration.
			// The array is sized from the stream length.
			ms.Position = 0;
			byte[] res = new byte[ms.Length];
			ms.Read(res, 0, (int)ms.Length);
			writer.Close();
			ms.Close();
			SetDirty(false, null);
			
			if (PersistenceSaveEvent != null)
			{
				PersistenceSaveEvent(this);
			}
			
			return res;
		}
		
		/// <summary>
		/// Parses the buffer, lets OldPersistenceLoadHook upgrade older data if a subscriber
		/// exists, then loads values into the tree inside a tree transaction. Afterwards the tree
		/// is no longer initial. It is dirty when isPersistent is false, so data not taken from
		/// stored persistence still asks to be saved. Any exception on the way, including one
		/// raised for a nonzero format, goes to DbC.Fail.
		/// </summary>
		public void SetPersistence(byte[] buffer, int encodingVersion, int encodingFormat, bool isPersistent)
		{
			LogTrace.Method.Enter(this, "SetPersistence", new object[] {buffer, isPersistent});
			DbC.RequireNotDisposed(this, _disposed);

			try
			{
				DbC.Require(this, encodingFormat == 0, "Unknown datastream encoding format");
				
				if (PersistenceLoadEvent != null)
				{
					PersistenceLoadEvent(this);
				}

				MemoryStream ms = new MemoryStream(buffer, false);
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;  // Disabling DTD lookup
				doc.Load(ms);
				ms.Close();
				
				DbC.Assert(this, doc.DocumentElement.Name == "CoDIAPersistence", "This is not a CoDIA Persistence");

				if (Log.IsEnabledFor.Debug(this))
				{
					XmlDocumentFormatter.SaveToFileFormatted(doc, Path.Combine(Path.GetTempPath(), _tree.FullQualifiedName + "_V" + encodingVersion + "_F" + encodingFormat + "_load.xml"));
				}

				// Example: stored version 2 with a manager created for version 3 fires the hook.
				// Stored versions 3 or higher skip it.
				if (encodingVersion < _encodingVersion && OldPersistenceLoadHook != null)
				{
					OldPersistenceLoadHook(this, doc, encodingVersion);
				}

				_tree.BeginTransaction();
				_transactionInProgress = true;
				try
				{
					PersistenceLoader loader = new PersistenceLoader(_tree);
					loader.Load(doc.DocumentElement);
				}
				finally
				{
					// Clears the suppress flag and ends the transaction even when loading throws,
					// so later changes are tracked again.
					_transactionInProgress = false;
					_tree.EndTransaction();
				}
				
				_initial = false;
				SetDirty(!isPersistent, null);
			}
			catch (Exception ex)
			{
				DbC.Fail(this, "Error loading persistence. This usually happens when a DTM is downgraded (an older version is installed)", ex);
			}
		}
		
		/// <summary>
		/// Raises PersistenceSetDefaultEvent first. It then resets every value through
		/// SetDefaultVisitor, but only when the tree is not already initial. The dirty state
		/// follows isPersistent in the same way as in SetPersistence.
		/// </summary>
		public void SetDefault(bool isPersistent)
		{
			LogTrace.Method.Enter(this, "SetDefault", new object[] {isPersistent});
			DbC.RequireNotDisposed(this, _disposed);

			if (PersistenceSetDefaultEvent != null)
			{
				PersistenceSetDefaultEvent(this);
			}

			if (!_initial)
			{
				_tree.BeginTransaction();
				_transactionInProgress = true;
				SetDefaultVisitor visitor = new SetDefaultVisitor();
				_tree.VisitHierarchy(visitor);
				_transactionInProgress = false;
				_tree.EndTransaction();
				
				_initial = true;
			}		
			SetDirty(!isPersistent, null);
		}

		/// <summary>
		/// Any flag or value change ends the initial state. Only a value change on an object marked
		/// IncludeInPersistence sets dirty, and it names that object as the cause.
		/// </summary>
		private void TreeEvent(IBasicObject sender, IBasicPublishingReasons reason, object argument)
		{
			DbC.RequireNotDisposed(this, _disposed);				
			
			if (_transactionInProgress)
			{	// transaction still running...
				return;
			}
			
			if (reason.FlagsChanged || reason.ValueChanged)
			{	// Something changed, we're not in initial state anymore
				_initial = false;
			}
			
			if (reason.ValueChanged && ((sender as IBasicDataObjectBase).IncludeInPersistence))
			{	// New persistence-relevant value
				SetDirty(true, sender);
			}
		}
		
		/// <summary>
		/// Does nothing when the state is unchanged, so subscribers see one event per transition.
		/// For example, many edits in a row produce a single dirty=true.
		/// </summary>
		private void SetDirty(bool dirty, IBasicObject cause)
		{
			LogTrace.Method.Enter(this, "SetDirty", new object[] {dirty});
			DbC.RequireNotDisposed(this, _disposed);
			
			if (_dirty != dirty)
			{
				_dirty = dirty;
					
				if (dirty && cause != null)
				{	// It's the First notification of a dirty change, log it
					Log.Debug(this, "Persistence dirty because of: " + cause.FullQualifiedName);
				}
				
				if (PersistenceDirtyChangeEvent != null)
				{
					if (cause != null)
					{
						PersistenceDirtyChangeEvent(dirty, cause.FullQualifiedName.ToString());
					}
					else
					{
						PersistenceDirtyChangeEvent(dirty, "unknown cause");
					}
				}
			}
		}
		
		#region IInstanceInfo Members
		string IInstanceInfo.ContextInfo()
		{
			DbC.RequireNotDisposed(this, _disposed);
			
			return null;
		}

		string IInstanceInfo.InstanceName()
		{
			DbC.RequireNotDisposed(this, _disposed);
			
			return _tree.FullQualifiedName.ToString();
		}
		#endregion

		#region  IDisposable Members

		/// <summary>
		/// Only marks the instance disposed. GetPersistence, SetPersistence, SetDefault, TreeEvent,
		/// SetDirty and the IInstanceInfo members check this flag through DbC.RequireNotDisposed.
		/// </summary>
		public void Dispose()
		{
			_disposed = true;
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
