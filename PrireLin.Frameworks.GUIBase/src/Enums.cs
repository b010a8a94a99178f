using System;
using System.ComponentModel;
using PrireLin.Infrastructure.Helper;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Reason for forced unregistrations (in case the controller was unregistered, but not destroyed yet)
    /// </summary>
    public enum ReleaseReason
    {
        /// <summary>
        /// called when SessionControllerHelper.UnregisterControlSessionController() is called.
        /// Usually the SessionController doesn't care about this reason.
        /// </summary>
        ControlUnregistered,
        /// <summary>
        /// Called when the whole user interface gets closed. (It will be called on control-wise
        /// basis for each control of every controller)
        /// Typically, the SessionController releases all internal resources.
        /// </summary>
        GuiClosed,
        // The name the grid rows use for the GUI being closed and its controls destroyed
        Destruction = GuiClosed,
    }


    /// <summary>
    /// Notification delegate which reports whether a sequence can continue.
    /// </summary>
    /// <param name="canContinue">True if the sequence can continue.</param>
    public delegate void SequenceResultDelegate(bool canContinue);

    ///<summary>
    ///Notification delegate which is used to shedule the result of a session action. 
    ///It is called by SessionManager. Depending of the type of read-/write action, the propagation of digital values to
    ///provisional values and actual values is completed to true.
    ///</summary>
    public delegate void ReadCompleteNotificationDelegate(CoDIAException exception, BrinoLin.Services.Application.DataAccess.DataAccessService.ReadResponseData[] dataObjects);

    /// <summary>
    /// Notification delegate which is used to shedule the result of a session action. 
    /// It is called by SessionManager. Depending of the type of read-/write action, the propagation of digital values to 
    /// provisional values and actual values is completed to true.
    /// </summary>
    /// <param name="exception">This object describes if an exception occurred, while the action was completed.</param>
    public delegate void SessionActionCompleteNotificationDelegate(CoDIAException exception);
    ///<summary>
    ///Notification delegate which is used to shedule the result of a session action. 
    ///It is called by SessionManager. Depending of the type of read-/write action, the propagation of digital values to
    ///provisional values and actual values is completed to true.
    ///</summary>
    public delegate void WriteCompleteNotificationDelegate(CoDIAException exception, Int32[] clientRefs);

    /// <summary>
    /// controlling what kind of input processing should be executed by the controls
    /// </summary>
    public enum InputMode
    {
        /// <summary>
        /// block input while control value is written
        /// </summary>
        BlockMode,
        /// <summary>
        /// don't block control while control value is written back to the device
        /// </summary>
        DirectMode,
        // The name the session buttons use for block mode: no value is written before the session action
        None = BlockMode,
        // Input modes that the numeric text boxes and the GUI manager name and that nothing sets here
        OperatorMode,
        InformationAndInput,
        SimpleMode,
        AdministrativeMode,
    }

    /// <summary>
    /// This enum describes how the status list controls behaves when the underlying list adapter is modified
    /// </summary>
    public enum LabelText
    {
        /// <summary>
        /// Automatically altered to the entry's label (e.g. for validation purposes)
        /// </summary>
        Automatic,
        /// <summary>
        /// the entry's label will always be applied as button text.
        /// </summary>
        FixedText,
    }

    ///<summary>
    /// Specifies the instance data sets states of a GTM or in that context known as the dirty bit
    ///</summary>
    public enum InstanceDataSetState
    {
        ///<summary>
        ///Instance data set is invalid and modified.
        ///</summary>
        [
        EnumEntryImage("FdtIcons", "DataState.InvalidModified"), 
        EnumEntryLabel("FdtStrings", "InstanceDataSetState.InvalidModified",
        "d59d28ce-da88-4b04-b74f-3ce7b33cc216",
        "Instance data set is invalid modified",
        "Description for instance data set state 'InvalidModified'")
        ] 
        InvalidModified = 0,

        ///<summary>
        ///The Instance data set is unequal to that of the device.
        ///</summary>
        [
        EnumEntryImage("FdtIcons", "InstanceDataSetState.UnequalToDevice"),
        EnumEntryLabel("FdtStrings", "InstanceDataSetState.UnequalToDevice",
        "80b51f3d-6240-41f9-94cd-c672e1a98cf5",
        "Instance data set and device data set are unequal",
        "Description for instance data set state 'UnequalToDevice'")
        ]
        UnequalToDevice = 1,

        ///<summary>
        ///The Instance data set is default.
        ///</summary>
        [
        EnumEntryImage,
        EnumEntryLabel("FdtStrings", "InstanceDataSetState.Default",
        "98c11c26-cd50-4852-90bf-fb254ede8dd7",
        "Default",
        "Description for instance data set state 'Default'")
        ]
        Default = 2,

    }

    /// <summary>
    /// possible values of session action
    /// </summary>
    public enum SessionAction
    {
        /// <summary>
        /// Nothing interested in...
        /// </summary>
        [EnumEntryLabel]
        None = 0,
        /// <summary>
        /// Download device parameters to provisional/transient values.
        /// </summary>
        [EnumEntryLabel("PrireLin.CommonStrings", "SessionAction.Freeze",
           "d5ce225c-58a7-449c-8e52-306357d8e91d", "Freeze", "Used e.g. on a button that triggers the freeze action.")]
        Freeze = 1,
        /// <summary>
        /// Upload provisional/transient values to device.
        /// </summary>
        [EnumEntryLabel("PrireLin.CommonStrings", "SessionAction.Apply",
            "db0753c2-2686-46d5-8de9-2f3870e943a4", "Apply", "Used e.g. on a button that triggers the apply action.")]
        Apply = 2,
        /// <summary>
        /// Download device parameters to actual values
        /// </summary>
        [EnumEntryLabel("PrireLin.CommonStrings", "SessionAction.Revert",
        "00d4d652-47f8-4799-b8f6-750514e6a36f", "Revert", "Used e.g. on a button that triggers the revert action.")]
        Revert = 4,
        /// <summary>
        /// Closes a GTM when in the dialog session, used as "Close"
        /// </summary>
        [EnumEntryLabel("PrireLin.CommonStrings", "SessionAction.Close",
            "9d6a47e9-9a84-4341-a23f-c88b3964c9eb", "Close", "Used e.g. on a button that triggers the close-dialog action.")]
        Close = 8,
        /// <summary>
        /// Wrapper for Apply and Close
        /// </summary>
        [EnumEntryLabel("PrireLin.CommonStrings", "SessionAction.Ok",
            "d7ecf6e4-fa0f-46ef-b9fb-baeadbb4dcf6", "OK", "Used e.g. on a button that triggers the Ok action (Apply and Close)." )
        ]
        Ok = 16,
        /// <summary>
        /// Wrapper for Revert and Close
        /// </summary>
        [EnumEntryLabel("PrireLin.CommonStrings", "SessionAction.Cancel",
         "3220576f-3fd5-4ff9-a523-7a8ae7815717", "Cancel", "Used e.g. on a button that triggers the cancel action (Revert and Close).")
        ]
        Cancel = 32,
        // The name the wizard actions use for "no session action"
        NoChange = None
    }

    /// <summary>
    /// Event to indicate a change of the overall SessionState
    /// </summary>
    public delegate void SessionStateChangedEventHandler(object sender, SessionStateChangedEventArgs e);

    /// <summary>
    /// overall state
    /// </summary>
    [Flags]
    public enum SessionState
    {
        /// <summary>
        /// Default value, not yet initialized
        /// </summary>
        Uninitialized = 0,
        /// <summary>
        /// Flag to test, if session is initialized
        /// </summary>
        IsInitialized = 983040,
        /// <summary>
        /// Session is initialized
        /// </summary>
        Initialized = 65536,        
        /// <summary>
        /// flag to test all type of locking
        /// </summary>
        IsDisabled = 61440,
        /// <summary>
        /// session has been disabled from a controller
        /// </summary>
        Disabled = 4096,
        /// <summary>
        /// flag to check, if any type of locking is active
        /// </summary>
        IsLocked = 4080,
        /// <summary>
        /// session is locked temporarily
        /// </summary>
        LockedTemporarily = 16,
        /// <summary>
        /// session has been locked depending on dataset state
        /// </summary>
        LockedDataset = 32,
        /// <summary>
        /// session has been locked depending on user capabilities
        /// </summary>
        LockedUserCapabilities = 64,
        /// <summary>
        /// session has been locked depending on resticted frame state
        /// </summary>
        LockedRestrictedFrame = 128,
        /// <summary>
        /// session has been locked depending on user state
        /// </summary>
        LockedUser = 256,
        /// <summary>
        /// session has been locked depending on transfer state
        /// </summary>
        LockedUpDownload = 512,
        /// <summary>
        /// flag to check state 'freeze'
        /// </summary>
        IsFrozen = 15,
        /// <summary>
        /// session has been frozen
        /// </summary>
        Frozen = 1,
        /// <summary>
        /// session is return to unfreeze state
        /// </summary>
        Unfreezing = 2,
        // The names the parameter state and the GUI manager use for these bits
        IsCapabilityLocked = LockedUserCapabilities,
        IsUserLocked = LockedUser,
        Unfrozen = Unfreezing,
        // The modification state of the session as the RalveZo offline GUI (107) tests it: no bit set is
        // an unmodified session, the two bits a validly or invalidly modified one (not set by the GUI manager yet).
        Unmodified = Uninitialized,
        ValidationOk = 0x100000,
        ValidationFailed = 0x200000,
    }

    /// <summary>
    /// Event to indicate a change of the license state
    /// </summary>
    public delegate void LicenseStateChangedEventHandler(object sender, LicenseStateChangedEventArgs e);

    /// <summary>
    /// parameter list licence state
    /// </summary>
    public enum LicenseState
    {
        /// <summary>
        /// state is not yet initialized (default value after object instantiation)
        /// </summary>
        Uninitialized = 0,
        /// <summary>
        /// a complete state update of the licence server request is can't be done, because no
        /// LicenseServices module has been loaded.
        /// </summary>
        NotLicensed,
        /// <summary>
        /// the complete state update was processed sucessfully. All erraneous and all valid DCAServer objects 
        /// can be requested.
        /// </summary>
        CompletelyLicensed,
        // A licence with limits: the GUI manager disables the session for it as for NotLicensed
        LimitedlyLicensed,
    }

    /// <summary>
    /// Notification delegate which is called when a controller wants to release its associated session.
    /// </summary>
    /// <param name="sender">The releasing object.</param>
    /// <param name="e">Describes the kind of releasing.</param>
    public delegate void ReleaseEventHandler(object sender, ReleaseEventArgs e);

    /// <summary>
    /// Actions reported to observers
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ObserverAction
    {
        /// <summary>
        /// observer is registered
        /// </summary>
        Register = 0,
        /// <summary>
        /// observer is released
        /// </summary>
        Release = 1,
        /// <summary>
        /// observer subscribes
        /// </summary>
        Subscribe = 2,
        /// <summary>
        /// observer unsubscribes
        /// </summary>
        Unsubscribe = 3,
        /// <summary>
        /// observed properties have changed
        /// </summary>
        PropertiesChanged = 4,
        /// <summary>
        /// a refresh of the observer is required
        /// </summary>
        RefreshRequired = 5,
    }

    /// <summary>
    /// Event to indicate an observer action
    /// </summary>
    public delegate void ObserverActionEventHandler(object sender, ObserverActionEventArgs e);

    /// <summary>
    /// Event to indicate an observer error
    /// </summary>
    public delegate void ObserverErrorEventHandler(object sender, ObserverErrorEventArgs e);

    /// <summary>
    /// Event to indicate an observer update
    /// </summary>
    public delegate void ObserverUpdateEventHandler(object sender, ObserverUpdateEventArgs e);

    /// <summary>
    /// Event to indicate a change of a parameter's property
    /// </summary>
    public delegate void ParameterPropertyChangedEventHandler(object sender, ParameterPropertyChangedEventArgs e);

    /// <summary>
    /// Event to indicate a change of a parameter's state
    /// </summary>
    public delegate void ParameterStateChangedEventHandler(object sender, ParameterStateChangedEventArgs e);

    /// <summary>
    /// Interface for controlling method which is processed by ProgressForm supporting classes
    /// </summary>
    public interface IProgressInformationProvider
    {
        /// <summary>
        /// This method opens a progress animation form.
        /// </summary>
        /// <param name="clientReference">Client object requesting this function</param>
        /// <param name="progressCaption">Caption of the progress information</param>
        bool CreateProgressInformation(object clientReference, string progressCaption);
        /// <summary>
        /// Updates the progress animation form for the specified percentage value.
        /// </summary>
        /// <param name="clientReference">Client object requesting this function</param>
        /// <param name="percentage">A percentage overall state. (e.g. (int) (100 * counter) / numberOfItems)</param>
        void UpdateProgressInformation(object clientReference, int percentage);
        /// <summary>
        /// Updates the progress animation form with the passed caption.
        /// </summary>
        /// <param name="clientReference">Client object requesting this function</param>
        /// <param name="caption">The new progress form caption.</param>
        void UpdateProgressInformation(object clientReference, string caption);
        /// <summary>
        /// Closes the progress animation form.
        /// </summary>
        /// <param name="clientReference">Client object requesting this function</param>
        void DestroyProgressInformation(object clientReference);
    }


    /// <summary>
    /// Interface for controlling all methods and properties of a SessionManager
    /// </summary>
    public interface ISessionManager
    {
        /// <summary>
        /// Allow to perform a special action about session management.
        /// </summary>
        /// <param name="action">Action the controller wants to perform.</param>
        void PerformSessionAction(SessionAction action);

        /// <summary>
        /// Suspends observer registration. Needed e.g. if item control is recreated.
        /// </summary>
        void SuspendObserverRegistration();

        /// <summary>
        /// Suspends observer registration for the given handler.
        /// </summary>
        void SuspendObserverRegistration(object handler);

        /// <summary>
        /// Resumes observer registration.
        /// </summary>
        /// <returns> True if all observer registrations could be resumed, else false.</returns>
        bool ResumeObserverRegistration();

        /// <summary>
        /// Resumes observer registration for the given handler.
        /// </summary>
        /// <returns> True if all observer registrations could be resumed, else false.</returns>
        bool ResumeObserverRegistration(object handler);

        /// <summary>
        /// Returns the number of suspended observer registrations.
        /// </summary>
        /// <returns>The number of suspended observer registrations.</returns>
        int ObserverRegistrationSuspendedCount { get; }

        /// <summary>
        /// Returns the number of suspended observer registrations for the given handler.
        /// </summary>
        /// <returns>The number of suspended observer registrations for the given handler.</returns>
        int GetObserverRegistrationSuspendedCount(object handler);
    }

    /// <summary>
    /// Event to indicate a change of any of a device's instance data sets states.
    /// </summary>
    public delegate void InstanceDataSetStateChangedEventHandler(object sender, InstanceDataSetStateChangedEventArgs e);

    /// <summary>
    /// Event to indicate a change of a subscription's value.
    /// </summary>
    public delegate void SubscriptionValueChangedEventHandler(object sender, SubscriptionValueChangedEventArgs e);

    /// <summary>
    /// Event to indicate a change of any device's capabilities
    /// </summary>
    public delegate void UserCapabilitiesChangedEventHandler(object sender, UserCapabilitiesChangedEventArgs e);

}

namespace PrireLin.Frameworks.GUIBase.AggregationClasses
{
    /// <summary>
    /// Event to indicate a data path calculation
    /// </summary>
    public delegate void DataPathCalculationEventHandler(object sender, DataPathCalculationEventArgs e);

    ///<summary>
    /// data path processing modes
    ///</summary>
    public enum DataPathProcessing
    {
        /// <summary>
        /// datapath is processed automatically (default). Processing is triggered by setting the datapath property.
        /// </summary>
        Automatic,
        /// <summary>
        /// datapath processing is performed manually (method 'ProcessDataPath').
        /// </summary>
        Custom,
    }

    ///<summary>
    /// specifies wether parameter read-write access is supported by the ParameterControl
    ///</summary>
    public enum ParameterControlType
    {
        /// <summary>
        /// parameter properties are not shown. ParameterControl can be used as usual control.
        /// </summary>
        None,
        /// <summary>
        /// user changeable (read-write access). dynamic symbols are shown, as well as warning symbols.
        /// Value changes are written back to the device.
        /// </summary>
        UserChangeable,
        /// <summary>
        /// dynamic properties are displayed. Value changes are not written back.
        /// </summary>
        ReadOnly,
    }
}
