using System;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Logging;
using DateTimeValue = BrinoLin.BasicDataTypes.DateTimeValue;

using System.Collections;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// Base class for simple record dataobjects. Records are non-complex attributes that only contains primitive (simple or int or real) members. Variant type is a RecordValue type. If more than a key/value pair is needed please consider using collection types such as MapDataObject.
    /// </summary>
    /// <seealso cref="RecordDataObjectCollection"/>
    /// <seealso cref="IDataObject"/>
    /// <seealso cref="IDataObjectPublisher"/>
    /// <seealso cref="IDataObjectObserver"/>
    /// <seealso cref="EDataObjectFlags"/>
    /// <seealso cref="IDataObjectFlags"/>
    /// <seealso cref="IDataObjectContext"/>
    /// <seealso cref="DataObjectCache"/>
    /// <seealso cref="DataObjectCacheVisitor"/>    
    public abstract class SimpleRecordDataObjectBase : RecordDataObjectBase
    {
        /// <summary>
        /// Constructs a simple record object.
        /// </summary>
        protected SimpleRecordDataObjectBase()
            : base()
        {
        }

        /// <summary>
        /// Derived classes may override this method to perform additional decoration.
        /// </summary>
        /// <param name="name">the name of the data object</param>
        /// <param name="forceInternal">if true, restricted to intrinsic/internal operation</param>
        /// <param name="initializationFinished">a delegate that should be called once initialization is complete</param>
        /// <param name="isSession">wether this is a session attribute or not</param>
        public virtual void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            // doing nothing here
        }

        /// <summary>
        /// Decorates all members of a record object.
        /// </summary>
        /// <param name="name">the name of the object</param>
        /// <param name="forceInternal">true if force to use intrinsic mode only</param>
        /// <param name="initializationFinished">a callback delegate</param>
        /// <param name="isSession">true if is session attribute</param>
        /// <param name="moduleConfig">optional config item for structures</param>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession, IDictionary moduleConfig)
        {
            // The record is decorated first, so its own device flags are set before they are
            // copied to the members.
            DataObjectContainerBase.DecorateObject(this, name, forceInternal, initializationFinished, isSession, moduleConfig);

            // if the record itself is a device parameter, all its members should be then marked as such
            if (IsDeviceParameter)
            {
                // Read once, so every member gets the same writable state.
                bool isWriteAllowed = IsDeviceWritable;
                foreach (IDataObjectBase memberAttr in Treenode.DataObjects)
                {
                    memberAttr.IsDeviceParameter = true;
                    memberAttr.IsDeviceWritable = isWriteAllowed;
                    // Members are marked virtual so they can be told apart from direct device
                    // parameters.
                    memberAttr.IsVirtualDeviceParameter = true; // using this flags mainly for the GUI to enable (only what's not virtual) or to disable (already modified sessions) certain GUI actions
                }
            }

            // The extension hook for derived classes runs last, after the members have their
            // flags.
            Decorate(name, forceInternal, initializationFinished, isSession);
        }

        internal protected override sealed void SetVariantValue(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
        {
            // Guards against re-entry through the member writes below. The flag is reset even
            // when an exception is thrown.
            if (_writingVariantValue)
                DbC.Fail(typeof(RecordDataObjectBase), "Recursion in " + GetType() + ".set_VariantValue detected!");
            _writingVariantValue = true;
            try
            {

            LogTrace.Method.Enter(this,"VariantValue_set", value);
            // Flags and value are captured before the members change, so the observers get the
            // state from before the write.
            EDataObjectFlags dofFlagsOldFlags = ((IFlagsProvider)this).FlagsEnum;

            CoDIAValue oldValue = VariantValue;

            RecordValue record = value as RecordValue;
            // The value must be a RecordValue; the cast result is used in the loop.
            DbC.Require(this, record != null, "Value is not a RecordValue");
            IDataObjectBase member = null;
            foreach (DictionaryEntry entry in record.Value)
            {
                // The previous member is passed as a lookup hint, so entries in member order
                // resolve in sequence.
                IDataObjectBase dataObject = Treenode.GetDataObject(entry.Key as string, member);
                dataObject.VariantValue = entry.Value as CoDIAValue;
                member = dataObject;
            }

            // Observers are told once for the whole record, after every member has been written,
            // not once per member.
            WriteChecksAndFireObservers(!oldValue.Equals(value), dofFlagsOldFlags, flagsToSet, flagsToReset);
            }
            finally
            {
                _writingVariantValue = false;
            }
        }

        /// <summary>
        /// Gets or sets the Variant value of this DataObject
        /// </summary>
        public sealed override CoDIAValue VariantValue
        {
            get
            {
                // Guards against re-entry while the members are being read.
                if (_readingVariantValue)
                    DbC.Fail(typeof(RecordDataObjectBase), "Recursion in " + GetType() + ".get_VariantValue detected!");
                _readingVariantValue = true;

                // A new RecordValue is built on each read from the current member values, so
                // changing it does not write back.
                RecordValue record = new RecordValue();
                foreach (IDataObjectBase memberAttribute in Treenode.DataObjects)
                    record.Add(memberAttribute.Name, memberAttribute.VariantValue);

                _readingVariantValue = false;
                return record;
            }
            set
            {
                SetVariantValue(value, EDataObjectFlags.None, EDataObjectFlags.None);
            }
        }

        /// <summary>
        /// Sets the Initial value, which will become activ with the next refreshValue()
        /// </summary>
        /// <value>The InitialVariantValue</value>
        public sealed override CoDIAValue InitialVariantValue
        {
            // Records keep no initial value of their own; assigning one always fails.
            set { DbC.Fail(this, "Dont call this on records, call it on their members"); }
        }

        /// <summary>
        /// Sets the new object state in one step
        /// </summary>
        /// <param name="value">value to have the object set to</param>
        /// <param name="flagsToSet">which flags should be added</param>
        /// <param name="flagsToReset">which flags should be removed</param>
        public sealed override void SetVariantValueAndFlags(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
        {
            // Passed straight to the members: each member fires its own observers, and the
            // record's own flags and observers are not touched here.
            RecordValue record = value as RecordValue;

            IDataObjectBase member = null;
            // A value that is not a RecordValue makes record null and throws here.
            foreach (DictionaryEntry entry in record.Value)
            {
                IDataObjectBase dataObject = Treenode.GetDataObject(entry.Key as string, member);
                dataObject.SetVariantValueAndFlags(entry.Value as CoDIAValue, flagsToSet, flagsToReset);
                member = dataObject;
            }
        }

        /// <summary>
        /// Gets or sets the Default value of this value.
        /// </summary>
        /// <value>The DefaultValue</value>
        public sealed override CoDIAValue DefaultValue
        {
            set
            {
                RecordValue record = value as RecordValue;

                IDataObjectBase member = null;
                foreach (DictionaryEntry entry in record.Value)
                {
                    IDataObjectBase dataObject = Treenode.GetDataObject(entry.Key as string, member);
                    // Member defaults are set first, and then the record's stored default.
                    dataObject.DefaultValue = entry.Value as CoDIAValue;
                    member = dataObject;
                }
                base.DefaultValue = value;
            }
            get
            {
                // Built from the member defaults, not from the value stored by base.DefaultValue.
                RecordValue record = new RecordValue();
                foreach (IDataObjectBase memberAttribute in Treenode.DataObjects)
                    record.Add(memberAttribute.Name, memberAttribute.DefaultValue);

                return record;
            }
        }

        /// <summary>
        /// Returns true if any write command on the device is active
        /// </summary>
        /// <value>Any write access active</value>
        public override bool RecordIsWriteCommandActive
        {
            get
            {
                // Reads only the record's own flag, while the setter writes only the members.
                return IsWriteCommandActive;
            }
            set
            {
                foreach (IDataObjectBase memberAttribute in Treenode.DataObjects)
                    memberAttribute.IsWriteCommandActive = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag telling whether value in a DataObject is synchronized with device, if applicable
        /// </summary>
        public override bool RecordIsSourceSynchronized
        {
            get
            {
                return IsSourceSynchronized;
            }
            set
            {
                // The record's flag has to follow its members; the assert checks this after the
                // write.
                foreach (IDataObjectBase memberAttribute in Treenode.DataObjects)
                    memberAttribute.IsSourceSynchronized = value;
                // post condition: the following should be true: Value = IsSourceSynchronized;
                DbC.Assert(this, IsSourceSynchronized == value, "RecordIsSourceSynchronized_set failed");
            }
        }

        /// <summary>
        /// Gets or sets a flag to signal whether record member is currently applicable (by default true, if there is a IsNotApplicable dependeny, please see accompanying documentation for further details).
        /// </summary>
        /// <value>True if current record is not applicable</value>
        public override bool RecordIsNotApplicable
        {
            get
            {
                return IsNotApplicable;
            }
            set
            {
                // Written to every member.
                foreach (IDataObjectBase memberAttribute in Treenode.DataObjects)
                    memberAttribute.IsNotApplicable = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag telling whether the record member is accessible from DA
        /// </summary>
        public override bool RecordIsDAWritable
        {
            get
            {
                return IsDAWritable;
            }
            set
            {
                foreach (IDataObjectBase memberAttribute in Treenode.DataObjects)
                    memberAttribute.IsDAWritable = value;
            }
        }

        /// <summary>
        /// Add a dependency to every member of this record object.
        /// </summary>
        /// <param name="cause">the new cause for transitive refreshing</param>
        protected override void PropagateAddRootRefreshCauseToRecordMembers(IAttribute cause)
        {
            // Every member gets the cause, so a refresh of it reaches each member.
            foreach (IDataObjectBase memberAttribute in Treenode.DataObjects)
                memberAttribute.AddRefreshCause(cause);
        }

        /// <summary>
        /// Removes a dependency to every member of this record object.
        /// </summary>
        /// <param name="cause">the new cause for transitive refreshing</param>
        protected override void PropagateRemoveRootRefreshCauseToRecordMembers(IAttribute cause)
        {
            foreach (IDataObjectBase memberAttribute in Treenode.DataObjects)
                memberAttribute.RemoveRefreshCause(cause);
        }
    }
}
