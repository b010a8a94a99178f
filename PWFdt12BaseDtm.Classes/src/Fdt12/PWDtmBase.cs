namespace PWFdt12BaseDtm.Classes.Fdt12
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Jigfdt.COMInterop;
    using Jigfdt.Fdt100;
    using Microsoft.Win32;
    using System.Xml;
    using PWFdt12BaseDtm.Classes.Exceptions;
    using PWFdt12BaseDtm.Classes.General;
    using IxmeLix5.Resources;

    /// <summary>
    /// Main class for DTM32
    /// </summary>
    [ComVisible(true)]
    public abstract partial class PWDtmBase : BaseClass, IDtm, IDtm2, IDtmParameter, IDtmInformation, IDtmActiveXInformation, IDtmDocumentation, IFdtEvents, IDtmChannel, UCOMIPersistPropertyBag,
        UCOMIPersist, UCOMIPersistStreamInit
    {
        /* Private Member */
        private enumFdtState m_FdtState;
        /// <summary>
        /// Guards reads and writes of m_FdtState in CheckFdtState and SetFdtState; it is separate
        /// from the base LockObject, so state checks do not wait on lazy object creation or
        /// PrepareToRelease.
        /// </summary>
        private object m_FdtStateLockObject = new object();
        /// <summary>
        /// Serializes the four Internal load and save routines, so property bag and stream
        /// persistence never run over the parameter object at the same time.
        /// </summary>
        private object m_IOLockObject = new object();
        /// <summary>
        /// Guards m_DatabaseLockCount and the container calls made while a lock level is being
        /// released.
        /// </summary>
        private object m_DatabaseLockObject = new object();
        /// <summary>
        /// Becomes true once a PrepareToRelease call has claimed the release work, so later calls
        /// skip it. It is cleared again when that work fails and whenever SetDeviceType installs a
        /// new channel collection.
        /// </summary>
        private bool m_ReleaseInitialized;
        /// <summary>
        /// Nesting depth of the container data set lock: the container's LockDataSet is called only
        /// on the step from 0 to 1 and UnlockDataSet only on the step from 1 to 0. For example, two
        /// nested SetParameters calls produce one LockDataSet call, a count of 2, and one unlock at
        /// the end.
        /// </summary>
        private int m_DatabaseLockCount;
        /// <summary>
        /// Created on first access by the DtmInformation getter and cleared by Dispose.
        /// </summary>
        private PWDtmInformationBase m_DtmInformation;
        /// <summary>
        /// Created on first access by the DtmParameter getter and cleared by Dispose.
        /// </summary>
        private PWDtmParameterBase m_DtmParameter;

        /// <summary>
        /// Factory Method to create DTM Information Class
        /// </summary>
        protected abstract PWDtmInformationBase FactoryCreateDtmInformation();

        /// <summary>
        /// Gives a component category key a readable name by writing the same text as both the
        /// default value and the value named "409".
        /// </summary>
        private static void CreateKey(RegistryKey key, string item, string value)
        {
            // CreateSubKey succeeds whether or not the key already exists, so registering again
            // reuses the key and overwrites its values.
            key.CreateSubKey(item);
            // The key is opened again with write access before its values are set.
            RegistryKey itemKey = key.OpenSubKey(item, true);

            //语言无关值
            itemKey.SetValue("", value);

            //英语
            itemKey.SetValue("409", value);
            // Releases the registry handle; it is reached only if neither SetValue call threw.
            itemKey.Close();
        }

        /// <summary>
        /// Used by derived class for Server Registration while Register function of the derived class has been called
        /// </summary>
        protected static void DtmRegister(String classid)
        {
            // The caller passes the CLSID without braces, because the braces are added here. The
            // class key and its Implemented Categories subkey must already exist, otherwise
            // OpenSubKey returns null and the next line throws.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\{" + classid + @"}\Implemented Categories", true);
            // Marks the class as implementing the category that is named "FDT DTM" below;
            // DtmUnregister removes exactly this subkey.
            key.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}");
            key.Close();

            // Each category GUID is written here with a readable name through CreateKey; all of
            // these names are registered, although the class is marked with only one of them.
            RegistryKey categoriesKey = Registry.ClassesRoot.OpenSubKey(@"Component Categories", true);

            CreateKey(categoriesKey, "{036D1490-387B-11D4-86E1-00E0987270B9}", "FDT DTM");
            CreateKey(categoriesKey, "{036D1493-387B-11D4-86E1-00E0987270B9}", "FDT DTM Channel");
            CreateKey(categoriesKey, "{036D1494-387B-11D4-86E1-00E0987270B9}", "FDT DTM Communication");
            CreateKey(categoriesKey, "{036D1491-387B-11D4-86E1-00E0987270B9}", "FDT DTM Device");
            CreateKey(categoriesKey, "{036D1496-387B-11D4-86E1-00E0987270B9}", "FDT DTM Included Presentation");
            CreateKey(categoriesKey, "{036D1492-387B-11D4-86E1-00E0987270B9}", "FDT DTM Module");
            CreateKey(categoriesKey, "{036D1495-387B-11D4-86E1-00E0987270B9}", "FDT DTM Presentation ActiveXControl");
            CreateKey(categoriesKey, "{036D1498-387B-11D4-86E1-00E0987270B9}", "FDT FIELDBUS Hart");
            CreateKey(categoriesKey, "{036D1497-387B-11D4-86E1-00E0987270B9}", "FDT FIELDBUS Obtanor DPV0");
            CreateKey(categoriesKey, "{036D1499-387B-11D4-86E1-00E0987270B9}", "FDT FIELDBUS Obtanor DPV1");
        }

		
        /// <summary>
        /// Used by derived class for Server Registration while Unregister function of the derived class has been called
        /// </summary>
        protected static void DtmUnregister(String ClassId)
        {
            // Undoes only the category mark set by DtmRegister and leaves the Component Categories
            // names in place. RegistryKey.DeleteSubKey throws when the subkey is absent, so
            // calling this twice without registering in between fails.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\{" + ClassId + @"}\Implemented Categories", true);
            key.DeleteSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}");
            key.Close();
        }



		/// <summary>
		/// Runs once per process before the type is first used, and turns on file logging only when
		/// the current-user settings key names a log file.
		/// </summary>
		static PWDtmBase()
		{
			// A missing settings key makes OpenSubKey return null, and the resulting exception is
			// swallowed here so that type initialization cannot fail; logging then simply stays
			// uninitialized.
			try
			{
				// Left as the empty string when the value is absent, which the check below treats
				// as "no log file".
				String dtmlogfile = "";
				using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\QuaneVel\QuaneVel 6.0\Settings\PWDtmBase", false))
				{
					// GetValue returns the supplied default when the named value is not present.
					dtmlogfile = rk.GetValue("PWDtmBaseLogFile", "").ToString();
				}

				if (dtmlogfile != "")
				{
					// Log is initialized once with the configured path; every other method only
					// calls its trace methods.
					Log.Initialize(dtmlogfile);
				}
			}
			catch {}
		}
        /// <summary>
        /// Initialize Object
        /// </summary>
        public PWDtmBase()
            : base()
        {
            // Because this runs in the base constructor, any OnFdtStateChange override raised by
            // this transition runs before the derived constructor body.
            SetFdtState(enumFdtState.Up);
        }

        /// <summary>
        /// Dispose Object
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            // Owned objects are torn down only on explicit disposal. Each field is copied to a
            // local and cleared before Dispose is called on the copy, so a repeated Dispose finds
            // null and skips it; a later DtmInformation or DtmParameter access would create a
            // fresh object through the factory.
            if (disposing)
            {
                lock (base.LockObject)
                {
                    // Disposal order is parameter object, then information object, then channel
                    // collection, all under LockObject so that a lazy getter on another thread
                    // cannot interleave.
                    PWDtmParameterBase dtmParameter = m_DtmParameter;
                    if (null != dtmParameter)
                    {
                        //Create lock object because FactoryCreateDtmInformation always lock the dtm information class
                        m_DtmParameter = null;
                        dtmParameter.Dispose();
                    }
                    PWDtmInformationBase dtmInformation = m_DtmInformation;
                    if (null != dtmInformation)
                    {
                        m_DtmInformation = null;
                        dtmInformation.Dispose();
                    }
                    PWDtmFdtChannelCollectionBase fdtChannelCollection = FdtChannelCollection;
                    if (null != fdtChannelCollection)
                    {
                        FdtChannelCollection = null;
                        fdtChannelCollection.Dispose();
                    }
                }
            }
            // The base cleanup runs whether or not disposing is true, and its result is returned
            // unchanged.
            return base.Dispose(disposing);
        }

        /// <summary>
        /// Parameter name of DTM device type
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// XML-Data of device type (stream version)
        /// </summary>
        public string DeviceTypeXml { get; private set; }

        /// <summary>
        /// Device type object for DTM
        /// </summary>
        public PWDtmDeviceType DeviceType { get; private set; }

        /// <summary>
        /// FDT channel collection
        /// </summary>
        public PWDtmFdtChannelCollectionBase FdtChannelCollection { get; private set; }

        /// <summary>
        /// Communication interface
        /// </summary>
        public PWDtmCommunicationBase Communication { get; private set; }

        /// <summary>
        /// information object for device type
        /// </summary>
        public PWDtmInformationBase DtmInformation
        {
            // Lazily created under LockObject. The first creation also resets LanguageId to the
            // information object's default, so the language starts from that default until
            // SetLanguage changes it.
            get
            {
                lock (LockObject)
                {
                    if (null == m_DtmInformation)
                    {
                        m_DtmInformation = FactoryCreateDtmInformation();
                        LanguageId = m_DtmInformation.DefaultLanguageId;
                    }
                }
                // The reference is read after the lock is released; callers get whatever object
                // the field holds at that moment.
                return m_DtmInformation;
            }
        }

        /// <summary>
        /// parameter object for DTM
        /// </summary>
        public PWDtmParameterBase DtmParameter
        {
            // Lazily created under LockObject through the overridable factory; unlike
            // DtmInformation, this getter has no side effects.
            get
            {
                lock (LockObject)
                {
                    if (null == m_DtmParameter)
                    {
                        m_DtmParameter = FactoryCreateDtmParameter();
                    }
                }
                return m_DtmParameter;
            }
        }

        /// <summary>
        /// IFdtCommunication Interface (set by "SetCommunication()")
        /// </summary>
        public IFdtCommunication FDTCommunication { get; private set; }

        /// <summary>
        /// IFdtContainer Interface (set by "Environment()")
        /// </summary>
        public IFdtContainer FdtContainer { get; private set; }

        /// <summary>
        /// current FDT state (internal Jig-method)
        /// </summary>
        public enumFdtState FdtState
        {
            // Read without taking m_FdtStateLockObject; CheckFdtState and SetFdtState take that
            // lock around their own reads.
            get { return m_FdtState; }
        }

        /// <summary>
        /// XML-Data (Frame Info)
        /// </summary>
        public string FrameInfoXml { get; private set; }

        /// <summary>
        /// Private Dialog enabled
        /// </summary>
        public bool IsPrivateDialogEnabled { get; private set; }

        /// <summary>
        /// Current language ID
        /// </summary>
        public int LanguageId { get; private set; }

        /// <summary>
        /// system UI label (substituted by Frame)
        /// </summary>
        public string SystemGuiLabel { get; private set; }

        /// <summary>
        /// tag of DTM in PC-DTM-Frame
        /// </summary>
        public string SystemTag { get; private set; }

        /// <summary>
        /// userinfo object of DTM
        /// </summary>
        public PWDtmUserInfoBase UserInfo { get; private set; }

        /// <summary>
        /// XML-Data of user specific configuration
        /// </summary>
        public string UserInfoXml { get; private set; }

        /// <summary>
        /// Factory Method for FDT-Channel-Collection
        /// </summary>
        protected virtual PWDtmFdtChannelCollectionBase FactoryCreateChannelCollection()
        {
            // SetDeviceType calls this on every device type change, so each InitNew or load
            // replaces the collection that GetChannels returns.
            return new PWDtmFdtChannelCollectionBase(this);
        }

        /// <summary>
        /// Get the created FDT channel objects
        /// </summary>
        protected internal virtual PWDtmFdtChannelBase[] FactoryGetChannelList()
        {
            // The base supplies no channel objects and returns null; derived classes with channels
            // override this.
            return null;
        }

        /// <summary>
        /// Factory Method for Communication
        /// </summary>
        protected virtual PWDtmCommunicationBase FactoryCreateCommunication()
        {
            // Called at most once, from InternalSetCommunication when no communication object
            // exists yet.
            return new PWDtmCommunicationBase(this);
        }

        /// <summary>
        /// Factory Method for Communication Connection
        /// </summary>
        protected internal virtual PWDtmConnectionBase FactoryCreateConnenction(PWDtmBase dtm, PWDtmFdtChannelCommBase channel, IFdtCommunicationEvents callBack, string protocolId)
        {
            // Derived classes override this to supply their own connection type; the base passes
            // all four arguments straight to the base connection constructor.
            return new PWDtmConnectionBase(dtm, channel, callBack, protocolId);
        }

        /// <summary>
        /// Factory Method for Parameter-Class
        /// </summary>
        protected virtual PWDtmParameterBase FactoryCreateDtmParameter()
        {
            // Called only by the DtmParameter getter, so the object is built once per DTM unless
            // Dispose cleared it.
            return new PWDtmParameterBase(this);
        }

        /// <summary>
        /// Factory Method for UserInfo-Class
        /// </summary>
        protected virtual PWDtmUserInfoBase FactoryCreateUserInfo(string userinfoxml)
        {
            // Config calls this after each successful configuration, with the same XML it stores
            // in UserInfoXml.
            return new PWDtmUserInfoBase(userinfoxml);
        }

        /// <summary>
        /// Factory Method to load DTM config data
        /// </summary>
        protected virtual void FactoryLoadPersistentData(byte[] data)
        {
            // Non-empty data is read through one PWDataReader: the device name is applied first
            // and DtmParameter.LoadData then reads from the same reader. Null or zero-length data
            // takes the else branch, which sets an empty device name and passes null to LoadData.
            if (null != data && 0 < data.Length)
            {
                using (MemoryStream myStream = new MemoryStream(data))
                {
                    //Don't close stream, because stream will be also closed by writer
                    using (PWDataReader reader = new PWDataReader(myStream, true))
                    {
                        // GetValue falls back to "" when INT_DEVICENAME is not in the data, which
                        // leads to the same SetDeviceType("") as empty input.
                        SetDeviceType(reader.GetValue("INT_DEVICENAME", ""));
                        DtmParameter.LoadData(reader);
                    }
                }
            }
            else
            {
                SetDeviceType("");
                DtmParameter.LoadData(null);
            }
        }

        /// <summary>
        /// Check the current state of state engine
        /// </summary>
        internal void CheckFdtState(params enumFdtState[] fdtStates)
        {
            // Does a linear scan of the allowed states under the state lock and throws
            // PWFdtExceptionInvalidFdtState, carrying the current state, when none match; an empty
            // list therefore always throws. Public callers catch the exception, log it and return
            // their failure value. For example, Config called in state Configured is checked
            // against NewEnabled and Running, throws, and returns false.
            lock (m_FdtStateLockObject)
            {
                bool stateFound = false;
                foreach (enumFdtState fdtState in fdtStates)
                {
                    if (fdtState == FdtState)
                    {
                        stateFound = true;
                        break;
                    }
                }
                if (!stateFound)
                {
                    throw new PWFdtExceptionInvalidFdtState(FdtState);
                }
            }

        }
		

        /// <summary>
        /// Initialize environment
        /// </summary>
        private void InitializeEnvironment(string systemTag, IFdtContainer container, string frameInfo)
        {
            // Stores the environment values that later container calls pass back, such as the
            // SystemTag used in LockDataSet, SaveRequest and event calls.
            SystemTag = systemTag;
            FdtContainer = container;
            FrameInfoXml = frameInfo;

            //If environment has been set, set state of state engin
            if (enumFdtState.ExistingCreated == FdtState)
            {
                SetFdtState(enumFdtState.Running);
            }
            else
            {
                SetFdtState(enumFdtState.NewEnabled);
            }
        }


        /// <summary>
        /// Lock Container and Database or set database lock count
        /// </summary>
        private bool SetDatabaseLock()
        {
            // Only the first level asks the container. If LockDataSet refuses, the count stays 0
            // and false is returned, so SetParameters skips the write. Example: count 0 and
            // LockDataSet returns true gives count 1 and true; the next call gives count 2 and
            // true without a container call.
            bool RC = false;
            lock (m_DatabaseLockObject)
            {
                // create a lock
                if (0 == m_DatabaseLockCount)
                {
                    // FdtContainer must already be set by Environment or Environment2, because
                    // this is dereferenced without a null check.
                    RC = FdtContainer.LockDataSet(SystemTag);
                    if (RC)
                    {
                        ++m_DatabaseLockCount;
                    }
                }
                // just increment lock count because database is locked
                else
                {
                    ++m_DatabaseLockCount;
                    RC = true;
                }
            }

            return RC;
        }


        /// <summary>
        /// Unlock Container and Database or decrement database lock count
        /// </summary>
        private bool ResetDatabaseLock()
        {
            // Releases one lock level. At the last level, a non-transient parameter object drops
            // the count to 0 and unlocks at once. Transient data keeps the count at 1 and asks the
            // container to save outside the lock; when SaveRequest returns true,
            // OnParameterChanged is raised and the level is released, and when it returns false
            // the data set stays locked at count 1. With count 0 nothing happens and false is
            // returned.
            bool RC = false;
            bool dataChanged = false;
            lock (m_DatabaseLockObject)
            {
                // reset database lock
                if (0 < m_DatabaseLockCount)
                {
                    if (1 == m_DatabaseLockCount)
                    {
                        // IsTransient is consulted only when the last level is released; inner
                        // levels never trigger a save request.
                        dataChanged = DtmParameter.IsTransient;

                        //If data is not transient, unlock database now
                        if (!dataChanged)
                        {
                            --m_DatabaseLockCount;
                            RC = FdtContainer.UnlockDataSet(SystemTag);
                        }
                        else
                        {
                            RC = true;
                        }
                    }
                    // just decrement lock count, database still locked by another caller
                    else
                    {
                        --m_DatabaseLockCount;
                        RC = true;
                    }
                }
            }
            // SaveRequest is called after m_DatabaseLockObject is released, so other lock or
            // unlock calls are not blocked while the container saves.
            if (dataChanged && FdtContainer.SaveRequest(SystemTag))
            {
                //C#-Theading: because we get a managed memory pointer by marshaling, 
                //we have to avoid interadded access to memory between marhalling and call 
                //of IDtmEvents Interface to Container Programm
                lock (m_DatabaseLockObject)
                {
                    // The container receives the full parameter set in FDT XML form, and only if
                    // it also implements IDtmEvents.
                    IDtmEvents dtmEvents = FdtContainer as IDtmEvents;
                    if (null != dtmEvents)
                    {
                        dtmEvents.OnParameterChanged(SystemTag, DtmParameter.GetParameterXml("FDT"));
                    }

                    // Re-checked because Save also releases lock levels; this check keeps the
                    // count from going below zero if one of those levels has already been
                    // released.
                    if (0 < m_DatabaseLockCount)
                    {
                        --m_DatabaseLockCount;
                        if (0 == m_DatabaseLockCount)
                        {
                            FdtContainer.UnlockDataSet(SystemTag);
                        }
                    }
                }

            }

            return RC;

        }

        /// <summary>
        /// Set device type object
        /// </summary>
        protected virtual void SetDeviceType(string devicename)
        {
            // Looks up the device type through DtmInformation, which may be created here and then
            // also resets LanguageId. It then installs a new channel collection and re-arms
            // PrepareToRelease by clearing m_ReleaseInitialized.
            DeviceName = devicename;
            DeviceType = DtmInformation.GetDeviceType(DeviceName);
            //create Channel Collection
            FdtChannelCollection = FactoryCreateChannelCollection();
            m_ReleaseInitialized = false;
        }

        /// <summary>
        /// Set state of state engine
        /// </summary>
        internal virtual void SetFdtState(enumFdtState newfdtstate)
        {
            // The state is swapped under the state lock and the notification is raised afterwards,
            // so a slow handler does not hold up CheckFdtState on other threads. Setting the same
            // state again raises nothing.
            enumFdtState oldfdtstate;
            lock (m_FdtStateLockObject)
            {
                oldfdtstate = FdtState;
                m_FdtState = newfdtstate;
            }
            if (oldfdtstate != newfdtstate)
            {
                // Handler exceptions are logged and swallowed; the new state stays in place even
                // when notification fails.
                try
                {
                    OnFdtStateChange(oldfdtstate, newfdtstate);
                }
                catch (Exception exc)
                {
                    Log.TraceException(exc);
                }
            }
        }

        /// <summary>
        /// Only the Online and GoingOffline transitions are reported to the container, as online
        /// true and false. Every other state change raises nothing, and nothing is sent when the
        /// container lacks IDtmEvents.
        /// </summary>
        protected virtual void OnFdtStateChange(enumFdtState oldfdtstate, enumFdtState newfdtstate)
        {
            switch (newfdtstate)
            {
                case enumFdtState.Online:
                    {
                        IDtmEvents events = FdtContainer as IDtmEvents;
                        if (null != events)
                        {
                            events.OnOnlineStateChanged(SystemTag, true);
                        }
                        break;
                    }
                case enumFdtState.GoingOffline:
                    {
                        IDtmEvents events = FdtContainer as IDtmEvents;
                        if (null != events)
                        {
                            events.OnOnlineStateChanged(SystemTag, false);
                        }
                        break;
                    }
            }
        }

        //IDtm begins here
        /// <summary>
        /// configures DTM
        /// </summary>
        public virtual bool Config(string userInfo)
        {
            // Allowed only in NewEnabled or Running, so a second Config once the DTM is Configured
            // returns false. On success the user info XML is kept both raw and as a user info
            // object before the state moves to Configured.
            bool RC = false;
            Log.TraceIn();
            Log.WriteLine("userInfo: " + userInfo);
            try
            {
                CheckFdtState(enumFdtState.NewEnabled, enumFdtState.Running);

                RC = InternalConfig(userInfo);
                if (RC)
                {
                    UserInfoXml = userInfo;
                    UserInfo = FactoryCreateUserInfo(userInfo);
                    SetFdtState(enumFdtState.Configured);
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
                RC = false;
            }
            Log.TraceOut();
            return RC;
        }


        /// <summary>
        /// The default accepts any user info; overrides return false to reject it, which leaves
        /// state and user info unchanged.
        /// </summary>
        protected virtual bool InternalConfig(string userInfo)
        {
            return true;
        }

        /// <summary>
        /// configures environment of DTM
        /// </summary>
        public virtual bool Environment(string systemTag, IFdtContainer container)
        {
            // Accepted only after InitNew() or Load, and passes an empty frame info. Exceptions
            // from the hook or from initialization are logged and turned into false.
            bool RC = false;
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.NewCreated, enumFdtState.ExistingCreated);

                RC = InternalEnvironment(systemTag, container);
                if (RC)
                {
                    InitializeEnvironment(systemTag, container, "");

                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
                RC = false;
            }
            Log.TraceOut();
            return RC;
        }


        /// <summary>
        /// The default accepts every environment; returning false keeps SystemTag and FdtContainer
        /// unset.
        /// </summary>
        protected virtual bool InternalEnvironment(string systemTag, IFdtContainer container)
        {
            return true;
        }

        /// <summary>
        /// gets list of availabe FDT functions
        /// </summary>
        public virtual string GetFunctions(string operationstate)
        {
            // Returns "" when the state check fails or the hook throws; NewEnabled is not accepted
            // because the device type is not known yet.
            string RC = "";
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RC = InternalGetFunctions(operationstate);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut(RC);
            return RC;
        }


        /// <summary>
        /// The default advertises a Functions element with no entries.
        /// </summary>
        protected virtual String InternalGetFunctions(string operationstate)
        {
            return "<?xml version=\"1.0\" ?><FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\">" +
                "\t\t<Functions label=\"Functions\" fdt:name=\"\" help=\"\"/>" +
                "</FDT>";
        }
		
        /// <summary>
        /// Initialize DTM with XML-Data after creation
        /// </summary>
        public virtual bool InitNew(string deviceType)
        {
            // Allowed only in NewEnabled and performed under LockObject. The device type XML is
            // stored, parsed, and its VersionInformation name attribute becomes the device name.
            // Example: name="X" leads to SetDeviceType("X") and state Running; a missing attribute
            // returns false with the state unchanged, although DeviceTypeXml already holds the new
            // text.
            bool RC = false;
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.NewEnabled);

                lock (base.LockObject)
                {
                    RC = InternalInitNew(deviceType);
                    if (RC)
                    {
                        DeviceTypeXml = deviceType;
                        XmlHelper xmlhelper = new XmlHelper(PWDtmXmlBase.NamespaceList);
                        xmlhelper.XmlStream = deviceType;

                        //Set Device type object
                        XmlNode node = xmlhelper.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:VersionInformation/@name");
                        if (null != node)
                        {
                            SetDeviceType(node.Value);
                        }
                        else
                        {
                            RC = false;
                        }

                        //Set new state if all succeeded
                        if (RC)
                        {
                            SetFdtState(enumFdtState.Running);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
                RC = false;
            }
            Log.TraceOut();
            return RC;
        }

        /// <summary>
        /// The default accepts any device type XML; the name lookup that follows can still fail.
        /// </summary>
        protected virtual bool InternalInitNew(string deviceType)
        {
            return true;
        }

        /// <summary>
        /// call any operation of DTM
        /// </summary>
        public virtual bool InvokeFunctionRequest(string invokeId, string functionCall)
        {
            // Requires at least Configured; Running alone is not enough to invoke functions.
            bool RC = false;
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RC = InternalInvokeFunctionRequest(invokeId, functionCall);

            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RC;
        }


        /// <summary>
        /// The base accepts every call without acting on it.
        /// </summary>
        protected virtual bool InternalInvokeFunctionRequest(string invokeId, string functionCall)
        {
            return true;
        }

        /// <summary>
        /// delete persistent data of current DTM
        /// </summary>
        public virtual bool PrepareToDelete()
        {
            // Allowed only in Configured. On success the state becomes Destroyed, one of the
            // states PrepareToRelease still accepts.
            bool RC = false;
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Configured);

                RC = InternalPrepareToDelete();
                if (RC)
                {
                    SetFdtState(enumFdtState.Destroyed);
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();

            return RC;
        }

        /// <summary>
        /// The default deletes nothing and reports success.
        /// </summary>
        protected virtual bool InternalPrepareToDelete()
        {
            return true;
        }

        /// <summary>
        /// release a DTM from project tree
        /// </summary>
        public virtual bool PrepareToRelease()
        {
            // The nullable flag records what this call did: null means it failed before claiming
            // the release, false means this call claimed it and runs the work, and true means
            // another call had already claimed it, so this one returns false without work.
            // Example: two concurrent calls give one InternalPrepareToRelease run and one false
            // result.
            bool RC = false;
            Log.TraceIn();
            bool? releaseInitialized = null;
            try
            {
                CheckFdtState(enumFdtState.NewEnabled, enumFdtState.Configured, enumFdtState.Destroyed);

                //Lock Operations because InternalPrepareToRelase-function could require time and thread-switching
                lock (base.LockObject)
                {
                    //If releasing has not been performed, run prepare to release now
                    if (false == m_ReleaseInitialized)
                    {
                        m_ReleaseInitialized = true;
                        releaseInitialized = false;

                    }
                    else
                    {
                        releaseInitialized = true;
                    }
                }

                // The hook runs outside LockObject, so its save request and queueing do not block
                // the lazy getters.
                if (false == releaseInitialized)
                {
                    //Set parameter before destroying this object and save to client
                    RC = InternalPrepareToRelease();
                    if (!RC)
                    {
                        //If prepare to delete failed, reset status
                        lock (base.LockObject)
                        {
                            // Clearing the claim lets a later PrepareToRelease try again after a
                            // hook that reported failure.
                            m_ReleaseInitialized = false;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The claim is undone only when this call made it; a state-check failure (null) or
                // a call that found an earlier claim (true) leaves it alone.
                if (false == releaseInitialized)
                {
                    lock (base.LockObject)
                    {
                        m_ReleaseInitialized = false;
                    }
                }
                Log.TraceException(exc);
            }
            Log.TraceOut();

            return RC;
        }

        /// <summary>
        /// Asks the container to save when there are unsaved parameter changes, then hands the
        /// final notification to a thread-pool callback. It returns true before that callback runs,
        /// so PrepareToRelease completes before OnPreparedToRelease reaches the container.
        /// </summary>
        protected virtual bool InternalPrepareToRelease()
        {
            //save data before destroying memory
            PWDtmParameterBase dtmParameter = DtmParameter;
            if (null != dtmParameter && dtmParameter.IsTransient)
            {
                IFdtContainer container = FdtContainer;
                if (null != container)
                {
                    container.SaveRequest(SystemTag);
                }
            }
            // The container reference is captured as the callback state at queue time.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackOnPreparedToRelease), FdtContainer);
            return true;
        }
        /// <summary>
        /// Runs on a thread-pool thread and checks the state again. When the captured container
        /// implements IDtmEvents, it sends OnPreparedToRelease, moves to Zombie and disposes the
        /// DTM; otherwise the DTM keeps its state and is not disposed.
        /// </summary>
        protected virtual void CallbackOnPreparedToRelease(object state)
        {
            try
            {
                CheckFdtState(enumFdtState.Configured, enumFdtState.NewEnabled, enumFdtState.Destroyed);

                IDtmEvents events = state as IDtmEvents;
                if (null != events)
                {
                    events.OnPreparedToRelease(SystemTag);
                    // Zombie is set after the notification and before Dispose; OnFdtStateChange
                    // raises no container event for this state.
                    SetFdtState(enumFdtState.Zombie);
                    Dispose();
                }
            }
            catch (Exception exc)
            {
                // Every exception is caught here, because an unhandled exception on a thread-pool
                // thread terminates the process.
                Log.TraceException(exc);
            }
        }

        /// <summary>
        /// Prepare to release communication (can be used to cancel all requests of DTM to DP-Runtime)
        /// </summary>
        public virtual bool PrepareToReleaseCommunication()
        {
            bool RC = false;
            Log.TraceIn();
            try
            {
                // Allowed only while a communication interface is set or an online transition is
                // under way.
                CheckFdtState(enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RC = InternalPrepareToReleaseCommunication();
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RC;
        }



        /// <summary>
        /// Returns false when SetCommunication has never created a communication object; otherwise
        /// it forwards the object's own result.
        /// </summary>
        protected virtual bool InternalPrepareToReleaseCommunication()
        {
            bool RC = false;
            PWDtmCommunicationBase communication = Communication;
            if (null != communication)
            {
                RC = communication.PrepareToReleaseCommunication();
            }

            return RC;
        }

        /// <summary>
        /// Set/reset private dialog
        /// </summary>
        public virtual bool PrivateDialogEnabled(bool enabled)
        {
            bool RC = false;
            Log.TraceIn();
            try
            {
                // Requires at least Configured; the flag is stored only when the hook accepts it.
                CheckFdtState(enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RC = InternalPrivateDialogEnabled(enabled);
                if (RC)
                {
                    // Stores the value passed in once the subclass has accepted it.
                    IsPrivateDialogEnabled = enabled;
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RC;
        }

        /// <summary>
        /// The base accepts both values without acting on them.
        /// </summary>
        protected virtual bool InternalPrivateDialogEnabled(bool enabled)
        {
            return true;
        }

        /// <summary>
        /// release a communication interface
        /// </summary>
        public virtual bool ReleaseCommunication()
        {
            bool RC = false;
            Log.TraceIn();
            try
            {
                // Allowed only in CommunicationSet. On success the frame's interface is dropped
                // and the state returns to Configured, while the Communication object is kept and
                // reused by the next SetCommunication.
                CheckFdtState(enumFdtState.CommunicationSet);
                RC = InternalReleaseCommunication();
                if (RC)
                {
                    FDTCommunication = null;
                    SetFdtState(enumFdtState.Configured);
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RC;
        }


        /// <summary>
        /// Returns false when no communication object exists, which leaves the state at
        /// CommunicationSet.
        /// </summary>
        protected virtual bool InternalReleaseCommunication()
        {
            bool RC = false;
            PWDtmCommunicationBase communication = Communication;
            if (null != communication)
            {
                RC = communication.ReleaseCommunication();
            }

            return RC;
        }

        /// <summary>
        /// set communication interface for all commuinterfaces of a DTM
        /// </summary>
        public virtual bool SetCommunication(IFdtCommunication communication)
        {
            bool RC = false;
            Log.TraceIn();
            try
            {
                // Allowed only in Configured. Order on success: store the interface, move to
                // CommunicationSet, then call GoOnline; if GoOnline throws, the exception is
                // logged but true is still returned and the state stays CommunicationSet.
                CheckFdtState(enumFdtState.Configured);

                RC = InternalSetCommunication(communication);
                if (RC)
                {
                    FDTCommunication = communication;
                    SetFdtState(enumFdtState.CommunicationSet);
                    Communication.GoOnline();
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RC;
        }

        protected virtual bool InternalSetCommunication(IFdtCommunication communication)
        {
            // The communication object is created once under LockObject, while the
            // SetCommunication call on it runs outside the lock.
            lock (base.LockObject)
            {
                if (null == Communication)
                {
                    Communication = FactoryCreateCommunication();
                }
            }
            return Communication.SetCommunication(communication);
        }

        /// <summary>
        /// set language for software (only languages predefined by the device type will be supported)
        /// </summary>
        public virtual bool SetLanguage(int languageId)
        {
            bool RC = false;
            Log.TraceIn();
			try
			{
				// Unlike most calls, this also accepts NewEnabled.
				CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet, enumFdtState.NewEnabled);

				// An unsupported id falls back to the default language, but the hook still
				// receives the requested id. Example: a request for 7 where only 9 is supported
				// and 9 is the default stores LanguageId 9 and calls InternalSetLanguage(7).
				if (DtmInformation.IsLanguageSupported(languageId))
				{
					LanguageId = languageId;
				}
				else
				{
					LanguageId = DtmInformation.DefaultLanguageId;
				}
				RC = InternalSetLanguage(languageId);
			}
			catch (Exception soex)
			{
				Log.TraceException(soex);
			}
			Log.TraceOut();
			return RC;
        }

        /// <summary>
        /// The base reports success for any id; LanguageId has already been set by the caller.
        /// </summary>
        protected virtual bool InternalSetLanguage(int languageid)
        {
            return true;
        }

        /// <summary>
        /// configures environment of DTM
        /// </summary>
        public virtual bool Environment2(String systemTag, IFdtContainer container, string frameInfo)
        {
            // Also accepts Up, so a frame may call this before InitNew() or Load; from Up the
            // state becomes NewEnabled. Unlike Environment, it stores the frame info XML.
            bool RC = false;
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Up, enumFdtState.NewCreated, enumFdtState.ExistingCreated);
                RC = InternalEnvironment2(systemTag, container, frameInfo);
                if (RC)
                {
                    InitializeEnvironment(systemTag, container, frameInfo);
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RC;
        }

        /// <summary>
        /// The default accepts every environment; returning false leaves SystemTag, FdtContainer
        /// and FrameInfoXml unchanged.
        /// </summary>
        protected virtual bool InternalEnvironment2(String systemTag, IFdtContainer container, string frameInfo)
        {
            return true;
        }

        /// <summary>
        /// sets system user interface label
        /// </summary>
        public virtual bool SetSystemGuiLabel(string systemGuiLabel)
        {
            bool RC = false;
            Log.TraceIn();
            try
            {
                // Accepted from NewEnabled onwards; the label is stored only when the hook agrees.
                CheckFdtState(enumFdtState.NewEnabled, enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RC = InternalSetSystemGuiLabel(systemGuiLabel);
                if (RC)
                {
                    SystemGuiLabel = systemGuiLabel;
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RC;
        }

        /// <summary>
        /// The base accepts any label.
        /// </summary>
        protected virtual bool InternalSetSystemGuiLabel(string systemGuiLabel)
        {
            return true;
        }

        /// <summary>
        /// Get ProgID of OCX
        /// </summary>
        public virtual string GetActiveXProgId(string functionCall)
        {
            // Returns "" on a state error or an exception, which is the same value the base hook
            // returns when it has no control to offer.
            string RV = "";
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RV = InternalGetActiveXProgId(functionCall);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RV;
        }

        protected virtual String InternalGetActiveXProgId(string functionCall)
        {
            //base class has no programmed ID
            return "";
        }

        /// <summary>
        /// Get GUID of OCX
        /// </summary>
        public virtual string GetActiveXGuid(string functionCall)
        {
            // Same state rules and "" result on failure as GetActiveXProgId.
            string RV = "";
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RV = InternalGetActiveXGuid(functionCall);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RV;
        }

        protected virtual string InternalGetActiveXGuid(string functionCall)
        {
            //base class has no GUID
            return "";
        }

        /// <summary>
        /// Get channels, supported by DTM
        /// </summary>
        public virtual IFdtChannelCollection GetChannels()
        {
            // Returns null on a state error.
            IFdtChannelCollection RV = null;
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);

                // This function returns always the same channel collection.
                RV = InternalGetChannels();

            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RV;
        }

        /// <summary>
        /// Returns the collection installed by the most recent SetDeviceType, so the result changes
        /// after a new InitNew or load; it is null before SetDeviceType has ever run.
        /// </summary>
        protected virtual IFdtChannelCollection InternalGetChannels()
        {
            return FdtChannelCollection;
        }

        /// <summary>
        /// Get URL of documentation HTML page
        /// </summary>
        public virtual string GetDocumentation(string strXMLFDTFunctionCall)
        {
            // Any failure resets the result to "", which matches the base hook's own empty result.
            string RV = "";
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RV = InternalGetDocumentation(strXMLFDTFunctionCall);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
                RV = "";
            }
            Log.TraceOut();
            return RV;
        }
        /// <summary>
        /// The base provides no documentation page.
        /// </summary>
        protected virtual string InternalGetDocumentation(string strXMLFDTFunctionCall)
        {
            return "";
        }

        /// <summary>
        /// Get information of DTM in XML-Format
        /// </summary>
        public virtual string GetInformation()
        {
            string RV = "";
            Log.TraceIn();
            try
            {
                // Also allowed in NewEnabled, before a device type is set, because the information
                // object does not depend on the device type.
                CheckFdtState(enumFdtState.NewEnabled, enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RV = InternalGetInformation();
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RV;

        }

        /// <summary>
        /// May create the information object, which then also resets LanguageId to its default.
        /// </summary>
        protected virtual string InternalGetInformation()
        {
            return DtmInformation.GetInformationXml();
        }

        /// <summary>
        /// Sets parameters from FDT-XML-Stream to DTM
        /// </summary>
        public virtual bool SetParameters(string parameterPath, string FdtXmlDocument)
        {
            // The write happens only while this DTM holds a container data set lock level. If the
            // container refuses the lock, false is returned and nothing is written. The finally
            // block releases the level even when the hook throws, and that release may trigger a
            // save request and an OnParameterChanged event to the container.
            bool RC = false;
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);

                if (SetDatabaseLock())
                {
                    try
                    {
                        RC = InternalSetParameters(parameterPath, FdtXmlDocument);
                    }

                    finally
                    {
                        ResetDatabaseLock();
                    }
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.WriteLine("RC " + RC);
            Log.TraceOut();
            return RC;

        }
        /// <summary>
        /// Writes the XML into the parameter object, which may make it transient, and reports
        /// success; errors surface as exceptions and are caught by SetParameters.
        /// </summary>
        protected virtual bool InternalSetParameters(string parameterPath, string FdtXmlDocument)
        {
            DtmParameter.SetParameterXml(parameterPath, FdtXmlDocument);
            return true;
        }

        /// <summary>
        /// Gets parameters of DTM in FDT-XML-Schema
        /// </summary>
        public virtual string GetParameters(string parameterPath)
        {
            // Reading takes no data set lock; the state rules are the same as for SetParameters.
            string RC = "";
            Log.TraceIn();
            try
            {
                CheckFdtState(enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RC = InternalGetParameters(parameterPath);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.WriteLine("RC " + RC);
            Log.TraceOut();
            return RC;

        }
        /// <summary>
        /// The path is passed straight to the parameter object.
        /// </summary>
        protected virtual string InternalGetParameters(string parameterPath)
        {
            return DtmParameter.GetParameterXml(parameterPath);
        }

        /// <summary>
        /// comunicate to DTM, that another DTM has changed a common parameter
        /// </summary>
        public virtual void OnChildParameterChanged(string systemTag)
        {
            Log.TraceIn();
            try
            {
                // A notification about another DTM's change; the base does nothing with it, and
                // errors are only logged.
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                InternalOnChildParameterChanged(systemTag);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }

        public virtual void InternalOnChildParameterChanged(string systemTag)
        {

        }

        /// <summary>
        /// lock database on container respectively lock all other DTM processes
        /// </summary>
        public virtual void OnLockDataSet(string systemTag, string userName)
        {
            Log.TraceIn();
            try
            {
                // The base only checks the state; derived classes react in the hook.
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                InternalOnLockDataSet(systemTag, userName);

            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }

        protected virtual void InternalOnLockDataSet(string systemTag, string userName)
        {
        }

        /// <summary>
        /// comunicate to all other affected DTMs, that a common parameter has been changed
        /// (if a DTM has changed a common parameter it should call this function of the container, not of the another DTM)
        /// </summary>
        public virtual void OnParameterChanged(string systemTag, string parameter)
        {
            Log.TraceIn();
            try
            {
                // Applies parameters that the container reports as changed elsewhere.
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                InternalOnParameterChanged(systemTag, parameter);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }

        /// <summary>
        /// Passes the received XML to SetParameterXml with an empty path and without taking a
        /// database lock.
        /// </summary>
        protected virtual void InternalOnParameterChanged(string systemTag, string parameter)
        {
            DtmParameter.SetParameterXml("", parameter);
        }

        /// <summary>
        /// unlock database on container respectively unlock all other DTM processes
        /// </summary>
        public virtual bool OnUnlockDataSet(string systemTag, string userName)
        {
            Log.TraceIn();
            bool RC = false;
            try
            {
                // Returns false on a state error; the base hook returns true.
                CheckFdtState(enumFdtState.Running, enumFdtState.Configured, enumFdtState.GoingOffline, enumFdtState.Online, enumFdtState.GoingOnline, enumFdtState.CommunicationSet);
                RC = InternalOnUnlockDataSet(systemTag, userName);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return RC;
        }

        protected virtual bool InternalOnUnlockDataSet(String systemTag, string userName)
        {
            return true;
        }

        /// <summary>
        /// Get class ID
        /// </summary>
        public virtual void GetClassID(out Guid pClassID)
        {
            // The out value is assigned first so that it is set even when the hook throws, which
            // is only logged.
            Log.TraceIn();
            pClassID = new Guid();
            try
            {
                InternalGetClassID(out pClassID);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }

        /// <summary>
        /// Reads the GuidAttribute of the runtime type, which is the derived class. Without that
        /// attribute GetCustomAttribute returns null and the property access throws, which
        /// GetClassID then logs.
        /// </summary>
        protected virtual void InternalGetClassID(out Guid pClassID)
        {
            pClassID = new Guid(
                ((GuidAttribute)
                Attribute.GetCustomAttribute(GetType(), typeof(GuidAttribute))).Value);
        }



        //IPersist begins here
        public virtual void InitNew()
        {
            // The COM persistence entry for a brand-new object, allowed only from Up and moving to
            // NewCreated; Environment or Environment2 comes next.
            Log.TraceIn();

            try
            {
                CheckFdtState(enumFdtState.Up);

                InternalInitNew();
                SetFdtState(enumFdtState.NewCreated);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }
        protected virtual void InternalInitNew()
        {
        }

        /// <summary>
        /// Unlike InitNew(), this performs no state check; after a successful load the state is
        /// ExistingCreated, and a failing load leaves the state unchanged.
        /// </summary>
        public virtual void Load(UCOMIPropertyBag pPropBag, UCOMIErrorLog pErrorLog)
        {
            Log.TraceIn();
            try
            {
                InternalLoad(pPropBag, pErrorLog);
                SetFdtState(enumFdtState.ExistingCreated);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }


            Log.TraceOut();
        }

        protected virtual void InternalLoad(UCOMIPropertyBag pPropBag, UCOMIErrorLog pErrorLog)
        {
            // Reads the DTMDATA property and passes it on as bytes; a missing (null) value goes
            // down the empty-data path of FactoryLoadPersistentData, and a value of any other type
            // makes the cast throw.
            lock (m_IOLockObject)
            {
                // read data array from XML-Document
                object dataObject;
                pPropBag.Read("DTMDATA", out dataObject, null);
                FactoryLoadPersistentData((byte[])dataObject);
            }
        }

        /// <summary>
        /// After writing, sends the container the full FDT parameter XML and releases one database
        /// lock level, unlocking at zero. With count 0 no level is released. This repeats the tail
        /// of ResetDatabaseLock.
        /// </summary>
        public virtual void Save(UCOMIPropertyBag pPropBag, bool fClearDirty, bool fSaveAllProperties)
        {
            Log.TraceIn();
            try
            {
                InternalSave(pPropBag, fClearDirty, fSaveAllProperties);
                //C#-Theading: because we get a managed memory pointer by marshaling, 
                //we have to avoid interadded access to memory between marhalling and call 
                //of IDtmEvents Interface to Container Programm
                lock (m_DatabaseLockObject)
                {
                    IDtmEvents dtmEvents = FdtContainer as IDtmEvents;
                    if (null != dtmEvents)
                    {
                        dtmEvents.OnParameterChanged(SystemTag, DtmParameter.GetParameterXml("FDT"));
                    }
                    if (0 < m_DatabaseLockCount)
                    {
                        --m_DatabaseLockCount;
                        if (0 == m_DatabaseLockCount)
                        {
                            FdtContainer.UnlockDataSet(SystemTag);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }

        /// <summary>
        /// Writes the complete parameter data under the DTMDATA name and clears the changed flag
        /// whatever fClearDirty says.
        /// </summary>
        protected virtual void InternalSave(UCOMIPropertyBag pPropBag, bool fClearDirty, bool fSaveAllProperties)
        {
            lock (m_IOLockObject)
            {
                // save data to XML-tree
                object dataObject = DtmParameter.SaveData();
                pPropBag.Write("DTMDATA", ref dataObject);

                DtmParameter.ResetChanged();
            }
        }
        /// <summary>
        /// Reports 0 if the hook throws, because the out value is set first.
        /// </summary>
        public virtual void GetSizeMax(out long pcbSize)
        {
            pcbSize = 0;
            Log.TraceIn();
            try
            {
                InternalGetSizeMax(out pcbSize);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }

        /// <summary>
        /// Serializes the whole parameter set just to measure its length, so the result equals the
        /// size the stream Save writes.
        /// </summary>
        protected virtual void InternalGetSizeMax(out long pcbSize)
        {
            pcbSize = DtmParameter.SaveData().Length;
        }
        /// <summary>
        /// Passes the hook's value straight back to COM; an exception in the hook yields 0.
        /// </summary>
        public virtual int IsDirty()
        {
            var iRC = 0;
            Log.TraceIn();
            try
            {
                iRC = InternalIsDirty();
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
            return iRC;
        }

        /// <summary>
        /// The base returns a constant 0 and does not consult DtmParameter; derived classes
        /// override it to report their own state.
        /// </summary>
        protected virtual int InternalIsDirty()
        {
            return 0;
        }
		
        //IPersistStreamInit begins here		
        public virtual void Load(UCOMIStream pstm)
        {
            // Like the property bag Load, there is no state check, and on success the state
            // becomes ExistingCreated.
            Log.TraceIn();
            try
            {
                InternalLoad(pstm);
                SetFdtState(enumFdtState.ExistingCreated);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }


        /// <summary>
        /// Reads the whole stream in a single Read into a buffer sized from Stat; a zero-length
        /// stream leaves the data null, which FactoryLoadPersistentData handles like empty input.
        /// </summary>
        protected virtual void InternalLoad(UCOMIStream pstm)
        {
            lock (m_IOLockObject)
            {
                STATSTG statstg;
                pstm.Stat(out statstg, 0x1);
                int streamlength = (int)statstg.cbSize;
                byte[] data = null;
                if (0 < streamlength)
                {
                    // get length of stream for allocate of buffer
                    data = new byte[streamlength];
                    // get properties from stream
                    var pcbRead = new IntPtr(0);
                    // The zero IntPtr means no read count is returned, so the buffer is used as if
                    // it were filled completely.
                    pstm.Read(data, streamlength, pcbRead);
                }

                FactoryLoadPersistentData(data);
            }
        }

        public virtual void Save(UCOMIStream pStm, bool fClearDirty)
        {
            Log.TraceIn();
            try
            {
                InternalSave(pStm, fClearDirty);
            }
            catch (Exception exc)
            {
                Log.TraceException(exc);
            }
            Log.TraceOut();
        }

        /// <summary>
        /// Writes the complete parameter data in one call, clears the changed flag only when
        /// fClearDirty is set, and then releases one database lock level through ResetDatabaseLock.
        /// </summary>
        protected virtual void InternalSave(UCOMIStream pStm, bool fClearDirty)
        {
            lock (m_IOLockObject)
            {
                // security - after other calculations buffer may be wrong 
                // (set new values only if no other calculations are running)
                byte[] streamData = DtmParameter.SaveData();
                // A zero pointer asks the stream not to report how many bytes were written.
                var pcbWritten = new IntPtr(0);
                // write data
                pStm.Write(streamData, streamData.Length, pcbWritten);
                if (fClearDirty)
                {
                    // reset changed flag
                    DtmParameter.ResetChanged();
                }
                // With a count of 0, ResetDatabaseLock does nothing. At the last level with
                // changes still marked (fClearDirty false), it triggers another container save
                // request instead of unlocking directly.
                ResetDatabaseLock();
            }
        }


    }
}
