using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Filters;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// Base class for all record data objects.
    /// </summary>
    public abstract class RecordDataObjectBase : DataObjectBase, IRecordDataObjectBase, IFlagsProvider, IDataObjectManagement
    {
        /// <summary>
        /// These flags are set by the treenode instead of the treenode state data object.
        /// </summary>
        private const EDataObjectFlags TreenodeFlags = EDataObjectFlags.SessionModified
            | EDataObjectFlags.WriteCommandActive
            | EDataObjectFlags.NotSourceSynchronized
            | EDataObjectFlags.ConstraintsSatisfied
            | EDataObjectFlags.NotApplicable
            | EDataObjectFlags.ConstraintsNotCalculatable
            | EDataObjectFlags.DependenciesNotCalculatable;

        /// <summary>
        /// Flags that should always be false/not set in a record.
        /// </summary>
        private const EDataObjectFlags AlwaysFalseFlags = EDataObjectFlags.DAWritable
            | EDataObjectFlags.Persistent
            | EDataObjectFlags.Printable
            | EDataObjectFlags.Freezable
            | EDataObjectFlags.BypassSessionManagement
            | EDataObjectFlags.OnlinePersistent;

        #region Member data
        /// <summary>
        /// The tree node associated with this record.
        /// </summary>
        private DataObjectTreeNode _treeNode;

        /// <summary>
        /// Flags that are stored in the treenode only.
        /// </summary>
        private EDataObjectFlags _treeNodeFlags;

        /// <summary>
        /// Flag that is set when the variant value is being set. All upward flags propagation
        /// must be blocked then and is re-executed when the variant value is set.
        /// If this is a record, this flag also is true if WriteChecksAndFireObservers is
        /// to be called from a treenode write command (i.e. the treenode containers may be
        /// inconsistent, for performance reasons). In a record member, this flag may not be
        /// set if DeviceValue is written.
        /// </summary>
        protected internal bool _writingVariantValue;

        /// <summary>
        /// Command has reached the variant data object and therefore calls to substitutes are possible.
        /// We need to distinguish whether the variant data object (or a record member by
        /// a variant value write command) triggered a write command for all the members
        /// in the current record or if the user just wrote the device value. In the latter
        /// case, only the variant object knows about the changes it has made, so the record
        /// members need to fire a notification. In the former case, we prevent the members
        /// from firing because after the device read command all data objects are up-to-date.
        /// In the case of a variant value write, we prevent them from propagating SetRoofRefreshCause
        /// so we do not get duplicates of those.
        /// </summary>
        protected internal bool _readingVariantValue;

        /// <summary>
        /// Command has reached the device data object and therefore calls to members of this
        /// record are permissible. The problem is: one member may be a variant data object, the
        /// other a record and so on. Thus, a data object that is not a device will not get any
        /// firing from a WriteChecksAndFireObservers in a member of a record unless all records
        /// between in the hierarchy also send their observers. You can imagine the enormous overhead
        /// and also the possibility of endless loops if some irregularly designed devices do not
        /// really fire in a write command. Thus we need a special flag to prevent all the records
        /// from firing their observers if a DeviceValue is written.
        /// </summary>
        protected internal bool _writingDeviceValue;

        /// <summary>
        /// Event handling prevention flag.
        /// </summary>
        private bool _preventRecursionForNodeState;

        /// <summary>
        /// Re-entrancy guard for member events, separate from the node state guard so that a node
        /// state update can still arrive while a member event is being handled.
        /// </summary>
        private bool _preventRecursionForMembers;

        #endregion

        #region Initialization
        /// <summary>
        /// This criterion needs to be implemented by each derived record. Derived records are IRecordDataObjectBase as well.
        /// The MetaRecordCreator puts its <c>Decorate</c> algorithm in here.
        /// </summary>
        /// <param name="name">The name the Decorate function determines internally (if forceInternal is false), otherwise the default name.</param>
        /// <param name="forceInternal">If true, and the Decorate function specificially looks for a member with name "Internal", this member is used to retrieve
        /// data object decoration.</param>
        /// <param name="initializationFinished">If not null, a callback can be specified that is invoked when decoration/initialization finished.</param>
        /// <param name="isSession">True if this is a session copy of a record, false else.</param>
        /// <param name="moduleConfig">The module configuration (load configuration for multi load modules).</param>
        public abstract void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession, System.Collections.IDictionary moduleConfig);

        /// <summary>
        /// Call the parameterless version of the constructor.
        /// </summary>
        protected RecordDataObjectBase()
        {
            // Construction logic lives in Constructor so CreateNewInstance can run the same setup
            // on the copy it creates.
            Constructor();
        }

        /// <summary>
        /// Shared construction logic, also used for newly created instances.
        /// </summary>
        private void Constructor()
        {
            // Each record owns exactly one treenode, and this record is its data object.
            _treeNode = new DataObjectTreeNode(this);

            // The handler receives both node state flag updates and member events. Dispose removes
            // it again.
            _treeNode.TreeElementEvent += new DataObjectTreeElementEventDelegate(_treeNode_TreeElementEvent);
        }

        /// <summary>
        /// This method is used if this object is added into another container. It should create
        /// a copy of this very object (without configurable entries such as isOnline, name
        /// and others).
        /// </summary>
        /// <returns>A copy of <I>this</I>.</returns>
        internal override IDataObjectManagement CreateNewInstance()
        {
            // The new instance gets its own treenode bound to itself, with the event handler
            // subscribed, before it is handed out.
            RecordDataObjectBase prototype = (RecordDataObjectBase)base.CreateNewInstance();

            // Call the parameterless constructor manually
            prototype.Constructor();

            return prototype;
        }

        #region Treenode functionality
        /// <summary>
        /// Get the tree node if this data object is a top-level treenode in a container.
        /// </summary>
        public IDataObjectToplevelTreenode ToplevelTreenode
        {
            get
            {
                // A record always lives below a container through its treenode, so asking for a
                // top-level treenode is a contract failure. The null return is only reached if
                // DbC.Fail returns.
                DbC.Fail(this, "Records can never be top-level treenodes");
                return null;
            }
        }

        /// <summary>
        /// This data object's treenode. Returns the record's treenode.
        /// </summary>
        public IDataObjectTreeNode Treenode
        {
            get { return _treeNode; }
        }

        /// <summary>
        /// Set a context information available to all data objects in a record.
        /// As this record is no preliminary root data object, this is only a convenience method
        /// and forwards the request to the record tree node.
        /// </summary>
        /// <param name="name">Name of the context element.</param>
        /// <param name="value">The value of the context element.</param>
        public void SetContext(string name, object value)
        {
            Treenode.SetContext(name, value);
        }

        /// <summary>
        /// Just some method that wraps the following: first, take the treenode context dictionary.
        /// Second, take the data object specific context. Third, merge those two.
        /// </summary>
        protected internal override System.Collections.IDictionary CombinedDataObjectAndParentContext
        {
            get
            {
                // Attributes have no context, so asking for it is a contract failure.
                DbC.Require(this, !IsAttribute, "Attributes do not have context information");

                // The combined dictionary starts as a copy of the treenode context. The object
                // specific entries are added to it afterwards.
                System.Collections.IDictionary combinedDictionary =
                    new ContextDictionary(Treenode.Context);

                System.Collections.IDictionary dataObjectContext =
                    DataObjectSpecificContext;

                // With no object specific context, the result holds only the treenode context.
                if (dataObjectContext != null)
                {
                    // Add the data object specific contexts to the combined dictionary.
                    foreach (System.Collections.DictionaryEntry d in dataObjectContext)
                        combinedDictionary.Add(d.Key, d.Value);
                }

                return combinedDictionary;
            }
        }
        #endregion
        #region Initialization
        /// <summary>
        /// This function should never be called: it is after all a record and the container should
        /// take care of initialization!
        /// </summary>
        /// <param name="name">Object name.</param>
        /// <param name="isSession">True: create session copy.</param>
        /// <param name="moduleConfig">Not used.</param>
        public void InitializeFull(string name, bool isSession, System.Collections.IDictionary moduleConfig)
        {
            // A record is initialized by the container it is placed in, never on its own.
            DbC.Fail(this, "Records need not be initialized: put the record into a container!");
        }

        /// <summary>
        /// This function should never be called: it is after all a record and the container should
        /// take care of initialization!
        /// </summary>
        /// <param name="name">Object name.</param>
        /// <param name="isSession">True: create session copy.</param>
        /// <param name="moduleConfig">Not used.</param>
        public void InitializeFullOnline(string name, bool isSession, System.Collections.IDictionary moduleConfig)
        {
            // Same rule as InitializeFull. Online initialization also comes from the container.
            DbC.Fail(this, "Records need not be initialized: put the record into a container!");
        }

        /// <summary>
        /// This function should never be called: it is after all a record and the container should
        /// take care of initialization!
        /// </summary>
        /// <param name="name">Object name.</param>
        /// <param name="isOnline">False to disable device value and communication functionality.</param>
        /// <param name="isSession">True: create session copy.</param>
        /// <param name="moduleConfig">Not used.</param>
        public void BasicInitialization(string name, bool isOnline, bool isSession, System.Collections.IDictionary moduleConfig)
        {
            // Same rule as InitializeFull.
            DbC.Fail(this, "Records need not be initialized: put the record into a container!");
        }

        /// <summary>
        /// Records can get initialization data once they are initialized. This passes initData down the hierarchy.
        /// </summary>
        /// <param name="initData">Some initialization data.</param>
        public virtual void Initialize(System.Collections.IDictionary initData)
        {
            // Initialization data is passed to the container of every subnode. A record without
            // subnodes ignores it.
            foreach (IDataObjectTreeNode childNode in Treenode.Subnodes)
                childNode.Container.Initialize(initData);
        }
        #endregion

        #endregion

        #region IDataObjectBase Members

        /// <summary>
        /// Create a static copy of this record.
        /// </summary>
        public sealed override DataObjectTemplate StaticTemplate
        {
            get
            {
                return base.StaticTemplate;
            }
        }

        /// <summary>
        /// Determines if a data object is a record data object
        /// </summary>
        /// <returns>True.</returns>
        public sealed override bool IsRecord
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Retrieves the parent the data object belongs to. This is joint with the underlying
        /// treenode. The <c>::DataObject.Treenode.Parent</c> method is used.
        /// </summary>
        /// <returns>The data object's parent.</returns>
        public sealed override IDataObjectParent Parent
        {
            get { return _treeNode.Parent; }
            // The parent is always the treenode's parent, so assignments are ignored.
            set { }
        }

        #region Device value handling
        /// <summary>
        /// The device value of a record is not calculated from the record members in a top-down
        /// direction (this is not possible).
        /// Generally spoken, the DeviceValue indexer is only available in variant data objects.
        /// </summary>
        public sealed override CoDIAValue DeviceValue
        {
            get
            {
                // The value is built from the members through the derived RecordDeviceValue.
                // PrototypeCreationFinished requires the filter to be Dummy.
                return DeviceFilter.Reverse(RecordDeviceValue);
            }
            set
            {
                LogTrace.Method.Enter(this, "DeviceValue_set", value);

                // Remember flags here, SetFlags (in WriteChecksAndFireObservers) does
                // not work if flags are already set.
                EDataObjectFlags oldFlags = ((IFlagsProvider)this).FlagsEnum;

                // No need to push to members as commands do not ever pop to
                // this level (current level is the one with the device value).
                // We do not need a preliminary UV, so we can directly use the device value

                // Remember the old device value
                CoDIAValue oldDeviceValue = RecordDeviceValue;
                // While the record device value is being assigned, member events do not fire the
                // record's subscribers and flag change notifications are suppressed. The members
                // are updated from the device value itself.
                _writingDeviceValue = true;
                // Set the new device value
                RecordDeviceValue = DeviceFilter.Forward(value);

                // Reset before WriteChecksAndFireObservers so the record fires its own
                // notification exactly once, after all members hold the new value.
                _writingDeviceValue = false;

                // The value counts as changed only if the new record device value differs from the
                // old one. Resetting NotSourceSynchronized marks every member as source
                // synchronized (see WriteChecksAndFireObservers).
                WriteChecksAndFireObservers(!oldDeviceValue.Equals(RecordDeviceValue), oldFlags,
                    EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            }
        }

        /// <summary>
        /// Get the device value of the underlying device data object hierarchy.
        /// </summary>
        public sealed override CoDIADeviceValue CommunicationDeviceValue
        {
            get { return base.CommunicationDeviceValue; }
            set { base.CommunicationDeviceValue = value; }
        }

        /// <summary>
        /// Get the record device value.
        /// </summary>
        public abstract CoDIAValue RecordDeviceValue { get; set; }
        #endregion

        #region Flags handling
        /// <summary>
        /// Flags are constructed <u>from</u> the treenode state object and their members.
        /// </summary>
        EDataObjectFlags IFlagsProvider.FlagsEnum
        {
            get
            {
                // A record's flags are the flags set on the record itself, ORed with the flags
                // taken from the node state data object. Neither part ever holds the other part's
                // flags.
                EDataObjectFlags combinedFlags = _flags;
                combinedFlags |= _treeNodeFlags;
                return combinedFlags;
            }
        }

        #region Flags Define
        /// <summary>
        /// Record specific flags checker.
        /// </summary>
        /// <param name="flags">Flags to check.</param>
        internal override void CheckNewFlags(EDataObjectFlags flags)
        {
            // The outer test is only a shortcut for the common case. The two requirements give
            // separate messages for treenode flags and for flags that only members may carry.
            if ((flags & (TreenodeFlags
                | AlwaysFalseFlags)) != 0)
            {
                DbC.Require(this,
                    (flags & TreenodeFlags) == 0,
                    "Tried to set flags that are summed up from members. Affected record: " + this.Tag);

                DbC.Require(this, (flags & AlwaysFalseFlags) == 0,
                    "Tried to set flags on a record that only make sense on a record member. Affected record: " + this.Tag);
            }
        }
        #endregion
        #endregion

        #region Flags Define
        /// <summary>
        /// Record specific writer method. Records ignore this method.
        /// </summary>
        protected internal sealed override void WriteChecks(bool valueChanged)
        {
            // Binary value flags for records are established in the treenode.
        }

        /// <summary>
        /// Called in the process of cloning the static member into the real data object
        /// member. This must call the method together with InitializeFromDefinition.
        /// InitializeFromDefinition must not contain values that are different of different
        /// instances of a data object. This is rather the method's job.
        /// This method is used when a static data object is cloned (i.e. a prototype) and therefore
        /// used for an instance of a module.
        /// </summary>
        /// <param name="prototypeDataObject">The data object that contains the values that are used for <c>InitializeFromDefinition</c>.</param>
        void IDataObjectManagement.InitializeFromPrototype(IDataObjectBase prototypeDataObject)
        {
            RecordDataObjectBase prototypeRecord = prototypeDataObject as RecordDataObjectBase;

            DbC.Assert(this, prototypeRecord != null, "Cannot clone RecordDataObjectBase from non-RecordDataObjectBase");

            // Just set the flags here. We don't need definitional value clone members.
            Flags = new DataObjectFlagsValue(prototypeRecord._flags);
        }
        #endregion
        #region Specific record IRecord members
        /// <summary>
        /// Is a record applicable? This only makes sense if all members are special applicable data objects,
        /// then the NotApplicable flag is set only if all members are applicable. Else, the record
        /// is always applicable and this returns always true.
        /// </summary>
        public bool RecordIsApplicable
        {
            // Derived from RecordIsNotApplicable. Setting either property sets the other to its
            // negation.
            get { return !RecordIsNotApplicable; }
            set { RecordIsNotApplicable = !value; }
        }

        /// <summary>
        /// True if the record is not applicable.
        /// </summary>
        public abstract bool RecordIsNotApplicable { get; set; }

        /// <summary>
        /// Should this record treenode be saved? Simply ask all the members and OR them.
        /// Records that aren't even members can be persistent as well (they go into a separate
        /// container).
        /// </summary>
        public virtual bool RecordIsPersistent
        {
            get
            {
                // Collects every data object in the treenode hierarchy that has Persistent set.
                // The record itself can never carry Persistent (AlwaysFalseFlags), so the answer
                // comes from its members only.
                DataObjectCollectorVisitor visitor = new DataObjectCollectorVisitor(EDataObjectFlags.Persistent,
                    EDataObjectFlags.None, null);

                Treenode.VisitHierarchy(visitor);

                // One persistent data object anywhere in the hierarchy is enough to make the
                // record persistent. An empty hierarchy gives false.
                return visitor.GetDataObjects().Count > 0;
            }
        }

        /// <summary>
        /// Check the record specific constraints once the prototype has been created.
        /// </summary>
        public override void PrototypeCreationFinished()
        {
            // Records cannot be attributes. CombinedDataObjectAndParentContext depends on this as
            // well.
            DbC.Require(this, !IsAttribute, "Records cannot be attributes");
            // The device value is converted only in the members. A second filter on the record
            // would convert the same value twice.
            DbC.Require(this, DeviceFilter is Dummy,
                "Records should not have device filters (there would be two independent places where the device value is being converted)");

            base.PrototypeCreationFinished();
        }

        /// <summary>
        /// True if the <c>DeviceValue</c> of this record is writeable. This flag is usually
        /// summed up from the members or composed otherwise. The attribute itself does not give
        /// record containers the possibility to access this information, so this is disabled
        /// here.
        /// </summary>
        public abstract bool RecordIsDAWritable { get; set; }

        /// <summary>
        /// True when a writeCommand is active for this record. This is true if at least one
        /// data object in my hierarchy is currently in write command, but not written. Cannot
        /// be set for this data object as it is a record, but all subscribing subobjects must remove
        /// their flag (but they are contained in other records which set their write command flag
        /// accordingly).
        /// </summary>
        public abstract bool RecordIsWriteCommandActive { get; set; }

        /// <summary>
        /// True if one or more members of the record are applicable.
        /// </summary>
        public bool OneOrMoreMembersAreApplicable
        {
            get
            {
                return Treenode.OneOrMoreMembersAreApplicable;
            }
        }

        /// <summary>
        /// True if all members of the record have constraints satisfied.
        /// </summary>
        public bool AllMembersConstraintsSatisfied
        {
            get
            {
                return Treenode.AllMembersConstraintsSatisfied;
            }
        }

        /// <summary>
        /// True if the record is source-synchronized. This is true if the record contains
        /// no members that are not SourceSynchronized (i.e. if it is not contained in a subscribed
        /// list or the SourceDataObject was not assigned).
        /// </summary>
        public abstract bool RecordIsSourceSynchronized { get; set; }

        /// <summary>
        /// True if one or more members of the record are session-modified.
        /// </summary>
        public bool OneOrMoreMembersAreSessionModified
        {
            get
            {
                return Treenode.OneOrMoreMembersAreSessionModified;
            }
        }
        #endregion
        #region IDataObjectLifecycle members
        /// <summary>
        /// Dispose all members, then end.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(false) does nothing, so there is no finalizer work to keep.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose some nodes event handlers.
        /// </summary>
        /// <param name="disposing">True: user called Dispose, false: GC did.</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                LogTrace.Method.Disposing(this);

                // A new delegate with the same target and method equals the subscribed one, so
                // this removes the subscription. The handler is removed before the treenode is
                // disposed, so a late event cannot reach this record.
                _treeNode.TreeElementEvent -= new DataObjectTreeElementEventDelegate(_treeNode_TreeElementEvent);
                _treeNode.Dispose();
            }
        }
        #endregion
        #region IManagement members
        /// <summary>
        /// Get debug information.
        /// </summary>
        public override string ContextInfo()
        {
            // Once the treenode is disposed, only a placeholder is returned instead of reading the
            // value or flags.
            if (!_treeNode.IsDisposed)
            {
                string info = "Value: \"";
                CoDIAValue variantValue = VariantValue;
                if (!object.ReferenceEquals(variantValue, null))
                    info += variantValue.ToString();
                else
                    info += "<not available>";
                // The flags shown are the same combination as FlagsEnum.
                return info + "\" Flags: " + (_flags | _treeNodeFlags);
            }
            else
                return "<not available>";
        }
        #endregion
        #region ITreeElementSubscriber members
        /// <summary>
        /// Handle flag updates in record members.
        /// </summary>
        /// <param name="sender">The attribute that raised the event.</param>
        /// <param name="reason">The publishing reasons.</param>
        /// <param name="argument">Additional event argument.</param>
        void _treeNode_TreeElementEvent(IAttribute sender, IPublishingReasons reason, object argument)
        {
            // Events from the node state data object carry the flags the treenode collects from
            // the members. Only the TreenodeFlags part is kept, and the guard drops a nested node
            // state event raised while this one is being handled.
            if (sender == _treeNode.NodeStateDataObject)
            {
                if (_preventRecursionForNodeState)
                    return;
                _preventRecursionForNodeState = true;

                // This is only called from treenode state data object
                // the treenode state data object is a DataObjectFlagsValue, so we can 
                // safely cast it to this type
                // The treenode state object contains some flags of the records that
                // were collected because of the underlying tree node structure.
                EDataObjectFlags oldTreenodeFlags = _treeNodeFlags;
                // We don't need outside treenode flags
                EDataObjectFlags treenodeFlagsToSet =
                    ((sender as DataObjectFlagsDataObject).Value
                    as DataObjectFlagsValue).Value & TreenodeFlags;

                // Read the combined flags before replacing _treeNodeFlags, so the comparison below
                // sees the change as listeners see it (own flags OR treenode flags).
                EDataObjectFlags oldFlags = ((IFlagsProvider)this).FlagsEnum;

                // Set the flags (do not call SetFlags, this has other behaviour)
                _treeNodeFlags = treenodeFlagsToSet;

                // Fire "writing completed" only if something really changed
                EDataObjectFlags newFlags = ((IFlagsProvider)this).FlagsEnum;
                // Nothing fires when the new treenode flags leave the combined value unchanged.
                // FireFlagsChanged also stays silent while a variant or device value is being
                // written.
                if (oldFlags != newFlags)
                    FireFlagsChanged(oldFlags);

                _preventRecursionForNodeState = false;
            }
            else if (!_preventRecursionForMembers)
            {
                // A member event that comes back into this handler while another member event is
                // being handled is dropped. This stops the members from bouncing notifications
                // between each other through the record.
                _preventRecursionForMembers = true;

                IDataObjectBase dataObject = sender as IDataObjectBase;

                // Attribute senders are ignored. Only real member data objects cause refresh cause
                // handling or a notification from the record.
                if (!((IAttribute)dataObject).IsAttribute)
                {
                    // If we write a value from the device data object to the record, invoking writing by the
                    // device command, informing the member data objects is obsolete because they are
                    // updated already and we don't want to cause propagating write checks. Same is if
                    // the record member calls for the write command on the device data object: the
                    // other record members should not go and read again. Only if the variant value
                    // is read/written (In both WriteChecksAndFireObservers and DeviceValue ReadChecksAndFireObservers),
                    // all other record
                    // members should be notified.
                    if( !_writingVariantValue
                        // On fast devices, the value and update logic from one member may
                        // propagate to other members and destroys the first value. Thus, if
                        // we write the first member from the device, always notify the other
                        // members as the device is the only guy that has a clue what has been
                        // written.
                        && !_writingDeviceValue
                        // Firing could be done on any(!) flag change but we need
                        // performance improvements here.
                        && (reason.ValueChanged | reason.UnsynchronizedWritten) )
                        FireSubscriber(reason, null);

                    // The following two events aren't bubbled up further, but resolved at the record
                    // that triggered them.
                    if (reason.PropagateAddRootRefreshCause)
                        AddRefreshCause(argument as IAttribute);
                    // The add and remove refresh cause reasons are handled at this record and are
                    // not bubbled up further.
                    if (reason.PropagateRemoveRootRefreshCause)
                        RemoveRefreshCause(argument as IAttribute);
                }

                _preventRecursionForMembers = false;
            }
        }
        #endregion
        #region DataObjectBase members
        /// <summary>
        /// Propagate a SetRootRefreshCause to my record fellows.
        /// </summary>
        /// <param name="cause">The refresh cause.</param>
        protected abstract void PropagateAddRootRefreshCauseToRecordMembers(IAttribute cause);

        /// <summary>
        /// Propagate a ResetRootRefreshCause to my record fellows.
        /// </summary>
        /// <param name="cause">The refresh cause.</param>
        protected abstract void PropagateRemoveRootRefreshCauseToRecordMembers(IAttribute cause);

        /// <summary>
        /// Extend the base <c>DataObjectBase::FireSubscriber</c> by propagating the
        /// AddRootRefreshCause and RemoveRootRefreshCause.
        /// </summary>
        public sealed override void FireSubscriber(IPublishingReasons reason, object argument)
        {
            // If a reason carries both add and remove, only the add is passed to the members.
            if (reason.PropagateAddRootRefreshCause)
                PropagateAddRootRefreshCauseToRecordMembers(argument as IAttribute);
            else if (reason.PropagateRemoveRootRefreshCause)
                PropagateRemoveRootRefreshCauseToRecordMembers(argument as IAttribute);

            // Members receive the refresh cause before the subscribers of this record are
            // notified.
            base.FireSubscriber(reason, argument);
        }

        /// <summary>
        /// Extend the base <c>::WriteChecksAndFireObservers</c> with record specifics.
        /// These are the propagation of the NotSourceSynchronized flag down the hierarchy
        /// (so that no member disturbs the update in a direct communication).
        /// </summary>
        protected sealed override void WriteChecksAndFireObservers(bool valueChanged, EDataObjectFlags oldFlags,
            EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
        {
            // Now ask all members if they are SourceSynchronized or not. If they are, we contain the
            // flag as well, else we remove it. The reason is that the record itself does not know about
            // any changes of these flags (the treenode containers are not updated in WriteChecks, see
            // the warning there).
            // This is bloody performance hurting in the initial install process as it does not occur
            // within a device change, so there is not already a recursive write check function
            // running.
            // On top of this, we set _writingVariantValue since an install process triggers NotSourceSynchronized
            // flags and these flags must not be send upward.
            bool oldWVV = _writingVariantValue;
            // Setting member flags below raises member events. With this flag set, those events do
            // not fire the record's subscribers and flag changes are not sent upward. The previous
            // value is restored afterwards rather than false, so an outer variant value write
            // keeps its suppression.
            _writingVariantValue = true;
            // NotSourceSynchronized is one of the TreenodeFlags, which a record may not hold
            // itself. Setting or resetting it is therefore applied to every member, and the
            // record's own value then follows from the treenode.
            if ((flagsToSet & EDataObjectFlags.NotSourceSynchronized) != 0)
            {
                foreach (IDataObjectBase member in Treenode.DataObjects)
                    ((IDataObjectStateWritable)member).IsSourceSynchronized = false;

                // Removed before calling base so the record's own flags never receive a treenode
                // flag.
                flagsToSet &= ~EDataObjectFlags.NotSourceSynchronized;
            }
            if ((flagsToReset & EDataObjectFlags.NotSourceSynchronized) != 0)
            {
                foreach (IDataObjectBase member in Treenode.DataObjects)
                    ((IDataObjectStateWritable)member).IsSourceSynchronized = true;

                // Same as above, for the reset case.
                flagsToReset &= ~EDataObjectFlags.NotSourceSynchronized;
            }
            _writingVariantValue = oldWVV;

            // Base runs with _writingVariantValue back at its previous value, so its notifications
            // are not suppressed by the member loop.
            base.WriteChecksAndFireObservers(valueChanged, oldFlags, flagsToSet, flagsToReset);
        }

        /// <summary>
        /// Fire the subscribers that listen to this data object.
        /// </summary>
        private void FireFlagsChanged(EDataObjectFlags oldFlags)
        {
            // Avoid dirty/incomplete values in the middle.
            if (!_writingVariantValue && !_writingDeviceValue)
                FireSubscriber(
                    PublishingReasons.CreateFlagsChanged,
                    oldFlags);
        }
        #endregion
        #endregion
    }
}
