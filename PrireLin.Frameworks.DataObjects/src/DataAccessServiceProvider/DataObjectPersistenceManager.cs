using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

using ComponentAce.Compression.Libs.zlib;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
    /// <summary>
    /// This class is used by a data access service provider (DataProvider). It is used to manage
    /// the persistence bahaviour of DataObject, DataObjectSet or DataObjectValueSource.
    /// </summary>
    public class DataObjectPersistenceManager : IDisposable, IInstanceInfo
    {
        //-------------------------------------------------------
        // private members
        //-------------------------------------------------------

        /// <summary>
        /// The tree under supervision.
        /// </summary>
        private readonly IDataObjectTreeNode _tree;

        /// <summary>
        /// Set to connect the manager to a loader, that can handle old persistence. This event occurs,
        /// when a persistence of a CoDIA less than version 4.0 has to be loaded.
        /// </summary>
        private PreCoDIAPersistenceLoader _preCoDIAPersistenceLoader;

        /// <summary>
        /// Set to linke the manager to its owner. The event will be raised, if the status of the dirty flag changes.
        /// </summary>
        private PersistenceDirtyNotificationDelegate _persistenceDirtyChange;

        /// <summary>
        /// Set to link a snap shot taker to this manager. The event occurs at the beginning of SetDefault.
        /// </summary>
        private PersistenceEventDelegate _persistenceSetDefault;

        /// <summary>
        /// Set to link a snap shot taker to this manager. The event occurs at the beginning of SetPersistence
        /// </summary>
        private PersistenceEventDelegate _persistenceLoad;

        /// <summary>
        /// Set to link a snap shot taker to this manager. The event occurs at the end of SetPersistence
        /// </summary>
        private PersistenceEventDelegate _postPersistenceLoad;

        /// <summary>
        /// Set to link a snap shot taker to this manager. The event occurs at the beginning of GetPersistence
        /// </summary>
        private PersistenceEventDelegate _persistenceSave;

        /// <summary>
        /// Use this event to transform loaded persistence. This event is raised after the user version of the
        /// persistence is read, but before the tree is set to the initial state (this event is useful for tree
        /// modification)
        /// </summary>
        private OldPersistenceLoadDelegate _preOldPersistenceLoad;

        /// <summary>
        /// Was DataObjectPersistenceManager.Dispose called?
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Is the dataset in initial state ?
        /// </summary>
        private bool _initial;

        /// <summary>
        /// Is the dataset dirty ?
        /// </summary>
        private bool _dirty;

        /// <summary>
        /// Version of the persistence format. Used to control changes in implmentations of IDataObject interfaces.
        /// </summary>
        private readonly int _encodingVersion;

        /// <summary>
        /// Is a transaction for initial state loading in progress ?
        /// </summary>
        private bool _transactionInProgress;

        /// <summary>
        /// An explicit definition of a delegate. The owner of the persistence manager observes the dirty state. 
        /// </summary>
        /// <param name="dirty">dirty</param>
        /// <param name="additionalInfo">strictly additional information</param>
        public delegate void PersistenceDirtyNotificationDelegate(bool dirty, string additionalInfo);

        /// <summary>
        /// An explicit definition of a delegate. If any data (e.g. dirty) has to be saved
        /// before a persistence is read or set. (e.g. default load / save)
        /// </summary>
        public delegate void PersistenceEventDelegate();

        /// <summary>
        /// An explicit definition of a handler. Use this delegate to load persistent data of older DataObjectTreeModuleVersions.
        /// <br /><b>Warning:</b> Use this delegate with care. As it is called only once and implements rather
        /// exceptional cases, it might not be called and usually will be not tested.
        /// </summary>
        /// <param name="persistence">persistence</param>
        /// <param name="encodingVersion">encodingVersion</param>
        /// <param name="encodingFormat">encodingFormat</param>
        public delegate void PreCoDIAPersistenceLoader(byte[] persistence, int encodingVersion, int encodingFormat);

        /// <summary>
        /// The binder for a BinaryFormatter that reads the buffer a PreCoDIAPersistenceLoader is given: that
        /// buffer holds a Hashtable of strings and plain values, which need no binding, so every other type is
        /// refused.
        /// </summary>
        public sealed class PreCoDIAPersistenceBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Hashtable).FullName)
                    return typeof(Hashtable);
                throw new SerializationException("Type " + typeName + " is not part of an old persistence.");
            }
        }

        /// <summary>
        /// An explicit definition of a delegate. Implement this delegate, if you want to change the persistence object
        /// before it is loaded (see event OldPersistenceLoadDelegate)
        /// </summary>
        /// <param name="doc">doc</param>
        /// <param name="encodingVersion">encodingVersion</param>
        public delegate void OldPersistenceLoadDelegate(XmlDocument doc, int encodingVersion);

        /// <summary>
        /// Combines the default delegate (nothing) with value
        /// </summary>
        public event PreCoDIAPersistenceLoader PreCoDIAPersistenceLoadEvent
        {
            // Combine with a null field yields value alone, and removing the last handler leaves
            // null again, so every invoke checks for null first.
            add { _preCoDIAPersistenceLoader = (PreCoDIAPersistenceLoader)Delegate.Combine(_preCoDIAPersistenceLoader, value); }
            remove { _preCoDIAPersistenceLoader = (PreCoDIAPersistenceLoader)Delegate.Remove(_preCoDIAPersistenceLoader, value); }
        }

        /// <summary>
        /// Combines the default delegate (nothing) with value
        /// </summary>
        public event PersistenceDirtyNotificationDelegate PersistenceDirtyChangeEvent
        {
            // The owner subscribes here to follow the unsaved state.
            add { _persistenceDirtyChange = (PersistenceDirtyNotificationDelegate)Delegate.Combine(_persistenceDirtyChange, value); }
            remove { _persistenceDirtyChange = (PersistenceDirtyNotificationDelegate)Delegate.Remove(_persistenceDirtyChange, value); }
        }

        /// <summary>
        /// Combines the default delegate (nothing) with value
        /// </summary>
        public event PersistenceEventDelegate PersistenceSetDefaultEvent
        {
            add { _persistenceSetDefault = (PersistenceEventDelegate)Delegate.Combine(_persistenceSetDefault, value); }
            remove { _persistenceSetDefault = (PersistenceEventDelegate)Delegate.Remove(_persistenceSetDefault, value); }
        }

        /// <summary>
        /// Combines the default delegate (nothing) with value
        /// </summary>
        public event PersistenceEventDelegate PersistenceLoadEvent
        {
            add { _persistenceLoad = (PersistenceEventDelegate)Delegate.Combine(_persistenceLoad, value); }
            remove { _persistenceLoad = (PersistenceEventDelegate)Delegate.Remove(_persistenceLoad, value); }
        }

        /// <summary>
        /// Combines the default delegate (nothing) with value
        /// </summary>
        public event PersistenceEventDelegate PostPersistenceLoadEvent
        {
            add { _postPersistenceLoad = (PersistenceEventDelegate)Delegate.Combine(_postPersistenceLoad, value); }
            remove { _postPersistenceLoad = (PersistenceEventDelegate)Delegate.Remove(_postPersistenceLoad, value); }
        }

        /// <summary>
        /// Combines the default delegate (nothing) with value
        /// </summary>
        public event PersistenceEventDelegate PersistenceSaveEvent
        {
            add { _persistenceSave = (PersistenceEventDelegate)Delegate.Combine(_persistenceSave, value); }
            remove { _persistenceSave = (PersistenceEventDelegate)Delegate.Remove(_persistenceSave, value); }
        }

        /// <summary>
        /// Combines the default delegate (nothing) with value
        /// </summary>
        public event OldPersistenceLoadDelegate PreOldPersistenceLoadEvent
        {
            add { _preOldPersistenceLoad = (OldPersistenceLoadDelegate)Delegate.Combine(_preOldPersistenceLoad, value); }
            remove { _preOldPersistenceLoad = (OldPersistenceLoadDelegate)Delegate.Remove(_preOldPersistenceLoad, value); }
        }

        //-------------------------------------------------------
        // public methods and properties
        //-------------------------------------------------------

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="tree">tree</param>
        /// <param name="encodingVersion">version of the persistence format</param>
        public DataObjectPersistenceManager(IDataObjectTreeNode tree, int encodingVersion)
        {
            // A new manager counts as initial and clean until the tree changes or data is loaded.
            _tree = tree;
            _initial = true;
            // The subscription lets edits to the tree update _initial and the dirty state.
            _tree.TreeElementEvent += TreeEvent;
            _encodingVersion = encodingVersion;
        }

        /// <summary>
        /// is the dataset in initial state ?
        /// </summary>
        public bool DatasetIsInInitialState => _initial;

        /// <summary>
        /// disable dirty notification
        /// </summary>
        public void DisableDirtyNotification() { _transactionInProgress = true; }

        /// <summary>
        /// enable dirty notification
        /// </summary>
        public void EnableDirtyNotification() { _transactionInProgress = false; }

        /// <summary>
        /// Needed by DataProvider to obtain persistent data of a DataObject
        /// </summary>
        /// <param name="encodingVersion">encodingVersion</param>
        /// <param name="encodingFormat">encodingFormat</param>
        /// <returns>persistent data</returns>
        public byte[] GetPersistence(out int encodingVersion, out int encodingFormat)
        {
            LogTrace.Method.Enter(this, "GetPersistence");
            DbC.RequireNotDisposed(this, _disposed);

            encodingVersion = _encodingVersion;
            // ATTENTION: Synchronize with the DataProviders GetPersistence method !!!
            encodingFormat = 1; // 0 := uncompressed data / 1 := zlib compressed data

            // Runs before the tree is walked, so a snapshot taker can record its state first.
            if (_persistenceSave != null)
            {
                _persistenceSave();
            }

            XmlDocument doc = new XmlDocument();

            // first the XML declaration
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            // the persistence
            XmlElement root = doc.CreateElement("CoDIAPersistence");
            doc.AppendChild(root);

            // The visitor gets the document whose root is CoDIAPersistence, which SetPersistence
            // checks on load.
            IDataObjectVisitor visitor = new SavePersistenceVisitor(doc);
            _tree.VisitHierarchy(visitor);

            // save memory stream
            if (Log.IsEnabledFor.Debug(this))
            {
                // Debug dump only, e.g. a tree named Dev at version 3 is written to
                // Dev_V3_F1_save.xml in the temp folder.
                XmlDocumentFormatter.SaveToFileFormatted(doc, Path.Combine(Path.GetTempPath(), _tree.FullQualifiedName + "_V" + encodingVersion + "_F" + encodingFormat + "_save.xml"));
            }

            MemoryStream xmlStream = new MemoryStream();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(xmlStream, System.Text.Encoding.UTF8);
            doc.WriteTo(xmlTextWriter);
            // Closing the writer flushes its buffer into xmlStream; ToArray still works on a
            // closed MemoryStream.
            xmlTextWriter.Close();

            // compress memory stream
            byte[] afterBuffer = xmlStream.ToArray();
            xmlStream.Close();

            MemoryStream compressStream = new MemoryStream();
            // With a compression level given, ZOutputStream deflates into compressStream.
            ZOutputStream outStream = new ZOutputStream(compressStream, zlibConst.Z_DEFAULT_COMPRESSION);
            outStream.Write(afterBuffer, 0, afterBuffer.Length);
            // finish() writes the last deflate block and the zlib trailer; without it the output
            // cannot be inflated.
            outStream.finish();
            outStream.Close();
            byte[] compressBuffer = compressStream.ToArray();
            compressStream.Close();

            // A save clears dirty but leaves _initial unchanged.
            SetDirty(false, null);

            return compressBuffer;
        }

        /// <summary>
        /// Needed by DataProvider to persistent data 
        /// </summary>
        /// <param name="buffer">buffer containing the persistent data</param>
        /// <param name="encodingVersion">encodingVersion</param>
        /// <param name="encodingFormat">encodingFormat</param>
        /// <param name="isPersistent">will the data we are setting (buffer) represent what is persistent already ?</param>
        /// <exception cref="CoDIA.Infrastructure.DesignByContract.DbCException">
        /// May only be called if Dispose has not been called before.
        /// </exception>
        public void SetPersistence(byte[] buffer, int encodingVersion, int encodingFormat, bool isPersistent)
        {
            LogTrace.Method.Enter(this, "SetPersistence", buffer, isPersistent);
            DbC.RequireNotDisposed(this, _disposed);

            // Exceptions from any step of the load are passed to DbC.Fail together with version
            // and format.
            bool transactionBegun = false;
            try
            {
                if (_persistenceLoad != null)
                {
                    _persistenceLoad();
                }

                // Begin the transaction and set the flag before loading, so TreeEvent ignores the
                // changes the load makes. Otherwise loading would clear _initial and mark the data
                // dirty through events.
                _tree.BeginTransaction();
                transactionBegun = true;
                _transactionInProgress = true;

                // Version -1 marks the pre-CoDIA 4.0 format. The whole buffer goes to the
                // registered loader, and no XML is parsed here.
                if (encodingVersion == -1)
                {
                    // Backwards compatibility: if no persistence manager is registered,
                    // this method is called
                    DbC.Assert(this, _preCoDIAPersistenceLoader != null, "Old persistence found, but no persistence loader is registered");
                    // encodingVersion is always -1 here; the loader only needs the buffer and the
                    // format.
                    _preCoDIAPersistenceLoader(buffer, encodingVersion, encodingFormat);
                }
                else
                {
                    // Only 0 (plain XML) and 1 (zlib) are known, matching the formats
                    // GetPersistence can declare.
                    DbC.Assert(this, (encodingFormat == 0 || encodingFormat == 1), "Unknown datastream encoding format");
                    XmlDocument doc = new XmlDocument();

                    // With no resolver, loading does not fetch external DTDs or entities that the
                    // document refers to.
                    doc.XmlResolver = null;

                    // convert data stream in format according to encoding type
                    if (encodingFormat == 1)
                    {
                        // 1 := zlib compressed data
                        MemoryStream afterBuffer = new MemoryStream();
                        // Built without a compression level, this ZOutputStream inflates: the
                        // compressed bytes written into it come out as plain XML in afterBuffer.
                        ZOutputStream inStream = new ZOutputStream(afterBuffer);
                        inStream.Write(buffer, 0, buffer.Length);
                        // finish() flushes what is still held in the inflater; without it the tail
                        // of the XML may be missing from afterBuffer.
                        inStream.finish();
                        // Writing leaves the position at the end, so rewind before XmlDocument
                        // reads the stream.
                        afterBuffer.Position = 0;
                        doc.Load(afterBuffer);
                        afterBuffer.Close();
                        inStream.Close();
                    }
                    else
                    {
                        // assume uncompressed data (encodingFormat == 0)
                        MemoryStream beforeBuffer = new MemoryStream(buffer, false);
                        doc.Load(beforeBuffer);
                        beforeBuffer.Close();
                    }

                    // The root name must match the element GetPersistence creates.
                    DbC.Assert(this, (doc.DocumentElement.Name == "CoDIAPersistence"), "This is not a CoDIA Persistence");

                    // load memory stream
                    if (Log.IsEnabledFor.Debug(this))
                    {
                        XmlDocumentFormatter.SaveToFileFormatted(doc, Path.Combine(Path.GetTempPath(), _tree.FullQualifiedName + "_V" + encodingVersion + "_F" + encodingFormat + "_load.xml"));
                    }

                    // hook for DTM update policy
                    if (encodingVersion != _encodingVersion && _preOldPersistenceLoad != null)
                    {
                        _preOldPersistenceLoad(doc, encodingVersion);
                    }

                    PersistenceLoader visitor = new PersistenceLoader(_tree);
                    visitor.Load(doc.DocumentElement);
                }

                // Rules are recalculated while the flag is still set, so values they change do not
                // count as edits.
                _tree.InitialCalculateRules();

                // The flag is cleared before EndTransaction, so any events the tree raises from
                // EndTransaction reach TreeEvent. The _initial and dirty values set below then
                // override whatever those events did.
                _transactionInProgress = false;
                transactionBegun = false;
                _tree.EndTransaction();

                _initial = false;
                // isPersistent true means the buffer already matches the stored state, so the data
                // is clean. False leaves it dirty, so the owner still has to save it.
                SetDirty(!isPersistent, null);

                if (_postPersistenceLoad != null)
                {
                    _postPersistenceLoad();
                }
            }
            catch (Exception err)
            {
                if (transactionBegun)
                {
                    _transactionInProgress = false;
                    _tree.EndTransaction();
                }
                DbC.Fail(this,
                         "Error loading persistence. Version: " +
                         encodingVersion + " Format: " + encodingFormat + ". This usually happens when a DTM is downgraded (an older version is installed)", err);
            }
        }

        /// <summary>
        /// createDefault, aka. <b>Load Default</b>
        /// </summary>
        /// <param name="isPersistent">isPersistent</param>
        public void SetDefault(bool isPersistent)
        {
            LogTrace.Method.Enter(this, "SetDefault", isPersistent);
            DbC.RequireNotDisposed(this, _disposed);

            if (_persistenceSetDefault != null)
            {
                _persistenceSetDefault();
            }

            // Visiting is skipped when the tree is still in its initial state, but the dirty state
            // is set either way.
            if (!_initial)
            {
                _tree.BeginTransaction();
                // As in SetPersistence, the flag keeps reset values from counting as edits.
                _transactionInProgress = true;

                SetDefaultVisitor visitor = new SetDefaultVisitor();
                _tree.VisitHierarchy(visitor);

                _transactionInProgress = false;
                _tree.EndTransaction();

                _initial = true;
            }

            // isPersistent true marks the defaults as already stored, so no save is needed.
            SetDirty(!isPersistent, null);
        }

        //-------------------------------------------------------
        // private methods and properties
        //-------------------------------------------------------

        /// <summary>
        /// get informed if there are changes on the tree
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="reason">reason</param>
        /// <param name="argument">argument</param>
        private void TreeEvent(IAttribute sender, IPublishingReasons reason, object argument)
        {
            DbC.RequireNotDisposed(this, _disposed);

            // Changes made inside a load or reset transaction, or while notification is disabled,
            // affect neither _initial nor dirty.
            if (_transactionInProgress)
            {
                return;
            }

            // Any value or flag change leaves the initial state, even on attributes excluded from
            // persistence.
            if (reason.FlagsChanged || reason.ValueChanged)
            {
                _initial = false;
            }

            // Only value changes on persisted attributes make the data dirty. The sender is
            // expected to implement both IDataObjectBase and IDataObjectStateWritable.
            if (reason.ValueChanged && (sender as IDataObjectBase).IncludeInPersistence)
            {
                SetDirty(true, sender);
            }
        }

        /// <summary>
        /// keep the dirty notification straight forward
        /// </summary>
        /// <param name="dirty">dirty</param>
        /// <param name="cause">the attribute that caused the change, may be null</param>
        private void SetDirty(bool dirty, IAttribute cause)
        {
            LogTrace.Method.Enter(this, "SetDirty", dirty);
            DbC.RequireNotDisposed(this, _disposed);

            // Handlers hear only transitions; repeated calls with the same value stay silent.
            if (_dirty != dirty)
            {
                _dirty = dirty;
                if (dirty && cause != null)
                {
                    Log.Debug(this, "Persistence dirty because of: " + cause.FullQualifiedName);
                }

                if (_persistenceDirtyChange != null)
                {
                    if (cause != null)
                    {
                        // The owner gets the full name of the attribute that caused the change, or
                        // "unknown cause" for loads, saves and resets.
                        _persistenceDirtyChange(dirty, cause.FullQualifiedName.ToString());
                    }
                    else
                    {
                        _persistenceDirtyChange(dirty, "unknown cause");
                    }
                }
            }
        }

        string IInstanceInfo.ContextInfo() { DbC.RequireNotDisposed(this, _disposed); return null; }
        /// <summary>
        /// The tree's full name identifies this manager.
        /// </summary>
        string IInstanceInfo.InstanceName() { DbC.RequireNotDisposed(this, _disposed); return _tree.FullQualifiedName.ToString(); }

        /// <summary>
        /// marks this instance as disposed
        /// may be called more than once.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// freeing managed resources
        /// this instance may not be used after call of Dispose
        /// </summary>
        /// <param name="disposing">disposing</param>
        private void Dispose(bool disposing)
        {
            // Only the flag is set; every public member and TreeEvent checks it through
            // DbC.RequireNotDisposed.
            if (disposing)
            {
                _disposed = true;
            }
        }
    }
}
