/*
 * Keeps one parameter's display state: raw device-model flags, user flags and presets go in, and
 * ProcessState derives the data state, data source, and the activated, visible, enabled and
 * read-only values from them. Every setter that can change the result ends in ProcessState, and so
 * do the information manager's session and connection events; ProcessState raises the change
 * events only for values that actually differ. Flag reads go through Is/Was helpers: while
 * SetFutureFlags has cached a nonzero set, Is reads the cache and Was reads the committed flags,
 * until ApplyFutureFlags commits the cache and reprocesses.
 */
using System;
using System.Text;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin;
using PrireLin.DataTypes;
using PrireLin.Components.GUI.NativeControls;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.GUIBase.AggregationClasses
{
    /// <summary>
    /// Summary description for ParameterStateImplementation.
    /// </summary>
    public class ParameterStateImplementation
    {
        /// <summary>
        /// These events pass owner as sender, not this object. The first three are raised only from
        /// ProcessState, and only when their derived value differs from the stored one.
        /// </summary>
        public event DataSourceChangedEventHandler DataSourceChanged;
        public event DataStateChangedEventHandler DataStateChanged;
        public event ParameterStateChangedEventHandler ParameterStateChanged;
        public event EventHandler ParameterReseted;

        /// <summary>
        /// Summary description for DeviceModelFlags.
        /// </summary>
        [Flags]
        public enum DeviceModelFlags : uint
        {
            None = 0,
            /// <summary>
            /// All is the default AND mask: with every bit set, it keeps every converted flag.
            /// </summary>
            All = 0xFFFFFFFF,
            /// <summary>
            /// The three storage target bits pick the automatic data source in ProcessState, tested
            /// in the order Device, Dataset, Session.
            /// </summary>
            StorageTargetDevice = 1 << 0,
            StorageTargetDataset = 1 << 1,
            StorageTargetSession = 1 << 2,
            UIWritable = 1 << 4,
            NotApplicable = 1 << 5,
            Freezable = 1 << 6,
            FreezeBeforeWrite = 1 << 7,
            Insecure = 1 << 8,
            ModifiedInSession = 1 << 9,
            Valid = 1 << 10,
            /// <summary>
            /// The conversion sets Dynamic whenever the data object is not freezable, so before
            /// masking exactly one of Freezable and Dynamic is set.
            /// </summary>
            Dynamic = 1 << 12
        }

        /// <summary>
        /// Summary description for UserFlags.
        /// </summary>
        [Flags]
        public enum UserFlags : uint
        {
            None = 0,
            CurrentlyModified = 1 << 0,
            DataTypeCompliant = 1 << 1,
            Initialized = 1 << 2,
            ValidationEnabled = 1 << 3,
            Initializing = 1 << 4,
            /// <summary>
            /// An enum member may refer to one declared below it, so DynamicIconVisible can be used
            /// here. This combination is the starting value of userFlags.
            /// </summary>
            InitialFlags = ValidationEnabled | DynamicIconVisible,
            /// <summary>
            /// Reset clears only these bits, so ValidationEnabled and the bits from 20 up survive a
            /// reset.
            /// </summary>
            ResetFlags = CurrentlyModified | DataTypeCompliant | Initialized | Initializing,

            DynamicIconVisible = 1 << 20,
            VirtualDeviceParameter = 1 << 21,
            TreatReadonlyAsDisabled = 1 << 22,
            TreatLockedAsDisabled = 1 << 23,
            IgnoreUserCapabilityLock = 1 << 24,
            IgnoreUserLock = 1 << 25,

            /// <summary>
            /// SetUserFlag calls ProcessState only when the changed flag overlaps this mask.
            /// CurrentlyModified, DataTypeCompliant and ValidationEnabled change without
            /// reprocessing.
            /// </summary>
            ProcessingRequiredFlags = Initialized | Initializing | DynamicIconVisible | VirtualDeviceParameter |
                TreatReadonlyAsDisabled | TreatLockedAsDisabled | IgnoreUserCapabilityLock | IgnoreUserLock,
        }

        /// <summary>
        /// Only the NotModifiedDataset decision in ProcessState reads this value.
        /// </summary>
        ParameterControlType parameterControl = ParameterControlType.UserChangeable;

        UserFlags userFlags = UserFlags.InitialFlags;

        /// <summary>
        /// A preset other than Automatic overrides the matching derived value at the end of
        /// ProcessState. ActivatedPreset is different: only False has an effect, and it forces
        /// phase 1.
        /// </summary>
        DataStatePreset dataStatePreset = DataStatePreset.Automatic;
        DataSourcePreset dataSourcePreset = DataSourcePreset.Automatic;
        BooleanSetting activatedPreset = BooleanSetting.Automatic;
        BooleanSetting visiblePreset = BooleanSetting.Automatic;
        BooleanSetting enabledPreset = BooleanSetting.Automatic;
        BooleanSetting readOnlyPreset = BooleanSetting.Automatic;

        /// <summary>
        /// These are the committed device flags. The two future fields below are a pending set, and
        /// a value of zero means nothing is pending.
        /// </summary>
        DeviceModelFlags deviceModelFlags = DeviceModelFlags.None;
        DeviceModelFlags futureDeviceModelFlags = DeviceModelFlags.None;
        UserFlags futureUserFlags = UserFlags.None;

        /// <summary>
        /// The conversion applies these masks to every flag set it produces, AND first and then OR,
        /// so an OR bit is always present even if the AND mask clears it.
        /// </summary>
        DeviceModelFlags deviceModelFlagsANDMask = DeviceModelFlags.All;
        DeviceModelFlags deviceModelFlagsORMask = DeviceModelFlags.None;

        DataState dataState = DataState.None;
        DataSource dataSource = DataSource.None;

        /// <summary>
        /// These are the derived outputs, and only ProcessState writes them. Their starting values
        /// mean the first ProcessState can raise ParameterStateChanged, for example when phase 1
        /// sets activated and enabled to false.
        /// </summary>
        bool activated = true;
        bool visible = true;
        bool enabled = true;
        bool readOnly = false;

        /// <summary>
        /// The owner is the sender of every event and also appears in ToString and in the
        /// frozen-session failure message.
        /// </summary>
        private object owner;
        private IInformationManager dtmInfo;

        public ParameterStateImplementation(object owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The old manager's handlers are removed before the new ones are added. Assigning the same
        /// instance therefore leaves one subscription, not two. Assigning null detaches, and the
        /// following ProcessState falls into phase 1.
        /// </summary>
        public IInformationManager InformationManager
        {
            set
            {
                if (dtmInfo != null)
                {
                    dtmInfo.SessionStateChanged -= new SessionStateChangedEventHandler(DtmSessionStateChanged);
                    dtmInfo.ConnectionStateChanged -= new ConnectionStateChangedEventHandler(DtmConnectionStateChanged);
                }
                dtmInfo = value;
                if (dtmInfo != null)
                {
                    dtmInfo.SessionStateChanged += new SessionStateChangedEventHandler(DtmSessionStateChanged);
                    dtmInfo.ConnectionStateChanged += new ConnectionStateChangedEventHandler(DtmConnectionStateChanged);
                }
                ProcessState();
            }
        }

        public ParameterControlType ParameterControl
        {
            get { return parameterControl; }
            set
            {
                if (value != parameterControl)
                {
                    parameterControl = value;
                    ProcessState();
                }
            }
        }

        public IDataObjectFlagsValue DataObjectFlags
        {
            set
            {
                // There is no equality check here: every assignment converts the flags and
                // reprocesses. A null value throws on the first property the conversion reads.
                deviceModelFlags = DataObjectFlags2DeviceModelFlags(value);
                ProcessState();
            }
        }

        public DeviceModelFlags DeviceModelFlagsANDMask
        {
            get { return deviceModelFlagsANDMask; }
            set
            {
                if (value != deviceModelFlagsANDMask)
                {
                    deviceModelFlagsANDMask = value;
                    // Before any flags are loaded and before initialization, the mask is only
                    // stored. The next conversion applies it.
                    if (deviceModelFlags != 0 || IsUserFlagSet(UserFlags.Initialized))
                    {
                        // Bits cleared here stay cleared if the mask is later widened, until new
                        // flags are converted. For example, with the AND mask set to All without
                        // UIWritable, IsUIWritable reads false and ProcessState makes the
                        // parameter read-only.
                        deviceModelFlags &= deviceModelFlagsANDMask;
                        ProcessState();
                    }
                }
            }
        }

        public DeviceModelFlags DeviceModelFlagsORMask
        {
            get { return deviceModelFlagsORMask; }
            set
            {
                if (value != deviceModelFlagsORMask)
                {
                    deviceModelFlagsORMask = value;
                    if (deviceModelFlags != 0 || IsUserFlagSet(UserFlags.Initialized))
                    {
                        // Narrowing the OR mask later does not remove bits that an earlier OR mask
                        // added here.
                        deviceModelFlags |= deviceModelFlagsORMask;
                        ProcessState();
                    }
                }
            }
        }

        public DataStatePreset DataStatePreset
        {
            get { return dataStatePreset; }
            set
            {
                if (value != dataStatePreset)
                {
                    dataStatePreset = value;
                    ProcessState();
                }
            }
        }

        public DataSourcePreset DataSourcePreset
        {
            get { return dataSourcePreset; }
            set
            {
                if (value != dataSourcePreset)
                {
                    dataSourcePreset = value;
                    ProcessState();
                }
            }
        }
        public BooleanSetting ActivatedPreset
        {
            get { return activatedPreset; }
            set
            {
                if (value != activatedPreset)
                {
                    activatedPreset = value;
                    ProcessState();
                }
            }
        }

        public BooleanSetting VisiblePreset
        {
            get { return visiblePreset; }
            set
            {
                if (value != visiblePreset)
                {
                    visiblePreset = value;
                    ProcessState();
                }
            }
        }

        public BooleanSetting EnabledPreset
        {
            get { return enabledPreset; }
            set
            {
                if (value != enabledPreset)
                {
                    enabledPreset = value;
                    ProcessState();
                }
            }
        }

        public BooleanSetting ReadOnlyPreset
        {
            get { return readOnlyPreset; }
            set
            {
                if (value != readOnlyPreset)
                {
                    readOnlyPreset = value;
                    ProcessState();
                }
            }
        }

        public bool IsInitialized
        {
            // Reads the cached user flags when a cache is pending.
            get { return IsUserFlagSet(UserFlags.Initialized); }
            set
            {
                // When value is true, Initialized is set first and Initializing is cleared
                // afterwards. The first ProcessState still sees Initializing set and yields
                // Pending; the second ProcessState produces the real state.
                SetUserFlag(UserFlags.Initialized, value);
                if (value)
                    SetUserFlag(UserFlags.Initializing, false);
            }
        }

        /// <summary>
        /// Reads only the committed flags, so during a cache it shows the state before
        /// ApplyFutureFlags.
        /// </summary>
        public bool WasInitialized
        {
            get { return WasUserFlagSet(UserFlags.Initialized); }
        }

        public bool IsInitializing
        {
            get { return IsUserFlagSet(UserFlags.Initializing); }
            set { SetUserFlag(UserFlags.Initializing, value); }
        }

        public bool ShowIconForDynamicParameters
        {
            get { return IsUserFlagSet(UserFlags.DynamicIconVisible); }
            set { SetUserFlag(UserFlags.DynamicIconVisible, value); }
        }

        public bool VirtualDeviceParameter
        {
            get { return IsUserFlagSet(UserFlags.VirtualDeviceParameter); }
            set { SetUserFlag(UserFlags.VirtualDeviceParameter, value); }
        }

        public bool TreatReadonlyAsDisabled
        {
            get { return IsUserFlagSet(UserFlags.TreatReadonlyAsDisabled); }
            set { SetUserFlag(UserFlags.TreatReadonlyAsDisabled, value); }
        }

        public bool TreatLockedAsDisabled
        {
            get { return IsUserFlagSet(UserFlags.TreatLockedAsDisabled); }
            set { SetUserFlag(UserFlags.TreatLockedAsDisabled, value); }
        }

        public bool IgnoreUserCapabilityLock
        {
            get { return IsUserFlagSet(UserFlags.IgnoreUserCapabilityLock); }
            set { SetUserFlag(UserFlags.IgnoreUserCapabilityLock, value); }
        }

        public bool IgnoreUserLock
        {
            get { return IsUserFlagSet(UserFlags.IgnoreUserLock); }
            set { SetUserFlag(UserFlags.IgnoreUserLock, value); }
        }

        /// <summary>
        /// SetDeviceModelFlag reprocesses only when the bit actually changes.
        /// </summary>
        public bool IsModified
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.ModifiedInSession); }
            set { SetDeviceModelFlag(DeviceModelFlags.ModifiedInSession, value); }
        }

        public bool WasModified
        {
            get { return WasDeviceModelFlagSet(DeviceModelFlags.ModifiedInSession); }
        }

        public bool IsValid
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.Valid); }
            set { SetDeviceModelFlag(DeviceModelFlags.Valid, value); }
        }

        public bool WasValid
        {
            get { return WasDeviceModelFlagSet(DeviceModelFlags.Valid); }
        }

        /// <summary>
        /// This and the following device flag properties are read-only mirrors of bits that only
        /// the conversion, a mask change or Reset alters.
        /// </summary>
        public bool IsUIWritable
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.UIWritable); }
        }

        public bool WasUIWritable
        {
            get { return WasDeviceModelFlagSet(DeviceModelFlags.UIWritable); }
        }

        public bool IsNotApplicable
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.NotApplicable); }
        }

        public bool WasNotApplicable
        {
            get { return WasDeviceModelFlagSet(DeviceModelFlags.NotApplicable); }
        }

        public bool IsStorageTargetDevice
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.StorageTargetDevice); }
        }

        public bool IsStorageTargetDataset
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.StorageTargetDataset); }
        }

        public bool IsStorageTargetSession
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.StorageTargetSession); }
        }

        public bool IsFreezable
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.Freezable); }
        }

        public bool FreezeBeforeWrite
        {
            get { return IsDeviceModelFlagSet(DeviceModelFlags.FreezeBeforeWrite); }
        }

        /// <summary>
        /// These four return the values ProcessState stored last, not a fresh evaluation.
        /// </summary>
        public bool IsActivated
        {
            get { return activated; }
        }

        public bool IsVisible
        {
            get { return visible; }
        }

        public bool IsEnabled
        {
            get { return enabled; }
        }

        public bool IsReadOnly
        {
            get { return readOnly; }
        }

        public DataState DataState
        {
            get { return dataState; }
        }

        public DataSource DataSource
        {
            get { return dataSource; }
        }

        /// <summary>
        /// CurrentlyModified is outside ProcessingRequiredFlags, so setting it raises no state
        /// events.
        /// </summary>
        public bool IsCurrentlyModified
        {
            get { return IsUserFlagSet(UserFlags.CurrentlyModified); }
            set { SetUserFlag(UserFlags.CurrentlyModified, value); }
        }

        public bool IsDataTypeCompliant
        {
            get { return IsUserFlagSet(UserFlags.DataTypeCompliant); }
            set { SetUserFlag(UserFlags.DataTypeCompliant, value); }
        }

        public bool WasDataTypeCompliant
        {
            get { return WasUserFlagSet(UserFlags.DataTypeCompliant); }
        }

        public bool ValidationEnabled
        {
            get { return IsUserFlagSet(UserFlags.ValidationEnabled); }
            set { SetUserFlag(UserFlags.ValidationEnabled, value); }
        }

        /// <summary>
        /// After the reset the device flags are zero and Initialized is cleared. If phase 1 does
        /// not apply, ProcessState lands in the disabled, data-state None branch. The pending
        /// future flags are left untouched.
        /// </summary>
        public void Reset()
        {
            deviceModelFlags = DeviceModelFlags.None;
            userFlags &= (~UserFlags.ResetFlags);
            ProcessState();
            // Raised after ProcessState, so handlers already see the reset state.
            if (ParameterReseted != null)
                ParameterReseted(owner, EventArgs.Empty);
        }

        public void SetFutureFlags(UserFlags additionalUserFlags, IDataObjectFlagsValue deviceModelFlags)
        {
            // The cached user flags are the current ones plus the added bits, so a cache can only
            // add user flags, never clear them.
            futureUserFlags = userFlags | additionalUserFlags;
            // The parameter hides the field of the same name. The conversion applies the current
            // AND and OR masks at caching time.
            futureDeviceModelFlags = DataObjectFlags2DeviceModelFlags(deviceModelFlags);
        }

        public void ApplyFutureFlags()
        {
            // Both caches are committed and zeroed before the single ProcessState, so the Is
            // helpers read the committed flags again during it.
            userFlags = futureUserFlags;
            futureUserFlags = UserFlags.None;

            deviceModelFlags = futureDeviceModelFlags;
            futureDeviceModelFlags = DeviceModelFlags.None;
            ProcessState();
        }

        /// <summary>
        /// The event arguments are ignored; ProcessState reads the session and connection state
        /// straight from dtmInfo.
        /// </summary>
        private void DtmSessionStateChanged(object sender, SessionStateChangedEventArgs e)
        {
            ProcessState();
        }

        private void DtmConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            ProcessState();
        }
        /// <summary>
        /// Maps each true property of the data object to one bit, then applies the masks. For
        /// example, a non-freezable object that is writable and satisfies its constraints gives
        /// UIWritable, Valid and Dynamic, before masking.
        /// </summary>
        DeviceModelFlags DataObjectFlags2DeviceModelFlags(IDataObjectFlagsValue dataObjectFlags)
        {
            DeviceModelFlags deviceModelFlags = DeviceModelFlags.None;

            if (dataObjectFlags.IsSessionModified)
            {
                deviceModelFlags |= DeviceModelFlags.ModifiedInSession;
            }

            if (dataObjectFlags.FreezeBeforeWrite)
            {
                deviceModelFlags |= DeviceModelFlags.FreezeBeforeWrite;
            }

            if (dataObjectFlags.AreConstraintsSatisfied)
            {
                deviceModelFlags |= DeviceModelFlags.Valid;
            }

            if (dataObjectFlags.IsDAWritable)
            {
                deviceModelFlags |= DeviceModelFlags.UIWritable;
            }

            if (dataObjectFlags.IsNotApplicable)
            {
                deviceModelFlags |= DeviceModelFlags.NotApplicable;
            }

            if (dataObjectFlags.IsInsecure)
            {
                deviceModelFlags |= DeviceModelFlags.Insecure;
            }

            if (dataObjectFlags.StorageTargetIsDevice)
            {
                deviceModelFlags |= DeviceModelFlags.StorageTargetDevice;
            }

            if (dataObjectFlags.StorageTargetIsDataset)
            {
                deviceModelFlags |= DeviceModelFlags.StorageTargetDataset;
            }

            if (dataObjectFlags.StorageTargetIsSession)
            {
                deviceModelFlags |= DeviceModelFlags.StorageTargetSession;
            }

            // Freezable and Dynamic are exclusive: the else branch sets Dynamic.
            if (dataObjectFlags.IsFreezable)
            {
                deviceModelFlags |= DeviceModelFlags.Freezable;
            }
            else
            {
                deviceModelFlags |= DeviceModelFlags.Dynamic;
            }

            deviceModelFlags &= deviceModelFlagsANDMask;
            deviceModelFlags |= deviceModelFlagsORMask;

            return deviceModelFlags;
        }

        /// <summary>
        /// A flag counts as set only if all of its bits are present. When any future device flags
        /// are cached, this reads the cache instead of the committed flags.
        /// </summary>
        private bool IsDeviceModelFlagSet(DeviceModelFlags flag)
        {
            if (futureDeviceModelFlags != 0)
                return (futureDeviceModelFlags & flag) == flag;
            else
                return (deviceModelFlags & flag) == flag;
        }

        /// <summary>
        /// Always reads the committed flags and ignores a pending cache.
        /// </summary>
        private bool WasDeviceModelFlagSet(DeviceModelFlags flag)
        {
            return (deviceModelFlags & flag) == flag;
        }

        /// <summary>
        /// Returns true only when the bit changed, and in that case ProcessState has already run.
        /// </summary>
        private bool SetDeviceModelFlag(DeviceModelFlags flag, bool state)
        {
            if (futureDeviceModelFlags != 0)
                DbC.Fail(this, "Cannot set device model flag state when flags are being cached!");
            // Setting tests through IsDeviceModelFlagSet, while clearing tests the committed field
            // directly, so clearing an absent bit does nothing.
            if ((state && !IsDeviceModelFlagSet(flag)) || (!state && (deviceModelFlags & flag) != 0))
            {
                if (state)
                    deviceModelFlags |= flag;
                else
                    deviceModelFlags &= ~flag;
                ProcessState();
                return true;
            }
            return false;
        }

        /// <summary>
        /// This works the same way as IsDeviceModelFlagSet, but for user flags and futureUserFlags.
        /// </summary>
        private bool IsUserFlagSet(UserFlags flag)
        {
            if (futureUserFlags != 0)
                return (futureUserFlags & flag) == flag;
            else
                return (userFlags & flag) == flag;
        }

        private bool WasUserFlagSet(UserFlags flag)
        {
            return (userFlags & flag) == flag;
        }

        /// <summary>
        /// Returns true when the bit changed. It reprocesses only for flags in
        /// ProcessingRequiredFlags.
        /// </summary>
        private bool SetUserFlag(UserFlags flag, bool state)
        {
            if (futureUserFlags != 0)
                DbC.Fail(this, "Cannot set user flag state when flags are being cached!");
            if ((state && !IsUserFlagSet(flag)) || (!state && (userFlags & flag) != 0))
            {
                if (state)
                    userFlags |= flag;
                else
                    userFlags &= ~flag;

                // For example, toggling VirtualDeviceParameter reprocesses, but toggling
                // DataTypeCompliant does not.
                if ((flag & UserFlags.ProcessingRequiredFlags) != 0)
                    ProcessState();
                return true;
            }
            return false;
        }


        /// <summary>
        /// The branches are tested in order and the first match wins: phase 1, then initializing,
        /// then nothing loaded, then not applicable, then full evaluation. Presets are applied on
        /// top of the result, and each output raises its event only if it changed.
        /// </summary>
        private void ProcessState() {
            DataState newDataState = DataState.None;
            DataSource newDataSource = DataSource.None;
            bool newActivated;
            bool newVisible;
            bool newEnabled;
            bool newReadOnly;
            bool phase1=false;
            // Phase 1 covers the cases of no information manager, an uninitialized or disabled
            // session, and an activation preset of False.
            if (dtmInfo == null) phase1=true;
            else if ((dtmInfo.SessionState & SessionState.IsInitialized) == 0) phase1=true;
            else if ((dtmInfo.SessionState & SessionState.IsDisabled) != 0) phase1=true;
            else if (activatedPreset == BooleanSetting.False) phase1=true;

            if (phase1) {
                newDataState = DataState.None;
                newDataSource = DataSource.None;
                newActivated = false;
                // Phase 1 and the next two branches keep the current visibility instead of
                // deciding it.
                newVisible = visible;
                newEnabled = false;
                newReadOnly = false;
            }
            else if (IsUserFlagSet(UserFlags.Initializing)) {
                // Initializing is tested before Initialized, so during the IsInitialized hand-over
                // this branch still wins.
                newDataState = DataState.Pending;
                newDataSource = DataSource.None;
                newActivated = true;
                newVisible = visible;
                newEnabled = false;
                newReadOnly = false;

            }
            else if (deviceModelFlags == 0 && !IsUserFlagSet(UserFlags.Initialized)) {
                // This branch applies while nothing has been loaded: the flags are zero and the
                // Initialized flag is not set.
                newDataState = DataState.None;
                newDataSource = DataSource.None;
                newActivated = true;
                newVisible = visible;
                newEnabled = false;
                newReadOnly = false;
            }
            else if (IsDeviceModelFlagSet(DeviceModelFlags.NotApplicable)) {
                // A not-applicable parameter stays activated but is hidden and disabled.
                newDataState = DataState.None;
                newDataSource = DataSource.None;
                newActivated = true;
                newVisible = false;
                newEnabled = false;
                newReadOnly = false;
            }
            else {

                // Because phase 1 excludes a null dtmInfo, the information manager can be
                // dereferenced anywhere in this branch.
                newActivated = true;
                newVisible = true;
                // The cast goes by numeric value, so each non-Automatic preset maps to the
                // DataSource with the same underlying value.
                if (dataSourcePreset != DataSourcePreset.Automatic) {
                    newDataSource = (DataSource)dataSourcePreset;
                }
                else if (IsDeviceModelFlagSet(DeviceModelFlags.StorageTargetDevice) || IsUserFlagSet(UserFlags.VirtualDeviceParameter)) {
                    // A virtual device parameter counts as device data even without the storage
                    // target bit.
                    newDataSource = DataSource.Device;
                }else if (IsDeviceModelFlagSet(DeviceModelFlags.StorageTargetDataset)) {
                    newDataSource = DataSource.Dataset;
                }
                else if (IsDeviceModelFlagSet(DeviceModelFlags.StorageTargetSession)) {
                    newDataSource = DataSource.None;
                }
                else {
                    newDataSource = DataSource.None;
                }


                // An unconnected device turns only device-sourced parameters insecure. Dataset and
                // unsourced parameters go on to the validity checks.
                if (IsDeviceModelFlagSet(DeviceModelFlags.Insecure) ||
                    (dtmInfo.ConnectionState != ConnectionState.Connected && newDataSource == DataSource.Device)) {

                    newDataState = DataState.Insecure;
                }
                else if (!IsDeviceModelFlagSet(DeviceModelFlags.Valid)) {
                    // Every flag set that lacks Valid lands here, whether it was modified or not.
                    newDataState = DataState.InvalidModified;
                }
                else {
                    // A session modification is shown only for a writable parameter. A read-only
                    // modified parameter falls through to the not-modified states.
                    if (IsDeviceModelFlagSet(DeviceModelFlags.ModifiedInSession) && IsDeviceModelFlagSet(DeviceModelFlags.UIWritable)) {
                        newDataState = DataState.ValidModified;
                    }
                    else {
                        // All four conditions must hold for this state: data comes from the
                        // dataset, the parameter is writable and user-changeable, and the
                        // application type is FDTGroup.
                        if (newDataSource == DataSource.Dataset && IsDeviceModelFlagSet(DeviceModelFlags.UIWritable) && parameterControl == ParameterControlType.UserChangeable && dtmInfo.ApplicationType == ApplicationType.FDTGroup) {
                            newDataState = DataState.NotModifiedDataset;
                        }

                        else if (IsDeviceModelFlagSet(DeviceModelFlags.Dynamic) && dtmInfo.ShowIconsForDynamicParameters && IsUserFlagSet(UserFlags.DynamicIconVisible))
                            newDataState = DataState.NotModifiedDynamic;
                        else
                            newDataState = DataState.NotModified;
                    }
                }


                // The read-only value starts as the inverse of UIWritable. Session locks can only
                // add to it.
                newReadOnly = !IsDeviceModelFlagSet (DeviceModelFlags.UIWritable) ;

                // lockBits keeps only the session's lock bits. The two ignore flags strip the
                // capability lock and the user lock from it, and any remaining bit forces
                // read-only.
                SessionState lockBits = dtmInfo.SessionState & SessionState.IsLocked;

                if (lockBits != 0) {
                    if (IsUserFlagSet(UserFlags.IgnoreUserCapabilityLock)) {
                        lockBits &= ~SessionState.IsCapabilityLocked;
                    }
                    if (IsUserFlagSet(UserFlags.IgnoreUserLock)) {
                        lockBits &= ~SessionState.IsUserLocked;
                    }
                    if (lockBits != 0) {
                        newReadOnly = true;
                    }
                }

                // Insecure data is always disabled. Beyond that, the two Treat flags can disable
                // the parameter.
                newEnabled = (newDataState != DataState.Insecure);
                // This reads lockBits after the ignore flags were applied, so an ignored lock does
                // not disable the parameter.
                if ((IsUserFlagSet(UserFlags.TreatReadonlyAsDisabled) && !IsDeviceModelFlagSet(DeviceModelFlags.UIWritable)) ||
                    (IsUserFlagSet(UserFlags.TreatLockedAsDisabled) && (lockBits != 0))) {

                    newEnabled = false;
                }
            }

            #region user preset
            // The presets also apply after phase 1 and the other early branches, so they can
            // override those branches' fixed results.
            if (dataSourcePreset != DataSourcePreset.Automatic) {
                newDataSource = (DataSource)dataSourcePreset;
            }

            if (dataStatePreset != DataStatePreset.Automatic) {
                newDataState = (DataState)dataStatePreset;
            }

            if (visiblePreset != BooleanSetting.Automatic) {
                // Convert.ToBoolean on an enum uses its underlying numeric value, where nonzero
                // gives true.
                newVisible = Convert.ToBoolean(visiblePreset);
            }

            if (enabledPreset != BooleanSetting.Automatic) {
                newEnabled = Convert.ToBoolean(enabledPreset);
            }

            if (readOnlyPreset != BooleanSetting.Automatic) {
                newReadOnly = Convert.ToBoolean(readOnlyPreset);
            }
            #endregion
            if (newDataState != dataState) {
                // ValidModified is expected only while the session is frozen. The session is
                // checked only when an information manager is present, because a DataStatePreset
                // of ValidModified reaches this line even in phase 1.
                if (newDataState == DataState.ValidModified && dtmInfo != null && (dtmInfo.SessionState & SessionState.IsFrozen) == 0) {
                    DbC.Fail (this, "A parameter can only get modified when the session is frozen! " + Environment.NewLine + "Owner: " + owner.ToString());
                }

                // The arguments are built before the field is overwritten, so they carry both the
                // new and the old state.
                DataStateChangedEventArgs e = new DataStateChangedEventArgs (newDataState, dataState);
                dataState = newDataState;
                if (DataStateChanged != null) {
                    DataStateChanged (owner, e);
                }
            }

            // Unlike DataStateChanged, these arguments carry only the new source.
            if (newDataSource != dataSource) {
                dataSource = newDataSource;
                if (DataSourceChanged != null) {
                    DataSourceChangedEventArgs e = new DataSourceChangedEventArgs (dataSource);
                    DataSourceChanged (owner, e);
                }
            }

            // The four flags share one event, raised if any one of them changed, and it carries
            // all four current values.
            if (newActivated != activated || newVisible != visible || newEnabled != enabled || newReadOnly != readOnly) {
                activated = newActivated;
                visible = newVisible;
                enabled = newEnabled;
                readOnly = newReadOnly;
                if (ParameterStateChanged != null) {
                    ParameterStateChanged (owner, new ParameterStateChangedEventArgs (activated, visible, enabled, readOnly));
                }
            }
        }

        /// <summary>
        /// Builds a multi-line diagnostic dump. It starts with object.ToString, the type name, then
        /// lists the owner and its data path if it has one, and then every input and derived field.
        /// </summary>
        public override string ToString() {
            StringBuilder returnBuilder = new StringBuilder(base.ToString());
            returnBuilder.Append(Environment.NewLine);
            if (owner != null) {
                returnBuilder.AppendFormat(" Owner: {0}{1}", owner, Environment.NewLine);
                if (owner is IDataPathProvider) {
                    returnBuilder.AppendFormat(" OwnerDataPath: '{0}' {1}{2}", (owner as IDataPathProvider).FullDataPath.ToString(), (owner as IDataPathProvider).FullDataPathValid, Environment.NewLine);
                }
            }
            returnBuilder.AppendFormat(" dtmInfo: {0}{1}", dtmInfo, Environment.NewLine);
            returnBuilder.AppendFormat(" deviceModelFlags: {0}{1}", deviceModelFlags, Environment.NewLine);
            returnBuilder.AppendFormat(" userFlags: {0}{1}", userFlags, Environment.NewLine);
            returnBuilder.AppendFormat(" parameterControl: {0}{1}", parameterControl, Environment.NewLine);
            returnBuilder.AppendFormat(" dataStatePreset: {0}{1}", dataStatePreset, Environment.NewLine);
            returnBuilder.AppendFormat(" dataSourcePreset: {0}{1}", dataSourcePreset, Environment.NewLine);
            returnBuilder.AppendFormat(" activatedPreset: {0}{1}", activatedPreset, Environment.NewLine);
            returnBuilder.AppendFormat(" visiblePreset: {0}{1}", visiblePreset, Environment.NewLine);
            returnBuilder.AppendFormat(" enabledPreset: {0}{1}", enabledPreset, Environment.NewLine);
            returnBuilder.AppendFormat(" readOnlyPreset: {0}{1}", readOnlyPreset, Environment.NewLine);
            returnBuilder.AppendFormat(" deviceModelFlagsANDMask: {0}{1}", deviceModelFlagsANDMask, Environment.NewLine);
            returnBuilder.AppendFormat(" deviceModelFlagsORMask: {0}{1}", deviceModelFlagsORMask, Environment.NewLine);

            returnBuilder.AppendFormat(" dataState: {0}{1}", dataState, Environment.NewLine);
            returnBuilder.AppendFormat(" dataSource: {0}{1}", dataSource, Environment.NewLine);
            returnBuilder.AppendFormat(" activated: {0}{1}", activated, Environment.NewLine);
            returnBuilder.AppendFormat(" visible: {0}{1}", visible, Environment.NewLine);
            returnBuilder.AppendFormat(" enabled: {0}{1}", enabled, Environment.NewLine);
            returnBuilder.AppendFormat(" readOnly: {0}{1}", readOnly, Environment.NewLine);

            return returnBuilder.ToString();
        }
    }
}
