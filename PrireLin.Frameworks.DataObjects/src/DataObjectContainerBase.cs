using System;
using System.Collections;

using BrinoLin.BasicDataTypes;

using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Base class for all PrireLin DataObject containers
    /// </summary>
    public abstract class DataObjectContainerBase : IDataObjectContainer
    {
        #region private fields
        /// <summary>
        /// Contains the prototypes of all the different containers used
        /// </summary>
        private readonly static Hashtable           _prototypes = new Hashtable();
        
        /// <summary>
        /// Backing store for Treenode property
        /// </summary>
        private readonly IDataObjectTreeNode        _treeNode;

        /// <summary>
        /// Link to transaction manager
        /// </summary>
        private TransactionManager                  _transactionManager;

        /// <summary>
        /// State of DataObjectContainer
        /// </summary>
        protected bool                                      _disposed;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        protected DataObjectContainerBase()
        {
            // The tree node is bound to this container once and is never replaced.
            _treeNode = new DataObjectTreeNode(this);
        }
        #endregion

        #region IDataObjectContainer Members
        /// <summary>
        /// Get transaction manager
        /// </summary>
        internal TransactionManager TransactionManager { 
            get { return _transactionManager; }
        }

        /// <summary>
        /// Reference to top-level treenode
        /// </summary>
        public IDataObjectToplevelTreenode ToplevelTreenode
        {
            get {
                DbC.RequireNotDisposed(this, _disposed);
                DbC.Require(this, _treeNode.Parent == null, "This is not a top-level treenode");
                return _treeNode as IDataObjectToplevelTreenode;
            }
        }

        /// <summary>
        /// Reference to treenode information
        /// </summary>
        /// <seealso cref="IDataObjectTreeNode"/>
        public IDataObjectTreeNode Treenode
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return _treeNode;
            }
        }

        /// <summary>
        /// Decorates a container with the required information
        /// </summary>
        /// <param name="name">Local name of container</param>
        /// <param name="forceInternal">Force created objects to be internal?</param>
        /// <param name="initializationFinished">initialization finished handler to execute at when all objects are decorated</param>
        /// <param name="isSession">is the container part of a session?</param>
        public virtual void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
        }

        public virtual void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession, IDictionary moduleConfig)
        {
            DbC.RequireNotDisposed(this, _disposed);
            DataObjectContainerBase.DecorateObject(this, name, forceInternal, initializationFinished, isSession, moduleConfig);
            // Only the root of a tree, the node without a parent, gets a TransactionManager. It is
            // created after DecorateObject, so the whole subtree already exists, and the
            // ToplevelTreenode check it relies on holds under the same condition.
            if (this.Treenode.Parent == null) _transactionManager = new TransactionManager(this.ToplevelTreenode);
            // The four-argument overload is empty in this class. Derived classes can override it
            // to run their own work after all child objects have been created and linked.
            this.Decorate(name, forceInternal, initializationFinished, isSession);
        }

        /// <summary>
        /// Sets a context value that can be used to initialize embedded objects.
        /// This is especially useful for arrays that contain information about which instance
        /// they relate to
        /// </summary>
        /// <param name="name">The name of the context "key"</param>
        /// <param name="value">The context "value"</param>
        public void SetContext(string name, object value)
        {
            DbC.RequireNotDisposed(this, _disposed);
            this.Treenode.SetContext(name, value);
        }

        /// <summary>
        /// Read-only context of the container
        /// </summary>
        public IDictionary Context
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return this.Treenode.Context;
            }

        }

        /// <summary>
        /// Name of the data object
        /// </summary>
        public string Name
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return this.Treenode.Name;
            }
            set
            {
                DbC.RequireNotDisposed(this, _disposed);
                this.Treenode.Name = value;
            }
        }

        /// <summary>
        /// Fully qualified name of the data object
        /// </summary>
        public DataObjectReferenceValue FullQualifiedName
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return this.Treenode.FullQualifiedName;
            }
        }

        /// <summary>
        /// The Name of this data object without indexes
        /// </summary>
        public DataObjectReferenceValue BaseName
        {
            get
            {
                DbC.RequireNotDisposed(this, _disposed);
                return this.Treenode.BaseName;
            }
        }

        /// <summary>
        /// Runs one-time initialization of the container (and nested data objects)
        /// </summary>
        /// <param name="initData">Init data dictionary indicating how initialization should be performed</param>
        public virtual void Initialize(IDictionary initData)
        {
            // This recurses only through subnodes; data objects that are not containers are not
            // initialized here. This method does not check for disposal.
            foreach (IDataObjectTreeNode node in this.Treenode.Subnodes)
            {
                node.Container.Initialize(initData);
            }
        }

        /// <summary>
        /// Any data object (attribute or record attribute) in the entire tree below this container that is marked as Session Modified?
        /// </summary>
        public bool OneOrMoreMembersAreApplicable
        {
            // Unlike most members, these aggregate properties do not check for disposal.
            get
            {
                return this.Treenode.OneOrMoreMembersAreApplicable;
            }
        }

        /// <summary>
        /// Do all members pass their current value constraints?
        /// </summary>
        public bool AllMembersConstraintsSatisfied
        {
            get
            {
                return this.Treenode.AllMembersConstraintsSatisfied;
            }
        }

        /// <summary>
        /// Is one or more member marked as SessionModified
        /// </summary>
        public bool OneOrMoreMembersAreSessionModified
        {
            get
            {
                return this.Treenode.OneOrMoreMembersAreSessionModified;
            }
        }

        /// <summary>
        /// Initializes the container, recalculating rules and binding information. Previously done using the InitializeContainer method
        /// </summary>
        public void InitializeFull(bool isSession)
        {
            // By default the root is named with the short name of its runtime type.
            this.InitializeFull(this.GetType().Name, isSession, null);
        }
        /// <summary>
        /// Initializes the container, recalculating rules and binding information. Previously done using the InitializeContainer method
        /// </summary>
        public void InitializeFull(string name, bool isSession)
        {
            this.InitializeFull(name, isSession, null);
        }

        /// <summary>
        /// Initializes the container, recalculating rules and binding information. Previously done using the InitializeContainer method
        /// </summary>
        public virtual void InitializeFull(string name, bool isSession, IDictionary moduleConfig)
        {
            LogTrace.Method.Enter(this, "InitializeFull", name);
            DbC.RequireNotDisposed(this, _disposed);
            this.InitializeFullInternal(name, false, isSession, moduleConfig);
        }

        /// <summary>
        /// Initializes the container, recalculating rules and binding information. Previously done using the InitializeContainer method
        /// </summary>
        public void InitializeFullOnline(bool isSession)
        {
            this.InitializeFullOnline(this.GetType().Name, isSession, null);
        }
        /// <summary>
        /// Initializes the container, recalculating rules and binding information. Previously done using the InitializeContainer method
        /// </summary>
        public void InitializeFullOnline(string name, bool isSession)
        {
            this.InitializeFullOnline(name, isSession, null);
        }

        /// <summary>
        /// Initializes the container, recalculating rules and binding information. Previously done using the InitializeContainer method
        /// </summary>
        public virtual void InitializeFullOnline(string name, bool isSession, IDictionary moduleConfig)
        {
            LogTrace.Method.Enter(this, "InitializeFullOnline", name);
            DbC.RequireNotDisposed(this, _disposed);
            this.InitializeFullInternal(name, true, isSession, moduleConfig);
        }

        internal void InitializeFullInternal(string name, bool isOnline, bool isSession, IDictionary moduleConfig)
        {
            BasicInitialization(name, isOnline, isSession, moduleConfig);
            // Rules are calculated only after BasicInitialization has decorated the tree and
            // expanded the rules.
            this.Treenode.InitialCalculateRules();
        }

        /// <summary>
        /// Initializes the container, recalculating rules and binding information, but not notifications 
        /// Should be used for testing only
        /// </summary>
        public void BasicInitialization(string name, bool isOnline, bool isSession, IDictionary moduleConfig)
        {
            // Decorate device to create all objects 
            DecorationFinishedHandler initDone = new DecorationFinishedHandler();
            // The root is never forced internal. Internal status comes only from internal fields
            // further down.
            this.Decorate(name, false, initDone, isSession, moduleConfig);
            // This is raised once for the whole tree, after every nested Decorate call has
            // finished, so handlers see all objects.
            initDone.RaiseFinished(); // invoke monitoring of program for expression-assignments, call Finished-Handlers etc.

            if (isOnline)
            {
                // set the device environment to be able to create all registered storage types
                StorageTargetDeviceVisitor deviceVisitor = new StorageTargetDeviceVisitor();
                // The Decorating flag is set only while the storage visitor walks the tree, as
                // during decoration.
                this.Treenode.Decorating = true;
                this.Treenode.VisitHierarchy(deviceVisitor);
                this.Treenode.Decorating = false;
            }

            // recalculate constraints and restrictions for all objects
            this.Treenode.ExpandRules(isSession);
        }

        /// <summary>
        /// This function decorates objects with the required background information (context and type information)
        /// </summary>
        /// <param name="dataObjectContainer">object to decorate</param>
        /// <param name="name">name of containerobject</param>
        /// <param name="forceInternal">Force created objects to be internal?</param>
        /// <param name="initializationFinished">initialization finished event</param>
        /// <param name="isSession">is the container part of a session?</param>
        public static void DecorateObject(object dataObjectContainer, string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession, IDictionary moduleConfig)
        {
            IDataObjectTreeNode treeNode = ((IDataObjectContainer)dataObjectContainer).Treenode;
            treeNode.Name = name;
            Type reflectedType = dataObjectContainer.GetType();

			// Decorating stays set while all fields of this container are created. Each nested
			// container sets and clears its own flag in its own Decorate call.
			treeNode.Decorating = true;
            DataObjectContainerBase.DecorateDataObjects(dataObjectContainer, reflectedType, forceInternal, initializationFinished, isSession, moduleConfig);
            treeNode.Decorating = false;
        }

        /// <summary>
        /// This function decorates one containerobject with all child DataObjects
        /// </summary>
        private static void DecorateDataObjects(object newObject, Type newObjectType, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession, IDictionary moduleConfig)
        {
            IDataObjectTreeNode treeNode = ((IDataObjectContainer)newObject).Treenode;
            // The prototype is built once per runtime type and then reused. Its context values are
            // copied onto every new instance before any child is created, so children decorated
            // below already see them.
            IDataObjectContainer prototypeObject = GetPrototype(newObjectType);

            foreach (DictionaryEntry entry in prototypeObject.Treenode.Context)
            {
                treeNode.SetContext(entry.Key as string, entry.Value);
            }

            // loop over all the fields of the class
            foreach (System.Reflection.FieldInfo field in newObjectType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
            {
                // Only public and internal fields take part. Private and protected fields are
                // never instantiated or added to the tree.
                if (field.IsPublic || field.IsAssembly)
                {
                    if (field.FieldType.IsArray)
                    {
                        // decorate a container
                        DataObjectContainerArrayAttribute[] arrayAttribute = field.GetCustomAttributes(typeof(DataObjectContainerArrayAttribute), false) as DataObjectContainerArrayAttribute[];
                        // Exactly one attribute is required; its Multiplicity fixes the array
                        // length. A Multiplicity of 0 gives an empty array and no children.
                        DbC.Assert(typeof(DataObjectContainerBase), arrayAttribute.Length == 1, "Arrays must have exactly one DataObjectContainerArrayAttribute");
                        DataObjectContainerArrayAttribute dataobjectarray = arrayAttribute[0];
                        if (dataobjectarray != null)
                        {
                            // create an array of IDataObjectContainer
                            object[] containers = (object[])Activator.CreateInstance(field.FieldType, new object[] { dataobjectarray.Multiplicity });
                            field.SetValue(newObject, containers);

                            // fetch prototype so we don't set the prototype's treenode to must initialize
                            IDataObjectManagement dataObjectPrototype = null;
                            // In CreatePrototype an array field holds a one-element array only
                            // when its element type is IDataObjectBase. Otherwise the prototype
                            // field stays null, and elements are created below with the
                            // parameterless constructor of the element type.
                            object prototype = field.GetValue(prototypeObject);
                            if (prototype != null) dataObjectPrototype = ((object[])prototype)[0] as IDataObjectManagement;

                            // create specified number of container objects
                            for (uint index = 0; index < dataobjectarray.Multiplicity; index++)
                            {
                                IDataObjectManagement containedobject;
                                IDataObjectContainer container;

                                // create a IDataObject or container depending on the attribute
                                if (dataObjectPrototype != null)
                                {
                                    containedobject = dataObjectPrototype.CreateNewInstance();

                                    container = containedobject as IDataObjectContainer;
                                }
                                else
                                {
                                    container = Activator.CreateInstance(field.FieldType.GetElementType()) as IDataObjectContainer;

                                    containedobject = container as IDataObjectManagement;
                                }

                                // Array elements must be containers. An array of plain data
                                // objects is rejected here even when it has an element prototype.
                                if (container == null)
                                {
                                    DbC.Fail(typeof(DataObjectContainerBase), "Array elements do not inherit from DataObjectContainerBase: " + field.Name);
                                }

                                // Example: field "Channels" at index 2 gives the name
                                // "Channels[2]" with base name "Channels".
                                string containername = field.Name + "[" + index + "]";

                                container.Treenode.Name = containername;
                                container.Treenode.TreeBaseName = field.Name;
                                treeNode.AddSubnode(container.Treenode);

                                // Add index (so we can use it later)
                                container.Treenode.SetContext(field.Name, new U32Value(index));

                                // The same index is also stored under a second key when the
                                // attribute gives one, so nested objects can look it up by either
                                // name.
                                if (dataobjectarray.AdditionalContextKey != null)
                                {
                                    container.Treenode.SetContext(dataobjectarray.AdditionalContextKey, new U32Value(index));
                                }

                                if (containedobject != null)
                                {
                                    containedobject.ConvertToDataObject();
                                    containedobject.Tag = containername;
                                    containedobject.Template = dataObjectPrototype.Template;
                                    containedobject.InitializeAttributesFromPrototype(dataObjectPrototype, containedobject);
                                    containedobject.InitializeFromPrototype(dataObjectPrototype);

                                    treeNode.AddDataObject(containedobject);
                                }

                                // This recurses into the element with its indexed name. Anything
                                // below an internal field is forced internal for the whole
                                // subtree.
                                container.Decorate(containername, forceInternal || field.IsAssembly, initializationFinished, isSession, moduleConfig);

                                containers[index] = container;
                            }
                        }
                    }
                    else
                    {
                        // decorate an IDataObjectManagement
                        IDataObjectManagement dataObjectPrototype = field.GetValue(prototypeObject) as IDataObjectManagement;
                        if (dataObjectPrototype != null)
                        {
                            // An object is instantiated only for the matching mode. If the flag
                            // for the current mode is false, the field is not assigned and nothing
                            // is added to the tree.
                            if ((isSession && dataObjectPrototype.InstantiateInSession) || (!isSession && dataObjectPrototype.InstantiateInDeviceModel))
                            {
                                IDataObjectManagement obj = dataObjectPrototype.CreateNewInstance();
                                obj.ConvertToDataObject();

                                field.SetValue(newObject, obj);
                                obj.Template = dataObjectPrototype.Template;

                                // Now add the object to treeview
                                treeNode.AddDataObject(obj);

                                obj.InitializeAttributesFromPrototype(dataObjectPrototype, obj);
                                obj.InitializeFromPrototype(dataObjectPrototype);

                                // A data object that is also a container, such as a record,
                                // becomes a subnode and is decorated recursively. Under
                                // forceInternal a plain data object is made not DA-readable.
                                IDataObjectContainer subnode = obj as IDataObjectContainer;
                                if (subnode != null)
                                {
                                    treeNode.AddSubnode(subnode.Treenode);
                                    subnode.Treenode.Name = field.Name;
                                    subnode.Treenode.TreeBaseName = field.Name;
                                    subnode.Decorate(field.Name, forceInternal || field.IsAssembly, initializationFinished, isSession, moduleConfig);
                                }
                                else if (forceInternal) ((IDataObjectStateWritable)obj).IsDAReadable = false;
                            }
                        }
                        else
                        {
                            // The prototype holds null for fields that are plain containers, since
                            // CreatePrototype creates such values only to check their type. So
                            // each instance gets a fresh one here.
                            object containedElement = Activator.CreateInstance(field.FieldType);

                            if (containedElement is IDataObjectContainer)
                            {
                                IDataObjectContainer container = containedElement as IDataObjectContainer;
                                treeNode.AddSubnode(container.Treenode);
                                container.Treenode.Name = field.Name;
                                container.Treenode.TreeBaseName = field.Name;

                                field.SetValue(newObject, container);
                                container.Decorate(field.Name, forceInternal || field.IsAssembly, initializationFinished, isSession, moduleConfig);
                            }
                            else
                            {
                                DbC.Fail(typeof(DataObjectContainerBase), "Instantiated PUBLIC/INTERNAL object is not IDataObjectBase or IDataObjectContainer: " + field.Name);
                            }
                        }
                    }
                }
            }

        }
        #endregion

        #region Prototype object related
        /// <summary>
        /// The cache is a static Hashtable keyed by Type, and entries are never removed. A
        /// prototype lives for the rest of the process and is shared by all instances of that type.
        /// </summary>
        private static IDataObjectContainer GetPrototype(Type type)
        {
            IDataObjectContainer prototype = _prototypes[type] as IDataObjectContainer;

            if (prototype == null)
            {
                prototype = DataObjectContainerBase.CreatePrototype(type);
                _prototypes[type] = prototype;
            }
            return prototype;
        }

        private static IDataObjectContainer CreatePrototype(Type type)
        {
            LogTrace.Method.Enter(typeof(DataObjectContainerBase), "CreatePrototype", type);
            // Every container type needs a public parameterless constructor, because the prototype
            // is created through Activator.
            IDataObjectContainer prototype = Activator.CreateInstance(type) as IDataObjectContainer;

            IDataObjectTreeNode treeNode = prototype.Treenode;
            // The prototype node is named with the full type name. Instance nodes are renamed
            // during decoration.
            treeNode.Name = type.ToString();
            treeNode.TreeBaseName = treeNode.Name;

            treeNode.Decorating = true;

            // loop over all the fields of the class
            foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
            {
                if (field.IsPublic || field.IsAssembly)
                {
                    if (!field.FieldType.IsArray)
                    {
                        // Each public or internal non-array field type is instantiated here, even
                        // plain containers whose instance is then dropped. So every such type
                        // needs a parameterless constructor.
                        object containedElement = Activator.CreateInstance(field.FieldType);

                        if (containedElement is IDataObjectManagement)
                        {
                            // A record may hold data objects but no nested container.
                            if (containedElement is IDataObjectContainer && prototype is RecordDataObjectBase)
                            {
                                DbC.Fail(typeof(DataObjectContainerBase), "Records must not contain records: " + prototype + " contains " + containedElement.GetType());
                            }

                            IDataObjectManagement dataObject = containedElement as IDataObjectManagement;
                            dataObject.ConvertToDataObject();
                            dataObject.Tag = field.Name;
                            // Example: field "Speed" in type "Ns.Device" wraps the field's
                            // template with the identifier "Ns.Device.Speed".
                            dataObject.Template = new DataObjectTemplate(dataObject.Template, type + "." + field.Name);
                            field.SetValue(prototype, dataObject);

                            // Internal plain data objects are marked not DA-readable already on
                            // the prototype. Containers are left out because their own members are
                            // forced internal during decoration.
                            if (!(dataObject is IDataObjectContainer) && field.IsAssembly)
                            {
                                ((IDataObjectStateWritable)dataObject).IsDAReadable = false;
                            }

                            object[] decorationAttributes = field.GetCustomAttributes(typeof(IDataObjectDecoratorAttribute), false);

                            // sort the array of custom attributes to make commands be the last decorator
                            Array.Sort(decorationAttributes);

                            foreach (IDataObjectDecoratorAttribute attribute in decorationAttributes)
                            {
                                attribute.ApplyToDataObject(dataObject);
                            }

                            // set initial variant value either from an "non-standard" default value or from a previously set value
                            if (!dataObject.IsRecord)
                            {
                                // This runs after the decorators, so a default value set by an
                                // attribute becomes the initial value. Records take no initial
                                // value.
                                dataObject.InitialVariantValue = dataObject.DefaultValue;
                            }

                            // This is called only after decorators and the initial value are
                            // applied.
                            dataObject.PrototypeCreationFinished();

                            treeNode.AddDataObject(dataObject);

                        }
                        else if (!(containedElement is IDataObjectContainer))
                        {
                            DbC.Fail(typeof(DataObjectContainerBase), "DataObject container contains a PUBLIC field that is not IDataObjectBase or IDataObjectContainer: " + field.Name);
                        }
                    }
                    else
                    {
                        // array
                        Type fieldElementType = field.FieldType.GetElementType();
                        object containedElement = Activator.CreateInstance(fieldElementType);

                        if (containedElement is IDataObjectBase)
                        {
                            // element is an IDataObject
                            if (containedElement is IDataObjectContainer && prototype is RecordDataObjectBase)
                            {
                                DbC.Fail(typeof(DataObjectContainerBase), "Records must not contain records: " + prototype + " contains " + containedElement.GetType());
                            }

                            // create array of one
                            object[] dataObjectArray = (object[])Activator.CreateInstance(field.FieldType, new object[] { 1 });
                            field.SetValue(prototype, dataObjectArray);

                            dataObjectArray[0] = containedElement;

                            // configure the object
                            IDataObjectManagement singleDataObject = containedElement as IDataObjectManagement;
                            singleDataObject.ConvertToDataObject();
                            singleDataObject.Tag = field.Name;
                            singleDataObject.Template = new DataObjectTemplate(singleDataObject.Template, type + "." + field.Name);

                            object[] decorationAttributes = field.GetCustomAttributes(typeof(IDataObjectDecoratorAttribute), false);

                            // sort the array of custom attributes to make commands be the last decorator
                            Array.Sort(decorationAttributes);

                            foreach (IDataObjectDecoratorAttribute attribute in decorationAttributes)
                            {
                                attribute.ApplyToDataObject(singleDataObject);
                            }

                            singleDataObject.PrototypeCreationFinished();

                            treeNode.AddDataObject(singleDataObject);
                        }
                    }
                }
            }

            // proces treenode decorators
            ProcessTreenodeDecoratorsRecursive(type, prototype.Treenode);

            treeNode.Decorating = false;

            return prototype;
        }

        /// <summary>
        /// Processes treenode decorators, calling ApplyToTreenode on attribute instances decorating the given type
        /// All decorators from ALL base-classes are processed first
        /// </summary>
        /// <param name="t">The type of the object to process decorators for</param>
        /// <param name="treeNode">The treenode to operate on</param>
        private static void ProcessTreenodeDecoratorsRecursive(Type t, IDataObjectTreeNode treeNode)
        {
            Type baseType = t.BaseType;

            // check and do first all base-class attribute decorators
            if (baseType != null) ProcessTreenodeDecoratorsRecursive(baseType, treeNode);

            // process type decorators
            ITreenodeDecoratorAttribute[] attributes = t.GetCustomAttributes(typeof(ITreenodeDecoratorAttribute), false) as ITreenodeDecoratorAttribute[];
            // Attributes are read without inheritance at each level, so each one is applied once,
            // at its declaring type. Sorting orders them only within that one type.
            System.Array.Sort<ITreenodeDecoratorAttribute>(attributes);

            foreach (ITreenodeDecoratorAttribute typeAttr in attributes)
            {
                typeAttr.ApplyToTreenode(treeNode);
            }
        }
        #endregion

        #region IDisposable Implementation
        /// <summary>
        /// Querys if the dataobject is disposed of
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }

        /// <summary>
        /// Automated dispose method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose does any work; the finalizer path does nothing. A second
            // call is ignored because _disposed is already true.
            if (disposing)
            {
                if (!_disposed)
                {
                    LogTrace.Method.Disposing(this);
                    // The flag is set before the tree node is disposed, so members that check
                    // RequireNotDisposed fail from this point on.
                    _disposed = true;
                    _treeNode.Dispose();
                }
            }
        }
        #endregion
    }
}
