/*
 * Keeps a registry of persistent data items keyed by id and owns the currently open clsPWDatabase
 * object, which it disposes whenever it is replaced or closed. It also exposes the kernel-facing
 * asynchronous API: each public Begin method packs its arguments into an action parameter,
 * AsyncResultFactory runs the matching private Action method, and that method completes the
 * AsyncResult with a value or with the caught exception. Loading takes two steps: BeginLoadData or
 * BeginLoadTemplate only records a file name, asking through a dialog on the GUI thread when the
 * name is empty, and BeginStartAction later picks a loader by extension and reads that file. Saves
 * hand the AsyncResult to clsSaveProject, which completes it on success. Initialise fills the
 * modGlobalVariables kernel, UI, system and language references that the dialogs, saves and
 * Language rely on, and Terminate clears them. The database reference is guarded by m_LockObject,
 * while the registry is locked on the dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using IxmeLix5;
using IxmeLix5.Resources;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using PWID.Exceptions;
using PWID.EventArgs;
using PWID.Enumerations;
using PWDB.Classes.Data;

namespace PWDB
{
    public class clsPWDB : clsPWBase,
                           IQuaneVelDatabase, 
                           IQuaneVelDatabaseInt, 
                           IQuaneVelAsyncActionProvider
    {
        #region Member & Constants

        private const string CPROJ_HEAD = "QuaneVelProject";
        private const string CPROJ_MAIN = "QuaneVel";
        private const string CPROJ_VERSION = "Version";
        private const string CPROJ_CREATORVERSION = "CreatorVersion";
        private const string CPROJ_CREATOR = "Creator";
        private const string CPROJ_CREATORID = "CreatorId";
        private const string CPROJ_NODES = "ProjectNodes";
        private const string CPROJ_NODE = "ProjectNode";
        private const string CPROJ_NODEID = "NodeId";
        private const string CPROJ_NODETYPE = "NodeTypeId";
        private const string CPROJ_NODEBASETYPE = "BaseNodeTypeId";
        private const string CPROJ_PARENTNODE = "ParentNode";
        private const string CPROJ_DATAELEMENT = "NodeData";
        private const string CPROJ_DATAATTRIBUTE = "Data";

        /// <summary>
        /// Language description file name passed to clsLanguage during initialisation.
        /// </summary>
        private const string LANGDESFILE = "PWDBLNG";

        //local
        private object m_LockObject;
        /// <summary>
        /// Registry of persistent items keyed by id. Its accessors lock the dictionary itself
        /// rather than m_LockObject. Dispose sets it to null, after which PersistentCol returns an
        /// empty list.
        /// </summary>
        private Dictionary<string, clsPersistentDataItem> m_PersistentCol = null;
        /// <summary>
        /// Loader for the load that is currently running. It is set only inside ActionStartAction,
        /// cleared in that method's finally block and by Terminate, so CancelAction has something
        /// to cancel only while a load is under way.
        /// </summary>
        private clsLoadProject m_LoadProject;
        /// <summary>
        /// File chosen by load data or open template and read later by ActionStartAction and
        /// Caption. ActionStartAction clears it after loading a template or a PW4/TPW file.
        /// </summary>
        private string m_Filename;
        /// <summary>
        /// Currently open database. Reads and swaps happen under m_LockObject, and this class
        /// disposes whatever object it holds when that object is replaced or released.
        /// </summary>
        private clsPWDatabase m_PWDbObject = null;
        /// <summary>
        /// Initial folder for the project open and save dialogs. It starts at the user's Personal
        /// folder and follows the last project file picked or saved; template picks leave it
        /// unchanged.
        /// </summary>
        private string m_LastDirectory;

        #endregion

        #region Constructor, Dispose

        public clsPWDB() : base()
        {
            // Created before anything else so that Dispose and the database helpers always have a
            // lock target.
            m_LockObject = new object();
            //create object
            m_PersistentCol = new Dictionary<string, clsPersistentDataItem>();
            m_PWDbObject = null;
            m_LastDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            SetLanguage();
        }


        /// <summary>
        /// The database is disposed under the lock only on the disposing path. The references are
        /// dropped on both paths, so a finalizer call releases them without disposing the database.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (m_LockObject)
                {
                    if (m_PWDbObject != null)
                    {
                        m_PWDbObject.Dispose();
                        m_PWDbObject = null;
                    }
                }
            }
            m_PWDbObject = null;
            m_PersistentCol = null;
            return base.Dispose(disposing);
        }

        #endregion

        #region implements IQuaneVelDescriptor

        /// <summary>
        /// Fixed identifier string returned for this component's descriptor.
        /// </summary>
        protected override string IQuaneVelDescriptor_id
        {
            get
            {
                string retVal = "{6F92D6C2-94CF-4fd9-A51C-2C99219CE706}";
                return retVal;
            }
        }

        protected override QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
        {
            get
            {
                return QuaneVelEnumObjectTyp.Database;
            }
        }


        #endregion

        #region private Helpers

        private void SetLanguage()
        {
            string name = this.GetType().Name;
        }

        /// <summary>
        /// Detaches the database under the lock but disposes it outside the lock, so a slow Dispose
        /// does not block other users of m_LockObject. The second null test covers another thread
        /// clearing the field between the unlocked check and the lock. Items get ResetDataObject
        /// only when a database was actually detached.
        /// </summary>
        internal void CloseDatabase()
        {
            if (m_PWDbObject != null)
            {
                //get database object
                clsPWDatabase pwDbObjectDb;
                lock (m_LockObject)
                {
                    pwDbObjectDb = m_PWDbObject;
                    m_PWDbObject = null;
                }

                if (pwDbObjectDb != null)
                {
                    //close database
                    pwDbObjectDb.Dispose();

                    //reset persistent data
                    foreach (var item in PersistentCol)
                    {
                        item.ResetDataObject();
                    }
                }
            }
        }

        /// <summary>
        /// Same detach-then-dispose sequence as CloseDatabase. With loadflag set, every registered
        /// item runs LoadAllData first, while the detached database object has not yet been
        /// disposed; the items are reset only after disposal.
        /// </summary>
        internal void LoadAndCloseDatabase(bool loadflag)
        {
            if (m_PWDbObject != null)
            {
                //get database object
                clsPWDatabase pwDbObjectDb;
                lock (m_LockObject)
                {
                    pwDbObjectDb = m_PWDbObject;
                    m_PWDbObject = null;
                }

                if (pwDbObjectDb != null)
                {

                    if (loadflag)
                    {
                        //create persitent objects for all objects in project
                        foreach (var item in m_PersistentCol.Values)
                        {
                            item.LoadAllData();
                        }
                    }

                    //close database
                    pwDbObjectDb.Dispose();

                    //reset persistent data
                    foreach (var item in PersistentCol)
                    {
                        item.ResetDataObject();
                    }
                }
            }
        }


        /// <summary>
        /// Runs on the GUI thread through the UI kernel's invoker, which ActionLoadData calls. It
        /// returns an empty string when the user cancels.
        /// </summary>
        private string OpenFileDialog()
        {
            string retVal = "";
            using (OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                InitialDirectory = m_LastDirectory,
                Filter = "QuaneVel|*.PW6;*.PW5|"+
                         "QuaneVel Template|*.TP6;*.TP5"
            })
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    retVal = openFileDialog.FileName;
                    // Only non-template picks move m_LastDirectory, so the next project dialog
                    // opens where the last project was picked rather than in a template folder.
                    if (retVal != "" && clsFile.IsTemplateExtension(clsFile.GetExtension(retVal)) == false)
                    {
                        m_LastDirectory = clsFile.GetPath(retVal);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Starts in the template folder from the system information. m_LastDirectory changes only
        /// if the returned name has a non-template extension.
        /// </summary>
        private string OpenTemplateDialog()
        {
            string retVal = "";
            using (OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                InitialDirectory = modGlobalVariables.QuaneVel.TemplatePath,
                Filter = "QuaneVel Template|*.TP6;*.TP5"
            })
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    retVal = openFileDialog.FileName;
                    if (retVal != "" && clsFile.IsTemplateExtension(clsFile.GetExtension(retVal)) == false)
                    {
                        m_LastDirectory = clsFile.GetPath(retVal);
                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Proposes a name in the newer format when the current one is older. The extension is
        /// compared without a dot, so for "C:\p\a.PW5" the code keeps "C:\p\a." (the full length
        /// minus 3) and appends "PW6", giving "C:\p\a.PW6". Any other extension leaves the
        /// suggested name empty. The result is "" on cancel.
        /// </summary>
        private string SaveFileDialog(string filename)
        {
            string retVal = "";
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                //prepare extension and setting of filter
                string extension = clsFile.GetExtension(filename).ToUpper();
                saveFileDialog.Filter = "QuaneVel (*.PW6)|*.PW6|" +
                                        "QuaneVel Template (*.TP6)|*.TP6";
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.DefaultExt = "PW6";
                //predecide path for PW6 and suggest filename
                saveFileDialog.InitialDirectory = m_LastDirectory;
                switch (extension)
                {
                    case "PW5":
                        saveFileDialog.FileName = filename.Substring(0, filename.Length - extension.Length) + "PW6";
                        break;
                    case "TP5":
                        saveFileDialog.FileName = filename.Substring(0, filename.Length - extension.Length) + "TP6";
                        break;
                    default:
                        break;
                }
                //show dialog
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    retVal = saveFileDialog.FileName;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Template save dialog rooted in the template folder. It returns the name the user picked,
        /// or "" on cancel.
        /// </summary>
        private string SaveTemplateDialog(string filename)
        {
            string retVal = "";
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                //predecide path for PW6 and suggest filename
                saveFileDialog.InitialDirectory = modGlobalVariables.QuaneVel.TemplatePath;
                saveFileDialog.DefaultExt = "TP6";
                saveFileDialog.Filter = "QuaneVel Template (*.TP6)|*.TP6";
                saveFileDialog.FilterIndex = 0;
                //show dialog
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    retVal = saveFileDialog.FileName;
                    //prepare extension and setting of filter
                    string exption = clsFile.GetExtension(retVal).ToUpper();
                    switch (exption)
                    {
                        case "TP5":
                            saveFileDialog.FileName = filename.Substring(0, filename.Length - exption.Length) + "TP6";
                            break;
                        default:
                            break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// The event args carry an empty first field plus the success flag, the exception and the
        /// file name. Handlers run synchronously on the calling thread, and anything they throw
        /// reaches the caller.
        /// </summary>
        internal void OnAfterSaveEvent(string name, bool success, Exception exception)
        {
            QuaneVelEventActionProjectArgs arg = new QuaneVelEventActionProjectArgs("", success, exception, name);

            // Event auslösen
            if (AfterSaveEvent != null)
            {
                AfterSaveEvent(this, arg);
            }
        }

        /// <summary>
        /// Raised after reset and load actions. Both of those actions catch what a handler throws
        /// and report it only when the action itself had no error.
        /// </summary>
        internal void OnUpdatedEvent(string name, bool success, Exception exception)
        {
            QuaneVelEventActionProjectArgs arg = new QuaneVelEventActionProjectArgs("", success, exception, name);

            // Event auslösen
            if (UpdatedEvent != null)
            {
                UpdatedEvent(this, arg);
            }
        }

        internal void OnBeforeSaveEvent()
        {
            QuaneVelEventBaseArgs arg = new QuaneVelEventBaseArgs();

            // Event auslösen
            if (BeforeSaveEvent != null)
            {
                BeforeSaveEvent(this, arg);
            }
        }

        /// <summary>
        /// Returns true only when the id was registered and has now been removed. A missing id
        /// leaves the registry unchanged and returns false.
        /// </summary>
        internal bool RemovePersistentObject(string id)
        {
            bool retval = false;
            lock (m_PersistentCol)
            {
                if (m_PersistentCol.ContainsKey(id) == true)
                {
                    m_PersistentCol.Remove(id);
                    retval = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// Unlike CloseDatabase, this method resets every item through ResetData even when no
        /// database was open. The items are reset from a snapshot taken outside both locks.
        /// </summary>
        internal void ResetPersistentData()
        {
            lock (m_LockObject)
            {
                if (m_PWDbObject != null)
                {
                    m_PWDbObject.Dispose();
                    m_PWDbObject = null;
                }
            }
            foreach (var item in PersistentCol)
            {
                item.ResetData();
            }
        }

        /// <summary>
        /// Ownership of db passes to this class. The previous object is disposed here, and db
        /// itself is disposed by the next SetPWDatabase, CloseDatabase, LoadAndCloseDatabase,
        /// ResetPersistentData or Dispose.
        /// </summary>
        internal void SetPWDatabase(clsPWDatabase db)
        {
            lock (m_LockObject)
            {
                if (m_PWDbObject != null)
                {
                    m_PWDbObject.Dispose();
                    m_PWDbObject = null;
                }
                m_PWDbObject = db;
            }
        }

        /// <summary>
        /// Read without taking m_LockObject, so a caller can see a reference that is being replaced
        /// at the same moment.
        /// </summary>
        internal clsPWDatabase PWDbObject
        {
            get { return m_PWDbObject; }
        }

        /// <summary>
        /// Returns a copy taken under the registry lock, so callers can iterate while other threads
        /// add or remove items. Changes made after the call do not appear in the returned list.
        /// </summary>
        internal ReadOnlyCollection<clsPersistentDataItem> PersistentCol
        {
            get
            {
                List<clsPersistentDataItem> colGet = null;
                if (m_PersistentCol != null)
                {
                    lock (m_PersistentCol)
                    {
                        colGet = new List<clsPersistentDataItem>(m_PersistentCol.Values);
                    }
                }
                else
                {
                    colGet = new List<clsPersistentDataItem>();
                }
                return (colGet.AsReadOnly());
            }
        }

        /// <summary>
        /// Adds a persistent item for the id, or reuses an existing one and rebinds it to the given
        /// database. An empty parent id, or "QUANEVEL", maps the item to the root "QUANEVEL"
        /// parent. With validateparent set, any other parent must already be registered or a
        /// QuaneVelException is thrown. A duplicate id never creates a second item.
        /// </summary>
        internal clsPersistentDataItem GetOrAddPersistentObject(string dbname, string id, string parentid, QuaneVelEnumObjectTyp objecttyp, string pwdoid, clsPWDatabase pwdatabase, bool validateparent, int sortpos )
        {
            clsPersistentDataItem retval = null;
            lock (m_PersistentCol)
            {
                //prepare parameter parent id
                if (string.IsNullOrEmpty(parentid) == false && String.CompareOrdinal(parentid, "QUANEVEL") != 0)
                {
                    // When validateparent is false, any parent id is accepted without a check. The
                    // comparison is ordinal, so "quanevel" in lower case is not treated as the
                    // root and must be registered when validation is on.
                    if (validateparent && m_PersistentCol.ContainsKey(parentid) == false)
                    {
                        throw new QuaneVelException("AddPersistentObject: parent <" + parentid + "> undefined");
                    }
                }
                else
                {
                    parentid = "QUANEVEL";
                }
                // A reused item keeps the parent, type, sort position and device id it was created
                // with. Only its database binding changes.
                if (m_PersistentCol.TryGetValue(id, out retval))
                {
                    retval.SetPWDatabase(pwdatabase);
                }
                else
                {
                    //create missing persitent data
                    retval = new clsPersistentDataItem(dbname, id, null, parentid, objecttyp, sortpos, pwdoid, pwdatabase);
                    m_PersistentCol.Add(id, retval);
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        internal clsPersistentDataItem GetPersistentObject(string id)
        {
            clsPersistentDataItem retval = null;
            lock (m_PersistentCol)
            {
                m_PersistentCol.TryGetValue(id, out retval);
            }
            return retval;
        }


        internal void OnMessage(string msg)
        {
            QuaneVelEventMessageArgs arg = new QuaneVelEventMessageArgs(msg);

            // Event auslösen
            if (MessageEvent != null)
            {
                MessageEvent(this, arg);
            }
        }    

        #endregion

        #region Implements IQuaneVelDatabase

        public event EventHandler<QuaneVelEventActionProjectArgs> AfterSaveEvent;
        public event EventHandler<QuaneVelEventBaseArgs> BeforeSaveEvent;


        /// <summary>
        /// The descriptor travels as Result1 and the parent as Result2. EndAddPersistentObject
        /// returns the item created or found by ActionAddPersistentObject.
        /// </summary>
        public IAsyncResult BeginAddPersistentObject(IQuaneVelDescriptor descriptor, IQuaneVelDescriptor parent, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<IQuaneVelDescriptor, IQuaneVelDescriptor>(new AsyncResult<IQuaneVelPersistentDataItem>(callback, state), "", descriptor, parent), ActionAddPersistentObject);
        } 

        /// <summary>
        /// A null parent makes the item a child of the root.
        /// </summary>
        public IAsyncResult BeginAddPersistentObject(IQuaneVelDescriptor descriptor, AsyncCallback callback, object state)
        {
            return BeginAddPersistentObject(descriptor, null, callback, state);
        }

        /// <summary>
        /// Registers the descriptor under its own id, which is also used as the database name. The
        /// call passes no database, turns parent validation on and uses sort position 0, so a
        /// parent descriptor must already have been added, or the result completes with the
        /// QuaneVelException.
        /// </summary>
        private void ActionAddPersistentObject(object state)
        {
            try
            {
                PWDebug.TraceIn();

                ActionParameterResult2<IQuaneVelDescriptor, IQuaneVelDescriptor> parameter = (ActionParameterResult2<IQuaneVelDescriptor, IQuaneVelDescriptor>)state;
                AsyncResult<IQuaneVelPersistentDataItem> result = (AsyncResult<IQuaneVelPersistentDataItem>)parameter.AsyncResult;

                Exception e = null;
                IQuaneVelPersistentDataItem persitent = null;

                try
                {
                    //prepare parent and device id
                    string parentid = "";
                    string deviceID = "";
                    if (parameter.Result2 != null)
                    {
                        parentid = parameter.Result2.Id;
                    }
                    // For a project node, the device id comes from its catalogue object. A null
                    // anywhere in that chain throws, and the exception is reported through the
                    // result.
                    if (parameter.Result1 is IQuaneVelProjectNode)
                    {
                        deviceID = ((IQuaneVelProjectNode)parameter.Result1).CatalogueObject.DeviceObject.Id;
                    }
                    persitent = GetOrAddPersistentObject(parameter.Result1.Id, parameter.Result1.Id, parentid, parameter.Result1.ObjectTyp, deviceID, null, true, 0);
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(persitent, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }


        public IQuaneVelPersistentDataItem EndAddPersistentObject(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndAction<IQuaneVelPersistentDataItem>(asyncResult));
        } 

        /// <summary>
        /// Removes the id as a root node from the open database first, then from the registry. If
        /// RemoveRootNode throws, the registry entry stays. The result is false when the registry
        /// did not hold the id, even if a database was open.
        /// </summary>
        private void ActionRemovePersistentObject(object state)
        {
            try
            {
                PWDebug.TraceIn();

                ActionParameterResult1<IQuaneVelDescriptor> parameter = (ActionParameterResult1<IQuaneVelDescriptor>)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;
                bool retbool = false;

                try
                {
                    lock (this)
                    {
                        if(m_PWDbObject != null)
                        {
                            m_PWDbObject.RemoveRootNode(parameter.Result1.Id);
                        }
                    }
                    retbool = RemovePersistentObject(parameter.Result1.Id);
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(retbool, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginRemovePersistentObject(IQuaneVelDescriptor descriptor, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelDescriptor>(new AsyncResult<bool>(callback, state), "", descriptor), ActionRemovePersistentObject);
        }

        public bool EndRemovePersistentObject(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }


        public event EventHandler<QuaneVelEventActionProjectArgs> UpdatedEvent;
        public event EventHandler<QuaneVelEventMessageArgs> MessageEvent;

        #endregion

        #region Implements IQuaneVelDatabaseInt

        /// <summary>
        /// The global references are assigned one after another, and success is set only after the
        /// provider registration call. If a later step throws, the globals assigned before it stay
        /// set, and the result completes with the exception.
        /// </summary>
        private void ActionInitialize(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool sucess = false;
                ActionParameterResult1<IQuaneVelKernel> parameter = (ActionParameterResult1<IQuaneVelKernel>)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                try
                {
                    // The kernel must also implement IQuaneVelKernel2, and later
                    // IQuaneVelKernelInt and IQuaneVelLoadAction; otherwise the cast throws and
                    // initialisation completes with that exception.
                    modGlobalVariables.SOLRIREL = (IQuaneVelKernel2)parameter.Result1;
                    modGlobalVariables.PWPOUiKernel = (IQuaneVelUIKernel2)modGlobalVariables.SOLRIREL.UserInterface;
                    modGlobalVariables.QuaneVel = modGlobalVariables.PWPOUiKernel.SystemInformation;
                    //set language resource
                    modGlobalVariables.MainLanguage = new clsLanguage(modGlobalVariables.QuaneVel, LANGDESFILE, "PWHLPGER.CHM", "GER", "Deutsch", 1031);
                    // The language object starts with the language the UI kernel currently
                    // reports.
                    modGlobalVariables.MainLanguage.SetLanguageLcid(modGlobalVariables.PWPOUiKernel.Language, false);

                    //internal kernel interface
                    modGlobalVariables.SOLRIRELInt = (IQuaneVelKernelInt)modGlobalVariables.SOLRIREL;
                    ((IQuaneVelLoadAction)modGlobalVariables.SOLRIREL).BeginAddActionProvider(clsGuid.GetGuid(false), this, null, null);

                    //all other done, than set success
                    sucess = true;
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(sucess, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelKernel>(new AsyncResult<bool>(callback, state), "", kernel), ActionInitialize);
        }

        public bool EndInitialise(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        /// <summary>
        /// Reads the global language object, so it throws if called before initialisation has set
        /// that object.
        /// </summary>
        public int Language
        {
            get
            {
                return modGlobalVariables.MainLanguage.SelectedLCID;
            }
        }

        /// <summary>
        /// Only stores the file name; the actual reading happens in ActionStartAction. With an
        /// empty name, the open dialog runs on the GUI thread because WinForms dialogs must be
        /// shown there, and a cancelled dialog completes the result with false. A supplied name is
        /// accepted as it is, without checking that the file exists.
        /// </summary>
        private void ActionLoadData(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool sucess = false;
                ActionParameterResult1<string> parameter = (ActionParameterResult1<string>)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                try
                {
                    string name = parameter.Result1;
                    if (name == "")
                    {
                        m_Filename = Convert.ToString(modGlobalVariables.PWPOUiKernel.GUIThreadInvoker.Invoke(new Func<string>(OpenFileDialog)));
                        sucess = m_Filename != "";
                    }
                    else
                    {
                        m_Filename = name;
                        sucess = true;
                    }
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(sucess, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginLoadData(string name, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), "", name), ActionLoadData);
        }

        public bool EndLoadData(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        /// <summary>
        /// Same flow as ActionLoadData, but the template dialog is used, so a template file is what
        /// ActionStartAction later reads.
        /// </summary>
        private void ActionOpenTemplate(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool sucess = false;
                ActionParameterResult1<string> parameter = (ActionParameterResult1<string>)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                try
                {
                    string name = parameter.Result1;
                    if (name == "")
                    {
                        m_Filename = Convert.ToString(modGlobalVariables.PWPOUiKernel.GUIThreadInvoker.Invoke(new Func<string>(OpenTemplateDialog)));
                        sucess = m_Filename != "";
                    }
                    else
                    {
                        m_Filename = name;
                        sucess = true;
                    }
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(sucess, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        IAsyncResult IQuaneVelDatabaseInt.BeginLoadTemplate(string name, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), "", name), ActionOpenTemplate);
        }

        bool IQuaneVelDatabaseInt.EndLoadTemplate(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        /// <summary>
        /// Resets the database and all items, then raises UpdatedEvent with the caller's name, the
        /// success flag and any error. The first error wins: a handler exception replaces e only
        /// when the reset itself succeeded.
        /// </summary>
        private void ActionResetData(object state)
        {
            try
            {
                PWDebug.TraceIn();

                //prepare variables
                bool success = false;
                ActionParameterResult1<string> parameter = (ActionParameterResult1<string>)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                //proceed action
                try
                {
                    ResetPersistentData();
                    success = true;
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                //fire event action complete
                try
                {
                    OnUpdatedEvent(parameter.Result1, success, e);
                }
                catch (Exception ex)
                {
                    //nothing special to do
                    if (e == null)
                    {
                        e = ex;
                    }
                }

                //finish action
                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(success, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        IAsyncResult IQuaneVelDatabaseInt.BeginResetData(string name, AsyncCallback callback, object state)
        {
            //prepare action
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), "", name), ActionResetData);
        }

        bool IQuaneVelDatabaseInt.EndResetData(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        /// <summary>
        /// Picks the target name, applies the overwrite rule, then hands the result to
        /// clsSaveProject. On the success path this method does not complete the result itself.
        /// </summary>
        private void ActionSaveData(object state)
        {
            try
            {
                PWDebug.TraceIn();

                //prepare variables
                bool success = false;
                ActionParameterResult1<string> parameter = (ActionParameterResult1<string>)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                //proceed action
                try
                {
                    //prepare filename
                    string name = parameter.Result1;
                    string extension = clsFile.GetExtension(name).ToUpper();
                    // Empty names and older PW5/PW4 names always go through the save dialog. For
                    // "a.PW5" the dialog proposes "a.PW6". Any other supplied name is saved
                    // directly with no check for an existing file.
                    if (name == "" || extension == "PW5" || extension == "PW4")
                    {
                        name = Convert.ToString(modGlobalVariables.PWPOUiKernel.GUIThreadInvoker.Invoke(new Func<string, string>(SaveFileDialog), new object[] { name }));
                        success = name != "";
                        if (success)
                        {
                            // The extension is re-read from the chosen name without upper-casing.
                            // A TP5 or TPW pick gets ".TP6" appended, so "x.TP5" becomes
                            // "x.TP5.TP6". Any other extension except PW6/TP6 gets ".PW6"
                            // appended, so a TXT name "x.txt" becomes "x.txt.PW6".
                            extension = clsFile.GetExtension(name);
                            if (string.Compare(extension, "TP5", true) == 0 || string.Compare(extension, "TPW", true) == 0)
                            {
                                name = name + ".TP6";
                            }
                            else if (string.Compare(extension, "PW6", true) != 0 && string.Compare(extension, "TP6", true) != 0)
                            {
                                name = name + ".PW6";
                            }
                            // For roles up to Snoop, an existing target file stops the save after
                            // MSG_FILE_EXISTS is shown; success is set to false whatever the user
                            // answers.
                            if ((int)modGlobalVariables.SOLRIREL.UserRole <= (int)QuaneVelEnumRoleSecurity.Snoop && clsFile.FileExist(name))
                            {
                                short code = modMessage.MSG_FILE_EXISTS;
                                QuaneVelEnumMessageTypes messageTyp = QuaneVelEnumMessageTypes.Yesno_Question_Yes;
                                long returnCode = 0L;
                                string info = "";
                                modMessage.ShowMessage(ref code, ref messageTyp, ref returnCode, ref info);
                                success = false;
                            }
                        }
                    }
                    else
                    {
                        success = true;
                    }
                    if (success)
                    {
                        // This is a case-sensitive compare against the extension read before any
                        // suffix was appended. Only an exact "TP6" skips moving m_LastDirectory to
                        // the target folder.
                        if (String.Compare(extension, "TP6") != 0)
                        {
                            m_LastDirectory = clsFile.GetPath(name);
                        }
                        //Save Project
                        Classes.clsSaveProject saveProject = new Classes.clsSaveProject(this, name, result);
                        saveProject.SaveProject();
                    }
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                //finish action if needed, otherwise the action will be finished by the save process
                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else if (success == false)
                {
                    result.SetAsCompleted(false, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginSaveData(string name, AsyncCallback callback, object state)
        {
            //prepare action
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), "", name), ActionSaveData);
        }

        public bool EndSaveData(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }


        /// <summary>
        /// Unlike ActionSaveData, this method does not adjust extensions or move m_LastDirectory.
        /// It applies the same existing-file rule for roles up to Snoop and likewise leaves
        /// completion to clsSaveProject on success.
        /// </summary>
        private void ActionSaveTemplate(object state)
        {
            try
            {
                PWDebug.TraceIn();

                //prepare variables
                bool success = false;
                ActionParameterResult1<string> parameter = (ActionParameterResult1<string>)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                //proceed action
                try
                {
                    //prepare filename
                    string name = parameter.Result1;

                    if (name == "")
                    {
                        // A dialog is shown only for an empty name; a supplied name keeps whatever
                        // extension it has.
                        name = Convert.ToString(modGlobalVariables.PWPOUiKernel.GUIThreadInvoker.Invoke(new Func<string, string>(SaveTemplateDialog), new object[] { name }));
                        success = name != "";
                    }
                    else
                    {
                        success = true;
                    }
                    if (success && (int)modGlobalVariables.SOLRIREL.UserRole <= (int)QuaneVelEnumRoleSecurity.Snoop && clsFile.FileExist(name))
                    {
                        short code = modMessage.MSG_FILE_EXISTS;
                        QuaneVelEnumMessageTypes messageTyp = QuaneVelEnumMessageTypes.Yesno_Question_Yes;
                        long returnCode = 0L;
                        string info = "";
                        modMessage.ShowMessage(ref code, ref messageTyp, ref returnCode, ref info);
                        success = false;
                    }
                    if (success)
                    {
                        //Save Project
                        Classes.clsSaveProject saveProject = new Classes.clsSaveProject(this, name, result);
                        saveProject.SaveProject();
                    }
                }
                catch (Exception ex)
                {
                    e = ex;
                }
                //finish action if needed, otherwise the action will be finished by the save process
                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else if (success == false)
                {
                    result.SetAsCompleted(false, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginSaveTemplate(string name, AsyncCallback callback, object state)
        {
            //prepare action
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), "", name), ActionSaveTemplate);
        }

        public bool EndSaveTemplate(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }


        /// <summary>
        /// Passes the LCID straight to the global language object. Any error it raises completes
        /// the result with that exception.
        /// </summary>
        private void ActionSetLanguage(object state)
        {
            try
            {
                PWDebug.TraceIn();

                //prepare variables
                bool success = false;
                ActionParameterResult1<int> parameter = (ActionParameterResult1<int>)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                //proceed action
                try
                {
                    modGlobalVariables.MainLanguage.SetLanguageLcid(parameter.Result1, false);
                    success = true;
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                //finish action
                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(success, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<int>(new AsyncResult<bool>(callback, state), "", languageid), ActionSetLanguage);
        }

        public bool EndSetLanguage(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        private void ActionTerminate(object state)
        {
            try
            {
                PWDebug.TraceIn();

                //prepare variables
                bool success = false;
                // Terminate takes no argument, so the plain ActionParameter type is used.
                ActionParameter parameter = (ActionParameter)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                //proceed action
                try
                {
                    // The internal interface is cleared before deregistering, and the kernel
                    // afterwards; SOLRIREL must still be set for the cast in the next line.
                    modGlobalVariables.SOLRIRELInt = null;
                    ((IQuaneVelLoadAction)modGlobalVariables.SOLRIREL).BeginRemoveActionProvider(clsGuid.GetGuid(false), this, null, null);
                    modGlobalVariables.SOLRIREL = null;
                    modGlobalVariables.PWPOUiKernel = null;
                    // Dropping the loader means a later CancelAction finds nothing to cancel.
                    // After Terminate, Language and the dialogs need a new initialisation.
                    m_LoadProject = null;
                    success = true;
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                //finish action
                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(success, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginTerminate(AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), ""), ActionTerminate);
        }

        /// <summary>
        /// The bool outcome is discarded; callers get no success value from termination.
        /// </summary>
        public void EndTerminate(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndActionBool(asyncResult);
        }


        #endregion

        #region Implements IQuaneVelAsyncActionProvider

        /// <summary>
        /// Loads the file recorded by BeginLoadData or BeginLoadTemplate. Existing persistent data
        /// and the open database are reset first, so nothing from the previous project survives
        /// into the new one. LoadProject returns the success flag and may also set e through ref,
        /// in which case the result completes with that exception.
        /// </summary>
        private void ActionStartAction(object state)
        {
            try
            {
                PWDebug.TraceIn();

                //prepare variables
                bool success = false;
                ActionParameter parameter = (ActionParameter)state;
                AsyncResult<bool> result = (AsyncResult<bool>)parameter.AsyncResult;

                Exception e = null;

                //proceed action
                try
                {
                    //prepare extension of file
                    string extension = Strings.UCase(clsFile.GetExtension(m_Filename));

                    //prepare load object
                    ResetPersistentData();
                    // PW4 and TPW files go to the PW4 loader. Every other extension, including
                    // PW5, PW6, TP5 and TP6, goes to the PW5 loader.
                    if (extension == "PW4" || extension == "TPW")
                    {
                        m_LoadProject = new clsLoadProjectPW4(this);
                    }
                    else
                    {
                        m_LoadProject = new Classes.clsLoadProjectPW5(this);
                    }
                    success = m_LoadProject.LoadProject(m_Filename, ref e);

                    // Templates and PW4/TPW sources do not stay as the current file. After loading
                    // "a.TP6", m_Filename is "", so UpdatedEvent and Caption report an empty name.
                    if (extension == "TP6" || extension == "TP5" || extension == "PW4" || extension == "TPW")
                    {
                        m_Filename = "";
                    }
                }
                catch (Exception ex)
                {
                    e = ex;
                }
                finally
                {
                    //cleanup
                    m_LoadProject = null;
                }
                //fire event action complete
                try
                {
                    // Handler exceptions count only when the load itself reported no error.
                    OnUpdatedEvent(m_Filename, success, e);
                }
                catch (Exception ex)
                {
                    //nothing special to do
                    if (e == null)
                    {
                        e = ex;
                    }
                }
                //finish action
                if (e != null)
                {
                    result.SetAsCompleted(e, false);
                }
                else
                {
                    result.SetAsCompleted(success, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        public IAsyncResult BeginStartAction(AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), ""), ActionStartAction);
        }

        public bool EndStartAction(IAsyncResult asyncResult)
        {
            return (AsyncResultFactory.EndActionBool(asyncResult));
        }

        /// <summary>
        /// The asyncResult argument is ignored; whichever load is running is cancelled. The field
        /// is read without a lock, and it is null outside a running load.
        /// </summary>
        public void CancelAction(IAsyncResult asyncResult)
        {
            if (m_LoadProject != null)
            {
                m_LoadProject.SetCancel();
            }
        }

        /// <summary>
        /// Builds a caption from the localized "LoadDatafile" text, or the given fallback text,
        /// followed by the first 12 characters of the path and then the file name. If GetPath
        /// returns "C:\Projects\Plant\" for "C:\Projects\Plant\a.PW6", the caption ends
        /// "&lt;C:\Projects\ ... \a.PW6&gt;".
        /// </summary>
        public string Caption
        {
            get
            {
                return modGlobalVariables.MainLanguage.GetString("clsLoadProject", "LoadDatafile", "Lade Datendatei") + " <" + Strings.Mid(clsFile.GetPath(m_Filename), 1, 12) + " ... \\" + clsFile.StripPath(m_Filename) + ">";
            }
        }    

        #endregion

    }
}
