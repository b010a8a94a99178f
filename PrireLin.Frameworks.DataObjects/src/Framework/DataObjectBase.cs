using System;
using System.Collections;
using System.Collections.Specialized;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using System.Collections.Generic;

namespace PrireLin.Frameworks.DataObjects.Framework
{
  /// <summary>
  /// All DataObjects are derived from DataObjectBase.
  /// </summary>
  /// 
  abstract public class DataObjectBase : SyncPublisherBase, ILinkedList, BrinoLin.Infrastructure.Logging.IInstanceInfo, IDataObjectManagement, IDataObjectBase, IAttribute, ISyncPublisher, IRefreshRelation, IDataObjectParent, IDataObjectName, IDataObjectContext, IDataObjectStateWritable, PrireLin.DataTypes.IDataObjectState, BrinoLin.BasicDataTypes.IBasicDataObjectState, IDataObjectFlagsWritable, PrireLin.DataTypes.IDataObjectFlags, IDeviceStateWritable, PrireLin.DataTypes.IDeviceState, IFlagsManagement, IFlagsProvider
  {
    #region Inner types
    /// <summary>
    /// Base class of all DataObject Templates
    /// </summary>
    class DataObjectBaseTemplate : DataObjectTemplate
    {
      static DataObjectBaseTemplate _instance;

      private DataObjectBaseTemplate() : base()
      {
        Name = "BaseStaticTemplate";
        AddAttribute("Label", new LocalizedStringDataObject());
        AddAttribute("Help", new LocalizedStringDataObject());
        // Only ErrorHelp has a non-empty default text; the other localized attributes start empty.
        AddAttribute("ErrorHelp", new LocalizedStringDataObject("PrireLin.DataObjects.Strings", "AbstractErrorHelp", "665e5393-aa10-41b3-9f33-b2e2d68c83ed", "Value is out of Range.", "Default error help text from DataObjects Framework"));
        AddAttribute("Unit", new LocalizedStringDataObject());
        AddAttribute(DataObjectBase.DeviceParameterAttributeName, new StringDataObject());
        AddAttribute(DataObjectBase.ImplicitWriteErrorMessageAttributeName, new LocalizedStringDataObject());
        // The device filter default holds a Dummy object so the filter slot is never empty.
        AddAttribute(DataObjectBase.DeviceFilterAttributeName, new ObjectDataObject(new Dummy()));
        AddAttribute(DataObjectBase.ReadParametersAfterWriteAttributeName, new ObjectArrayDataObject());
        AddAttribute(DataObjectBase.DataObjectContextAttributeName, new ObjectDataObject());
        AddAttribute(DataObjectBase.DependenciesAttributeName, new ObjectArrayDataObject());
        AddAttribute(DataObjectBase.ConstraintsAttributeName, new ObjectArrayDataObject());
        AddAttribute(DataObjectBase.SessionMgmtTargetAttributeName, new DataObjectReferenceDataObject());
        AddAttribute(DataObjectBase.DeviceAccessFilterAttributeName, new ObjectDataObject());
        // Every object sees this same default Hashtable through the template until it has its own
        // instance attribute.
        AddAttribute(DataObjectBase.CustomPropertiesAttributeName, new ObjectDataObject(new Hashtable()));
        AddAttribute(DataObjectBase.WritePriorityAttributeName, new I32DataObject());
      }
      public static new DataObjectTemplate Instance()
      {
        // Created lazily on first use and kept for the life of the process; there is no lock, so
        // two threads racing here can create two instances.
        if(_instance == null)
          _instance = new DataObjectBaseTemplate();
        
        return _instance;        
      }
    
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Set the value in the pass through mode and flags (variant types only). 
    /// </summary>
    /// <param name="value">Set this value</param>
    /// <param name="flagsToSet">Set these flags</param>
    /// <param name="flagsToReset">Reset these flags</param>
    abstract protected internal void SetVariantValue(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset);

    /// <summary>
    /// Sets the value and the flags.
    /// </summary>
    /// <param name="value">Set this value</param>
    /// <param name="flagsToSet">Set these flags</param>
    /// <param name="flagsToReset">Reset these flags</param>
    abstract public void SetVariantValueAndFlags(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset);

    /// <summary>
    /// Gets or sets the variant value.
    /// </summary>
    abstract public CoDIAValue VariantValue { get; set; }

    /// <summary>
    /// Sets the initial variant value.
    /// </summary>
    abstract public CoDIAValue InitialVariantValue { set; }

    /// <summary>
    /// Performs the checks needed when the value is written.
    /// </summary>
    /// <param name="valueChanged">Flags if the variant value changed.</param>
    abstract protected internal void WriteChecks(bool valueChanged);
    #endregion

    private const int DefaultCapacity = 8;
    /// <summary>
    /// Name of the device parameter attribute.
    /// </summary>
    public const string DeviceParameterAttributeName = "DeviceParameter";
    internal const string DeviceFilterAttributeName = "DeviceFilter";
    internal const string ReadParametersAfterWriteAttributeName = "ReadParametersAfterWrite";
    internal const string DataObjectContextAttributeName = "DataObjectContext";
    internal const string DependenciesAttributeName = "Dependencies";
    internal const string ConstraintsAttributeName = "Constraints";
    internal const string SessionMgmtTargetAttributeName = "SessionManagementTarget";
    internal const string DeviceAccessFilterAttributeName = "DeviceAccessFilter";
    internal const string CustomPropertiesAttributeName = "CustomProperties";
    internal const string ImplicitWriteErrorMessageAttributeName = "ImplicitWriteErrorMessage";
    internal const string WritePriorityAttributeName = "WritePriority";

    private uint _refreshCount;			
    private DataObjectMembers _dataObjectMembers;
    private ILinkedList _next;
    private IDataObjectParent _parent;
    private HybridDictionary _rootRefreshCauses;
    /// <summary>
    /// The dynamic flags of this data object.
    /// </summary>
    protected internal EDataObjectFlags _flags;
    
    /// <summary>
    /// Gets the custom property named by key.
    /// </summary>
    /// <param name="key">The custom property's key.</param>
    /// <returns>the custom data for property with key keys</returns>
    public object GetCustomProperty(string key)
    {
      // Looks up the key in the shared or instance hashtable; an unknown key gives null, since
      // Hashtable returns null for a missing key.
      IDictionary customPropertiesHashtable = (IDictionary) this[CustomPropertiesAttributeName].BoxedValue;
      return customPropertiesHashtable[key];
    }
		
		
    //--- IFlagsProvider Members
    EDataObjectFlags IFlagsProvider.FlagsEnum
    {
      get { return _flags; }
    }

    
    #region IDataObjectManagement Implementation
    public virtual void ConvertToDataObject()
    {
      // The members must exist before Template is set, because the Template setter stores into
      // them.
      _dataObjectMembers = new DataObjectMembers();
      Template = StaticTemplate;
    }
     
    #region IDataObjectManagement.StaticTemplate
    /// <summary>
    /// Gets the static template, need to be overwritten by every derived class template  
    /// </summary>
    /// <value>The base class staticTemplate.</value>		
    public virtual DataObjectTemplate StaticTemplate
    {
      get { return GetStaticTemplate; }
    }
    #endregion
    /// <summary>
    /// Gets the getStaticTemplate to be reused imlementation.
    /// </summary>
    /// <value>The staticTemplate.</value>
    public static DataObjectTemplate GetStaticTemplate
    {
      get { return DataObjectBaseTemplate.Instance(); }
    }


    #region IDataObjectManagement.Flags
    /// <summary>
    /// Gets or sets the flags value.
    /// </summary>
    /// <value>flag value</value>
    public IDataObjectFlagsValue Flags
    {
      get { return new DataObjectFlagsValue(((IFlagsProvider)this).FlagsEnum); }
      set
      {
        LogTrace.Method.Enter(this, "set_Flags", value);

        DbC.RequireParameterNotNull(this, value);
        DataObjectFlagsValue newFlags = value as DataObjectFlagsValue;
        DbC.Assert(this, newFlags != null, "invalid flags class");
        EDataObjectFlags eFlagsToSet = newFlags.Value;
  
        // The new flags are validated before they replace the current ones, so a rejected value
        // leaves the flags untouched.
        CheckNewFlags(eFlagsToSet);

        EDataObjectFlags oldFlags = ((IFlagsProvider)this).FlagsEnum;
        _flags = eFlagsToSet;
        // No notice is sent if the new flags equal the current ones.
        if (oldFlags != ((IFlagsProvider)this).FlagsEnum)
          FireSubscriber(PublishingReasons.CreateFlagsChanged, oldFlags);
      }      
    }		
    #endregion

