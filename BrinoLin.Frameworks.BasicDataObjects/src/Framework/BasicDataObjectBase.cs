using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using System;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
    /// <summary>
    /// This class implements common functionality of all BasicDataObjects.
    /// It is derived from <see cref="SyncPublisherBase" /> and implements 
    /// <see cref="IBasicDataObjectBase" /> and <see cref="ILinkedList" />.
    /// <para></para>
    /// Implements the following proprties:
    /// <list type="bullet">
    /// <item>Tag, FullQualifiedName, BaseName, Parent and Name properties (implements IBasicDataObjectName)</item>
    /// <item>DefaultValue property (implements IBasicDataObjectBase)</item>
    /// <item>CopyVariantValue property (implements IBasicDataObjectBase)</item>
    /// <item>Implements IBasicDataObjectStateWritable (Flag operations and semantics)</item>
    /// <item>ILinkedList implementation (Next property)</item>
    /// </list>
    /// </summary>
    public abstract class BasicDataObjectBase : SyncPublisherBase
                                , IBasicDataObjectBase
                                , IBasicDataObjectName
                                , IBasicDataObjectStateWritable
                                , ILinkedList
                                , IInstanceInfo
    {

        #region IBasicDataObjectValue Members and IBasicDataObjectState Members

        public abstract BrinoLin.BasicDataTypes.CoDIAValue VariantValue
        {
            get;
            set;
        }
        public abstract BrinoLin.BasicDataTypes.CoDIAValue InitialVariantValue
        {
            set;
        }

        /// <summary>
        /// Flags wrapped as state
        /// </summary>
        public BrinoLin.BasicDataTypes.IBasicDataObjectFlagsValue Flags
        {
            get {
                // Each read wraps the current flags in a new object, so changing the returned
                // value does not change this object.
                return new BasicDataObjectFlagsValue(_flags);
            }
            set {
                DbC.RequireParameterNotNull(this, value);

                BasicDataObjectFlagsValue bdov = value as BasicDataObjectFlagsValue;
                // Only the concrete flags class is accepted, because its raw bits are copied
                // directly.
                DbC.Assert(this, bdov != null, "invalid flags class");

                // Save last flags
                EBasicDataObjectFlags lastFlags = _flags;

                // Write new flags
                _flags = bdov.Value;

                // Fire observers if flags have changed 
                if (lastFlags != _flags) {
                    FireSubscriber(BasicPublishingReasons.ConstFlagsChanged, Flags);
                }
            }
        }

        #endregion

        /// <summary>
        /// Handles change notifications of contained variables.
        /// Default behavior: upwards change notification
        /// </summary>
        public virtual void ChangeNotification(IBasicObject dataObject, IBasicPublishingReasons reason, object argument)
        {
            if (Parent != null) {
                Parent.ChangeNotification(dataObject, reason, argument);
            }
        }

        /// <summary>
        /// Notify subscribers if things change
        /// </summary>
        public override void FireSubscriber(IBasicPublishingReasons reason, object argument)
        {
            // Own subscribers are notified first, then the parent. Both happen on every fire.
            base.FireSubscriber(reason, argument);

            // Notify parent as typical behaviour is upwards change notification
            if (Parent != null) {
                Parent.ChangeNotification(this, reason, argument);
            }
        }

        #region IBasicDataObjectName Members

        public string Tag
        {
            get;
            set;
        }

        public BrinoLin.BasicDataTypes.CoDIAValue DefaultValue
        {
            get;
            set;
        }

        public BrinoLin.BasicDataTypes.CoDIAValue CopyVariantValue
        {
            get {
                // Requires a non-null value; the caller receives a clone, so changes to it do not
                // reach the stored value.
                return (BrinoLin.BasicDataTypes.CoDIAValue)VariantValue.Clone();
            }
            set {
                LogTrace.Method.Enter(this, "CopyVariantValue_set", value);

                // The incoming value is cloned before it is written, so the caller keeps no alias
                // to the stored value; the write still fires observers.
                VariantValue = (BrinoLin.BasicDataTypes.CoDIAValue)value.Clone();
            }
        }

        protected virtual void WriteChecksAndFireObservers(bool valueChanged)
        {
            if (valueChanged) {
                FireSubscriber(BasicPublishingReasons.ConstValueChangedWritten, VariantValue);
            } else {
                FireSubscriber(BasicPublishingReasons.ConstValueWritten, VariantValue);
            }
        }

        public IBasicDataObjectParent Parent
        {
            get;
            set;
        }

        public BrinoLin.BasicDataTypes.DataObjectReferenceValue FullQualifiedName
        {
            get {
                // The name is built recursively from the parent's name plus Tag, so a detached
                // object cannot produce one.
                DbC.Require(this, Parent != null, "DataObjects MUST have parents");

                return new DataObjectReferenceValue(Parent.FullQualifiedName, Tag);
            }
        }

        public BrinoLin.BasicDataTypes.DataObjectReferenceValue BaseName
        {
            get {
                DbC.Require(this, Parent != null, "DataObjects MUST have parents");

                return new DataObjectReferenceValue(Parent.BaseName, Tag);
            }
        }

        public string Name
        {
            get {
                return Tag;
            }
            set {
                // Any write fails the contract; Name always mirrors Tag.
                DbC.Fail(this, "Data Object names cannot be written");
                DbC.Assert(this, value != null, "value cannot be null");
            }
        }

        #endregion

        #region ILinkedList Members

        /// <summary>
        /// This variable exists ONLY to serve as a one way linked list to loop through in order to find
        /// the queue of change data objects. Thus can be saved a structure LINK per dataobject
        /// </summary>
        public ILinkedList Next
        {
            get {
                return _next;
            }
            set {
                // An element can be linked only while unlinked, or be unlinked by setting null, so
                // it sits in the queue at most once.
                DbC.Require(this, (_next == null) || (value == null), "You can only queue this element once");
                _next = value;
            }
        }

        private ILinkedList _next;

        #endregion

        #region Flags handling

        /// <summary>
        /// Dynamically determines the state of the given flag
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        protected bool DynamicFlagState(EBasicDataObjectFlags flag)
        {
            return ((_flags & flag) != 0);
        }

        /// <summary>
        /// Dynamically sets the state of the given flag
        /// </summary>
        /// <param name="flag">Flag to change</param>
        protected void SetDynamicFlagState(EBasicDataObjectFlags flag, bool state)
        {
            // Save last flags
            EBasicDataObjectFlags lastFlags = _flags;

            if (state) {
                _flags |= flag;
            } else {
                // Clearing only masks out the given bits and leaves the other flags unchanged.
                _flags = _flags & ~flag;
            }

            // Fire observers if flags have changed 
            if (lastFlags != _flags) {
                FireSubscriber(BasicPublishingReasons.ConstFlagsChanged, Flags);
            }
        }

        /// <summary>
        /// allow read/write-access from Interfaces for DA with external read access
        /// </summary>
        public bool IsDAWritable
        {
            get {
                return DynamicFlagState(EBasicDataObjectFlags.DAWritable);
            }
            set {
                SetDynamicFlagState(EBasicDataObjectFlags.DAWritable, value);
            }
        }

        /// <summary>
        /// control change of rights for attribute at a server if it is automatically changed
        /// dependend on the state of other attributes
        /// </summary>
        public bool IsNotApplicable
        {
            get {
                return DynamicFlagState(EBasicDataObjectFlags.NotApplicable);
            }
            set {
                SetDynamicFlagState(EBasicDataObjectFlags.NotApplicable, value);
            }
        }

        /// <summary>
        /// control change of rights for attribute at a server if it is automatically changed
        /// dependend on the state of other attributes
        /// </summary>
        public bool IsApplicable
        {
            // Inverse view of the NotApplicable bit; no separate flag is stored.
            get {
                return !DynamicFlagState(EBasicDataObjectFlags.NotApplicable);
            }
            set {
                SetDynamicFlagState(EBasicDataObjectFlags.NotApplicable, !value);
            }
        }

        /// <summary>
        /// identifies attributes which should be excluded for any logging/backup operations
        /// should be default propagated to any upper levels
        /// </summary>
        public bool IncludeInPersistence
        {
            get {
                return DynamicFlagState(EBasicDataObjectFlags.Persistent);
            }
            set {
                SetDynamicFlagState(EBasicDataObjectFlags.Persistent, value);
            }
        }

        #endregion Flags handling

        public override string ToString()
        {
            // Throws if no value has been set, while ContextInfo below guards against null.
            return VariantValue.ToString();
        }


        #region IInstanceInfo Members

        string IInstanceInfo.ContextInfo()
        {
            string info = "Value: \"";
            if (VariantValue != null) {
                info += VariantValue.ToString();
            } else {
                info += "<not available>";
            }
            info += "\" Flags: " + Flags;

            return info;
        }

        string IInstanceInfo.InstanceName()
        {
            // Checks Parent first, because FullQualifiedName requires a parent.
            if (Parent != null) {
                return FullQualifiedName.ToString();
            } else {
                return "<not available>";
            }
        }

        #endregion



        #region Data Members

        private EBasicDataObjectFlags _flags;

        #endregion

    } // class BasicDataObjectBase

} //namespace
