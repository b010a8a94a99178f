using System;
using System.Collections;

using BrinoLin.BasicDataTypes;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework {

	/// <summary>
	///	Standard tree node
	/// </summary>
	public sealed class BasicDataObjectTreeNode : SyncPublisherBase, IBasicDataObjectToplevelTreenode, IInstanceInfo {
		/// <summary>
		/// Singly linked list; new objects go in at the head, so the order is the reverse of
		/// insertion.
		/// </summary>
		private ILinkedList			_dataObjects;

		private ArrayList			_subnodes;

		private IBasicDataObjectTreeNode _parent;

		private string				_name;

		/// <summary>
		/// Kept by hand alongside the list; the remove path lowers it before checking that the
		/// object is really there.
		/// </summary>
		private int					_numberOfDataObjects;

		/// <summary>
		/// This contains a list of all data objects in this treenode
		/// </summary>
		private DataObjectReferenceListDataObject _dataObjectsList;

		/// <summary>
		/// This contains a list of all subnodes
		/// </summary>
		private SubnodeReferenceListDataObject _subnodesList;

		/// <summary>
		/// Decoration protection, used in initialization of tree
		/// while building tree to avoid subscription change notification.
		/// </summary>
		private bool _decorating = false;

		/// <summary>
		/// Disposed flag, used to test if object is already disposed to avoid double disposals
		/// </summary>
		private bool _disposed = false;

		public event DataObjectTreeElementEventDelegate TreeElementEvent;

		public BasicDataObjectTreeNode() {
			_subnodes = new ArrayList();
			_name = "Unnamed";

			// These two list objects can be found by name through FindDataObjectInternal but are
			// not in _dataObjects.
			_dataObjectsList = new DataObjectReferenceListDataObject(this);
			_dataObjectsList.Tag = "DataObjectsList";
			_dataObjectsList.Parent = this;
			
			_subnodesList = new SubnodeReferenceListDataObject(this);
			_subnodesList.Tag = "SubnodesList";
			_subnodesList.Parent = this;
		}

		/// <summary>
		/// Parent node of this treenode. Null if this is the top level node.
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code>
		/// 	<span class="option">POINT DbC: </span><code>Require(Parent == null, "Treenode already has a parent (which usually means it was already added to some other tree)");</code></exception>
		public IBasicDataObjectTreeNode Parent {
			get { return _parent; }
			set { 
				DbC.RequireNotDisposed(this, _disposed);
				// A node gets a parent only once, so it cannot sit in two trees at the same time.
				DbC.Require(this, Parent == null, "Treenode already has a parent (which usually means it was already added to some other tree)");
				_parent = value; }
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public void TransactionFinished() {
			// Goes up to the root, which then raises the dataset-stable event that subscription
			// servers publish on.
			ChangeNotification(null, BasicPublishingReasons.ConstTransactionFinished, null);
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public bool Decorating {
			get { 
				DbC.RequireNotDisposed(this, _disposed);
				return _decorating;
			}
			set { 
				DbC.RequireNotDisposed(this, _disposed);
				_decorating = value; }
		}
		
		/// <summary>
		/// Adds another data object to the list of data objects in the node. This
		/// method should only be called by the generated code along with initializing
		/// the tree
		/// </summary>
		/// <param name="dataObject"></param>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public void AddDataObject(IBasicDataObjectBase dataObject) {
			DbC.RequireNotDisposed(this, _disposed);

			// Parent is set before linking, so the object already has its full name for the
			// notification below.
			dataObject.Parent = this;

			// The object must implement ILinkedList; the as-cast gives null otherwise, and the
			// next line fails.
			ILinkedList dataObjectLinked = dataObject as ILinkedList;
			dataObjectLinked.Next = _dataObjects;
			_dataObjects = dataObjectLinked;
			_numberOfDataObjects++;

			if (!Decorating)
				_dataObjectsList.Changed(dataObject.FullQualifiedName);
		}

		/// <summary>
		/// Removes a data object from the list of data objects in the node.
		/// </summary>
		/// <param name="dataObject"></param>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code>
		/// 	<span class="option">POINT DbC: </span><code>Fail("DataObject " + dataObject.FullQualifiedName + " not found in tree " + this.FullQualifiedName);</code></exception>
		public void RemoveDataObject(IBasicDataObjectBase dataObject) {
			DbC.RequireNotDisposed(this, _disposed);
			
			ILinkedList dataObjectLinked = dataObject as ILinkedList;

			// Lowered and announced before the search, so an object that is not found still
			// changes the count before Fail is called.
			_numberOfDataObjects--;
			
			if (!Decorating)
				_dataObjectsList.Changed(dataObject.FullQualifiedName);

			// if first element:
			if (_dataObjects == dataObjectLinked) {
				_dataObjects = dataObjectLinked.Next;
				return;
			}

			// An empty list makes this null, and the loop condition then throws before Fail is
			// reached.
			ILinkedList preceeding = _dataObjects;
			ILinkedList temp;
			
			for (; preceeding.Next != null; preceeding = preceeding.Next) {
				// check if next element is the object to be removed:
				if (preceeding.Next == dataObject) {
					// find following object ...
					temp = preceeding.Next.Next;
					
					preceeding.Next = null;

					// relink objects:
					preceeding.Next = temp;
					return;
				}
			}
			
			DbC.Fail(this, "DataObject " + dataObject.FullQualifiedName + " not found in tree " + this.FullQualifiedName);
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code>
		/// 	<span class="option">POINT DbC: </span><code>Require(node != null, "Subnode cannot be null");</code></exception>
		public void AddSubnode(IBasicDataObjectTreeNode node) {
			DbC.RequireNotDisposed(this, _disposed);
			DbC.Require(this, node != null, "Subnode cannot be null");

			// Fails if the node already has a parent, because the Parent setter refuses to set it
			// twice.
			node.Parent = this;
			_subnodes.Add(node);

			if (!Decorating)
				_subnodesList.Changed(node.FullQualifiedName);
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code>
		/// 	<span class="option">POINT DbC: </span><code>Require(node != null, "Subnode cannot be null");</code></exception>
		public void RemoveSubnode(IBasicDataObjectTreeNode node) {
			DbC.RequireNotDisposed(this, _disposed);
			DbC.Require(this, node != null, "Subnode cannot be null");

			// The subnode's Parent is not cleared here, so it cannot be added anywhere else later.
			_subnodes.Remove(node);

			if (!Decorating)
				_subnodesList.Changed(node.FullQualifiedName);
		}

		public void BeginTransaction() {
		}

		public void EndTransaction() {
		}

		/// <summary>
		/// Name of the node
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public string Name {
			get { return _name; }
			set { 
				DbC.RequireNotDisposed(this, _disposed);
				_name = value; }
		}

		/// <summary>
		/// Full qualified name of the node. This is a cat of the parent (if any) name and the own name.
		/// </summary>
		public DataObjectReferenceValue FullQualifiedName {
			get { 
				DataObjectReferenceValue result;

				if (Parent != null) {
					result = new DataObjectReferenceValue(
						Parent.FullQualifiedName,
						Name);
				} else {
					result = new DataObjectReferenceValue(Name);
				}

				return result;
			}
		}

		/// <summary>
		/// Base name of the node. This is a cat of the parent (if any) name and the own name.
		/// </summary>
		public DataObjectReferenceValue BaseName {
			get { 
				DataObjectReferenceValue result;

				if (Parent != null) {
					result = new DataObjectReferenceValue(
						Parent.BaseName,
						Name);
				} else {
					// The root adds no part to BaseName, unlike FullQualifiedName, which starts
					// with the root's name.
					result = DataObjectReferenceValue.DefaultInstance;
				}

				return result;
			}
		}

		/// <summary>
		/// Number of data objects in this node
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public int NumberOfDataObjects { 
			get { 
				DbC.RequireNotDisposed(this, _disposed);
				return _numberOfDataObjects; }
		}

		/// <summary>
		/// Read only property. Unsorted list of all data objects this treenode. Do not modify data objects in this loop,
		/// since this could invalidate the continuation information in the enumerator
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public System.Collections.IEnumerable DataObjects {
			get { 
				DbC.RequireNotDisposed(this, _disposed);
				return new LinkedListCollection(_dataObjects); 
			}
		}

		/// <summary>
		/// Find data object by name
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IBasicDataObjectBase GetDataObject(string name, IBasicDataObjectBase startingHint) {
			DbC.RequireNotDisposed(this, _disposed);

			// find start forward from hint
			foreach (IBasicDataObjectBase dataObject in new LinkedListCollection(startingHint as ILinkedList)) {
                if (dataObject.Name == name) {
                    return dataObject;
                }
            }

			// not found, start from beginning forward to hint
			return GetDataObject(name);
		}

		/// <summary>
		/// Gets data object of name
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IBasicDataObjectBase GetDataObject(string name) {
			DbC.RequireNotDisposed(this, _disposed);

			foreach (IBasicDataObjectBase dataObject in DataObjects) {
                if (dataObject.Name == name) {
                    return dataObject;
                }
            }
            return null;
		}

		/// <summary>
		/// Get number of subnodes
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public int NumberOfSubnodes {
			get { 
				DbC.RequireNotDisposed(this, _disposed);
				return _subnodes.Count;
			}
		}

		/// <summary>
		/// Read only property. Unsorted list of all subnodes in this treenode. Do not modify subnodes in this loop,
		/// since this could invalidate all enumerators
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IEnumerable Subnodes {
			get { 
				DbC.RequireNotDisposed(this, _disposed);
				return _subnodes; 
			}
		}

		/// <summary>
		/// Get a particular subnode (0 to <see cref="PrireLin.BasicDataObjectTreeNode.NumberOfSubnodes"/>-1)
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IBasicDataObjectTreeNode GetSubnode(int number) {
			DbC.RequireNotDisposed(this, _disposed);
			return _subnodes[number] as IBasicDataObjectTreeNode;
		}

		/// <summary>
		/// Get a particular subnode (by name)
		/// </summary>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IBasicDataObjectTreeNode GetSubnode(string name) {
			DbC.RequireNotDisposed(this, _disposed);

			foreach (IBasicDataObjectTreeNode node in _subnodes) {
                if (node.Name == name) {
                    return node;
                }
            }
            return null;
		}

		#region Find data objects in the tree
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IBasicObject FindDataObject(string name) {
			DbC.RequireNotDisposed(this, _disposed);
			return FindDataObjectInternal(new DataObjectReferenceValue(name), 0);
		}

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public IBasicObject FindDataObject(DataObjectReferenceValue fullQualifiedName) {
			DbC.RequireNotDisposed(this, _disposed);
			return FindDataObjectInternal(fullQualifiedName, 0);
		}
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.AssertionException">
		/// 	<span class="option">POINT DbC: </span><code>Assert(index < int.MaxValue, "Overflow in name index!");</code></exception>
		public IBasicObject FindDataObjectInternal(DataObjectReferenceValue fullQualifiedNameArray, int index) {
			DbC.RequireNotDisposed(this, _disposed);

			// if the name of this node is the first entry in the fqn
			// then increase the name pointer, so the name of this object doesn't
			// appear twice in the fqn
			if (fullQualifiedNameArray[index] == Name) {
				// Guards the increment below against overflow of the index.
				DbC.Assert(this, index < int.MaxValue, "Overflow in name index!");
				++index; 
			}

			// a resolved name of "^" means the parent oject delimited by "^"
			if (fullQualifiedNameArray[index] == "^") {
				// as there is no parent, then return null:
				if (Parent != null) {
					return Parent.FindDataObjectInternal(fullQualifiedNameArray, index + 1);
				}
				
				return null;
			}

			// the object directly resolved in this node (note (again) that support of multilevel
			// expression (e.g. a.b.c) is NOT an error
			if (index == fullQualifiedNameArray.Length - 1) { // last one in fqn
				string name = fullQualifiedNameArray[index];
				
				// These fixed names win over any data object with the same name in this node.
				if (name == "DataObjectsList")
					return _dataObjectsList;
				if (name == "SubnodesList")
					return _subnodesList;

				return GetDataObject(name);
			} else { // not last one
				// get node name:
				string name = fullQualifiedNameArray[index];
				// A middle part of the path must name a subnode; if none matches, the result is
				// null.
				++index;
				// search this node in all subnodes:
				foreach (IBasicDataObjectTreeNode subnode in Subnodes) {
					if (subnode.Name == name) {
						// then try to find the object
						return subnode.FindDataObjectInternal(fullQualifiedNameArray, index);
					}
				}
			}
			
			return null;
		}
		#endregion

		#region VisitHierarchy
		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public void VisitHierarchy(IDataObjectVisitor visitor) {
			DbC.RequireNotDisposed(this, _disposed);

			// for the current level first visit all data objects in this level (i.e. this node)
			foreach (IBasicDataObjectBase dataObject in DataObjects) {
				visitor.VisitDataObject(dataObject);
			}

			// for every subnode visit the appropriate the subnode and then descend!
			foreach (IBasicDataObjectTreeNode subnode in Subnodes) {
				visitor.DescendHierarchy(subnode);
				subnode.VisitHierarchy(visitor);
				visitor.AscendHierarchy(subnode);
			}
		}
		#endregion

		#region Publish/Subscribe framework methods

		/// <exception cref="PrireLin.Infrastructure.DesignByContract.PreconditionException">
		/// 	<span class="option">POINT DbC: </span><code>RequireNotDisposed(_disposed);</code></exception>
		public void ChangeNotification(IBasicObject dataObject, IBasicPublishingReasons reason, object argument) {
			DbC.RequireNotDisposed(this, _disposed);

			if (!Decorating) {
				// first propagate publish/subscribe events towards root!
				if (Parent != null)
					Parent.ChangeNotification(dataObject, reason, argument);

				// then fire own event:
				if (TreeElementEvent != null) {
					TreeElementEvent(dataObject, reason, argument);
				}

				// then fire global transaction finished event, if this has been event is root node.
				if ((Parent == null) && reason.TransactionFinished) {
					ChangeNotification(null, BasicPublishingReasons.ConstDatasetStable, null);
				}
			}
		}
		#endregion

		#region IInstanceInfo Member
		string IInstanceInfo.ContextInfo() {
			return null;
		}
		string IInstanceInfo.InstanceName() {
			return this.FullQualifiedName.ToString();
		}
		#endregion

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing) {
			if (disposing && !_disposed) {
				LogTrace.Method.Disposing(this);
				// Subnodes are disposed, but this node's own data objects and list objects are
				// not.
				foreach (IBasicDataObjectTreeNode subnode in Subnodes) {
					subnode.Dispose();
				}
				_disposed = true;
			}
		}

		public bool IsDisposed {
			get {
				return _disposed;
			}
		}
	}
}
