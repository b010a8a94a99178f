using System;
using System.Collections;
using System.Reflection;

using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Base class for BasicDataObject containers
	/// </summary>
	public abstract class BasicDataObjectContainerBase : IBasicDataObjectContainer, IDisposable, IBasicDataObjectName
	{
		/// <summary>
		/// Shared by every container type and keyed by the concrete type; each prototype is built
		/// once and then reused for all later instances.
		/// </summary>
		private static readonly Hashtable _prototypes = new Hashtable();
		private readonly IBasicDataObjectTreeNode _treeNode;
		private bool _disposed = false;

		/// <summary>
		/// Flag indicates whether the container and its data objects are disposed.
		/// </summary>
		public bool IsDisposed{ get { return _disposed; } }

		/// <summary>
		/// Default constructor
		/// </summary>
		protected BasicDataObjectContainerBase()
		{
			_treeNode = new BasicDataObjectTreeNode();
		}

		#region IBasicDataObjectContainer implementation

		/// <summary>
		/// Gets the instance reference to the assigned topevel tree node or null, if the container is
		/// not in a tree structure.
		/// </summary>
		public IBasicDataObjectToplevelTreenode ToplevelTreenode
		{
			get
			{

				DbC.RequireNotDisposed (this, _disposed);
				// Only a node without a parent counts as top level; the cast below yields null
				// when the node does not implement the top-level interface.
				DbC.Require (this, _treeNode.Parent == null, "This is not a top-level treenode");

				return _treeNode as IBasicDataObjectToplevelTreenode;
			}
		}

		/// <summary>
		/// Gets the instance reference to the assigned tree node
		/// </summary>
		public IBasicDataObjectTreeNode Treenode
		{
			get
			{
				DbC.RequireNotDisposed (this, _disposed);
				return _treeNode;
			}
		}

		/// <summary>
		/// Uses reflection to instantiate and replace all data objects declared as public
		/// members of the implementing class with deep copies of the specified prototype data objects. 
		/// This method is called after the DataObjectContainerBase constructor executed instantiated
		/// all public members of the data object container with prototype data objects. The container
		/// should return an initialized instance of itself with its inherited prototype members and additional
		/// members created by Decorate(string). For each new public member decorated by Decorate(string),
		/// DataObjectContainer first instantiates all data objects that are public members of the container,
		/// then instantiates all data object containers that contain public data objects. The procedure
		/// is recursive, so only the leaf container of the class hierarchy is decorated with prototype copies
		/// of all public data objects of the inheritance chain.
		/// </summary>
		/// <param name="name">A string designating the name of the data object container.</param>
		/// <remarks>
		/// <para>Note for implementors:</para>
		/// <para>This method decorates the container by instantiating and replacing
		/// all public data objects of the container with prototype data objects.</para>
		/// <para>To signal success of the initialization, the Container must call 
		/// DataObjectContainerBase.DecorationFinished.
		/// </para>
		/// </remarks>
		public virtual void Decorate (string name)
		{
			DbC.RequireNotDisposed (this, _disposed);
			DecorateObject (this, name);
		}

		/// <summary>
		/// Indicates that the inheriting data object container is completely decorated with public
		/// data object prototypes as instances by the DataObjectContainerBase.DataObjectContainerBase
		/// constructor.
		/// </summary>
		public virtual void DecorationFinished()
		{
		}

		#endregion

		#region IBasicDataObjectName implementation

		/// <summary>
		/// Gets or sets the name of the BasicDataObject, relative to its parent tree node.
		/// </summary>
		public string Name
		{
			get
			{
				DbC.RequireNotDisposed (this, _disposed);
				return Treenode.Name;
			}
			set
			{
				DbC.RequireNotDisposed (this, _disposed);
				Treenode.Name = value;
			}
		}

		/// <summary>
		/// Gets the package qualified name of the BasicDataObject, including all names of parent tree nodes.
		/// </summary>
		public DataObjectReferenceValue FullQualifiedName
		{
			get
			{
				DbC.RequireNotDisposed (this, _disposed);
				return Treenode.FullQualifiedName;
			}
		}

		/// <summary>
		/// Gets the name of the BasicDataObject without its parent tree nodes.
		/// </summary>
		public DataObjectReferenceValue BaseName
		{
			get
			{
				DbC.RequireNotDisposed (this, _disposed);
				return Treenode.BaseName;
			}
		}

		#endregion

		/// <summary>
		/// Initializes a data object container with all CDIO members inherited from the base class
		/// and declared in its implementing class using the name of the implementing type.
		/// </summary>
		public virtual void InitializeFull()
		{
			DbC.RequireNotDisposed (this, _disposed);
			InitializeFull (GetType().Name);
		}

		/// <summary>
		/// Initializes a data object container with all inherited and new CDIO members declared in the implementing class
		/// </summary>
		/// <param name="name">The name of the data object container</param>
		public virtual void InitializeFull(string name)
		{
			LogTrace.Method.Enter (this, "InitializeFull" , name);

			DbC.RequireNotDisposed (this, _disposed);
			// Decoration must finish before DecorationFinished runs, so that overrides see every
			// member already created and named.
			this.Decorate(name);
			this.DecorationFinished();
		}

		#region DataObject container support

		/// <summary>
		/// Assigns a name and returns a decorated instance of the
		/// derived object container class.
		/// </summary>
		/// <param name="dataObjectContainer">The object to be decorated</param>
		/// <param name="name">The assigned name of the root IBasicDataObject 
		/// or IBasicDataObjectContainer that succeeds in this tree node.</param>
		/// <returns>An initialized instance of the derived class.</returns>
		public static void DecorateObject (object dataObjectContainer, string name) // object, because DataObjectPackageBase isn't a IDataObjectContainer
		{
			// Any object passed here must expose a tree node through IBasicDataObjectContainer;
			// otherwise the cast yields null and this line throws.
			IBasicDataObjectTreeNode treenode = (dataObjectContainer as IBasicDataObjectContainer).Treenode;

			// set node name
			treenode.Name = name;

			// instantiate and decorate prototypes
			Type dataObjectContainerType = dataObjectContainer.GetType();

			// The Decorating flag is set only around member creation; an exception inside
			// DecorateDataObjects leaves it set.
			treenode.Decorating = true;
			DecorateDataObjects (dataObjectContainer, dataObjectContainerType);
			treenode.Decorating = false;
		}

		/// <summary>
		/// Instantiates all public data objects and iterates over all public fields to instantiate the respective public data object container.
		/// All public data objects and public data object containers members are decorated with the name of the public field to which they
		/// are assigned and are added to the invokers tree node.
		/// This method is called both by DecorateObject as well as from instance method InitializeFull.
		/// </summary>
		/// <remarks>
		/// <para>Note for API implementors:</para>
		/// <para>
		/// Each publicly accessible data object or container in a data object container class is initialized with the name of its field and
		/// assigned an instance of the according prototype class (IBasicDataObject or IDataObjectContainer). As a result, all fields of the container tree are
		/// accessible along the tree node network by their path.
		/// </para>
		/// <para>
		/// Constant members of the IDataObjectContainer implementing class are not considered as data objects of the container.
		/// Constant initialization in this case does not conflict with the functionality of the container.</para>
		/// <para>As all data object container members and data objects are tracked in the data object tree, it is ensured that
		/// all related objects are automatically disposed of, if the root object is disposed of (object semantics).</para>
		/// </remarks>
		/// <param name="newObject">The new instantiated object</param>
		/// <param name="newObjectType">The type of the new object as used in reflection</param>
		private static void DecorateDataObjects (object newObject, Type newObjectType)
		{
			IBasicDataObjectTreeNode treenode = (newObject as IBasicDataObjectContainer).Treenode;
		
			// instantiate and decorate prototypes
			IBasicDataObjectContainer prototype = GetPrototype (newObjectType);

			// GetFields returns only public fields, inherited ones included, so fields of the
			// whole class hierarchy are instantiated on the leaf container.
			foreach (FieldInfo fieldInfo in newObjectType.GetFields())
			{
				if (fieldInfo.IsPublic && !fieldInfo.IsLiteral)
				{
					if (fieldInfo.FieldType.IsArray)
					{
						// instantiate array
						object[] attribArray = fieldInfo.GetCustomAttributes (typeof(DataObjectContainerArrayAttribute), false);
						if (attribArray.Length > 0)
						{
							DataObjectContainerArrayAttribute attribute = attribArray[0] as DataObjectContainerArrayAttribute;
							// The array is created with the attribute's multiplicity as its
							// length, for example Multiplicity 3 gives elements [0] to [2]; an
							// array field without the attribute stays unset.
							object[] containerArray = Activator.CreateInstance (fieldInfo.FieldType, new object[]{attribute.Multiplicity}) as object[];

							fieldInfo.SetValue (newObject, containerArray);

							Type containerType = fieldInfo.FieldType.GetElementType();

							for (uint uIndex=0;uIndex < attribute.Multiplicity;uIndex++)
							{
								IBasicDataObjectContainer element = (Activator.CreateInstance (containerType) as IBasicDataObjectContainer);
								if (element == null)
								{
									// If DbC.Fail returns, the null element is used on the next
									// line and throws.
									DbC.Fail (typeof(BasicDataObjectContainerBase), "Array elements do not inherit from DataObjectContainerBase: " + fieldInfo.Name);
								}
								
								// initialize tree node and data object names
								element.Treenode.Name = fieldInfo.Name + "[" + uIndex + "]";

								// The element is named and attached to this node before it
								// decorates itself, so its own members are named beneath it.
								treenode.AddSubnode (element.Treenode);

								element.Decorate (fieldInfo.Name + "[" + uIndex + "]");

								containerArray[uIndex] = element;
							}
						}
					}
					else
					{
						// instantiate member
						object member = Activator.CreateInstance (fieldInfo.FieldType);

						if (member is IBasicDataObjectBase)
						{
							IBasicDataObjectBase dataObject = member as IBasicDataObjectBase;
							fieldInfo.SetValue (newObject, dataObject);

							// initialize object
							IBasicDataObjectBase prototypeDataObject = fieldInfo.GetValue (prototype) as IBasicDataObjectBase;

							// The tag comes from the prototype, where it is set to the field name.
							dataObject.Tag = prototypeDataObject.Tag;

							treenode.AddDataObject (dataObject);

							// initialize flags and values
							dataObject.Flags = prototypeDataObject.Flags.Clone();
							dataObject.InitialVariantValue = prototypeDataObject.VariantValue;
							dataObject.DefaultValue = prototypeDataObject.DefaultValue;
						}
						else if (member is IBasicDataObjectContainer)
						{
							IBasicDataObjectContainer container = member as IBasicDataObjectContainer;
				
							// The subnode is attached and named before its own decoration, so the
							// members it creates are placed under this path.
							treenode.AddSubnode (container.Treenode);
							container.Treenode.Name = fieldInfo.Name;

							fieldInfo.SetValue (newObject, container);

							container.Decorate (fieldInfo.Name);
						}
						else
						{
							// Any public non-array field must be a data object or a container, and
							// its type needs a public parameterless constructor for
							// Activator.CreateInstance.
							DbC.Fail (typeof(BasicDataObjectContainerBase), "Instantiated PUBLIC object is not IDataObjectBase or IDataObjectContainer: " + fieldInfo.Name);
						}
					}
				}
			}
		}

		private static IBasicDataObjectContainer GetPrototype (Type type)
		{
			// Hashtable is safe for one writer and several readers, but two threads missing
			// together may each build a prototype, and the later one is kept.
			IBasicDataObjectContainer ret = _prototypes[type] as IBasicDataObjectContainer;
			if (ret == null)
			{
				ret = CreatePrototype(type);
				_prototypes [type] = ret;
			}

			return (ret);
		}

		private static IBasicDataObjectContainer CreatePrototype (Type type)
		{
			LogTrace.Method.Enter (typeof(IBasicDataObjectContainer), "CreatePrototype", type);

			IBasicDataObjectContainer container = Activator.CreateInstance (type) as IBasicDataObjectContainer;

			// initialize tree node and data object names
			IBasicDataObjectTreeNode treenode = container.Treenode;

			// The prototype is named after the full type name, so it is never confused with a
			// decorated instance.
			treenode.Name = type.ToString();

			treenode.Decorating = true;

			// iterate over IBasicDataObjectContainer fields
			FieldInfo[] fieldInfos = type.GetFields();
			foreach (FieldInfo fieldInfo in fieldInfos)
			{
				if (fieldInfo.IsPublic && !fieldInfo.IsLiteral)
				{
					if (fieldInfo.FieldType.IsArray)
					{
						// Currently arrays of IBasicDataObject or IBasicDataObjectContainer are not supported!
					}
					else
					{
						// instantiate member
						object member = Activator.CreateInstance (fieldInfo.FieldType);

						if (member is IBasicDataObjectBase)
						{
							IBasicDataObjectBase dataObject = member as IBasicDataObjectBase;

							dataObject.Tag = fieldInfo.Name;

							// add node to related tree
							treenode.AddDataObject (dataObject);
							fieldInfo.SetValue (container, dataObject);

							// Decorator attributes such as BooleanDefaultAttribute run only here,
							// once per type, and instances copy their results from the prototype.
							object[] attributes = fieldInfo.GetCustomAttributes (false);
							foreach (object attribute in attributes)
							{
								IDataObjectDecoratorAttribute decoratorAttribute = attribute as IDataObjectDecoratorAttribute;

								if (decoratorAttribute != null)
								{
									decoratorAttribute.ApplyToDataObject (dataObject);
								}
							}
						}
						else
						{
							// Container fields are instantiated only to check their type and are
							// not stored; their members come from their own prototype when they
							// are decorated.
							if (member is IBasicDataObjectContainer == false)
							{
								DbC.Fail (typeof(IBasicDataObjectContainer), "DataObject container contains a PUBLIC field that is not IDataObjectBase or IDataObjectContainer: " + fieldInfo.Name);
							}
						}
					}
				}
			}

			treenode.Decorating = false;

			return (container);
		}

		#endregion
		#region IDisposable implementation, also including object deconstructor

		/// <summary>
		/// Recursively disposes of all declared BasicDataObjects of a container.
		/// </summary>
		public void Dispose()
		{
			Dispose (true);

			// Finalization is suppressed because disposal has already released the tree.
			GC.SuppressFinalize (this);
		}

		/// <summary>
		/// Recursive function to dispose of all objects along the tree declared by the public field structure of a container
		/// </summary>
		/// <param name="disposing">Indicates the current status of disposition of the container</param>
		protected virtual void Dispose(bool disposing)
		{
			// Calling this more than once disposes the tree only once; a call with disposing false
			// does nothing.
			if (disposing && !_disposed)
			{
				LogTrace.Method.Disposing (this);

				_disposed = true;

				// Disposing the root node disposes every data object and subcontainer added to it
				// during decoration.
				_treeNode.Dispose();
			}
		}

		#endregion
	}
}
