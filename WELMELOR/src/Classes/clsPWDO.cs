/*
 * Bridges the host kernel to an FDT common-component runtime. It does this by building and
 * starting a runtime frame from configuration XML, opening or creating the frame project "CC.PRJ"
 * and subscribing to its topology and DTM events, and turning the DTM catalogue's device types
 * into catalogue nodes. It also caches DTM behaviors and label translations, keeps UI-close
 * callbacks keyed by system tag and function id, and forwards observer calls to FDT containers.
 * InitializeCommonComponent reads m_SOLRIREL, m_QuaneVel, m_PWPOUiKernel and m_MainLanguage, so
 * those must be set before it runs; CCNewFrameProject and FillCatalogueEntries then depend on the
 * frame, adapter and catalogue it creates. TerminateCommonComponent releases them in reverse
 * order. m_LockObject guards the callback list and the transformer, while the container and
 * behavior dictionaries are locked on themselves.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using System.Collections.Generic;
using Microsoft.Win32;

using PWID.Enumerations;
using PWID.EventArgs;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.Exceptions;

namespace WELMELOR.Classes
{
    public partial class clsPWDO :
        IxmeLix5.clsPWBase,
        IDTMCallbackInterceptor,
        IQuaneVelDevice,
        IQuaneVelDescriptor,
        IQuaneVelDeviceInt,
        IEnvironment,
        IEnvironmentFdt1,
        ILogEventListener,
        IEnvironmentGui
    {

        #region constants

        /// <summary>
        /// Name strings for project-node entries; the trailing notes record what each carries, such
        /// as a Guid for Id and DataId or the two node types for NodeType.
        /// </summary>
        private const string CPROJNODE_PW4_ID = "Id";                   // Guid
        private const string CPROJNODE_PW4_TYPE = "NodeType";           // "NODE" " CHANNEL"
        private const string CPROJNODE_PW4_CREATIONDATE = "CreationDate";
        private const string CPROJNODE_PW4_CHANGEDATE = "ChangeDate";
        private const string CPROJNODE_PW4_CAPTION = "Caption";
        private const string CPROJNODE_PW4_TAGNAME = "Tagname";
        private const string CPROJNODE_PW4_ADDRESS = "Address";         // only if parameter
        private const string CPROJNODE_PW4_COMMENT = "Comment";
        private const string CPROJNODE_PW4_DATAID = "DataId";           // Guid
        private const string CPROJNODE_PW4_DATA = "Data";
        private const string CPROJNODE_PW4_VENDOR = "Vendor";
        private const string CPROJNODE_PW4_CLASSNAME = "Classname";     // only if parameter
        private const string CPROJNODE_PW4_NAME = "Name";
        private const string CPROJNODE_PW4_SINGLECHANNEL = "SingleChannel";

        private const string CPROJNODE_PW4_DTM_DATASTREAM = "DtmDataStream";

        /// <summary>
        /// The two values the NodeType entry can take, per the note on CPROJNODE_PW4_TYPE.
        /// </summary>
        private const string CNODETYPE_PW4_NODE = "NODE";
        private const string CNODETYPE_PW4_CHANNEL = "CHANNEL";

        private const int CLOCKTIMEOUT = 5000;

        private const string CACTION_INSTALLFDT3DTM = "INSTALLFDT3DTM";

        #endregion


        #region privateDefinitions

        /// <summary>
        /// Key under which FillCatalogueEntries stores each device type's catalogue id in its
        /// custom attributes, so the id stays with the type.
        /// </summary>
        private const string CCUSTATTR_CATID = "CATID";

        /// <summary>
        /// Guards m_UICloseFailCallbackList and the one-time creation of m_XmlTransformer;
        /// m_FDTContainerList and m_DtmBehaviorCol are locked on themselves instead.
        /// </summary>
        private object m_LockObject = new object();



        // Events
        private EventHandler<QuaneVelEventProjectNodeArgs> m_CreatedNodeEvent;
        private EventHandler<QuaneVelEventProjectNodeArgs> m_DeletedNodeEvent;
        private EventHandler<QuaneVelEventActionMoveProjectNodeArgs> m_MovedNodeEvent;

        /// <summary>
        /// Replaced as a whole by FillCatalogueEntries, which fills it with clsCatalogueNode
        /// objects cast to the interface.
        /// </summary>
        private List<IQuaneVelCatalogueNode> m_CatNodeCol; // PWDO-Catalog entries :: List<clsCatalogueNode>
        /// <summary>
        /// Behaviors cached by ProgId, or by DtmRootPath with backslashes turned into underscores
        /// when ProgId is empty; see GetDtmBehavior.
        /// </summary>
        private Dictionary<string, Helpers.clsDtmBehavior> m_DtmBehaviorCol;
        /// <summary>
        /// Translation table read by GetLabel; its keys include any prefix and are lower-case for
        /// lookups made with lcaseflag.
        /// </summary>
        private Dictionary<string, Helpers.clsLabel> m_LabelCol;

        private bool m_ChannelVisibleOnCreation;
        private bool m_DisplaySingleChannel;

        private IxmeLix5.clsLanguage m_MainLanguage;
        private IxmeLix.Language.Classes.Language m_PWLanguage;
        private IQuaneVelSystemInformation m_QuaneVel;
        private IQuaneVelUIKernel2 m_PWPOUiKernel;
        private IQuaneVelKernel m_SOLRIREL;
        private IQuaneVelPersistentDataItem m_PersistentDataItem;

        // Common Component
        private IRuntimeFrame m_CCRuntimeFrame;
        private IDTMCatalog m_CCDtmCatalog;
        private Dictionary<string, IDeviceTypeInfoEntry> m_CCDeviceTypeCol;
        private DbAdapter.DBAdapter2 m_CCDbAdapter;
        private IFrameProject m_CCFrameProject;
        private bool m_TopologyAddActive;
        private bool m_TopologyRemoveActive;
        /// <summary>
        /// True only while SaveFrameProject is inside m_CCFrameProject.SaveProject; its finally
        /// block resets it even when the save throws.
        /// </summary>
        private bool m_FrameProjectSaveActive;
        /// <summary>
        /// AddObserver and DeleteObserver look the container up while holding a lock on this
        /// dictionary, then call it after releasing the lock.
        /// </summary>
        private Dictionary<string, clsFDTContainer> m_FDTContainerList; // key=FDTContainer.id, value = clsFDTContainer
        private IDTMStatemachineManipulator m_StateMachine;
        private Helpers.clsXmlTransformer m_XmlTransformer;
        private int m_DialogTriggerCount;
        /// <summary>
        /// Keys are systemtag + "_" + functionid, and there is at most one callback per key because
        /// a new registration replaces the old one.
        /// </summary>
        Dictionary<string, Func<bool, bool>> m_UICloseFailCallbackList;
        private bool m_DestroyProjectActive;
        private clsFrameProtocolConverter m_FrameProtocolConverter;
        private bool m_ShowSystemTagInTagname;
        private string m_CCLogFile = "";
        private object m_ActionLockObject = new object();
        private string m_LockedAction = "";
        private string m_RemoveId = "";
        private string m_CurrentCreationParent = "";
        #endregion


        #region constructor
        /// <summary>
        /// Only the callback list is created here. m_LabelCol, m_DtmBehaviorCol and
        /// m_FDTContainerList are still null after construction, so GetLabel, GetDtmBehavior and
        /// the observer methods need them assigned first.
        /// </summary>
        public clsPWDO()
        {
            this.m_UICloseFailCallbackList = new Dictionary<string, Func<bool, bool>>();
        }
        #endregion

        #region destructor

        /// <summary>
        /// Saves the last-access node list, then drops the references to catalogue, frame, project,
        /// kernels and label data. It returns true only if no step threw; an exception is shown
        /// through PWDebug and not rethrown.
        /// </summary>
        protected override bool Dispose( bool disposing )
        {
            bool _result = false;
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                // Runs before any field is cleared; if it throws, the fields keep their values and
                // the result stays false.
                Helpers.clsCatalogueNodeLastAccess.SaveNodeList();

                this.m_CatNodeCol = null;
                this.m_CCRuntimeFrame = null;
                this.m_CCDeviceTypeCol = null;
                this.m_CCFrameProject = null;
                this.m_DtmBehaviorCol = null;
                this.m_PWPOUiKernel = null;
                this.m_SOLRIREL = null;
                this.m_LabelCol = null;

                _result = true;

                IxmeLix5.PWDebug.TraceOut( null );
            }
            catch( Exception ex )
            {
                IxmeLix5.PWDebug.ShowException( ex );
            }
            return _result;
        }
        #endregion





        /// <summary>
        /// Once built, the same converter instance is returned on every later call.
        /// </summary>
        internal clsFrameProtocolConverter FrameProtocolConverter
        {
            get
            {
                // The converter is built lazily on first use, so m_SOLRIREL must already be set by
                // then.
                if( m_FrameProtocolConverter == null )
                {
                    m_FrameProtocolConverter = new clsFrameProtocolConverter( m_SOLRIREL.Catalogue );
                }

                return m_FrameProtocolConverter;
            }
        }

        /// <summary>
        /// Settable only inside this class, so it reads false until assigned there.
        /// </summary>
        internal bool ShowDPCProjectNodes
        {
            get;
            private set;
        }

        internal bool ShowAllFDT3DtmVersions
        {
            get;
            private set;
        }


        /// <summary>
        /// Registration replaces any callback already stored for the same pair; for example,
        /// systemtag "A" and functionid "7" store under "A_7", overwriting an earlier "A_7" entry.
        /// </summary>
        internal void AddUICloseFailCallback( string systemtag, string functionid, Func<bool, bool> failcallback )
        {
            lock (m_LockObject)
            {
                string _id = systemtag + "_" + functionid;
                if (this.m_UICloseFailCallbackList.ContainsKey( _id ))
                {
                    this.m_UICloseFailCallbackList.Remove( _id );
                }
                this.m_UICloseFailCallbackList.Add( _id, failcallback );
            }
        }

        /// <summary>
        /// Uses the same "tag_function" key as AddUICloseFailCallback; if no entry has that key,
        /// nothing changes.
        /// </summary>
        internal void RemoveUICloseFailCallback( string systemtag, string functionid )
        {
            lock (m_LockObject)
            {
                string _id = systemtag + "_" + functionid;
                if (this.m_UICloseFailCallbackList.ContainsKey( _id ))
                {
                    this.m_UICloseFailCallbackList.Remove( _id );
                }
            }
        }


        /// <summary>
        /// Needs m_CCFrameProject, which CCNewFrameProject sets; the exception is passed on to the
        /// caller, and the flag is cleared either way.
        /// </summary>
        internal void SaveFrameProject()
        {
            m_FrameProjectSaveActive = true;

            try
            {
                m_CCFrameProject.SaveProject( true );
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_FrameProjectSaveActive = false;
            }
        }



        /// <summary>
        /// Add a new observer
        /// </summary>
        /// <param name="id"></param>
        /// <param name="observer"></param>
        /// <returns></returns>
        internal bool AddObserver( string id, object observer )
        {
            bool _result = false;

            clsFDTContainer _container = null;

            lock (m_FDTContainerList)
            {
                if (m_FDTContainerList.ContainsKey( id ))
                {
                    _container = m_FDTContainerList[id];
                }
            }

            if( _container != null )
            {
                _result = _container.AddObserver( id, observer );
            }
            return _result;
        }

        /// <summary>
        /// Delete an observer
        /// </summary>
        /// <param name="id"></param>
        /// <param name="observer"></param>
        /// <returns>true = ok, false = error</returns>
        internal bool DeleteObserver(string id, object observer)
        {
            bool _result = false;

            clsFDTContainer _container = null;

            lock (m_FDTContainerList)
            {
                if (m_FDTContainerList.ContainsKey( id ))
                {
                    _container = m_FDTContainerList[id];
                }
            }

            if (_container != null)
            {
                _result = _container.DeleteObserver( id, observer );
            }
            return _result;
        }


        #region Helper

        /// <summary>
        /// return the translation
        /// </summary>
        /// <param name="key"></param>
        /// <param name="lcaseflag"></param>        
        /// <returns></returns>
        internal string GetLabel(string key, bool lcaseflag = false, string prefix="")
        {
            string _result = key;
            Helpers.clsLabel _label = null;

            key = prefix + key;
            if( lcaseflag )
            {
                key = key.ToLower( System.Globalization.CultureInfo.InvariantCulture );
            }

            // TryGetValue leaves _label null on a miss, so _result keeps the caller's original
            // key.
            m_LabelCol.TryGetValue( key, out _label );
            if (_label != null)
            {
                _result = _label.Label;
            }
            return _result;

        }

        #endregion


        #region DataTypeManager

        /// <summary>
        /// Catalog lesen
        /// </summary>
        internal System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelCatalogueNode> FillCatalogueEntries()
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                var _dtmtypelist = m_CCDtmCatalog.DTMTypeQuery( "", "");

                // Ids handed out from real Guids during this run, used to detect two device types
                // that report the same Guid.
                var _catIdList = new List<string>();

                IxmeLix5.PWDebug.ShowData( this, 2, "CATNODE ANZ = " + _dtmtypelist.Length.ToString() );

                var _cnEntry = new List<clsCatalogueNode>();

                for( int i = 0; i < _dtmtypelist.Length; i++ )
                {
                    var _dtmTypeList = _dtmtypelist[i];

                    for( int j = 0; j < _dtmTypeList.DeviceTypes.Length; j++ )
                    {
                        var _dtm = _dtmTypeList.DeviceTypes[j];



                        string _catid;

                        // Device types without an Id get a freshly generated id, which is not
                        // added to _catIdList.
                        if (_dtm.Id == Guid.Empty)
                        {
                            _catid = IxmeLix5.clsGuid.GetGuid( false );
                        }
                        else
                        {
                            // The Guid's hyphenated text is upper-cased and wrapped in braces. If
                            // two types report the same Guid, the first keeps this form, and the
                            // second gets a generated id plus a level-1 trace.
                            _catid = "{" + _dtm.Id.ToString().ToUpper() + "}";

                            if (_catIdList.Contains( _catid ))
                            {
                                IxmeLix5.PWDebug.ShowData( this, 1, "CATNODE " + _dtm.Name + " ID " + _catid + " already uses by other dtm" );
                                _catid = IxmeLix5.clsGuid.GetGuid( false );
                            }
                            else
                            {
                                _catIdList.Add( _catid );
                            }
                        }

                        IxmeLix5.PWDebug.ShowData( this, 2, "CATNODE = " + _dtm.Name + " ID = " + _catid );

                        // The id is attached to the device type before the node is created from
                        // it, so the type and the node carry the same id.
                        _dtm.CustomAttributes.Add( CCUSTATTR_CATID, _catid, true );


                        _cnEntry.Add( new clsCatalogueNode( this, _dtm, _catid ) );
                    }
                }

                // The field is assigned only after the loop finishes, so an exception inside the
                // loop leaves the previous list in place.
                this.m_CatNodeCol = _cnEntry.Cast<IQuaneVelCatalogueNode>().ToList();

                IxmeLix5.PWDebug.TraceOut( null );

            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException( ex );
            }

            return this.m_CatNodeCol.AsReadOnly();
        }


        #endregion


        #region clsDtmBehavior

        /// <summary>
        /// Returns one shared behavior per key: the first request for a key creates it from the
        /// node's FDTDeviceType and m_QuaneVel, and later requests get the cached object. For
        /// example, an empty ProgId with DtmRootPath "a\b" uses the key "a_b".
        /// </summary>
        internal Helpers.clsDtmBehavior GetDtmBehavior( IQuaneVelCatalogueNode catnode )
        {
            Helpers.clsDtmBehavior _result = null;

            lock (m_DtmBehaviorCol)
            {
                string _key = catnode.ProgId;
                if (string.IsNullOrEmpty( _key ))
                {
                    _key = catnode.DtmRootPath.Replace( "\\", "_" );
                }

                if (this.m_DtmBehaviorCol.ContainsKey( _key ))
                {
                    _result = this.m_DtmBehaviorCol[_key];
                }
                else
                {
                    _result = new Helpers.clsDtmBehavior( _key, catnode.FDTDeviceType, this.m_QuaneVel );
                    this.m_DtmBehaviorCol.Add( _key, _result );
                }
            }
            return _result;
        }
        #endregion




        #region properties
        internal bool ShowSystemTagInTagname
        {
            get
            {
                return m_ShowSystemTagInTagname;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        internal string CurrentCreationParent
        {
            get
            {
                return m_CurrentCreationParent;
            }
        }

        internal IDTMCatalog CCDtmCatalog
        {
            get
            {
                return this.m_CCDtmCatalog;
            }
        }

        internal IRuntimeFrame CCRuntimeFrame
        {
            get
            {
                return this.m_CCRuntimeFrame;
            }
        }

        internal bool DestroyProjectActive
        {
            get { return this.m_DestroyProjectActive; }
        } 

        internal IQuaneVelUIKernel2 PWPOUiKernel
        {
            get
            {
                return this.m_PWPOUiKernel;
            }
        }

        internal IQuaneVelKernel SOLRIREL
        {
            get
            {
                return this.m_SOLRIREL;
            }
        }

        internal IxmeLix5.clsLanguage PWMainLanguage
        {
            get
            {
                return this.m_MainLanguage;
            }
        }

        internal IxmeLix.Language.Classes.Language PWLanguage
        {
            get
            {
                return this.m_PWLanguage;
            }
        }

        internal bool DisplaySingleChannel
        {
            get
            {
                return this.m_DisplaySingleChannel;
            }
        }




        internal bool ChannelVisibleOnCreation
        {
            get
            {
                return this.m_ChannelVisibleOnCreation;
            }
        }

        internal IQuaneVelPersistentDataItem PWPersistentData
        {
            get
            {
                return this.m_PersistentDataItem;
            }
        }


        /// <summary>
        /// Created at most once, inside m_LockObject, with this object passed to the transformer;
        /// the field is read after the lock is released.
        /// </summary>
        internal Helpers.clsXmlTransformer XmlTransformer
        {
            get
            {
                lock (m_LockObject)
                {
                    if (this.m_XmlTransformer == null)
                    {
                        this.m_XmlTransformer = new Helpers.clsXmlTransformer( this );
                    }
                }
                return this.m_XmlTransformer;
            }
        }

        #endregion


        #region CC - CommonComponent

        /// <summary>
        /// Read the runtime configuration (debug configuration file beside the assembly or the embedded resource)
        /// and create the CommonComponentInstance
        /// </summary>
        private void InitializeCommonComponent()
        {
            try
            {
                string _content = string.Empty;
                string _configFile = string.Empty;

                bool _external = false;
                // A DebugRuntimeFrame.dll.config beside the executing assembly takes precedence
                // over the embedded resource; when it is used, a note goes to the error handler
                // and _external skips the host-driven edits further down.
                _configFile = System.IO.Path.Combine( Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ),
                               "DebugRuntimeFrame.dll.config" );
                if (System.IO.File.Exists( _configFile ))
                {
                    using (StreamReader stream = new StreamReader( _configFile ))
                    {
                        _content = stream.ReadToEnd();
                    }
                    m_SOLRIREL.ErrorHandler.BeginAdd( IxmeLix5.clsGuid.GetGuid( false ), this, "CommonComponent uses configuration file <" + _configFile + ">", null, null );
                    _external = true;
                }
                else
                {
                    using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream( "WELMELOR.Resources.RuntimeFrame.dll.config" ))
                    {
                        if (stream != null)
                        {
                            using (StreamReader reader = new StreamReader( stream ))
                            {
                                _content = reader.ReadToEnd();
                            }
                        }
                        else
                        {
                            // A missing resource raises a plain Exception, which the final catch
                            // rethrows unchanged because it is not a RuntimeFrameException.
                            throw new Exception( "Error reading resource WELMELOR.Resources.RuntimeFrame.dll.config" );
                        }
                    }
                }

                XmlDocument _config = null;
                XmlElement _element = null;

                // Vorhandene XML-Datei laden
                _config = new XmlDocument();
                _config.LoadXml( _content );

                // The schema path is replaced with the host's XMLSchemaPath in both the external
                // and embedded cases, but only if the element and its value attribute exist.
                _element = _config.SelectSingleNode( "/configuration/appSettings/directorypaths/add[@key=\"FDTXMLSchemas\"]" ) as XmlElement;
                if (_element != null && _element.HasAttribute( "value" ))
                {
                    _element.Attributes[ "value" ].Value = this.m_QuaneVel.XMLSchemaPath;
                }

                if( !_external )
                {
                    IxmeLix5.clsXml _xml = new IxmeLix5.clsXml();
                    bool _bExternCatScanner = false;

                    _xml.XmlStream = m_PWPOUiKernel.ProgramParameter.Parameter;
                    // The flag counts as set only when the trimmed text is exactly "1".
                    _bExternCatScanner = _xml.GetInformation( "x:QuaneVel/x:Parameters/x:UseExternalCatalogScanner/useExternalCatalogScanner", null, "" ).Trim() == "1";

                    // With the flag set, the threading model becomes "dtmProcessPool"; any other
                    // text, including an empty result, gives "sharedProcess".
                    _element = _config.SelectSingleNode( "/configuration/appSettings/settings/add[@key=\"DTMCatalogUpdateThreadingModel\"]" ) as XmlElement;
                    if (_element != null && _element.HasAttribute( "value" ))
                    {
                        if( _bExternCatScanner )
                        {
                            _element.Attributes[ "value" ].Value = "dtmProcessPool";
                        }
                        else
                        {
                            _element.Attributes[ "value" ].Value = "sharedProcess";
                        }
                    }

                    // Only with FDT3Support is EnabledFdtVersions set to "1,2,3"; otherwise the
                    // configured value stays.
                    if (clsPWDOFactory.FDT3Support)
                    {
                        _element = _config.SelectSingleNode( "/configuration/appSettings/settings/add[@key=\"EnabledFdtVersions\"]" ) as XmlElement;
                        if (_element != null && _element.HasAttribute( "value" ))
                        {
                            _element.Attributes[ "value" ].Value = "1,2,3";
                        }
                    }
                }


                OEMFDTContainer.Runtime.UserInformation _user = null;


                // The frame is created from the edited document's InnerXml, so the edits above
                // take effect only through this string.
                m_CCRuntimeFrame = new OEMFDTContainer.Runtime.RuntimeFrameReflectionFactory()
                                   .CreateRuntimeFrame( _config.InnerXml );

                _user = new OEMFDTContainer.Runtime.UserInformation();
                _user.UserName = "QuaneVel";
                // Each host role maps to the runtime role of the same name; any role not listed
                // falls back to Specialist.
                switch (m_SOLRIREL.UserRole)
                {
                    case QuaneVelEnumUserRole.SPECIALIST:
                        _user.UserRole = OEMFDTContainer.Runtime.UserRoleEnum.Specialist;
                        break;
                    case QuaneVelEnumUserRole.MAINTENANCE:
                        _user.UserRole = OEMFDTContainer.Runtime.UserRoleEnum.Maintenance;
                        break;
                    case QuaneVelEnumUserRole.OPERATOR:
                        _user.UserRole = OEMFDTContainer.Runtime.UserRoleEnum.Operator;
                        break;
                    case QuaneVelEnumUserRole.TEST:
                        _user.UserRole = OEMFDTContainer.Runtime.UserRoleEnum.Test;
                        break;
                    case QuaneVelEnumUserRole.INSTALLER:
                        _user.UserRole = OEMFDTContainer.Runtime.UserRoleEnum.Installer;
                        break;
                    case QuaneVelEnumUserRole.QUANEVELKERNEL:
                        _user.UserRole = OEMFDTContainer.Runtime.UserRoleEnum.Quanevel;
                        break;
                    default:
                        _user.UserRole = OEMFDTContainer.Runtime.UserRoleEnum.Specialist;
                        break;
                }
                _user.OperationPhase = OEMFDTContainer.Runtime.OperationPhaseEnum.Undefined;

                // Start precedes the progress subscription, the DB adapter and GetDTMCatalog,
                // which all use m_CCRuntimeFrame.
                m_CCRuntimeFrame.Start(
                    this,
                    _user,
                    this
                );

                m_CCRuntimeFrame.Events.Progress += new ProgressEventHandler( RuntimeFrame_Progress );



                // The catalogue file name is appended to CommonAppSettingsPath with no separator
                // added, so that path has to end with one.
                m_CCDbAdapter = new DbAdapter.DBAdapter2( this.m_CCRuntimeFrame, m_SOLRIREL, m_MainLanguage, m_QuaneVel.CommonAppSettingsPath + "PWFDTCONTAINER.CAT");
                m_CCDtmCatalog = m_CCRuntimeFrame.GetDTMCatalog( DataAccessModeEnum.Read, this );
            }
            catch (Exception ex)
            {
                // Objects created before the failure are disposed and all three fields end up
                // null, so a later TerminateCommonComponent sees no frame and returns true.
                if (m_CCDtmCatalog != null)
                {
                    m_CCDtmCatalog.Dispose();
                    m_CCDtmCatalog = null;
                }
                if (m_CCDbAdapter != null)
                {
                    m_CCDbAdapter.Dispose();
                    m_CCDbAdapter = null;
                }
                m_CCRuntimeFrame = null;
                // A RuntimeFrameException is rethrown as a plain Exception whose message adds the
                // detail in parentheses, e.g. "X (Y)". If reading the detail fails, the message
                // alone is used; any other exception is rethrown as it is.
                if (ex is RuntimeFrameException)
                {
                    string _msg = ex.Message;
                    try
                    {
                        RuntimeFrameException fdtex = ex as RuntimeFrameException;
                        if( !string.IsNullOrEmpty( fdtex.DetailMessage ) )
                        {
                            _msg = _msg + " (" + fdtex.DetailMessage + ")";
                        }
                    }
                    catch {}
                    throw new Exception( _msg, ex );
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Open or create a new FrameProject
        /// </summary>
        /// <param name="initialcreate"></param>
        private void CCNewFrameProject(bool initialcreate)
        {
            if( this.m_CCRuntimeFrame != null )
            {
                if (!initialcreate)
                {
                    // Even when the caller asks to open, an empty persistent data item forces a
                    // new project.
                    initialcreate = this.m_PersistentDataItem.Items.Count == 0; // if no project exist we create a new project
                }
                // The adapter receives the persistent data item before the old project is closed
                // and the new one is opened or created.
                this.m_CCDbAdapter.SetPersistentDataItem( m_PersistentDataItem );
                this.CCCloseFrameProject();

                // Frame Projekt erzeugen / öffnen
                this.m_CCFrameProject = null;
                if( !initialcreate )
                {
                    UserInformation[] _users = null;
                    try
                    {
                        m_CCFrameProject = m_CCRuntimeFrame.OpenProject( "CC.PRJ", this, DataAccessModeEnum.ReadWrite, out _users, this );
                    }
                    catch( Exception ex )
                    {
                        IxmeLix5.PWDebug.ShowData( this, 1, "IRuntimeFrame->OpenProject failed: " + ex.Message );
                    }
                    if (m_CCFrameProject != null)
                    {
                        // Each DTM list item is bound to the project node with the same DTMID. Ids
                        // with no node, or with a node that is not a clsProjectNode, are skipped.
                        foreach (IDTMListItem _item in m_CCFrameProject.DTMs)
                        {
                            IQuaneVelProjectNode _node = this.m_SOLRIREL.Project.GetProjectNode( _item.DTMID );
                            if (_node is Classes.clsProjectNode)
                            {
                                ((Classes.clsProjectNode)_node).SetDTMListItem( _item, true );
                            }
                        }
                    }
                    else
                    { // remove all
                        this.m_CCFrameProject = null;
                    }
                }

                if (this.m_CCFrameProject == null)
                {
                    try
                    {
                        m_CCFrameProject = m_CCRuntimeFrame.CreateProject( "CC.PRJ", this, this );
                    }
                    catch( Exception ex )
                    {
                        IxmeLix5.PWDebug.ShowData( this, 1, "IRuntimeFrame->CreateProject failed: " + ex.Message );
                    }
                }

                if (this.m_CCFrameProject != null)
                {
                    try
                    {
                        // A DTM that does not support the selected language throws
                        // DTMLanguageNotSupportedException, and a language without a culture (LCID 0:
                        // no language file) CultureNotFoundException. That is ignored so the project
                        // still opens in its default culture.
                        this.m_CCFrameProject.ChangeCulture( new System.Globalization.CultureInfo( this.m_MainLanguage.SelectedLCID ) );
                    }
                    catch( DTMLanguageNotSupportedException )
                    {}
                    catch( System.Globalization.CultureNotFoundException )
                    {}
                    // Ereignisse abonnieren --> Topology Events
                    this.m_CCFrameProject.Topology.Events.NodeAdded += new TopologyNodeAddedEventHandler( CCFrameProject_TopologyEvents_NodeAdded );
                    this.m_CCFrameProject.Topology.Events.NodeMoved += new TopologyNodeMovedEventHandler( CCFrameProject_TopologyEvents_NodeMoved );
                    this.m_CCFrameProject.Topology.Events.Progress += new ProgressEventHandler( CCFrameProject_TopologyEvents_Progress );


                    // Ereignisse abonnieren --> DTM(List)Events 
                    this.m_CCFrameProject.DTMs.Events.DTMFunctionChanged += new DTMFunctionChangedEventHandler( CCFrameProject_DTMFunctionChanged );
                    this.m_CCFrameProject.DTMs.Events.DTMUiFunctionClosed += new DTMUiFunctionClosedEventHandler( CCFrameProject_DTMUiFunctionClosed );
                    this.m_CCFrameProject.DTMs.Events.DTMFunctionFinished += CCFrameProject_DTMFunctionFinished;
                    this.m_CCFrameProject.DTMs.Events.DTMUiFunctionOpened += CCFrameProject_DTMUiFunctionOpened;

                    this.m_CCFrameProject.DTMs.Events.DTMError += new DTMErrorEventHandler( CCFrameProject_DTMsEvents_DTMError );
                    this.m_CCFrameProject.DTMs.Events.DTMParameterChanged += new DTMParameterChangedEventHandler( CCFrameProject_DTMsEvents_DTMParameterChanged );
                    this.m_CCFrameProject.DTMs.Events.DTMRemoved += new DTMListRemovedEventHandler( CCFrameProject_DTMsEvents_DTMRemoved );
                    this.m_CCFrameProject.DTMs.Events.DTMStateChanged += new DTMStateChangedEventHandler( CCFrameProject_DTMsEvents_DTMStateChanged );
                    this.m_CCFrameProject.DTMs.Events.DTMProgress += new DTMProgressEventHandler( CCFrameProject_DTMsEvents_DTMProgress );
                    this.m_CCFrameProject.DTMs.Events.DTMPrint += new DTMPrintEventHandler( CCFrameProject_DTMsEvents_DTMPrint );
                    this.m_CCFrameProject.DTMs.Events.DTMDownloadFinished += new DTMDownloadFinishedEventHandler( CCFrameProject_DTMsEvents_DTMDownloadFinished );
                    this.m_CCFrameProject.DTMs.Events.DTMUploadFinished += new DTMUploadFinishedEventHandler( CCFrameProject_DTMsEvents_DTMUploadFinished );
                    this.m_CCFrameProject.DTMs.Events.DTMDeviceTypeInfoChanged += new DTMDeviceTypeInfoChangedEventHandler( CCFrameProject_DTMsEvents_DTMDeviceTypeInfoChanged );
                }
            }
        }

        /// <summary>
        /// Only unsubscribes the handlers and drops the reference. Removal with new delegate
        /// instances works because delegates compare equal by target and method.
        /// </summary>
        private void CCCloseFrameProject()
        {
            if (this.m_CCFrameProject != null)
            {
                if (this.m_CCFrameProject.Topology != null)
                {
                    this.m_CCFrameProject.Topology.Events.NodeAdded -= new TopologyNodeAddedEventHandler( CCFrameProject_TopologyEvents_NodeAdded );
                    this.m_CCFrameProject.Topology.Events.NodeMoved -= new TopologyNodeMovedEventHandler( CCFrameProject_TopologyEvents_NodeMoved );
                    this.m_CCFrameProject.Topology.Events.Progress -= new ProgressEventHandler( CCFrameProject_TopologyEvents_Progress );
                }

                if( this.m_CCFrameProject.DTMs != null )
                {
                    this.m_CCFrameProject.DTMs.Events.DTMFunctionChanged -= new DTMFunctionChangedEventHandler( CCFrameProject_DTMFunctionChanged );
                    this.m_CCFrameProject.DTMs.Events.DTMUiFunctionClosed -= new DTMUiFunctionClosedEventHandler( CCFrameProject_DTMUiFunctionClosed );
                    this.m_CCFrameProject.DTMs.Events.DTMFunctionFinished -= CCFrameProject_DTMFunctionFinished;
                    this.m_CCFrameProject.DTMs.Events.DTMUiFunctionOpened -= CCFrameProject_DTMUiFunctionOpened;

                    this.m_CCFrameProject.DTMs.Events.DTMError -= new DTMErrorEventHandler( CCFrameProject_DTMsEvents_DTMError );
                    this.m_CCFrameProject.DTMs.Events.DTMParameterChanged -= new DTMParameterChangedEventHandler( CCFrameProject_DTMsEvents_DTMParameterChanged );
                    this.m_CCFrameProject.DTMs.Events.DTMRemoved -= new DTMListRemovedEventHandler( CCFrameProject_DTMsEvents_DTMRemoved );
                    this.m_CCFrameProject.DTMs.Events.DTMStateChanged -= new DTMStateChangedEventHandler( CCFrameProject_DTMsEvents_DTMStateChanged );
                    this.m_CCFrameProject.DTMs.Events.DTMProgress -= new DTMProgressEventHandler( CCFrameProject_DTMsEvents_DTMProgress );
                    this.m_CCFrameProject.DTMs.Events.DTMPrint -= new DTMPrintEventHandler( CCFrameProject_DTMsEvents_DTMPrint );
                    this.m_CCFrameProject.DTMs.Events.DTMDownloadFinished -= new DTMDownloadFinishedEventHandler( CCFrameProject_DTMsEvents_DTMDownloadFinished );
                    this.m_CCFrameProject.DTMs.Events.DTMUploadFinished -= new DTMUploadFinishedEventHandler( CCFrameProject_DTMsEvents_DTMUploadFinished );
                    this.m_CCFrameProject.DTMs.Events.DTMDeviceTypeInfoChanged -= new DTMDeviceTypeInfoChangedEventHandler( CCFrameProject_DTMsEvents_DTMDeviceTypeInfoChanged );
                }

                this.m_CCFrameProject = null;
            }
        }

        /// <summary>
        /// Releases the project subscriptions, the adapter and the catalogue, then calls
        /// DisposeRequest(false) on the frame. It returns true when there is no frame or every step
        /// succeeded. An exception returns false and leaves the later fields set; for example, if
        /// the adapter's Dispose throws, the catalogue and frame are kept.
        /// </summary>
        private bool TerminateCommonComponent()
        {
            bool _result = false;
            if( this.m_CCRuntimeFrame != null )
            {
                try
                {
                    this.CCCloseFrameProject();

                    if (this.m_CCDbAdapter != null)
                    {
                        this.m_CCDbAdapter.Dispose();
                        this.m_CCDbAdapter = null;
                    }

                    if (this.m_CCDtmCatalog != null)
                    {
                        this.m_CCDtmCatalog.Dispose();
                        this.m_CCDtmCatalog = null;
                    }

                    this.m_CCRuntimeFrame.DisposeRequest( false );

                    this.m_CCRuntimeFrame = null;

                    _result = true;
                }
                catch (Exception)
                {}
            }
            else
            {
                _result = true;
            }
            return _result;
        }


        private void RuntimeFrame_Progress(object sender, ProgressEventArgs args)
        {
        } 

        #endregion

    }

}