    #region IDataObjectManagement.AddCreationFlags
    /// <summary>
    /// Gets or sets whether the data object will be instantiated in session. <strong>Has to be used in ConvertToDataObject. Template.set_CreateInstanceInSession() and Template.set_CreateInstanceInDeviceModel() have to be called BEFORE applying static .ConvertToDataObject() to the template!</strong>
    /// </summary>
    public bool InstantiateInSession
    {
      get { return !DynamicFlagState(EDataObjectFlags.DoNotInstantiateInSession); }
      set { SetDynamicFlagState(EDataObjectFlags.DoNotInstantiateInSession, !value); }
    }
    /// <summary>
    /// Gets or sets whether the data object will be instantiated in deviceModel.
    /// </summary>
    public bool InstantiateInDeviceModel
    {
      get { return !DynamicFlagState(EDataObjectFlags.DoNotInstantiateInDeviceModel); }
      set { SetDynamicFlagState(EDataObjectFlags.DoNotInstantiateInDeviceModel, !value); }
    }
    #endregion

    #region IDataObjectManagement Members

    /// <summary>
    /// Gets a value indicating whether this instance is command data object.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is command data object; otherwise, <c>false</c>.
    /// </value>
    public virtual bool IsCommandDataObject
    {
      get { return false; }
    }

    #endregion
    #endregion

    #region IDataObjectBase Implementation
    /// <summary>
    /// Adds the algorithm subscriber.
    /// </summary>
    /// <param name="subscriber">The subscriber.</param>
    public void AddAlgorithmSubscriber(ISyncSubscriber subscriber)
    {
      FireSubscriber(PublishingReasons.CreateAddAlgorithmSubscriber, subscriber);
    }
    /// <summary>
    /// Removes the algorithm subscriber.
    /// </summary>
    /// <param name="subscriber">The subscriber.</param>
    public void RemoveAlgorithmSubscriber(ISyncSubscriber subscriber)
    {
      FireSubscriber(PublishingReasons.CreateRemoveAlgorithmSubscriber, subscriber);
    }		
    #endregion

    #region SyncPublisherBase Overrides
    /// <summary>
    /// Adds a Using Subscriber. Only Using Subscribers influence the refresh counting mechanism.
    /// If a algorithm (business object) has a reference to a dataobject as a using subscriber it
    /// MUST be  removed before the business object is disposed. (e.g. algorithm.DoNotListenTo();)
    /// </summary>
    /// <param name="subscriber">Using Subscriber</param>
    public sealed override void AddUsingSubscriber(ISyncSubscriber subscriber)
    {
      // Template objects (not writable) take no subscribers at all, so adding one to a template is
      // silently ignored.
      if (Writable)
      {
        // The first using subscriber requests refresh before it is registered; later subscribers
        // leave the refresh count unchanged.
        if (NumberOfUsingSubscribers == 0)
          RefreshDesired();

        base.AddUsingSubscriber(subscriber);

				
      }
    }
    /// <summary>
    /// Removes the using subscriber.
    /// </summary>
    /// <param name="subscriber">The subscriber.</param>
    public sealed override void RemoveUsingSubscriber(ISyncSubscriber subscriber)
    {
      if (Writable)
      {
        // The subscriber is removed before the count is checked, so the last removal drops the
        // count to zero and withdraws the refresh request.
        base.RemoveUsingSubscriber(subscriber);

        if (NumberOfUsingSubscribers == 0)
          NoRefreshDesired();
      }
    }
    /// <summary>
    ///  Adds a Listening Subscriber
    /// </summary>
    /// <param name="subscriber">Listening Subscriber</param>
    public sealed override void AddListeningSubscriber(ISyncSubscriber subscriber)
    {
      if (Writable)
        base.AddListeningSubscriber(subscriber);
    }
    /// <summary>
    /// Removes the listening subscriber.
    /// </summary>
    /// <param name="subscriber">The subscriber.</param>
    public sealed override void RemoveListeningSubscriber(ISyncSubscriber subscriber)
    {
      if (Writable)
        base.RemoveListeningSubscriber(subscriber);
    }
    #endregion

    #region IDataObjectParent Implementation
    /// <summary>
    /// Occur if the datatypes of the parent are changed.
    /// Propagate this to the DataObjectParent.
    /// </summary>
    /// <param name="dataObject">The data object.</param>
    /// <param name="reason">The reason.</param>
    /// <param name="argument">The argument.</param>
    public virtual void ChangeNotification(IAttribute dataObject, IPublishingReasons reason, object argument)
    {
      // Without a parent the notice ends here; otherwise it bubbles up the parent chain unchanged.
      if (Parent != null)
        Parent.ChangeNotification(dataObject, reason, argument);
    }
    #endregion

    #region FireSubscriber Override
    /// <summary>
    /// The parent servlet calls the fireSubscriber methode of its data objects, with an attached argument. The data objects publish these calls
    /// to its registered synchronization subscribers. With the <i>FireSubscriber()</i>-call, the parent servlet informs all its data objects
    /// about datatype decoration issues. The mechanism is like a virtual machine which pushes any information with the corresponing arguments to an other horizon.<br/>
    /// But there are 2 important things to know:<br/>
    /// 1) The data objects of the parent servlet may not be accessible for the application. Therefor the arguments passed with the
    /// <i>FireSubscriber</i>-call must be <i>local objects</i>.<br/> 
    /// 2) <i>FireSubscriber()</i> is also calls as result of a data value change. In this case the argument passed by <i>FireSubscriber()</i>
    /// is the data value object, which is <i>a remote object</i>, accessible for the application itself.
    /// </summary>
    /// <param name="reason">Reason Code</param>
    /// <param name="argument">Argument of this reason</param>
    public override void FireSubscriber(IPublishingReasons reason, object argument)
    {
      // Notifications are dropped entirely while the parent is decorating or when there is no
      // parent; both local subscribers and the parent are skipped.
      if (Parent != null && !Parent.Decorating)
      {
        //Fire is intercepted by devicemodel implementations!
        base.FireSubscriber(reason, argument);
        // The parent is told after local subscribers, so it sees the change only once subscribers
        // have handled it.
        Parent.ChangeNotification(this, reason, argument);
      }
    }
    #endregion


    #region Attribute access properties
    /// <summary>
    /// Label of a DataObject
    /// </summary>
    /// <value>The label possibly in different languages.</value>
    public LocalizedStringValue Label
    {
      get { return this["Label"] as LocalizedStringValue; }
      set { this["Label"] = value; }
    }
    /// <summary>
    /// Help for DataObjects   
    /// </summary>
    /// <value>The help possibly in different languages.</value>
    public LocalizedStringValue Help
    {
      get { return this["Help"] as LocalizedStringValue; }
      set { this["Help"] = value; }
    }
    /// <summary>
    /// ErrorHelp for DataObjects   
    /// </summary>
    /// <value>The error help possibly in different languages.</value>
    public LocalizedStringValue ErrorHelp
    {
      get { return this["ErrorHelp"] as LocalizedStringValue; }
      set { this["ErrorHelp"] = value; }
    }
    /// <summary>
    /// Unit for DataObjects   
    /// </summary>
    /// <value>The unit possibly in different languages.</value>
    public LocalizedStringValue Unit
    {
      get { return this["Unit"] as LocalizedStringValue; }
      set { this["Unit"] = value; }
    }
    BrinoLin.BasicDataTypes.DataObjectReferenceValue IDataObjectManagement.SessionManagementBaseTarget
    {
      get { return this[SessionMgmtTargetAttributeName] as BrinoLin.BasicDataTypes.DataObjectReferenceValue; }
    }
    /// <summary>
    /// Gets the device access filter.
    /// </summary>
    /// <value>The device access filter.</value>
    public IDeviceAccessFilter DeviceAccessFilter
    {
      get
      {
        ObjectValue objectValue = this[DeviceAccessFilterAttributeName] as ObjectValue;
        // The attribute value may hold no filter; callers test for null after this.
        return objectValue.Value as IDeviceAccessFilter;
      }
    }
    #endregion	
	
