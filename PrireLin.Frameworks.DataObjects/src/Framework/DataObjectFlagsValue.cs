using System;
using System.Xml;
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// General class for DataObjectFlags
    /// </summary>
    [Serializable]
    public class DataObjectFlagsValue : GenericEnumValueBase<EDataObjectFlags>, IDataObjectFlagsValue
    {
        /// <summary>
        /// Construct a DataObjectFlagsValue with EDataObjectFlags.None iflag
        /// </summary>
        public DataObjectFlagsValue()
            : this(EDataObjectFlags.None)
        {
        }

        /// <summary>
        /// Construct a DataObjectFlagsValue from 
        /// </summary>
        /// <param name="flags">enum describing the flags</param>
        public DataObjectFlagsValue(EDataObjectFlags flags) :
            base(flags)
        {
        }

        /// <summary>
        /// Check if a given flag is set
        /// </summary>
        /// <param name="flag">flag to check</param>
        /// <returns>true if flag is set</returns>
        protected virtual bool DynamicFlagState(EDataObjectFlags flag)
        {
            // True if any bit of the given mask is set. Example: Value=0b0110 and flag=0b0010
            // gives true.
            return (Value & flag) != 0;
        }

        /// <summary>
        /// Gets a flag telling whether a write access is currently in progress
        /// </summary>
        /// <value>true if a write is in progress</value>
        public bool IsWriteCommandActive
        {
            get { return DynamicFlagState(EDataObjectFlags.WriteCommandActive); }
        }

        /// <summary>
        /// Gets a flag telling whether current value of the data object is secure
        /// </summary>
        /// <value>true if current value is insecure</value>
        public bool IsInsecure
        {
            get
            {
                // Counted as secure only when synchronized with the source and both constraints
                // and dependencies are calculable; even then a not-applicable object counts as
                // insecure.
                if (IsSourceSynchronized && !ConstraintsNotCalculatable && !DependenciesNotCalculatable)
                    return IsNotApplicable;
                // Any missing synchronization or calculation makes the value insecure.
                return true;
            }
        }

        /// <summary>
        /// Gets a flag telling whether value in a DataObject is synchronized with device, if applicable
        /// </summary>
        /// <value>true if is synchronized (such as, not dirty)</value>
        public bool IsSourceSynchronized
        {
            // Stored as a negative flag, so an object with no flags set counts as synchronized.
            get { return !DynamicFlagState(EDataObjectFlags.NotSourceSynchronized); }
        }

        /// <summary>
        /// Returns wether the flags passed denote a source synchronized value
        /// </summary>
        /// <param name="flags">the flags to check</param>
        /// <returns>true if source synchronized</returns>
        public static bool SourceSynchronized(EDataObjectFlags flags)
        {
            // Static form of IsSourceSynchronized for a raw enum with no value object. Example:
            // None gives true.
            return (flags & EDataObjectFlags.NotSourceSynchronized) == 0;
        }

        /// <summary>
        /// Gets a flag indicating whether not all constraints for an attribute have been calculated yet. To be used ALSO if the value has already been calculated. Hence, constraints have to be evaluated in time since last change of value to indicate whether value still is valid.
        /// </summary>
        /// <value>true if not calculateable</value>
        public bool ConstraintsNotCalculatable
        {
            get { return DynamicFlagState(EDataObjectFlags.ConstraintsNotCalculatable); }
        }

        /// <summary>
        /// Gets a flag indicating whether not all dependencies for an attribute's value have been calculated yet.
        /// </summary>
        /// <value>true if not calculateable</value>
        public bool DependenciesNotCalculatable
        {
            get { return DynamicFlagState(EDataObjectFlags.DependenciesNotCalculatable); }
        }

        /// <summary>
        /// Gets a flag telling whether the value is accessible from DA
        /// </summary>
        /// <value>true if is dareadable</value>
        public bool IsDAReadable
        {
            // Stored as a negative flag, so an object with no flags set is DA readable.
            get { return !DynamicFlagState(EDataObjectFlags.NotDAReadable); }
        }

        /// <summary>
        /// Gets a flag telling whether the value is accessible from DA for writing
        /// </summary>
        /// <value>true if is dawritable</value>
        public bool IsDAWritable
        {
            // Unlike readability this is a positive flag, so an object with no flags set is not DA
            // writable.
            get { return DynamicFlagState(EDataObjectFlags.DAWritable); }
        }

        /// <summary>
        /// Gets a flag to signal whether data object is currently applicable (by default true, if there is a IsNotApplicable dependeny, please see accompanying documentation for further details).
        /// </summary>
        /// <value>true if not applicable</value>
        public bool IsNotApplicable
        {
            get { return DynamicFlagState(EDataObjectFlags.NotApplicable); }
        }

        /// <summary>
        /// Gets a flag to signal whether data object is currently applicable (by default true, if there is a IsNotApplicable dependeny, please see accompanying documentation for further details).
        /// </summary>
        /// <value>true if applicable</value>
        public bool IsApplicable
        {
            // The inverse of IsNotApplicable; with no flags set the object is applicable.
            get { return !DynamicFlagState(EDataObjectFlags.NotApplicable); }
        }

        /// <summary>
        /// Gets a flag telling whether the data object has been modified in the current session.
        /// </summary>
        /// <value>true if is session modified</value>
        public bool IsSessionModified
        {
            get { return DynamicFlagState(EDataObjectFlags.SessionModified); }
        }

        /// <summary>
        /// Gets a flag to signal whether all constraints are satisfied currently (without changing value)
        /// </summary>
        /// <value>true if constraints are satisfied</value>
        public bool AreConstraintsSatisfied
        {
            get { return DynamicFlagState(EDataObjectFlags.ConstraintsSatisfied); }
        }

        /// <summary>
        /// Gets a flag telling whether revert should not be done for this data object, neither when constraints are not satisfied nor when currently not applicable.
        /// </summary>
        /// <value>true if is no revert</value>
        public bool NoRevert
        {
            get { return DynamicFlagState(EDataObjectFlags.NoRevert); }
        }
        /// <summary>
        /// Gets a flag telling whether to revert the DataObject to it's DefaultValue when until all constraints are satisfied or as long as is not applicable.
        /// </summary>
        /// <value>true if is revert to default</value>
        public bool RevertToDefault
        {
            get { return DynamicFlagState(EDataObjectFlags.RevertToDefault); }
        }

        /// <summary>
        /// Gets a flag to signal whether to revert DataObject to last applied value, if constraints are not satisfied or if not applicable.
        /// </summary>
        /// <value>true if revert to last applied value must be done</value>
        public bool RevertToLastAppliedValue
        {
            get { return DynamicFlagState(EDataObjectFlags.RevertToLastAppliedValue); }
        }

        /// <summary>
        /// Gets a flag telling whether the DataObject is included in the device parameters saved in sessions
        /// </summary>
        /// <value>true if is include in persistence</value>
        public bool IncludeInPersistence
        {
            get { return DynamicFlagState(EDataObjectFlags.Persistent); }
        }

        /// <summary>
        /// Gets a flag telling whether the data object is included in the device parameters saved in sessions while device is online
        /// </summary>
        /// <value>true if is include in persistence during online</value>
        public bool IncludeInOnlinePersistence
        {
            get { return DynamicFlagState(EDataObjectFlags.OnlinePersistent); }
        }

        /// <summary>
        /// Gets a flag telling whether the session changes of this DataObject are storage when attached to a Device
        /// </summary>
        /// <value>true if storage target is device</value>
        public bool StorageTargetIsDevice
        {
            get { return DynamicFlagState(EDataObjectFlags.StorageTargetDevice); }
        }
        /// <summary>
        /// Gets a flag telling whether the session changes of this DataObject are stored neither in the Device nor in the Session
        /// </summary>
        /// <value>true if storage target is dataset</value>
        public bool StorageTargetIsDataset
        {
            get
            {
                // Dataset is the fallback when neither the device nor the session flag is set; it
                // has no bit of its own.
                if (!DynamicFlagState(EDataObjectFlags.StorageTargetDevice) && !DynamicFlagState(EDataObjectFlags.StorageTargetSession))
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Gets a flag telling whether the session changes of this DataObject are storage in the Session
        /// </summary>
        /// <value>true if storage target is session</value>
        public bool StorageTargetIsSession
        {
            get { return DynamicFlagState(EDataObjectFlags.StorageTargetSession); }
        }

        /// <summary>
        /// Gets a flag telling whether the value can be printed
        /// </summary>
        /// <value>true if is printable</value>
        public bool IsPrintable
        {
            get { return DynamicFlagState(EDataObjectFlags.Printable); }
        }

        /// <summary>
        /// Gets a flag telling whether the data object refers to a parameter of a device
        /// </summary>
        /// <value>true if is device parameter</value>
        public bool IsDeviceParameter
        {
            get { return DynamicFlagState(EDataObjectFlags.Device); }
        }

        /// <summary>
        /// Gets a flag telling whether a data object is a virtual device parameter
        /// </summary>
        /// <value>true if is virtual device parameter</value>
        public bool IsVirtualDeviceParameter
        {
            get { return DynamicFlagState(EDataObjectFlags.VirtualDeviceParameter); }
        }

        /// <summary>
        /// Gets a flag telling whether access to a device parameter is denied
        /// </summary>
        /// <value>true if is access denied</value>
        public bool IsDeviceAccessDenied
        {
            get { return DynamicFlagState(EDataObjectFlags.DeviceAccessDenied); }
        }

        /// <summary>
        /// Gets a flag telling whether a parameter of a device is writable in general
        /// </summary>
        /// <value>true if is device writable</value>
        public bool IsDeviceWritable
        {
            get { return DynamicFlagState(EDataObjectFlags.DeviceWritable); }
        }

        /// <summary>
        /// Gets a flag telling whether a parameter of a device is freezable
        /// </summary>
        /// <value>true if is freezable</value>
        public bool IsFreezable
        {
            get { return DynamicFlagState(EDataObjectFlags.Freezable); }
        }

        /// <summary>
        /// Gets a flag telling whether this data object is not managed at all in the session (handled in special managers)
        /// </summary>
        /// <value>
        ///   <c>true</c> if [bypass session management]; otherwise, <c>false</c>.
        /// </value>
        public bool BypassSessionManagement
        {
            get { return DynamicFlagState(EDataObjectFlags.BypassSessionManagement); }
        }

        /// <summary>
        /// Gets a flag telling whether to perform a freeze before writing this parameter
        /// </summary>
        /// <value>
        ///   <c>true</c> if [freeze before write]; otherwise, <c>false</c>.
        /// </value>
        public bool FreezeBeforeWrite
        {
            // Stored as a negative flag, so freezing before a write happens by default.
            get { return !DynamicFlagState(EDataObjectFlags.NoFreezeBeforeWrite); }
        }

        /// <summary>
        /// Gets a flag telling whether writedevice should perform ApplyToCurrent operation after writing parameters
        /// </summary>
        /// <value>
        ///   <c>true</c> if no apply operation on write should be performed; otherwise, <c>false</c>.
        /// </value>
        public bool NoApplyOnWrite
        {
            get { return DynamicFlagState(EDataObjectFlags.NoApplyOnWrite); }
        }

        /// <summary>
        /// Gets a flag telling whether the applicable state of a data object should be propagated to its dependent data objects
        /// </summary>
        /// <value>
        ///   <c>true</c> if [applicable propagation inhibited]; otherwise, <c>false</c>.
        /// </value>
        public bool ApplicablePropagationInhibited
        {
            get { return DynamicFlagState(EDataObjectFlags.ApplicablePropagationInhibited); }
        }

        /// <summary>
        /// Gets a flag telling whether the filter should fire an event onEveryWrite
        /// </summary>
        /// <value>
        ///   <c>true</c> if [fire event on every write]; otherwise, <c>false</c>.
        /// </value>
        public bool FireEventOnEveryWrite
        {
            get { return DynamicFlagState(EDataObjectFlags.FireEventOnEveryWrite); }
        }

        /// <summary>
        /// Performs a bitwise and with another IBasicDataObjectFlagsValue
        /// </summary>
        /// <param name="other">the other flag</param>
        /// <returns>true is bits and'ed not false</returns>
        public bool TestBinaryAnd(IBasicDataObjectFlagsValue other)
        {
            // Requires other to be non-null.
            DbC.RequireParameterNotNull(this, other);
            // Only flags of this same class can be compared; for any other type, DbC.Fail is
            // raised and the result is false.
            if (!(other is DataObjectFlagsValue))
            {
                DbC.Fail(this, "Comparing flags of different base classes: this=DataObjectFlagsValue; other=" + other.GetType().FullName);
                return false;
            }

            DataObjectFlagsValue flags = other as DataObjectFlagsValue;
            // True if the two masks share at least one bit, not if they are equal.
            return (Value & flags.Value) != 0;
        }

        /// <summary>
        /// Deserializes a value from an XML element.
        /// </summary>
        /// <param name="e">The XML element to deserialize from.</param>
        public override object Deserialize(XmlElement e)
        {
            // Builds a new value from the parsed enum and leaves this instance unchanged.
            return new DataObjectFlagsValue(DeserializeInternal(e));
        }


        #region IDataObjectFlagsValue Members
        IDataObjectFlagsValue IDataObjectFlagsValue.Clone()
        {
            // The enum is a value type, so a new wrapper is enough for an independent copy.
            return new DataObjectFlagsValue(Value);
        }
        #endregion
        #region IBasicDataObjectFlagsValue Members
        /// <summary>
        /// Deep copies a basic type value.
        /// </summary>
        /// <returns>a deep copy</returns>
        public IBasicDataObjectFlagsValue Clone()
        {
            return new DataObjectFlagsValue(Value);
        }
        #endregion
    }
}
