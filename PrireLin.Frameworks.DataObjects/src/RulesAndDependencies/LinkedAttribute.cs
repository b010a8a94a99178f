/*
 * Presents another data object under its own tag and parent. Nearly every value, state, flag,
 * refresh and metadata member is forwarded to that object, so a write through either one is seen
 * by both. Only the name, parent, list link and subscriber list belong to the proxy itself. The
 * constructor subscribes it to the linked object as a listener. When the first using subscriber
 * arrives it switches to a using subscription, and when the last one leaves it switches back.
 * Every change the linked object publishes is re-fired to the proxy's own subscribers, and members
 * that only children would call fail the contract.
 */
using System;
using System.Collections;
using System.ComponentModel;

using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

using PrireLin.Services.Units;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	/// <summary>
	/// Registered under Tag and Parent, but holds no value or state of its own: all of it lives in
	/// _linkedObject.
	/// </summary>
	internal sealed class LinkedAttribute : SyncPublisherBase, IDataObjectBase, IAttribute, ISyncPublisher, IRefreshRelation,
		IDataObjectParent, IDataObjectName, IDataObjectContext, IDataObjectStateWritable, IDataObjectState, IBasicDataObjectState,
		IDataObjectFlagsWritable, IDataObjectFlags, IDeviceStateWritable, IDeviceState,
		PrireLin.Frameworks.DataObjects.Framework.ILinkedList, IFlagsManagement, IFlagsProvider, ISyncSubscriber
	{
		#region Class interface

		/// <summary>
		/// Always fails the contract and returns null. A LinkedAttribute cannot exist without the
		/// linked object, tag and parent that the constructor takes.
		/// </summary>
		public IDataObjectBase CreateNewInstance()
		{
			DbC.Fail(this, "Not implemented: no empty constructor");
			return null;
		}
		#endregion

		/// <summary>
		/// Subscribing as a listener here means changes reach ChangedIndication before anyone uses
		/// the proxy. linkedObject must not be null, because it is dereferenced on the next line.
		/// </summary>
		public LinkedAttribute(IDataObjectBase linkedObject, string tag, IDataObjectParent parent)
		{
			_linkedObject = linkedObject;
			_linkedObject.AddListeningSubscriber(this);
			Tag = tag;
			Parent = parent;
		}

		#region ILinkedList Members

		/// <summary>
		/// Link to the following element of the ILinkedList chain; it is only stored here, never
		/// followed.
		/// </summary>
		public PrireLin.Frameworks.DataObjects.Framework.ILinkedList Next
		{
			get { return _next; }
			set { _next = value; }
		}

		/// <summary>
		/// Alias of Tag, so setting Name renames the proxy and changing Tag changes Name.
		/// </summary>
		public string Name
		{
			get { return Tag; }
			set { Tag = value; }
		}

		#endregion

        #region IDataObjectBase Members

        /// <summary>
        /// A linked attribute has no children, so any child notification is a contract failure.
        /// Building the message reads FullQualifiedName, which itself requires a parent.
        /// </summary>
        public void ChangeNotification(IAttribute dataObject, IPublishingReasons reason, object argument)
		{
			DbC.Fail(this, "LinkedAttribute " + this.FullQualifiedName
				+ " received change indication from a child (" + dataObject.FullQualifiedName
				+ "). Linked attributes cannot have children.");
		}
		/// <summary>
		/// Fails the contract for the same reason, then returns false.
		/// </summary>
		public bool IsTemplate
		{
			get
			{
				DbC.Fail(this, "LinkedAttribute " + this.FullQualifiedName + 
					" received IsTemplate call from a child. Linked attributes cannot have children.");
				return false;
			}
		}
		public bool IsRecord
		{
			get
			{
				DbC.Fail(this, "LinkedAttribute " + this.FullQualifiedName + 
					" received IsRecord call from a child. Linked attributes cannot have children.");
				return false;
			}
		}
        #endregion


        #region IDataObjectParent Members

        /// <summary>
        /// Kept locally and not forwarded, so the proxy can sit in a different tree position than
        /// the linked object. FullQualifiedName and BaseName depend on it.
        /// </summary>
        public IDataObjectParent Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
            }
        }
       #endregion

        #region IDataObjectName Members

        /// <summary>
        /// The proxy's own name; the linked object's name is never consulted.
        /// </summary>
        public string Tag
        {
            get { return _tag; }
            set
            {
                _tag = value;
            }
        }

        #endregion


        #region IAttribute Members

        /// <summary>
        /// Writability is decided entirely by the linked object.
        /// </summary>
        public bool Writable
		{
			get
			{
				return _linkedObject.Writable;
			}
		}
		/// <summary>
		/// Reads and writes go straight to the linked object, so every other reference to that
		/// object sees a value set here.
		/// </summary>
		public CoDIAValue CopyVariantValue
		{
			get
			{
				return _linkedObject.CopyVariantValue;
			}
			set
			{
				_linkedObject.CopyVariantValue = value;
            }
		}
		public CoDIAValue VariantValue
		{
			get
			{
				return _linkedObject.VariantValue;
			}
            set
            {
                _linkedObject.VariantValue = value;
			}
		}
		/// <summary>
		/// Always reports no template. Setting one always fails the contract.
		/// </summary>
		public DataObjectTemplate Template
		{
			get
			{
				return null;
			}
			set
			{
				DbC.Fail(this, "Attributes do not have templates");
				DbC.Assert(this, value != null, @"value may not be null");
			}
		}
		/// <summary>
		/// Write-only; the initial value is applied to the linked object.
		/// </summary>
		public CoDIAValue InitialVariantValue
		{
			set
			{
				_linkedObject.InitialVariantValue = value;
			}
		}
		/// <summary>
		/// Constant answer, whatever kind of object is linked.
		/// </summary>
		public bool IsAttribute
		{
			get { return false; }
		}

		public bool IsDataObject
		{
			get { return true; }
		}
		/// <summary>
		/// Reading returns the linked object's flags, but setting them through the proxy always
		/// fails the contract.
		/// </summary>
		public IDataObjectFlagsValue Flags
		{
			get
			{
				return _linkedObject.Flags;
			}
			set
			{
				DbC.Fail(this, "Setting flags state on linked objects is too dangerous");
				DbC.Assert(this, value != null, @"no value given");
			}
		}

        #endregion

        #region IDataObjectName Members

        /// <summary>
        /// Built from the parent's full name plus this proxy's tag, so the proxy is addressed where
        /// it is placed, not where the linked object lives. For a parent named P and tag "X", the
        /// result is the reference to X under P. Requires a parent.
        /// </summary>
        public DataObjectReferenceValue FullQualifiedName
        {
            get
            {
				DbC.Require(this, Parent != null, "DataObjects MUST have parents");
				return new DataObjectReferenceValue(Parent.FullQualifiedName, this.Tag);
            }
        }
        /// <summary>
        /// Same construction as FullQualifiedName, using the parent's BaseName.
        /// </summary>
        public DataObjectReferenceValue BaseName
        {
            get
            {
				DbC.Require(this, Parent != null, "DataObjects MUST have parents");
				return new DataObjectReferenceValue(Parent.BaseName, this.Tag);
            }
        }

		#endregion

        #region IRefreshRelation Members

        /// <summary>
        /// All refresh bookkeeping is forwarded, so refresh causes added through the proxy are
        /// recorded on the linked object.
        /// </summary>
        public bool RefreshEnabled
		{
			get
			{
				return _linkedObject.RefreshEnabled;
			}
		}
		public void AddRefreshCause(IAttribute causedBy)
		{
			_linkedObject.AddRefreshCause(causedBy);
		}
 		public void RemoveRefreshCause(IAttribute causedBy)
  		{
			_linkedObject.RemoveRefreshCause(causedBy);
  		}
        public void RefreshDesired()
        {
            _linkedObject.RefreshDesired();
        }
        public void NoRefreshDesired()
        {
            _linkedObject.NoRefreshDesired();
        }
		public System.Collections.IEnumerable RootRefreshCauses
		{
			get { return _linkedObject.RootRefreshCauses; }
		}

        #endregion

        #region ISyncPublisher Members

        /// <summary>
        /// The count is checked before base.AddUsingSubscriber runs, so the switch happens only on
        /// the 0 to 1 transition. It adds the using subscription before removing the listening one,
        /// so the proxy stays subscribed to the linked object throughout the switch.
        /// </summary>
        public override void AddUsingSubscriber(ISyncSubscriber subscriber)
        {
            if (NumberOfUsingSubscribers == 0)
            {
                _linkedObject.AddUsingSubscriber(this);
                _linkedObject.RemoveListeningSubscriber(this);
            }

            base.AddUsingSubscriber(subscriber);
        }
        /// <summary>
        /// Mirror of AddUsingSubscriber: the base removal runs first, so the count is already the
        /// new one. On reaching zero, listening is restored before the using subscription is
        /// dropped, again leaving no unsubscribed gap.
        /// </summary>
        public override void RemoveUsingSubscriber(ISyncSubscriber subscriber)
        {
            base.RemoveUsingSubscriber(subscriber);
            if (NumberOfUsingSubscribers == 0)
            {
                _linkedObject.AddListeningSubscriber(this);
                _linkedObject.RemoveUsingSubscriber(this);
            }
        }

        #endregion

        #region ISyncSubscriber Members

        /// <summary>
        /// Forwards every change from the linked object to this proxy's subscribers with the same
        /// reason and argument. The original sender is not passed on.
        /// </summary>
        public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
        {
            FireSubscriber(reason, argument);
        }

        #endregion

        #region IDataObjectBase Members

        /// <summary>
        /// Descriptive texts belong to the linked object.
        /// </summary>
        public LocalizedStringValue Label { get { return _linkedObject.Label; } set { _linkedObject.Label = value; } }
        public LocalizedStringValue Help { get { return _linkedObject.Help; } set { _linkedObject.Help = value; } }
        public LocalizedStringValue Unit { get { return _linkedObject.Unit; } set { _linkedObject.Unit = value; } }
        public IDeviceAccessFilter DeviceAccessFilter { get { return _linkedObject.DeviceAccessFilter; } }
        /// <summary>
        /// Named attribute values are those of the linked object; the proxy has no attributes of
        /// its own.
        /// </summary>
        public CoDIAValue this[string attributeName] { get { return _linkedObject[attributeName]; } set { _linkedObject[attributeName] = value; } }
        /// <summary>
        /// Returns the linked object's attribute objects, whose parent is the linked object rather
        /// than this proxy.
        /// </summary>
        public IEnumerable GetInstanceAttributeDataObjects() { return (_linkedObject.GetInstanceAttributeDataObjects()); }
        public IAttribute GetAttributeDataObject(string name) { return (_linkedObject.GetAttributeDataObject(name)); }

        /// <summary>
        /// Value and flag changes are applied together on the linked object.
        /// </summary>
        public void SetVariantValueAndFlags(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
        {
            _linkedObject.SetVariantValueAndFlags(value, flagsToSet, flagsToReset);
        }

        public void SessionOnlyObjectReset()
        {
            _linkedObject.SessionOnlyObjectReset();
        }
        /// <summary>
        /// Default, device and communication values, the device filter and the parameter name are
        /// all stored on the linked object.
        /// </summary>
        public CoDIAValue DefaultValue { get { return _linkedObject.DefaultValue; } set { _linkedObject.DefaultValue = value; } }

		public CoDIAValue DeviceValue
        {
            set { _linkedObject.DeviceValue = value; }
            get { return _linkedObject.DeviceValue; }
        }
        public CoDIADeviceValue CommunicationDeviceValue
        {
            set { _linkedObject.CommunicationDeviceValue = value; }
            get { return _linkedObject.CommunicationDeviceValue; }
        }

        public IFilter DeviceFilter { get { return _linkedObject.DeviceFilter; } set { _linkedObject.DeviceFilter = value; } }

        public string DeviceParameterName
        {
            get { return _linkedObject.DeviceParameterName; }
			set { _linkedObject.DeviceParameterName = value; }
        }

        public IDictionary Context { get { return _linkedObject.Context; } }

        public IDataObjectBase[] ReadParametersAfterWrite
        {
            get { return _linkedObject.ReadParametersAfterWrite;}
            set { _linkedObject.ReadParametersAfterWrite = value; }
        }
        /// <summary>
        /// Constant; this proxy never reports decorating.
        /// </summary>
        public bool Decorating { get { return false; } }

        public bool InstantiateInSession
        {
            set { _linkedObject.InstantiateInSession = value; }
            get { return _linkedObject.InstantiateInSession; }
        }

        public bool InstantiateInDeviceModel
        {
            set { _linkedObject.InstantiateInDeviceModel = value; }
            get { return _linkedObject.InstantiateInDeviceModel; }
        }
        public bool IsCommandDataObject { get { return _linkedObject.IsCommandDataObject; } }

        #endregion

        #region IDataObjectBase Members


		/// <summary>
		/// Custom properties are looked up on the linked object.
		/// </summary>
		public object GetCustomProperty(string key)
		{
			return _linkedObject.GetCustomProperty(key);
		}


        #endregion

        #region IDataObjectBase Members


        /// <summary>
        /// Write-related metadata is taken from the linked object.
        /// </summary>
        public LocalizedStringValue ImplicitWriteErrorMessage
        {
            get { return _linkedObject.ImplicitWriteErrorMessage;}
        }

		public int WritePriority
		{
			get { return _linkedObject.WritePriority; }
		}

        #endregion

		#region IDeviceStateWritable Members

		/// <summary>
		/// Uses a direct cast, so the linked object must implement IDeviceStateWritable or this
		/// throws InvalidCastException. The state and flag members below follow the same pattern
		/// with their interfaces.
		/// </summary>
		public bool IsWriteCommandActive
		{
			get
			{
				return ((IDeviceStateWritable)_linkedObject).IsWriteCommandActive;
			}
			set
			{
				((IDeviceStateWritable)_linkedObject).IsWriteCommandActive = value;
			}
		}

		#endregion

		#region IDataObjectState Members

		/// <summary>
		/// Read-only state, taken from the linked object.
		/// </summary>
		public bool IsInsecure
		{
			get
			{
				return ((IDataObjectState)_linkedObject).IsInsecure;
			}
		}

		#endregion

		#region IDataObjectStateWritable Members

		/// <summary>
		/// Every state property in this region reads and writes the linked object's state through
		/// IDataObjectStateWritable. Dependencies that set these on the proxy therefore change the
		/// linked object.
		/// </summary>
		public bool IsSourceSynchronized
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).IsSourceSynchronized;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).IsSourceSynchronized = value;
			}
		}

		public bool ConstraintsNotCalculatable
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).ConstraintsNotCalculatable;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).ConstraintsNotCalculatable = value;
			}
		}

		public bool DependenciesNotCalculatable
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).DependenciesNotCalculatable;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).DependenciesNotCalculatable = value;
			}
		}

		public bool IsSessionModified
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).IsSessionModified;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).IsSessionModified = value;
			}
		}

		public bool AreConstraintsSatisfied
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).AreConstraintsSatisfied;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).AreConstraintsSatisfied = value;
			}
		}

		public bool IsDAReadable
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).IsDAReadable;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).IsDAReadable = value;
			}
		}

		public bool IsDAWritable
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).IsDAWritable;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).IsDAWritable = value;
			}
		}

		public bool IsNotApplicable
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).IsNotApplicable;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).IsNotApplicable = value;
			}
		}

        /// <summary>
        /// Kept separately from IsNotApplicable; both simply pass through, and any relation between
        /// them is up to the linked object.
        /// </summary>
        public bool IsApplicable
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).IsApplicable;
			}
			set
			{
                ((IDataObjectStateWritable)_linkedObject).IsApplicable = value;
			}
		}

		public bool NoRevert
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).NoRevert;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).NoRevert = value;
			}
		}

		public bool RevertToDefault
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).RevertToDefault;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).RevertToDefault = value;
			}
		}

		public bool RevertToLastAppliedValue
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).RevertToLastAppliedValue;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).RevertToLastAppliedValue = value;
			}
		}

		public bool IncludeInPersistence
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).IncludeInPersistence;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).IncludeInPersistence = value;
			}
		}

		public bool IncludeInOnlinePersistence
		{
			get
			{
				return ((IDataObjectStateWritable)_linkedObject).IncludeInOnlinePersistence;
			}
			set
			{
				((IDataObjectStateWritable)_linkedObject).IncludeInOnlinePersistence = value;
			}
		}

        /// <summary>
        /// Whether events fire on every write is decided by the linked object's setting.
        /// </summary>
        public bool FireEventOnEveryWrite
        {
            get
            {
                return ((IDataObjectStateWritable)_linkedObject).FireEventOnEveryWrite;
            }
            set
            {
                ((IDataObjectStateWritable)_linkedObject).FireEventOnEveryWrite = value;
            }
        }

		#endregion

		#region IDataObjectFlagsWritable Members

		/// <summary>
		/// Every flag in this region is read and written on the linked object through
		/// IDataObjectFlagsWritable.
		/// </summary>
		public bool IsPrintable
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).IsPrintable;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).IsPrintable = value;
			}
		}

		public bool IsDeviceParameter
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).IsDeviceParameter;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).IsDeviceParameter = value;
			}
		}

		public bool IsVirtualDeviceParameter
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).IsVirtualDeviceParameter;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).IsVirtualDeviceParameter = value;
			}
		}

		public bool IsDeviceAccessDenied
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).IsDeviceAccessDenied;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).IsDeviceAccessDenied = value;
			}
		}

		public bool IsDeviceWritable
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).IsDeviceWritable;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).IsDeviceWritable = value;
			}
		}

		public bool IsFreezable
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).IsFreezable;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).IsFreezable = value;
			}
		}

        /// <summary>
        /// Session-management bypass is decided by the linked object's flag.
        /// </summary>
        public bool BypassSessionManagement
        {
            get
            {
                return ((IDataObjectFlagsWritable)_linkedObject).BypassSessionManagement;
            }
            set
            {
                ((IDataObjectFlagsWritable)_linkedObject).BypassSessionManagement = value;
            }
        }

        /// <summary>
        /// The three storage-target flags are held by the linked object; the proxy keeps no copy.
        /// </summary>
        public bool StorageTargetIsDevice
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).StorageTargetIsDevice;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).StorageTargetIsDevice = value;
			}
		}

		public bool StorageTargetIsDataset
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).StorageTargetIsDataset;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).StorageTargetIsDataset = value;
			}
		}

		public bool StorageTargetIsSession
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).StorageTargetIsSession;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).StorageTargetIsSession = value;
			}
		}

		public bool FreezeBeforeWrite
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).FreezeBeforeWrite;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).FreezeBeforeWrite = value;
			}
		}

		public bool NoApplyOnWrite
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).NoApplyOnWrite;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).NoApplyOnWrite = value;
			}
		}

		public bool ApplicablePropagationInhibited
		{
			get
			{
				return ((IDataObjectFlagsWritable)_linkedObject).ApplicablePropagationInhibited;
			}
			set
			{
				((IDataObjectFlagsWritable)_linkedObject).ApplicablePropagationInhibited = value;
			}
		}

		#endregion

		#region IFlagsProvider Members

		/// <summary>
		/// Explicit implementation, reachable only through an IFlagsProvider reference. The as cast
		/// yields null if the linked object lacks the interface, and the access then throws.
		/// </summary>
		EDataObjectFlags IFlagsProvider.FlagsEnum
		{
			get
			{
				return (_linkedObject as IFlagsProvider).FlagsEnum;
			}
		}

		#endregion

		#region IFlagsManagement Members

		/// <summary>
		/// Forwarded under the same condition: the linked object must implement IFlagsManagement.
		/// </summary>
		void IFlagsManagement.SessionApply()
		{
			(_linkedObject as PrireLin.Frameworks.DataObjects.Framework.IFlagsManagement).SessionApply();
		}

		/// <summary>
		/// Value-initialized notice is forwarded to the linked object, under the same condition.
		/// </summary>
		void IFlagsManagement.ValueInitialized()
		{
			(_linkedObject as PrireLin.Frameworks.DataObjects.Framework.IFlagsManagement).ValueInitialized();
		}

		#endregion
		#region Members
		/// <summary>
		/// Set once in the constructor; the target of every forwarded member and of the
		/// subscription switching.
		/// </summary>
		private IDataObjectBase _linkedObject;
		/// <summary>
		/// Backing field for Next.
		/// </summary>
		private PrireLin.Frameworks.DataObjects.Framework.ILinkedList _next;
		private IDataObjectParent _parent;

		/// <summary>
		/// Backing field for Tag and Name.
		/// </summary>
		private string _tag;
 		#endregion
	}
}