    ///<summary>
    /// Tag used for errormessages.
    ///</summary>
    public String Tag { get; set; }	
	
		#region Query Steady state
		/// <summary>
		/// Gets or Sets the template on which this datatype is based
		/// </summary>
		/// <value>The template is all static stuff</value>		
		public DataObjectTemplate Template
		{
			get
			{
        DbC.Require(this, !IsAttribute, "Attributes do not have templates");
				return _dataObjectMembers._template;
			}
			set
			{
        DbC.Require(this, !IsAttribute, "Attributes do not have templates");
				_dataObjectMembers._template = value;
			}
		}

    /// <summary>
    /// Gets or sets the default value.
    /// </summary>
    /// <value>The default value.</value>
    public virtual CoDIAValue DefaultValue
    {
      get { return this["Default"]; }
      set { this["Default"] = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="DataObjectBase"/> is writable.
    /// </summary>
    /// <value><c>true</c> if writable; otherwise, <c>false</c>.</value>
    public bool Writable
    {
      get
      {
        if (Parent == null)
          return false;

        // Objects below a template parent are template objects and count as not writable; with no
        // parent they are not writable either.
        return !Parent.IsTemplate;
      }
    }
		
	///<summary>
	/// If this is an attribute DataObject
	///</summary>
	public bool IsAttribute
	{
	  // An object becomes a full data object only in ConvertToDataObject, which creates the
	  // members; until then it counts as an attribute.
	  get { return _dataObjectMembers == null; }
	}
	///<summary>
	/// If this is a normal DataObject probably used by several objects
	///</summary>
	public bool IsDataObject
	{
	  get { return _dataObjectMembers != null; }
	}

	/// <summary>
	/// Device parameter name which should be modified when changing the DataObject value
	/// </summary>
	/// <value>Name of the parameter</value>
	public string DeviceParameterName
	{
	  get
    {
      DbC.Require(this, IsDeviceParameter, "Data object is not a device parameter");
      string parameterName = (this[DeviceParameterAttributeName] as StringValue).Value; 
      IDeviceAccessFilter filter = DeviceAccessFilter;
      // The stored parameter name can be rewritten by the device access filter using the combined
      // context, so the returned name may differ from the attribute value.
      if (filter != null)
        parameterName = filter.FilterDeviceParameterName(this, parameterName, CombinedDataObjectAndParentContext);

      return parameterName;
    }
    set
    {
      DbC.Require(this, IsDeviceParameter, "Data object is not a device parameter");
      this[DeviceParameterAttributeName] = new StringValue(value);
    }
	}

#region IDataObjectManagement.WritePriority
    /// <summary>
    /// Gets the device parameter write priority.
    /// </summary>
    /// <value>The write priority.</value>
    public int WritePriority
    {
      get { return (this[WritePriorityAttributeName] as I32Value).Value; }
    }
    #endregion
		
#region IDataObjectManagement.Attribute handling
    /// <summary>
    /// Adds an attribute to an instance dataobject
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    public void AddAttribute(IAttribute attribute)
    {
      DbC.Require(this, !IsAttribute, "Attributes do not have attributes");

      // New attributes are put at the head of the list, so the last one added is found first by
      // name.
      attribute.Parent = this;
      ILinkedList attributeAsLinked = attribute as ILinkedList;
      // Next may only be set while empty (see Next), so an attribute that is already in a list
      // cannot be added again.
      attributeAsLinked.Next = _dataObjectMembers._attributes;
      _dataObjectMembers._attributes = attributeAsLinked;
    }	

    /// <summary>
    /// Removes an attribute from an instance dataobject.
    /// </summary>
    /// <param name="name">The name.</param>
    public void RemoveAttribute(string name)
    {
      DbC.Require(this, !IsAttribute, "Attributes do not have attributes");

      if (_dataObjectMembers._attributes == null)
        return;

      // The head of the list is handled on its own because it has no predecessor to relink.
      if (_dataObjectMembers._attributes.Name == name) 
      { 
        _dataObjectMembers._attributes = _dataObjectMembers._attributes.Next;
      }
      else
      {		    
        // Only the first match is removed; if the name is not present the list is left unchanged.
        for (ILinkedList dataobject = _dataObjectMembers._attributes; dataobject.Next != null; dataobject = dataobject.Next)
          if(dataobject.Next.Name == name)
          {
            ILinkedList removed = dataobject.Next;
            dataobject.Next = null;
            dataobject.Next = removed.Next;
            return;
          }
      }        
    }

    /// <summary>
    /// Create a new instance override of an existing template attribute.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The instance dataobject.</returns>
    public IAttribute CreateInstanceAttribute(string name)
    {
      DbC.Require(this, !IsAttribute, "Attributes do not have attributes");

      // An existing instance attribute is reused, so calling this twice with the same name creates
      // only one instance.
      IAttribute attributeobject = GetInstanceAttributeDataObject(name);
      if (attributeobject == null)
      {
        // The new instance attribute starts as a copy of the template attribute and takes the
        // attribute name as its Tag, which is its Name.
        attributeobject = Template.CreateDataObjectFromTemplate(name);
        attributeobject.Tag = name;
        AddAttribute(attributeobject);
      }
      return attributeobject;
    }

    /// <summary>
    /// Gives possibility to finalize initialization of a prototype.
    /// </summary>
    virtual public void PrototypeCreationFinished()
    {
    }

    /// <summary>
    /// Returns the dataobject of the instance attribute named 'name'. 
    /// </summary>
    /// <param name="name">Name of the attribute.</param>
    /// <returns>The attribute dataobject.</returns>
    public IAttribute GetInstanceAttributeDataObject(string name)
    {
      DbC.Require(this, !IsAttribute, "Attributes do not have attributes");

      for (ILinkedList dataobject = _dataObjectMembers._attributes; dataobject != null; dataobject = dataobject.Next)
          if(dataobject.Name == name)
            return dataobject as IAttribute;
      return null;
      
    }

    /// <summary>
    /// Device representation of the variant value (required for filter etc.)
    /// </summary>
    /// <returns>The device valuetype.</returns>
    virtual protected Type DeviceValueType
    {
      get 
		{
			// Throws if VariantValue is null, since GetType needs an instance.
			return this.VariantValue.GetType();
		}
    }

    /// <summary>
    /// Converts a template dataobject tree hierarchy to an instance dataobject tree hierarchy.<br/>
    /// Includes the converting of depdency attributes (arguments and constraints). 
    /// </summary>
    virtual public void ConvertToSessionObject()
    {
    }

    /// <summary>
    /// This methods adds a dependency to a data object. The dataobject passed as arguments are stored as
    /// references of type IAttribute.
    /// </summary>
    /// <param name="dependency"></param>
    /// <param name="arguments"></param>
    public void AddDependency(DependencyBase dependency, params IAttribute[] arguments)
    {
      IDataObjectTreeNode parent = _parent as IDataObjectTreeNode;
      // Dependencies are registered with the parent tree node, so the object must already be in a
      // data object tree.
      DbC.Require(this, parent != null, "Can only add dependency to dataobjects being added to dataobject tree.");

      parent.AddDependency(this, dependency, arguments);
    }

    /// <summary>
    /// This methods adds a dependency to a data object. The dataobject passed as arguments are stored as
    /// references of type IAttribute.
    /// </summary>
    /// <param name="dependency"></param>
    /// <param name="arguments"></param>
    public void AddDependency(DependencyBase dependency, IList<IAttribute> arguments)
    {
      IDataObjectTreeNode parent = _parent as IDataObjectTreeNode;
      DbC.Require(this, parent != null, "Can only add dependency to dataobjects being added to dataobject tree.");

      parent.AddDependency(this, dependency, arguments);
    }
		
    /// <summary>
    /// Value given by name, returns null if not found
    /// </summary>
    /// <value>Attribute value.</value>
    public CoDIAValue this[string attributeName]
    {
      get 
      {
        DbC.Require(this, !IsAttribute, "Attributes do not have attributes");
        // A name found neither on the instance nor on the template gives a null attribute, so
        // reading it throws instead of returning null.
        return  GetAttributeDataObject(attributeName).VariantValue;
      }
      set
      {
        DbC.Require(this, !IsAttribute, "Attributes do not have attributes");
        IAttribute attributeDataObject = GetAttributeDataObject(attributeName);
        // Writing goes to the instance attribute if one exists, otherwise to the template
        // attribute that is shared with other instances.
        DbC.Assert(this, attributeDataObject != null, "Attribute not found");
        attributeDataObject.VariantValue = value;
      }
    }

    /// <summary>
    /// Returns a collection of the instance  attributes.
    /// </summary>
    /// <returns>The instance attributes.</returns>
    public IEnumerable GetInstanceAttributeDataObjects()
    {
      DbC.Require(this, !IsAttribute, "Attributes do not have attributes");

      return new LinkedListCollection(_dataObjectMembers._attributes);
    }

    /// <summary>
    /// Returns the dataobject of attribute named 'name'. This can be of both instance and template type.
    /// </summary>
    /// <param name="name">Name of the attribute.</param>
    /// <returns>The attribute dataobject.</returns>
    public IAttribute GetAttributeDataObject(string name)
    {
      DbC.Require(this, !IsAttribute, "Attributes do not have attributes");

      // Instance attributes hide template attributes of the same name; the template is asked only
      // when the instance has none.
      IAttribute attribute = GetInstanceAttributeDataObject(name);
      if(attribute != null)
        return attribute;
      else
        return Template.GetAttributeDataObject(name);
    }

#endregion

    #region IRefreshRelation Implementation
    /// <summary>
    /// Add a refresh cause to this IRefreshRelation.
    /// </summary>
    /// <param name="causedBy">The root refresh generator.</param>
    virtual public void AddRefreshCause(IAttribute causedBy)
    {
      // Adding itself as a cause is ignored, so a cause can never point back at this object;
      // non-writable (template) objects never track causes.
      if (Writable && this != causedBy)
      {
        bool mustSetDefault = false; 

        if (_rootRefreshCauses == null)
        {
          // The cause set is created lazily; null rather than an empty set means "no root causes",
          // which RefreshEnabled and the remove path rely on.
          _rootRefreshCauses = new HybridDictionary(8);
          mustSetDefault = true;
        }

        // A cause is counted at most once; adding the same cause again is a no-op and fires
        // nothing.
        if (!_rootRefreshCauses.Contains(causedBy))
        {
          _rootRefreshCauses.Add(causedBy, null);

          // Refresh is enabled down the attribute tree only for the first cause and only while no
          // own refresh is requested; in every other case the new cause is merely published.
          if (_refreshCount == 0 && mustSetDefault)
            EnableRefresh(causedBy);
          else FireSubscriber(PublishingReasons.CreatePropagateAddRootRefreshCause, causedBy);
        }
      }
    }

    /// <summary>
    /// Remove a refresh cause from this IRefreshRelation.
    /// </summary>
    /// <param name="causedBy">The root refresh generator.</param>    
    virtual public void RemoveRefreshCause(IAttribute causedBy)
    {
      if (Writable && this != causedBy && _rootRefreshCauses != null && _rootRefreshCauses.Contains(causedBy))
      {
        _rootRefreshCauses.Remove(causedBy);
        // The set is reset to null when it becomes empty, so RefreshEnabled and the checks below
        // can test for null alone.
        if (_rootRefreshCauses.Count == 0)
          _rootRefreshCauses = null;

        // Refresh is disabled only when neither an own request (_refreshCount) nor any remaining
        // cause keeps it alive; otherwise only the removal is published.
        if (_refreshCount==0 && _rootRefreshCauses == null)
          DisableRefresh(causedBy);
        else FireSubscriber(PublishingReasons.CreatePropagateRemoveRootRefreshCause, causedBy);
      }
    }

    /// <summary>
    /// Gets a value indicating whether [refresh enabled].
    /// </summary>
    /// <value><c>true</c> if [refresh enabled]; otherwise, <c>false</c>.</value>
    public bool RefreshEnabled
    {
      get { return _refreshCount > 0 || _rootRefreshCauses != null; }
    }

    /// <summary>
    /// Declare no refresh desired of an IRefreshRelation.
    /// </summary>
    virtual public void NoRefreshDesired()
    {
      if (Writable)
      {
        // RefreshDesired and NoRefreshDesired must be balanced; a call with the count already at 0
        // breaks the contract instead of wrapping the unsigned count to uint.MaxValue.
        DbC.Require(this, _refreshCount != 0, "Refresh count is already 0!");

        _refreshCount--;
        // Only the transition 1 -> 0 changes the refresh state; further decrements above zero are
        // silent.
        if (_refreshCount == 0 )
        {
          if (_rootRefreshCauses == null)
            DisableRefresh(this);
          else FireSubscriber(PublishingReasons.CreatePropagateRemoveRootRefreshCause, this);
        }
      }
    }

    /// <summary>
    /// Declare refresh desired of an IRefreshRelation.
    /// </summary>
    virtual public void RefreshDesired()
    {
      if (Writable)
      {
        _refreshCount++;
        // Only the transition 0 -> 1 changes the refresh state, e.g. a second subscriber raising
        // the count from 1 to 2 fires nothing.
        if (_refreshCount == 1)
        {
          // With root causes already present refresh is on, so only the new cause (this object) is
          // propagated instead of enabling refresh again.
          if (_rootRefreshCauses == null)
            EnableRefresh(this);
          else FireSubscriber(PublishingReasons.CreatePropagateAddRootRefreshCause, this);
        }
      }
    }

    private void EnableRefresh(IAttribute rootCause)
    {
      // Subscribers are notified first, then the same root cause is passed to every instance
      // attribute, so attributes refresh together with their owner.
      FireSubscriber(PublishingReasons.CreateRefreshDesired, rootCause);

      if (IsDataObject)
      {
        // Attribute objects have no attribute list, so only full data objects pass the cause
        // further down.
        foreach (IAttribute attribute in GetInstanceAttributeDataObjects())
          ((IRefreshRelation)attribute).AddRefreshCause(rootCause);
      }
    }

    private void DisableRefresh(IAttribute rootCause)
    {
      FireSubscriber(PublishingReasons.CreateRefreshNotDesired, rootCause);

      if (IsDataObject)
      {
        // Mirrors EnableRefresh: the same root cause is removed from every instance attribute.
        foreach (IAttribute attribute in GetInstanceAttributeDataObjects())
          ((IRefreshRelation)attribute).RemoveRefreshCause(rootCause);
      }
    }

    /// <summary>
    /// Gets the root refresh causes for this IRefreshRelation.
    /// </summary>
    /// <value>The root refresh causes.</value>
    public IEnumerable RootRefreshCauses
    {
      get
      {
        if (_rootRefreshCauses != null)
          return _rootRefreshCauses.Keys;

        return new IAttribute[0];
      }
    }


    #endregion

    /// <summary>
    /// Gets a localized error message, that the device shows, when a device parameter was read, but connection was lost before the answer was cought by DataObject
    /// </summary>
    /// <value>The implicit write error message.</value>
    public LocalizedStringValue ImplicitWriteErrorMessage
    {
      get { return this[ImplicitWriteErrorMessageAttributeName] as LocalizedStringValue; }
    }

		/// <summary>
		/// Will return a type save copy of self
		/// </summary>
		/// <value>The type safe copy</value>
		public CoDIAValue CopyVariantValue
		{
			get 
      {
				// The value is cloned, so changing the returned copy does not change this object.
				return (CoDIAValue)this.VariantValue.Clone();
			}
			set 
      {
				LogTrace.Method.Enter(this,"CopyVariantValue_set", value); 

				// The given value is cloned before storing, so the caller keeps no reference to
				// the stored value.
				this.VariantValue = (CoDIAValue)value.Clone();
			}
		}

    /// <summary>
    /// Checks variant value changes, flags and firestransaction observers of dataobject.<br/>
    /// Used by overwritten methods e.g. in BasicDataObject.ChangeValue().
    /// </summary>
    /// <param name="valueChanged">Flags if the variant value changed.</param>
    /// <param name="oldFlags">Old flags before the modification of all and valueChanged flags and value.</param>
    /// <param name="flagsToSet">Flags which shall be set.</param>
    /// <param name="flagsToReset">Flags which shall be set.</param>
    virtual protected void WriteChecksAndFireObservers(bool valueChanged, EDataObjectFlags oldFlags, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
    {
      DbC.Require(this, Writable, "DataObject is not writable");

      WriteChecks(valueChanged);

      // Flags to reset are applied after flags to set, so a flag named in both ends up cleared.
      _flags |= flagsToSet;
      _flags &= ~flagsToReset;

      bool flagsChanged = (((IFlagsProvider)this).FlagsEnum != oldFlags);
      // A write counts as unsynchronized only if the value does not match the device and the
      // object is device writable.
      bool unsyncedWritten = (IsSourceSynchronized == false) && IsDeviceWritable;

      // Nothing is published unless the value, the flags or an unsynchronized write changed
      // something.
      if (flagsChanged || valueChanged || unsyncedWritten) //do not(!) mope if something happened when DO not written e.g. by ChangeValue filter.... (-> is off-line including rejection of a write due to rejection of linked filtertasks!?) 
      {
        IPublishingReasons reason;
        Object argument = null;
        
        // valueChanged != false is the same as valueChanged; this branch covers both value and
        // flags changing.
        if (flagsChanged && valueChanged != false)
        {
          if (unsyncedWritten) reason = PublishingReasons.CreateValueChangedFlagsChangedUnsynchronizedWritten;
          else reason = PublishingReasons.CreateValueChangedFlagsChanged;
          // The old flags travel as the argument whenever flags changed, so subscribers can
          // compare old and new state.
          argument = oldFlags;
        }
        else if (valueChanged)
        {
          if (unsyncedWritten) reason = PublishingReasons.CreateValueChangedUnsynchronizedWritten;
          else reason = PublishingReasons.CreateValueChanged;
        }
        else if (flagsChanged)
        {
          if (unsyncedWritten) reason = PublishingReasons.CreateFlagsChangedUnsynchronizedWritten;
          else reason = PublishingReasons.CreateFlagsChanged;
          argument = oldFlags;
        }
        else
          reason = PublishingReasons.CreateUnsynchronizedWritten;

        FireSubscriber(reason, argument);
      }
    }
    
    #region IDataObjectStateWritable Members
    /// <summary>
    /// Resets this instance to the last valid state.
    /// </summary>
    public virtual void SessionOnlyObjectReset()
    {
      // RevertToDefault is checked first, so it wins over RevertToLastAppliedValue when both are
      // set.
      if (RevertToDefault)
      {
        ResetToDefault();
      }
      else if (RevertToLastAppliedValue)
      {
        DbC.Fail(this, "RevertToLastAppliedValue is not implemented, tell Alex about your problem");
      }
      else
      {
        // With no revert mode set the value is kept and only the modified mark is cleared.
        IsSessionModified = false;
      }
    }

    /// <summary>
    /// Reset the value in the pass through mode and flags (variant types only). 
    /// <para>Note that issue is not resolved when the flagsToSet array contains an 
    /// EModified flag.</para>
    /// </summary>
    public virtual void ResetToDefault()
      {
      // The default value is written and SessionModified is cleared in one step, with no flags
      // set.
      SetVariantValueAndFlags(DefaultValue, EDataObjectFlags.None, EDataObjectFlags.SessionModified);
      }
    #endregion

    #region Device Parameter Handling

    /// <summary>
    /// Value representing that is transferred to the device or retrieved from the device.<br/>
    /// This value is encoded using the device filter, if one exists.
    /// </summary>
    virtual public CoDIAValue DeviceValue
    {
      // The getter converts in the reverse direction, so DeviceValue and the setter form a round
      // trip through the same filter.
      get { return DeviceFilter.Reverse(VariantValue); }
      set
      {
        LogTrace.Method.Enter(this, "DeviceValue_set", value);
        // Values from the device go through the forward filter and then clear
        // NotSourceSynchronized, marking the value as matching the device.
        SetVariantValue(DeviceFilter.Forward(value), EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
      }
    }

    /// <summary>
    /// Gets or sets a device value and a context in one value, so that value changes
    /// can only be written when the correct context is written.
    /// </summary>
    virtual public CoDIADeviceValue CommunicationDeviceValue
    {
      get
      {
        return new CoDIADeviceValue(DeviceValue, Context);
      }
      set
      {
        LogTrace.Method.Enter(this, "CommunicationDeviceValue_set", value);
        // A value with no context is always accepted; a value with a context is applied only if it
        // equals the current context, so a reply for an outdated context is dropped.
        if (value.Context == null || value.Context.Equals(Context))
          DeviceValue = value.Value;
        else Log.Debug(this, "DeviceValue written for wrong/old comm context");          
      }
    }

    /// <summary>
    /// Specifies or encodes the Device valuespace for this dataobject. The filter is used to transform the value in 
    /// the reverse direction device to dataobject(Value). For a write command to a device the forward conversion will be used.<br/>
    /// Has to be used in ConvertToDataObject() in order to initialize the singleton filter object!!!!!!!!!!!!!!!!
    /// Template.set_CreateInstanceInSession() and Template.set_CreateInstanceInDeviceModel() have to be called BEFORE applying 
    /// static .ConvertToDataObject() to the template!
    /// </summary>
    /// <value>The device filter.</value>
    public IFilter DeviceFilter
    {
      get 
      {
        ObjectValue objectValue = this[DeviceFilterAttributeName] as ObjectValue;
        return objectValue.Value as IFilter; 
      }
      set 
      { 
        this[DeviceFilterAttributeName] = new ObjectValue(value);; 
      }
    }
    #endregion

    /// <summary>
    /// Returns the context. The context is a dictionary of
    /// all value objects the device needs to understand this value object,
    /// including this value object. 
    /// </summary>
    virtual public IDictionary Context
    {
      get
      {
        // The access filter, if present, may replace the combined context; with none the combined
        // context is returned unchanged.
        IDictionary context = CombinedDataObjectAndParentContext;
        IDeviceAccessFilter filter = DeviceAccessFilter;
      
        if (filter != null)
          context = filter.FilterContext(this, context);      

        return context;
      }
    }

    /// <summary>
    /// Get/Set the data object specific context. this is applied on top of the parent 
    /// context to generate the devicve
    /// </summary>
    internal protected IDictionary DataObjectSpecificContext
    {
      get
      {
        DbC.Require(this, !IsAttribute, "Attributes do not have context information");

        ObjectValue contextObjectValue = this[DataObjectContextAttributeName] as ObjectValue;
        // Returns null when no specific context is set; callers test for this.
        return contextObjectValue.Value as IDictionary;  // may return null, if none specified
      }
    }

    /// <summary>
    /// Returns the combined context of this dataobject and the parent context.
    /// </summary>
    internal protected virtual IDictionary CombinedDataObjectAndParentContext
    {
      get
      {
        DbC.Require(this, !IsAttribute, "Attributes do not have context information");

        // context from parent 
        IDictionary context;
        // Parent is read without a null check, so this getter requires a parent; a data object
        // with no parent fails here before any context is built.
        context = new ContextDictionary(Parent.Context);

        // add this data objects context
        IDictionary thisContext = DataObjectSpecificContext;
        if (thisContext != null)
        {
          foreach (DictionaryEntry entry in thisContext)
          {
            // Entries of this data object's own context overwrite parent entries with the same
            // key, so a local key always wins over the inherited one.
            context[entry.Key] = entry.Value;
          }
        }

        return context;
      }
    }

    /// <summary>
    /// Sets a key-value pair to the context dictionary that rules data object communication.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public void SetContextEntry(object key, object value)
    {
      IDictionary context = null;
      ObjectDataObject contextObject = GetInstanceAttributeDataObject(DataObjectContextAttributeName) as ObjectDataObject;
      if (contextObject != null)
        context = contextObject.Value as IDictionary;

      // With no own context on the instance, the inherited (template) context is copied into a new
      // instance attribute first, so the template's dictionary is never changed by this call.
      if (context == null)
      {
        //data object inherits context but does not have own one yet --> copy to instance
        IDictionary prototypeContext = DataObjectSpecificContext;
        
        // The instance attribute must exist before the assignment below, otherwise the indexer
        // would write the value into the template's shared attribute.
        CreateInstanceAttribute(DataObjectContextAttributeName);
        context = new ContextDictionary();
        if (prototypeContext != null)
        {
          foreach (DictionaryEntry entry in prototypeContext)
            context[entry.Key] = entry.Value;
        }
        this[DataObjectContextAttributeName] = new ObjectValue(context);
      }
      else
      {
        //change context is checked in datatype context
        //to check context has to be changed in order to recognize value modification
        context = new ContextDictionary(context);
        this[DataObjectContextAttributeName] = new ObjectValue(context);
      }

      // The key is written into the dictionary after it has been stored in the attribute; the
      // stored object is the same instance, so the new entry is visible through the attribute.
      context[key] = value;
    }

    /// <summary>
    /// Gets/sets an array of data object's whose values should be read from the device after a write command
    /// to the device has succeeded.
    /// </summary>
    public IDataObjectBase[] ReadParametersAfterWrite
    {
      get
     {
        ObjectArrayValue objectValue = this[ReadParametersAfterWriteAttributeName] as ObjectArrayValue;
        return objectValue.Value as IDataObjectBase[];
     }
      set { this[ReadParametersAfterWriteAttributeName] = new ObjectArrayValue(value); }
    }

    /// <summary>
    /// Notification from channel layer when write command has been started (device communication requested).
    /// </summary>
    public void WriteCommandStarted()
    {
        DbC.Assert(this, !IsAttribute, "Cannot execute write command on attributes!");
        DbC.Assert(this, IsDeviceParameter && StorageTargetIsDevice && !IsVirtualDeviceParameter, "Write commands can only be started on data objects that are device parameters and StorageTargetDevice but not virtual device parameters");

        // Write commands may overlap; the active flag is set only on the first of them and cleared
        // only when the last finishes.
        if (_dataObjectMembers._writeCommandCount == 0)
        {
          // Records keep the write-active state through their own property instead of the flag of
          // this object.
          if (IsRecord)
            ((IRecordDataObjectBase)this).RecordIsWriteCommandActive = true;
          else
            IsWriteCommandActive = true;
        }

        _dataObjectMembers._writeCommandCount++;
    }

    /// <summary>
    /// Notification from channel layer when write command has finished (device communication will not be anymore).
    /// </summary>
    public void WriteCommandFinished()
    {
      DbC.Assert(this, IsDeviceParameter && StorageTargetIsDevice && !IsVirtualDeviceParameter, "Write commands can only be started on data objects that are device parameters and StorageTargetDevice but not virtual device parameters");
      // The check runs before the decrement, so a finish without a start can still drive the count
      // to -1.
      DbC.Assert(this, _dataObjectMembers._writeCommandCount >= 0, "Tried to set _writeCommandCount below 0");

      _dataObjectMembers._writeCommandCount--;

      // Only the transition to zero clears the active state, e.g. with two open writes the first
      // finish leaves it set.
      if (_dataObjectMembers._writeCommandCount == 0)
      {
        if (IsRecord)
          ((IRecordDataObjectBase)this).RecordIsWriteCommandActive = false;
        else
          IsWriteCommandActive = false;
      }
    }

    #endregion

    #region IDataObjectBase Members

    /// <summary>
    /// Gets a value indicating whether this instance is template.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is template; otherwise, <c>false</c>.
    /// </value>
    public bool IsTemplate
    {
      get { return false; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is record.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is record; otherwise, <c>false</c>.
    /// </value>
    public virtual bool IsRecord
    {
      get { return false; }
    }
    #endregion

    #region IDataObjectContext Members

    /// <summary>
    /// Gets or sets this data object's parent.
    /// </summary>
    /// <value>The parent.</value>
    public virtual IDataObjectParent Parent
    {
      get { return _parent; }
	  set { _parent = value; }
    }

    /// <summary>
    /// Gets a value indicating whether last parent is in decorating mode.
    /// </summary>
    /// <value><c>true</c> if decorating; otherwise, <c>false</c>.</value>
    public bool Decorating
    {
      get
      {
        if (Parent != null && Parent.Decorating)
          return true;
        
        return false;
      }
    }

    /// <summary>
    /// Gets the data object full path name starting at server node.
    /// </summary>
    /// <value>The data object full path name.</value>
    public DataObjectReferenceValue FullQualifiedName
    {
      get
      {
        // Full names are built from the parent's name plus Tag, so a parent is required.
        DbC.Require(this, Parent != null, "DataObjects MUST have parents");
        return new DataObjectReferenceValue(Parent.FullQualifiedName, Tag);
      }
    }

    /// <summary>
    /// Gets the data object full path name starting at device model node.
    /// </summary>
    /// <value>The data object full path name.</value>
    public DataObjectReferenceValue BaseName
    {
      get
      {
        DbC.Require(this, Parent != null, "DataObjects MUST have parents");
        return new DataObjectReferenceValue(Parent.BaseName, Tag);
      }
    }

    /// <summary>
    /// Gets or sets the name of the data object.
    /// </summary>
    /// <value>The name of the data object.</value>
    public string Name
    {
      get { return Tag; }
      set
      {
        // Names come from Tag; writing Name always fails, and the assert after it is never
        // reached.
        DbC.Fail(this, "Data Object names cannot be written");
        DbC.Assert(this, value != null, "value cannot be null");
      }
    }

    #endregion

    #region ILinkedList Implementation
		
    /// <summary>
    /// May be used to construct a list of DataObjects
    /// </summary>
    /// <value>The next.</value>
    public ILinkedList Next
    {
      get { return _next; }
      set 
      {
        // An element can be linked only once: setting Next from non-null to non-null is refused,
        // so it must be cleared to null first.
        DbC.Require(this, _next == null || value == null, "You can only queue this element once");
        _next = value;
      }
    }
    #endregion

    #region Flags Management

    /// <summary>
    /// Called when new flags are set. Can be overridden by specialized BasicDataObjects to
    /// check the validity of the flag. Use flag comperison operators to evaluate the flags argument!
    /// </summary>
    /// <param name="flags">Flags to be verified.</param>
    internal virtual void CheckNewFlags(EDataObjectFlags flags)
    {
    }

    internal bool DynamicFlagState(EDataObjectFlags flag)
    {
      return (((IFlagsProvider)this).FlagsEnum & flag) != 0;
    }

    /// <summary>
    /// Sets or resets a dynamic flag.
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="state"></param>
    protected internal virtual void SetDynamicFlagState(EDataObjectFlags flag, bool state)
    {
      LogTrace.Method.Enter(this, "SetDynamicFlagState", flag, state);

      // The flag being changed is checked, not the resulting flag set, so overrides see a single
      // flag.
      CheckNewFlags(flag);

      EDataObjectFlags oldFlags = ((IFlagsProvider)this).FlagsEnum;
      if (state)
        _flags |= flag;
      else
        _flags &= ~flag;
      // Subscribers are told only on a real change, and receive the old flags to compare against.
      if (oldFlags != ((IFlagsProvider)this).FlagsEnum)
        FireSubscriber(PublishingReasons.CreateFlagsChanged, oldFlags);
    }

    /// <summary>
    /// Gets or Sets whether the data object writes its value to the instrument at this time.
    /// </summary>
    virtual public bool IsWriteCommandActive
    {
      get { return DynamicFlagState(EDataObjectFlags.WriteCommandActive); }
      set { SetDynamicFlagState(EDataObjectFlags.WriteCommandActive, value); }
    }

    /// <summary>
    /// Gets a value indicating whether this data object is insecure. A data object is 
    /// insecure if the value is not synchronized (not representing the device state) or the
    /// sourcetype of the local datatype is not calculatable or the target data object is not
    /// applicable (device capability, reccord selection etc.).
    /// </summary>
    /// <value><c>true</c> if this instance is insecure; otherwise, <c>false</c>.</value>
    public bool IsInsecure
    {
      get
      {
        // The object counts as secure only if it is synchronized, both calculations succeeded and
        // it is applicable; any one failure makes it insecure.
        if (IsSourceSynchronized && ConstraintsNotCalculatable == false && DependenciesNotCalculatable == false && IsNotApplicable == false)
          return false;

        return true;
      }
    }

    /// <summary>
    /// Gets/sets if the Variant Value is synchronized with the device.
    /// </summary>
    /// <value><c>true</c> if source synchronized; otherwise, <c>false</c>.</value>
    public bool IsSourceSynchronized
    {
      get { return !DynamicFlagState(EDataObjectFlags.NotSourceSynchronized); }
      set { SetDynamicFlagState(EDataObjectFlags.NotSourceSynchronized, !value); }
    }

    /// <summary>
    /// Gets/sets a value indicating whether [constraints not calculatable].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [constraints not calculatable]; otherwise, <c>false</c>.
    /// </value>
    public bool ConstraintsNotCalculatable
    {
      get { return DynamicFlagState(EDataObjectFlags.ConstraintsNotCalculatable); }
      set { SetDynamicFlagState(EDataObjectFlags.ConstraintsNotCalculatable, value); }
    }

    /// <summary>
    /// Get / Sets a value indicating whether [dependencies not calculatable].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [dependencies not calculatable]; otherwise, <c>false</c>.
    /// </value>
    public bool DependenciesNotCalculatable
    {
      get { return DynamicFlagState(EDataObjectFlags.DependenciesNotCalculatable); }
      set { SetDynamicFlagState(EDataObjectFlags.DependenciesNotCalculatable, value); }
    }

    /// <summary>
    /// Gets/sets if value was modified during session.
    /// </summary>
    /// <value><c>true</c> if session modified; otherwise, <c>false</c>.</value>
    public bool IsSessionModified
    {
      get { return DynamicFlagState(EDataObjectFlags.SessionModified); }
      set { SetDynamicFlagState(EDataObjectFlags.SessionModified, value); }
    }

    /// <summary>
    /// Gets/sets a value indicating whether this <see cref="DataObjectBase"/> is constraint valid.
    /// </summary>
    /// <value><c>true</c> if constraint valid; otherwise, <c>false</c>.</value>
    public bool AreConstraintsSatisfied
    {
      get { return DynamicFlagState(EDataObjectFlags.ConstraintsSatisfied); }
      set { SetDynamicFlagState(EDataObjectFlags.ConstraintsSatisfied, value); }
    }

    /// <summary>
    /// Gets/sets a value indicating whether this <see cref="DataObjectBase"/> is DA readable.
    /// </summary>
    /// <value><c>true</c> if DA readable; otherwise, <c>false</c>.</value>
    public bool IsDAReadable
    {
      get { return !DynamicFlagState(EDataObjectFlags.NotDAReadable); }
      set { SetDynamicFlagState(EDataObjectFlags.NotDAReadable, !value); }
    }

    /// <summary>
    /// Gets/sets a value indicating whether this <see cref="DataObjectBase"/> is DA writable.
    /// </summary>
    /// <value><c>true</c> if DA writable; otherwise, <c>false</c>.</value>
    public bool IsDAWritable
    {
      get 
      {
        // Specifically return false, because attributes are not freezable! 
        if (IsAttribute)
          return false;

        return DynamicFlagState(EDataObjectFlags.DAWritable);
      }
      
      set
      {
        // Attributes can only be cleared, never set, as DAWritable.
        DbC.Require(this, !IsAttribute || !value, "Attributes can't be DAWritable!");
        // Setting DAWritable to true also requires IsFreezable.
        DbC.Require(this, IsFreezable || !value, "Only freezable data objects can be DAWritable (did you forget DAWritable(Initial = false) attribute?)");
        SetDynamicFlagState(EDataObjectFlags.DAWritable, value); 
      }
    }

    /// <summary>
    /// Gets/sets a value indicating whether [not applicable].
    /// </summary>
    /// <value><c>true</c> if [not applicable]; otherwise, <c>false</c>.</value>
    public bool IsNotApplicable
    {
      get { return DynamicFlagState(EDataObjectFlags.NotApplicable); }
      set { SetDynamicFlagState(EDataObjectFlags.NotApplicable, value); }
    }

    /// <summary>
    /// Gets/sets a value indicating whether this instance is applicable.
    /// </summary>
    /// <value><c>true</c> if this instance is applicable; otherwise, <c>false</c>.</value>
    public bool IsApplicable
    {
      get { return !DynamicFlagState(EDataObjectFlags.NotApplicable); }
      set { SetDynamicFlagState(EDataObjectFlags.NotApplicable, !value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [do not revert value if not accepted].
    /// </summary>
    /// <value><c>true</c> if [do not revert value if not accepted]; otherwise, <c>false</c>.</value>
    public bool NoRevert
    {
      get { return DynamicFlagState(EDataObjectFlags.NoRevert); }
      set { SetDynamicFlagState(EDataObjectFlags.NoRevert, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether data object shall be reset to default value 
    /// if a value is not accepted by one of its targets (session, device parameter,...).
    /// </summary>
    /// <value><c>true</c> if resetting to default after a reversal; otherwise, <c>false</c>.</value>
    public bool RevertToDefault
    {
      get { return DynamicFlagState(EDataObjectFlags.RevertToDefault); }
      set { SetDynamicFlagState(EDataObjectFlags.RevertToDefault, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether data object shall be reverted to last applied value
    /// if a value is not accepted by one of its targets (session, device parameter,...).
    /// </summary>
    /// <value><c>true</c> if keeping previous value after a reversal; otherwise, <c>false</c>.</value>
    public bool RevertToLastAppliedValue
    {
      get { return DynamicFlagState(EDataObjectFlags.RevertToLastAppliedValue); }
      set { SetDynamicFlagState(EDataObjectFlags.RevertToLastAppliedValue, value); }
    }

    /// <summary>
    /// Activation of the pesisten data object
    /// </summary>
    public bool IncludeInPersistence
    {
      get { return DynamicFlagState(EDataObjectFlags.Persistent); }
      set { SetDynamicFlagState(EDataObjectFlags.Persistent, value); }
    }

    /// <summary>
    /// Activation of the online pesisten data object
    /// </summary>
    public bool IncludeInOnlinePersistence
    {
      get { return DynamicFlagState(EDataObjectFlags.OnlinePersistent); }
      set { SetDynamicFlagState(EDataObjectFlags.OnlinePersistent, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is printable.
    /// </summary>
    /// <value><c>true</c> if this instance is printable; otherwise, <c>false</c>.</value>
    public bool IsPrintable
    {
      get { return DynamicFlagState(EDataObjectFlags.Printable); }
      set { SetDynamicFlagState(EDataObjectFlags.Printable, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is device parameter.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is a device parameter</value>
    public bool IsDeviceParameter
    {
      get { return DynamicFlagState(EDataObjectFlags.Device); }
      set { SetDynamicFlagState(EDataObjectFlags.Device, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is a virtual device parameter.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is a virtual device parameter</value>
    public bool IsVirtualDeviceParameter
    {
      get { return DynamicFlagState(EDataObjectFlags.VirtualDeviceParameter); }
      set { SetDynamicFlagState(EDataObjectFlags.VirtualDeviceParameter, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether device parameter write access was denied.
    /// </summary>
    /// <value><c>true</c> if device access denied; otherwise, <c>false</c>.</value>
    public bool IsDeviceAccessDenied
    {
      get { return DynamicFlagState(EDataObjectFlags.DeviceAccessDenied); }
      set { SetDynamicFlagState(EDataObjectFlags.DeviceAccessDenied, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is device writable.
    /// </summary>
    /// <value><c>true</c> if this instance is device writable; otherwise, <c>false</c>.</value>
    public bool IsDeviceWritable
    {
      get { return DynamicFlagState(EDataObjectFlags.DeviceWritable); }
      set { SetDynamicFlagState(EDataObjectFlags.DeviceWritable, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is freezable.
    /// </summary>
    /// <value><c>true</c> if this instance is freezable; otherwise, <c>false</c>.</value>
    public bool IsFreezable
    {
      get { return DynamicFlagState(EDataObjectFlags.Freezable); }
      set { SetDynamicFlagState(EDataObjectFlags.Freezable, value); }
    }

    ///<summary>
    /// True if freeze session proxy management is to be bypassed.
    ///</summary>
    virtual public bool BypassSessionManagement
    {
      get { return DynamicFlagState(EDataObjectFlags.BypassSessionManagement); }
      set { SetDynamicFlagState(EDataObjectFlags.BypassSessionManagement, value); }
    }
		
    /// <summary>
    /// Gets or sets a value indicating whether the storage target flag specifies device storage.
    /// This is part of the storage target flags.
    /// </summary>
    /// <value><c>true</c> if get from or set to the device; otherwise, <c>false</c>.</value>
    /// <example>
    /// <code>
    /// StorageTargetIsDevice = true;
    /// StorageTargetIsSession = true;
    /// StorageTargetIsDataset = false;
    /// </code>
    /// </example>
    public bool StorageTargetIsDevice
    {
      get { return DynamicFlagState(EDataObjectFlags.StorageTargetDevice); }
      set { SetDynamicFlagState(EDataObjectFlags.StorageTargetDevice, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the storage target flag specifies data set storage.
    /// This is part of the storage target flags.
    /// </summary>
    /// <value><c>true</c> if get from or set to the Data set; otherwise, <c>false</c>.</value>
    /// <example>
    /// <code>
    /// StorageTargetIsDevice = false;
    /// StorageTargetIsSession = true;
    /// StorageTargetIsDataset = false;
    /// </code>
    /// </example>
    public bool StorageTargetIsDataset
    {
      get 
      {
        // Dataset is not a flag of its own: it is implied when neither the device nor the session
        // flag is set.
        if (!DynamicFlagState(EDataObjectFlags.StorageTargetDevice) && !DynamicFlagState(EDataObjectFlags.StorageTargetSession))
          return true;
        else
          return false;
      }
      set 
      {
        // Only true is accepted; setting it clears both other targets, which makes the dataset
        // target apply.
        DbC.Require(this, value, "StorageTargetDataset can't be set to false, set another StorageTarget to true instead!");
        SetDynamicFlagState(EDataObjectFlags.StorageTargetDevice, false); 
        SetDynamicFlagState(EDataObjectFlags.StorageTargetSession, false); 
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the storage target flag specifies session storage.
    /// This is part of the storage target flags.
    /// </summary>
    /// <value><c>true</c> if get from or set to the session; otherwise, <c>false</c>.</value>
    /// <example>
    /// <code>
    /// StorageTargetIsDevice = false;
    /// StorageTargetIsSession = true;
    /// StorageTargetIsDataset = false;
    /// </code>
    /// </example>
    public bool StorageTargetIsSession
    {
      get { return DynamicFlagState(EDataObjectFlags.StorageTargetSession); }
      set { SetDynamicFlagState(EDataObjectFlags.StorageTargetSession, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [freeze before device write occurs].
    /// </summary>
    /// <value><c>true</c> if [freeze before write]; otherwise, <c>false</c>.</value>
    public bool FreezeBeforeWrite
    {
      get { return !DynamicFlagState(EDataObjectFlags.NoFreezeBeforeWrite); }
      set { SetDynamicFlagState(EDataObjectFlags.NoFreezeBeforeWrite, !value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the datatype should be updated before and after channel write commands. Should be set when
    /// the data object calculates its constaints or dependencies based on a read and there is no PostWrite read.
    /// </summary>
    /// <value><c>true</c> if [no apply on device write occurs]; otherwise, <c>false</c>.</value>
    public bool NoApplyOnWrite
    {
      get { return DynamicFlagState(EDataObjectFlags.NoApplyOnWrite); }
      set { SetDynamicFlagState(EDataObjectFlags.NoApplyOnWrite, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [any device write occurs should trigger transaction change event].
    /// </summary>
    /// <value><c>true</c> if [every write triggers event]; otherwise, <c>false</c>.</value>
    public bool FireEventOnEveryWrite
    {
      get { return DynamicFlagState(EDataObjectFlags.FireEventOnEveryWrite); }
      set { SetDynamicFlagState(EDataObjectFlags.FireEventOnEveryWrite, value); }
    }

    /// <summary>
    /// Gets a value indicating whether [applicable propagation inhibited].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [applicable propagation inhibited]; otherwise, <c>false</c>.
    /// </value>
    public bool ApplicablePropagationInhibited
    {
      get { return DynamicFlagState(EDataObjectFlags.ApplicablePropagationInhibited); }
      set { SetDynamicFlagState(EDataObjectFlags.ApplicablePropagationInhibited, value); }
    }

    #endregion
      /// <summary>
      /// Gets a string representation for the DataObject
      /// </summary>
      /// <returns></returns>
		override public string ToString()
		{
			// Without a parent FullQualifiedName cannot be built, so the bare Tag is used.
			return this.GetType() + "(\"" + (Parent != null ? FullQualifiedName.ToString() : Tag) + "\"): " + VariantValue;
		}

    #region IFlagsManagement Implementation
    /// <summary>
		/// Applies value: removes modified (session) state and forwards request to internal datatype.
		/// </summary>
		void IFlagsManagement.SessionApply()
		{
			IsSessionModified = false;
		}

		/// <summary>
		/// Applies value: removes not synchronized state. Must only normally be called if the device or session has been read succesfully  
		/// </summary>
		void IFlagsManagement.ValueInitialized()
		{
			// Clears the flag directly, so unlike the IsSourceSynchronized setter no flags-changed
			// notice is sent.
			_flags &= ~EDataObjectFlags.NotSourceSynchronized;
		}
    #endregion

    #region IInstanceInfo Implementation
    /// <summary>
    /// Instantiable building blocks (instruments, dataobjects etc.) should provide their context info through their internal context info object.
    /// </summary>
    /// <returns>Returns the current value and content of flags object.</returns>
    virtual public string ContextInfo()
    {
      string info;
      info = "Value: \"";

      CoDIAValue value;
      value = VariantValue;
      // A null value is shown as a placeholder so the context info can still be formatted.
      if (value != null)
        info += value.ToString();
      else
        info += "<not available>";

      return info + "\" Flags: " + _flags;
    }

    /// <summary>
    /// Instantiable building blocks (instruments, dataobjects etc.) should provide their instance name for debug info reading.
    /// </summary>
    /// <returns>Returns the full instance path.</returns>
    public string InstanceName()
    {
      if (Parent != null)
      {
        // Attributes get a full name only when their owner has a parent too; otherwise the Tag is
        // shown.
        if (IsAttribute == false
          || ((Parent is IDataObjectBase) && (Parent as IDataObjectBase).Parent != null))
          return FullQualifiedName.ToString();
      }

      return "<not available (Tag=\"" + Tag + "\")>";
    }
    #endregion

    #region IDataObjectManagement Implementation
      /// <summary>
      /// Creates a memberwise shallow copy of this instance, but not containing the
      /// next pointer, which should be set separately. May be overwritten if some
      /// of the members require special care.
      /// </summary>
      IDataObjectManagement IDataObjectManagement.CreateNewInstance() { return CreateNewInstance(); }
      internal virtual IDataObjectManagement CreateNewInstance()
      {
        DataObjectBase newInstance;
        // MemberwiseClone shares _dataObjectMembers, flags and refresh state with the prototype;
        // only the parent and the list link are cleared.
        newInstance = (DataObjectBase)this.MemberwiseClone();
        newInstance._parent = null;
        newInstance._next = null;
        return newInstance;
      }

      /// <summary>
      /// Initializes ALL (!!!!) members from the prototype.
      /// </summary>
      /// <param name="prototypeDataObject"></param>
      void IDataObjectManagement.InitializeFromPrototype(IDataObjectBase prototypeDataObject)
      {
      }

      /// <summary>
      /// Parses all attributes of the prototype and creates the corresponding
      /// instances for the given data object.
      /// </summary>
      void IDataObjectManagement.InitializeAttributesFromPrototype(IDataObjectBase prototypeDataObject, IDataObjectManagement attributeManager)
      {
        foreach (IDataObjectManagement attribute in prototypeDataObject.GetInstanceAttributeDataObjects())
        {
          IDataObjectBase instanceAttribute;
          // Each prototype attribute is cloned and added to the new object, so attributes are not
          // shared between prototype and instance.
          instanceAttribute = attribute.CreateNewInstance();
          attributeManager.AddAttribute(instanceAttribute);
        }
      }

      sealed private class DataObjectMembers
      {
        public DataObjectTemplate _template;
        public ILinkedList _attributes;
        public int _writeCommandCount;
      }

    DependencyAttribute[] IDataObjectManagement.Dependencies
    {
      get
      {
        ObjectArrayValue objectValue = this[DependenciesAttributeName] as ObjectArrayValue;
        return objectValue.Value as DependencyAttribute[];
      }
    }

    ConstraintAttribute[] IDataObjectManagement.Constraints
    {
      get
      {
        ObjectArrayValue objectValue = this[ConstraintsAttributeName] as ObjectArrayValue;
        return objectValue.Value as ConstraintAttribute[];
      }
    }

    #endregion
  }
}
