/*
 * Keeps one node of a tree of data objects. Each node holds its data objects and its child nodes
 * in singly linked lists, threaded through each element's own Next link, and keeps a summary node
 * state computed from both. A child is attached with AddSubnode, which sets the child's Parent and
 * copies the parent's context into it; later context changes flow down through SetContext, while
 * change notifications flow up through ChangeNotification to the root. ExpandRules builds
 * constraint and dependency rings once per node, and InitialCalculateRules (also run by
 * EndTransaction) evaluates them. FindDataObject resolves multi-part reference paths by moving up
 * and down the tree, and StorageTargetDeviceVisitor marks device parameters while flagging visited
 * subnodes as decorating.
 */
using System;
using System.Collections.Generic;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using System.Collections;
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.DataObjects.Framework
{
  public sealed class DataObjectTreeNode : IDataObjectToplevelTreenode, IDataObjectTreeNode, IDisposable, IDataObjectParent, IDataObjectContext, IDataObjectNavigation, IDataObjectName, ITreeSummaryState, IInstanceInfo, ILinkedList
  {
    #region constants
    /// <summary>
    /// Reserved path component under which FindDataObjectInternal returns the node state object;
    /// also used as that object's tag.
    /// </summary>
    private const string NodeStateNodeName = "NodeState";
    #endregion

    #region fields
    #region IDataObjectTreeNode
    private string _name = "Unnamed";
    private string _baseName = "Unnamed";
    /// <summary>
    /// Head of the data object list, null when empty; elements are prepended, so enumeration runs
    /// from newest to oldest.
    /// </summary>
    private ILinkedList _dataObjects;
    /// <summary>
    /// Head of the subnode list, kept with the same prepend scheme as _dataObjects.
    /// </summary>
    private ILinkedList _subnodes;
    /// <summary>
    /// Link to the following sibling in the parent's subnode list, written by the parent's
    /// AddSubnode and RemoveSubnode.
    /// </summary>
    private ILinkedList _next;
    private IDataObjectTreeNode _parent;
    /// <summary>
    /// Null until ExpandRules runs; the calculate methods require it non-null and the expand
    /// methods require it null, so each node expands its rules exactly once.
    /// </summary>
    private List<ConstraintBase> _constraints;
    private List<DependencyBase> _dependencies;
    private readonly DataObjectReferenceListDataObject _dataObjectsList;
    private readonly SubnodeReferenceListDataObject _subnodesList;
    private readonly DataObjectFlagsDataObject _nodeState;
    /// <summary>
    /// Filled from the parent's context when Parent is set and updated downward by SetContext;
    /// FindDataObjectInternal reads array indices from it, keyed by TreeBaseName.
    /// </summary>
    private readonly IDictionary _context = new ContextDictionary();
    /// <summary>
    /// While true, list Changed notifications, node state recalculation and ChangeNotification are
    /// all skipped; StorageTargetDeviceVisitor sets and clears it.
    /// </summary>
    private bool _decorating;
    private bool _disposed;
    private readonly IDataObjectContainer _container;
    #endregion
    #endregion

    /// <summary>
    /// Creates the three internal data objects owned by the node. They are parented to this node
    /// and reachable by FindDataObjectInternal under "DataObjectsList", "SubnodesList" and
    /// NodeStateNodeName; the two lists publish Changed when elements are added or removed.
    /// </summary>
    public DataObjectTreeNode(IDataObjectContainer container)
    {
      _container = container;
      _dataObjectsList = new DataObjectReferenceListDataObject(this);
      _dataObjectsList.ConvertToDataObject();
      _dataObjectsList.Tag = "DataObjectsList";
      _dataObjectsList.Parent = this;
      _subnodesList = new SubnodeReferenceListDataObject(this);
      _subnodesList.ConvertToDataObject();
      _subnodesList.Tag = "SubnodesList";
      _subnodesList.Parent = this;
      _nodeState = new DataObjectFlagsDataObject();
      _nodeState.Tag = NodeStateNodeName;
      _nodeState.Parent = this;
    }

    #region IDataObjectTreeNode
    #region IDataObject
    /// <summary>
    /// Set the element that is linked after this one
    /// </summary>
    public ILinkedList Next
    {
      get { return _next; }
      set
      {
        // A link may only be set while it is unset, or be cleared to null, so relinking needs a
        // null assignment first, which the Remove methods do.
        DbC.Require(this, _next == null || value == null, "You can only queue this element once");
        _next = value;
      }
    }
    public IDataObjectTreeNode Parent
    {
      get { return _parent; }
      set
      {
        DbC.RequireNotDisposed(this, _disposed);
        // A node can be attached only once; a second attach fails here before the context copy.
        DbC.Require(this, this.Parent == null, "Treenode already has a parent (which usually means it was already added to some other tree)");
        _parent = value;
        // The parent's context is copied only at attach time; later parent entries reach this node
        // only through SetContext.
        foreach (DictionaryEntry entry in this.Parent.Context)
            _context.Add(entry.Key, entry.Value);
      }
    }
    public IDataObjectContainer Container
    {
    get { return _container; }
    }
    public void SetContext(string name, object value)
    {
      DbC.RequireNotDisposed(this, _disposed);
      // Stores or overwrites the entry, then recurses into every subnode so the whole subtree
      // holds the same value.
      _context[name] = value;
      foreach (IDataObjectTreeNode node in this.Subnodes)
        node.SetContext(name, value);
    }

    public IDictionary Context
    {
      get
      {
        DbC.RequireNotDisposed(this, _disposed);
        return _context;
      }
    }
    public bool Decorating
    {
      get
      {
        DbC.RequireNotDisposed(this, _disposed);
        return _decorating;
      }
      set
      {
        DbC.RequireNotDisposed(this, _disposed);
        _decorating = value;
      }
    }
    public void AddDataObject(IDataObjectBase dataObject)
    {
      DbC.RequireNotDisposed(this, _disposed);
      // Parent is set before linking. Prepending means adding A and then B yields the list B, A,
      // and B becomes the head.
      dataObject.Parent = this;
      ILinkedList dataObjectAsLL = dataObject as ILinkedList;
      dataObjectAsLL.Next = _dataObjects;
      _dataObjects = dataObjectAsLL;
      if (!this.Decorating)
        _dataObjectsList.Changed(dataObject.FullQualifiedName);
    }
    public void RemoveDataObject(IDataObjectBase dataObject)
    {
      DbC.RequireNotDisposed(this, _disposed);
      ILinkedList dataObjectAsLL = dataObject as ILinkedList;
      // Changed is published unless the node is decorating, the same as in AddDataObject.
      if (!this.Decorating)
        _dataObjectsList.Changed(dataObject.FullQualifiedName);
      // Head case: the head simply moves to the second element.
      if (_dataObjects == dataObjectAsLL)
      {
        _dataObjects = dataObjectAsLL.Next;
        return;
      }
      // Otherwise each element is treated as a predecessor whose Next is compared with the target.
      // Example: list C, B, A, removing A: at C, Next is B, so move on; at B, Next is A, so B is
      // relinked to A's Next (null).
      dataObjectAsLL = _dataObjects;
      while (dataObjectAsLL.Next != null)
      {
        if (dataObjectAsLL.Next == dataObject)
        {
          ILinkedList l = dataObjectAsLL.Next.Next;
          // Clearing first satisfies the Next setter's rule that a set link cannot be overwritten
          // directly.
          dataObjectAsLL.Next = null;
          dataObjectAsLL.Next = l;
          return;
        }
        dataObjectAsLL = dataObjectAsLL.Next;
      }
      // Reached only when the element was neither the head nor the Next of any element in the
      // list.
      DbC.Fail(this, "DataObject " + dataObject.FullQualifiedName + " not found in tree " + this.FullQualifiedName);
    }
    /// <summary>
    /// Add a subnode.
    /// </summary>
    /// <param name="node">Is being added to the tree.</param>
    public void AddSubnode(IDataObjectTreeNode node)
    {
      DbC.RequireNotDisposed(this, _disposed);
      DbC.Require(this, node != null, "Subnode cannot be null");
      // Setting Parent fails if the node is already attached elsewhere, and it pulls this node's
      // context into the child.
      node.Parent = this;
      ILinkedList subnodeAsLL = node as ILinkedList;
      subnodeAsLL.Next = _subnodes;
      _subnodes = subnodeAsLL;
      if (!this.Decorating)
        _subnodesList.Changed(node.FullQualifiedName);
    }
    public void RemoveSubnode(IDataObjectTreeNode node)
    {
      DbC.RequireNotDisposed(this, _disposed);
      DbC.Require(this, node != null, "Subnode cannot be null");
      ILinkedList subnodeAsLL = node as ILinkedList;
      if (!this.Decorating)
        _subnodesList.Changed(node.FullQualifiedName);
      if (_subnodes == subnodeAsLL)
      {
        _subnodes = subnodeAsLL.Next;
        return;
      }
      // Same predecessor walk as RemoveDataObject, including the clear-then-set relink.
      subnodeAsLL = _subnodes;
      while (subnodeAsLL.Next != null)
      {
        if (subnodeAsLL.Next == node)
        {
          ILinkedList l = subnodeAsLL.Next.Next;
          subnodeAsLL.Next = null;
          subnodeAsLL.Next = l;
          return;
        }
        subnodeAsLL = subnodeAsLL.Next;
      }
      DbC.Fail(this, "Subnode " + node.FullQualifiedName + " not found in tree " + this.FullQualifiedName);
    }
    public void BeginTransaction() { }
    /// <summary>
    /// Runs the full initial rule calculation for this subtree; since BeginTransaction does
    /// nothing, ExpandRules must already have run here and below.
    /// </summary>
    public void EndTransaction() { this.InitialCalculateRules(); }
    public DataObjectFlagsDataObject NodeStateDataObject
    {
      get
      {
        DbC.RequireNotDisposed(this, _disposed);
        return _nodeState;
      }
    }

    /// <summary>
    /// Calculates the accumulated node state of the node.
    /// </summary>
    public void CalculateNodeState()
    {
      DbC.RequireNotDisposed(this, _disposed);
      if (!Decorating)
      {
        // The visitor accumulates the flags of each own data object and then takes each direct
        // subnode as a whole rather than descending into it.
        NodeStateVisitor visitor = new NodeStateVisitor();
        VisitDataObjects(visitor);
        // Subnodes are cast to this concrete class, so a subnode of another IDataObjectTreeNode
        // type would throw InvalidCastException here.
        foreach (DataObjectTreeNode subnode in Subnodes)
          visitor.VisitSubnode(subnode);

        EDataObjectFlags nodeState = visitor.Value;
        // Only a changed value is stored and passed up, so upward propagation stops at the first
        // ancestor whose state does not change.
        if (nodeState != ((DataObjectFlagsValue)_nodeState.Value).Value)
        {
          _nodeState.Value = new DataObjectFlagsValue(nodeState);
          if (Parent != null)
            Parent.CalculateNodeState();
        }
      }
    }
    /// <summary>
    /// Returns true if one or more data objects within the tree
    /// are in applicable state.
    /// </summary>
    /// <remarks>
    /// Complexity: O(1)
    /// </remarks>
    public bool OneOrMoreMembersAreApplicable
    {
      get
      {
        // Reads the cached node state, so it reflects changes only after CalculateNodeState has
        // run for them.
        return !NodeStateDataObject.IsNotApplicable;
      }
    }
    /// <summary>
    /// Returns true if all constraints of all data objects with
    /// in the tree are satisfied.
    /// </summary>
    /// <remarks>
    /// Complexity: O(1)
    /// </remarks>
    public bool AllMembersConstraintsSatisfied
    {
      get
      {
        return NodeStateDataObject.AreConstraintsSatisfied;
      }
    }
    /// <summary>
    /// Returns true if one or more data objects within the tree
    /// are flagged by session.
    /// </summary>
    /// <remarks>
    /// Complexity: O(1)
    /// </remarks>
    public bool OneOrMoreMembersAreSessionModified
    {
      get
      {
        return NodeStateDataObject.IsSessionModified;
      }
    }
    /// <summary>
    /// Ensure that all dependencies and constraints applicable
    /// to a given attribute are calculated.
    /// </summary>
    /// <param name="obj"></param>
    public void CalculateRules(IDataObjectBase obj)
    {
      // Forces dependencies before constraints for one data object, the same order
      // InitialCalculateRules uses for the whole node; both require ExpandRules to have run.
      CalculateDependencies(obj);
      CalculateConstraints(obj);
    }
    /// <summary>
    /// Initial rule calculation / sanity check after expansion.
    /// </summary>
    public void InitialCalculateRules()
    {
        LogTrace.Method.Enter(this, "InitialCalculateRules");
      DbC.RequireNotDisposed(this, _disposed);
      // Bottom-up: subnodes finish first, so this node's state calculation sees their updated
      // state; then this node's dependencies, then its constraints.
      foreach (IDataObjectTreeNode subnode in Subnodes)
        subnode.InitialCalculateRules();

      this.CalculateNodeState();

      this.CalculateDependencies();
      this.CalculateConstraints();
    }
    /// <summary>
    /// Expands rules contained in the tree.
    /// </summary>
    public void ExpandRules(bool isSession)
    {
        LogTrace.Method.Enter(this, "ExpandRules", isSession);
      DbC.RequireNotDisposed(this, _disposed);
      // Top-down, the opposite order of InitialCalculateRules; a second call on the same node
      // fails the expand-once checks.
      this.ExpandDependencies(isSession);
      this.ExpandConstraints(isSession);
      foreach (IDataObjectTreeNode subnode in Subnodes)
        subnode.ExpandRules(isSession);
    }
    private void CalculateConstraints(IDataObjectBase obj)
    {
      DbC.RequireNotDisposed(this, _disposed);
      DbC.Require(this, _constraints != null, "Constraints have not been expanded - cannot calculate");

      // Forces only the constraints whose target DataObject is obj.
      foreach (ConstraintBase constraint in _constraints)
        if (constraint.DataObject == obj)
          constraint.ForceCalculate();
    }
    private void CalculateConstraints()
    {
      DbC.RequireNotDisposed(this, _disposed);
      DbC.Require(this, _constraints != null, "Constraints have not been expanded - cannot calculate");

      foreach (ConstraintBase constraint in _constraints)
        constraint.ForceCalculate();
    }

    private void ExpandConstraints(bool isSession)
    {
      DbC.RequireNotDisposed(this, _disposed);
      // Must be null here, which is why a node can be expanded only once.
      DbC.Require(this, _constraints == null, "Constraints cannot be expanded twice");
      _constraints = new List<ConstraintBase>();

      foreach (IDataObjectManagement dataObject in DataObjects)
      {
        ConstraintAttribute[] localConstraints = dataObject.Constraints;
        if (localConstraints != null)
        {
          List<ConstraintBase> dataObjectConstraints = new List<ConstraintBase>();
          foreach (ConstraintAndDependencyAttributeBase localConstraint in localConstraints)
          {
            EConstraintDependencyUsage usage = localConstraint.Usage;
            // Both always applies; SessionOnly applies only when isSession is true and
            // DeviceModelOnly only when it is false; any other usage is reported instead of
            // created.
            if (usage == EConstraintDependencyUsage.Both
              || (isSession && usage == EConstraintDependencyUsage.SessionOnly)
              || (!isSession && usage == EConstraintDependencyUsage.DeviceModelOnly))
            {
              ConstraintBase constraint = localConstraint.Create(dataObject, this) as ConstraintBase;
              constraint.AddArguments();
              dataObjectConstraints.Add(constraint);
            }
            else
            {
              localConstraint.NotAppliedToDataObjectDueToUsageLimitation(dataObject);
            }
          }
          if (dataObjectConstraints.Count > 0)
          {
            // connect list of constraints
            for (int i = 0; i < dataObjectConstraints.Count - 1; i++)
              dataObjectConstraints[i].Next = dataObjectConstraints[i + 1];
            // Closes the ring: for constraints c0, c1, c2 the links become c0→c1→c2→c0, and a
            // single constraint points to itself.
            dataObjectConstraints[dataObjectConstraints.Count - 1].Next = dataObjectConstraints[0];

            // register list of constraints (as first one in list)
            dataObject.AddListeningSubscriber(dataObjectConstraints[0]);

            // all arguments to the dependencies are known, so register the constraints with every single argument
            List<IAttribute> constraintTargets = new List<IAttribute>();
            // Every distinct non-null argument of all constraints on this data object subscribes
            // the ring head exactly once; two constraints that both read X subscribe X only once.
            foreach (ConstraintBase constraint in dataObjectConstraints)
              foreach (IAttribute argument in constraint.Arguments)
                if (argument != null && !constraintTargets.Contains(argument))
                {
                  argument.AddListeningSubscriber(dataObjectConstraints[0]);
                  constraintTargets.Add(argument);
                }
            _constraints.AddRange(dataObjectConstraints);
          }
        }
      }
    }

    private void CalculateDependencies(IDataObjectBase obj)
    {
      DbC.RequireNotDisposed(this, _disposed);
      // Requires ExpandDependencies to have run; only dependencies whose target DataObject is obj
      // are forced.
      DbC.Require(this, _dependencies != null, "Dependencies have not been expanded - cannot calculate");
       
      foreach (DependencyBase dependency in _dependencies)
        if (dependency.DataObject == obj)
          dependency.ForceCalculate();
    }
    private void CalculateDependencies()
    {
      DbC.RequireNotDisposed(this, _disposed);
      DbC.Require(this, _dependencies != null, "Dependencies have not been expanded - cannot calculate");
       
      foreach (DependencyBase dependency in _dependencies)
        dependency.ForceCalculate();
    }
    private void ExpandDependencies(bool isSession)
    {
      DbC.RequireNotDisposed(this, _disposed);
      DbC.Require(this, _dependencies == null, "Dependencies cannot be expanded twice");
      _dependencies = new List<DependencyBase>();

      foreach (IDataObjectManagement dataObject in DataObjects)
      {
        DependencyAttribute[] localDependencies = dataObject.Dependencies;
        if (localDependencies != null)
        {
          // collect list of dependencies per dependent data object in order to determine
          // the invocation ordering that minimized potential recursive invocations due to
          // dependency calculations.
          Dictionary<IAttribute, List<DependencyBase>> dependenciesPerDataObject = new Dictionary<IAttribute, List<DependencyBase>>();
          foreach (ConstraintAndDependencyAttributeBase localDependency in localDependencies)
          {
            EConstraintDependencyUsage usage = localDependency.Usage;
            if (usage == EConstraintDependencyUsage.Both
              || (isSession && usage == EConstraintDependencyUsage.SessionOnly)
              || (!isSession && usage == EConstraintDependencyUsage.DeviceModelOnly))
            {
              DependencyBase dependency = localDependency.Create(dataObject, this) as DependencyBase;
              dependency.AddArguments();
              List<DependencyBase> deps;
              // Create and AddArguments must run before grouping, because the group key is the
              // dependency's DataObject.
              if (!dependenciesPerDataObject.TryGetValue(dependency.DataObject, out deps))
              {
                deps = new List<DependencyBase>();
                dependenciesPerDataObject.Add(dependency.DataObject, deps);
              }
              deps.Add(dependency);
            }
            else
            {
              localDependency.NotAppliedToDataObjectDueToUsageLimitation(dataObject);
            }
          }
          if (dependenciesPerDataObject.Count > 0 )
          {
            foreach (KeyValuePair<IAttribute, List<DependencyBase>> dependenciesForSingleAttribute in dependenciesPerDataObject)
            {
              // connect list of dependencies per dependent data object
              for(int i = 0; i < dependenciesForSingleAttribute.Value.Count - 1; i++)
                dependenciesForSingleAttribute.Value[i].Next = dependenciesForSingleAttribute.Value[i+1];
              // Closes each group's ring the same way as for constraints, with the last element
              // pointing back to the first.
              dependenciesForSingleAttribute.Value[dependenciesForSingleAttribute.Value.Count-1].Next = dependenciesForSingleAttribute.Value[0];

              // register list of dependencies (as first one in list)
              dependenciesForSingleAttribute.Key.AddListeningSubscriber(dependenciesForSingleAttribute.Value[0]);

              // all arguments to the dependencies are known, so register the dependencies with every single argument
              List<IAttribute> dependencyTargets = new List<IAttribute>();
              foreach (DependencyBase dependency in dependenciesForSingleAttribute.Value)
                foreach (IAttribute argument in dependency.Arguments)
                  if (argument != null && !dependencyTargets.Contains(argument))
                  {
                    argument.AddListeningSubscriber(dependenciesForSingleAttribute.Value[0]);
                    dependencyTargets.Add(argument);
                  }
              // Groups are appended in dictionary enumeration order, head first, which is the
              // order in which calculations later force them.
              _dependencies.AddRange(dependenciesForSingleAttribute.Value);
            }
          }
        }
      }
    }
    /// <summary>
    /// Unique name of the data object.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        DbC.RequireNotDisposed(this, _disposed);
        _name = value;
      }
    }
    public DataObjectReferenceValue FullQualifiedName
    {
      get
      {
        // Built recursively through the parents: a child "Pump" under root "Root" yields the
        // components Root, Pump.
        if (Parent != null)
          return new DataObjectReferenceValue(Parent.FullQualifiedName, Name);
        return new DataObjectReferenceValue(Name);
      }
    }
    public DataObjectReferenceValue BaseName
    {
      get
      {
        // Unlike FullQualifiedName, the root contributes the default instance rather than its own
        // name.
        if (Parent != null)
          return new DataObjectReferenceValue(Parent.BaseName, Name);
        return DataObjectReferenceValue.DefaultInstance;
      }
    }
    #endregion
    #region IDataObjectParent
    /// <summary>
    /// Number of data objects in the tree. Used for debugging and other
    /// surveying tasks. Not a real function..
    /// </summary>
    public int NumberOfDataObjects
    {
      get
      {
        DbC.RequireNotDisposed(this, _disposed);
        int cnt = 0;
        // Counts by stepping the enumerator until Current is null instead of using MoveNext's
        // result.
        IEnumerator e = this.DataObjects.GetEnumerator();
        e.MoveNext();
        while (e.Current != null)
        {
          cnt++;
          e.MoveNext();
        }
        return cnt;
      }
    }
    /// <summary>
    /// Return the content of the tree.
    /// </summary>
    public IEnumerable DataObjects
    {
      get
      {
        DbC.RequireNotDisposed(this, _disposed);
        // Each call wraps the current head in a new collection that follows the Next links from
        // the head.
        return new LinkedListCollection(_dataObjects);
      }
    }
    /// <summary>
    /// Return the object with a given name. Looks first in the supplied context
    /// and then in the entire hierarchy. Object distinguish based on name only!
    /// </summary>
    public IDataObjectBase GetDataObject(string name, IDataObjectBase startingHint)
    {
      DbC.RequireNotDisposed(this, _disposed);
      if (startingHint != null)
      {
        // Searches from the element after the hint to the end of the list and falls back to a full
        // search from the head; an element at or before the hint is found only by that fallback,
        // and with duplicate names the first one after the hint wins.
        IEnumerable startingCollection = new LinkedListCollection((startingHint as ILinkedList).Next);
         foreach (IDataObjectBase dataObject in startingCollection)
          if (dataObject.Name == name)
            return dataObject;
      }
      return GetDataObject(name);
    }
    /// <summary>
    /// Return the object with a given name. Looks in the entire hierarchy. Object distinguish based on name only!
    /// </summary>
    public IDataObjectBase GetDataObject(string name)
    {
      DbC.RequireNotDisposed(this, _disposed);
       // Linear search in newest-first order; returns the first name match, or null if there is
       // none.
       foreach (IDataObjectBase dataObject in DataObjects)
        if (dataObject.Name == name)
          return dataObject;
      return null;
    }
	/// <summary>
	/// Number of subnodes present in the tree. Used for debugging and other surveying purposes.
	/// </summary>
	public int NumberOfSubnodes
	{
	get
	{
	    DbC.RequireNotDisposed(this, _disposed);
	    int cnt = 0;
        // Same enumerator counting as NumberOfDataObjects.
        IEnumerator e = this.Subnodes.GetEnumerator();
		e.MoveNext();
		while (e.Current != null)
		{
		  cnt++;
		  e.MoveNext();
		}
		return cnt;
	}
	}
	/// <summary>
	/// Return the subnode list.
	/// </summary>
	public IEnumerable Subnodes
    {
      get
      {
        DbC.RequireNotDisposed(this, _disposed);
        return new LinkedListCollection(_subnodes);
      }
    }
	/// <summary>
	/// Return the subnode with a given name. Node distinguish based on name only!
	/// </summary>
	public IDataObjectTreeNode GetSubnode(string name)
    {
    DbC.RequireNotDisposed(this, _disposed);
     foreach (IDataObjectTreeNode treeNode in Subnodes)
      if (treeNode.Name == name)
        return treeNode;
    return null;
    }

    public IDataObjectTreeNode GetSubnode(string name, IDataObjectTreeNode startingHint)
    {
      DbC.RequireNotDisposed(this, _disposed);
      if (startingHint != null)
      {
        // Same hint scheme as the hinted GetDataObject, applied to the subnode list.
        IEnumerable startingCollection = new LinkedListCollection((startingHint as ILinkedList).Next);
        foreach (IDataObjectTreeNode treeNode in startingCollection)
          if (treeNode.Name == name)
            return treeNode;
      }      
      return GetSubnode(name);
    }
    #endregion
    #region IDataObjectContext

    public IAttribute FindDataObject(string name)
    {
      return FindDataObject(new DataObjectReferenceValue(name));
    }
    public IAttribute FindDataObject(DataObjectReferenceValue fullQualifiedNameArray)
    {
      int index = 0;
      // A path that starts with this node's own name resolves the same way as one without it,
      // because the leading name is skipped.
      if (fullQualifiedNameArray[index] == this.Name)
        index++;
      return FindDataObjectInternal(fullQualifiedNameArray, index);
    }
    public IAttribute FindDataObjectInternal(DataObjectReferenceValue fullQualifiedNameArray, int index)
    {
      DbC.RequireNotDisposed(this, _disposed);
      // "$" at position 0 means "start from the root": the request is forwarded unchanged up the
      // parents, and the root skips the "$" by moving to index 1.
      if (index == 0 && fullQualifiedNameArray[index] == "$")
      {
        if (Parent != null)
          return Parent.FindDataObjectInternal(fullQualifiedNameArray, index);
        else
          index = 1;
      }

      string strippedName = fullQualifiedNameArray[index];
      // Each "^" climbs one level and consumes one component, because the parent is called with
      // index + 1; at the root the search returns null.
      if ( strippedName.StartsWith("^"))
      {
        // if the search path points to the current container (expressed by
        // specifying [index]=$, the actual index that needs to be used is not
        // known here, so it is set by the lowest tree member containing the
        // given path symbol in its container reference

        // we are pointing to [index], we need to get [index] from context
        // to determine what array instance we are talking about

        if (strippedName.Length > 1 && strippedName[1] == '[' && strippedName[strippedName.Length - 1] == ']')
        {
          // Removes the caret, for example "^[n]" becomes "[n]"; a later component such as
          // "Items[n]" then has "[n]" replaced by the index stored in context, for example
          // "Items[3]".
          string endOfPath = strippedName.Substring(1, strippedName.Length - 1);
          for (int i = index + 1; i < fullQualifiedNameArray.Length; i++)
          {
            if (fullQualifiedNameArray[i].EndsWith(endOfPath))
            {
              // The index is read from this node's context under its own TreeBaseName and must be
              // a U32Value, otherwise the assertion fails.
              U32Value iParameter = Context[TreeBaseName] as U32Value;
              DbC.Assert(this, iParameter != null, "Unable to resolve array index of current container! Is the current level really an array?");

              // Works on a clone, so the caller's reference value is left untouched; only the
              // first matching later component is rewritten.
              string[] pathComponents = (string[])fullQualifiedNameArray.Value.Clone();
              pathComponents[i] = pathComponents[i].Replace(endOfPath, "[" + iParameter.Value + "]");
              fullQualifiedNameArray = new DataObjectReferenceValue(pathComponents);
              break;
            }
          }
        }
        
        if (Parent != null)
        {
          DbC.Assert(this, index < int.MaxValue, "index is too big for Int32");
          return Parent.FindDataObjectInternal(fullQualifiedNameArray, index + 1);
        }
        return null;
      }
      // Last component: reserved internal names are checked before ordinary data object names.
      if (index == (fullQualifiedNameArray.Length - 1))
      {
        if (strippedName == "DataObjectsList")
          return _dataObjectsList;
        if (strippedName == "SubnodesList")
          return _subnodesList;
        if (strippedName == NodeStateNodeName)
          return _nodeState;

        IAttribute dataObject = GetDataObject(strippedName);
        // When this node's container is a record and a preceding component exists, that component
        // is looked up as a data object in the parent and asked for the attribute. Example: (…,
        // Rec, Field) with no data object Field here asks the parent's Rec for Field.
        if (dataObject == null && IsRecord && index > 0)
        {
          // try to cast the parent to a record and get the record element
          IDataObjectBase record = ((IDataObjectNavigation)Parent).GetDataObject(fullQualifiedNameArray[index - 1]);
          dataObject = record.GetAttributeDataObject(strippedName);
        }
        return dataObject;
      }
      index++;
      // Descends into the first subnode whose name matches the current component.
      foreach (IDataObjectTreeNode subNode in Subnodes)
        if (subNode.Name == strippedName)
          return subNode.FindDataObjectInternal(fullQualifiedNameArray, index);
      // With no matching subnode and one component left, the current component names a data object
      // and the last one names its attribute. Example: (Root, Obj, Attr) at Root yields
      // GetDataObject("Obj").GetAttributeDataObject("Attr").
      if (index == fullQualifiedNameArray.Length - 1)
      {
        IDataObjectBase attribute = GetDataObject(strippedName);
        if (attribute != null)
          return attribute.GetAttributeDataObject(fullQualifiedNameArray[index]);
      }
      return null;
    }
    private void VisitDataObjects(IDataObjectVisitor visitor)
    {
      DbC.RequireNotDisposed(this, _disposed);
      foreach (IDataObjectBase dataObject in DataObjects)
        visitor.VisitDataObject(dataObject);
    }
    /// <summary>
    /// Depth-first traversal: DescendHierarchy runs before and AscendHierarchy after each subnode,
    /// and this node itself is never passed to DescendHierarchy.
    /// </summary>
    public void VisitHierarchy(IDataObjectVisitor visitor)
    {
      DbC.RequireNotDisposed(this, _disposed);
      VisitDataObjects(visitor);
      foreach (IDataObjectTreeNode subNode in this.Subnodes)
      {
        visitor.DescendHierarchy(subNode);
        subNode.VisitHierarchy(visitor);
        visitor.AscendHierarchy(subNode);
      }
    }
    #endregion
    #region ISyncSubscriber
    public void ChangeNotification(IAttribute dataObject, IPublishingReasons reason, object argument)
    {
      DbC.RequireNotDisposed(this, _disposed);
      if (!Decorating)
      {
        // Recalculates only for flag changes on this node's own children, and excludes the node
        // state object so that its own publication does not trigger another calculation.
        if (!object.ReferenceEquals(dataObject, _nodeState) && reason.FlagsChanged && object.ReferenceEquals(dataObject.Parent, this))
          this.CalculateNodeState();

        // Bubbles through every ancestor first, so for leaf→mid→root the events fire in the order
        // root, mid, leaf.
        if (Parent != null)
          Parent.ChangeNotification(dataObject, reason, argument);

        if (TreeElementEvent != null)
          TreeElementEvent(dataObject, reason, argument);

        // At the root only, a finished transaction is followed by a second pass with the
        // dataset-stable reason and no data object.
        if (Parent == null && reason.TransactionFinished)
          this.ChangeNotification(null, PublishingReasons.CreateDatasetStable, null);
      }
    }
    #endregion
    #region IDataObjectName
    public bool IsTemplate
    {
      get
      {
        DbC.RequireNotDisposed(this, _disposed);
        return false;
      }
    }
    public bool IsRecord
    {
      // Record status comes from the container's type, which FindDataObjectInternal uses for its
      // record fallback.
      get { return _container is IRecordDataObjectBase; }
    }
    #endregion
    #region ILogging

    public string ContextInfo()
    {
      return null;
    }
    public string InstanceName()
    {
      return FullQualifiedName.ToString();
    }
    #endregion
    #region IDisposable implementation
    public void Dispose()
    {
      Dispose(true);
    }
    /// <summary>
    /// Subnodes are disposed first, then the flag is set, then the container is disposed; repeated
    /// calls do nothing. Afterwards, members guarded by RequireNotDisposed fail.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposing && !_disposed)
      {
        LogTrace.Method.Disposing(this);

        foreach (IDataObjectTreeNode subnode in Subnodes)
          subnode.Dispose();

        _disposed = true;

        _container.Dispose();
      }
    }
    /// <summary>
    /// Check if the object was disposed.
    /// </summary>
    public bool IsDisposed
    {
      get
      {
        return _disposed;
      }
    }
    #endregion
    #endregion
    #region IDataObjectToplevelTreenode
    public IDataObjectTreeNode MasterTree { get; set; }
    public string TreeBaseName
    {
      get { return _baseName; }
      // Also serves as the context key under which FindDataObjectInternal looks up the current
      // array index.
      set
      {
        DbC.RequireNotDisposed(this, _disposed);
        _baseName = value;
      }
    }
    public void TransactionFinished()
    {
      // Starts a transaction-finished notification at this node; when this node is the root, it
      // also produces the dataset-stable pass.
      this.ChangeNotification(null, PublishingReasons.CreateTransactionFinished, null);
    }
    #endregion

    public event DataObjectTreeElementEventDelegate TreeElementEvent;

    /// <summary>
    /// Adds one dependency after expansion. It joins the ring of an existing dependency on the same
    /// target if there is one, or otherwise forms a ring of its own; it requires _dependencies to
    /// be non-null (set by ExpandRules).
    /// </summary>
    public void AddDependency(IDataObjectBase dataObject,DependencyBase dependency, IList<IAttribute> arguments)
    {
      // dataObject must be one of this node's own data objects, which is checked by reference.
      bool found = false;
       foreach (IDataObjectBase dobj in DataObjects)
        if (dataObject == dobj)
          { found = true; break; }
        
      DbC.Assert(this, found, "Cannot add dependency to unknown DataOject!");

      IAttribute[] argArray = new IAttribute[arguments.Count];
      arguments.CopyTo(argArray, 0);
      dependency.Arguments = argArray;
      dependency.SetTargetObject(dataObject);
      dependency.AddArguments();

      DependencyBase targetDependency = null;
      // Takes the first existing dependency on the same target; for dependencies built by
      // ExpandDependencies this is the head of the first ring for that target.
      foreach (DependencyBase d in _dependencies)
      if (d.DataObject == dependency.DataObject)
      {
        targetDependency = d;
        break;
      }

      if (targetDependency == null)
      {
        // No existing ring: the new dependency forms a ring of one and subscribes itself to its
        // target and to each non-null argument.
        dependency.Next = dependency;

        dependency.DataObject.AddListeningSubscriber(dependency);
        foreach (IAttribute tobj in dependency.Arguments)
          if (tobj != null)
            tobj.AddListeningSubscriber(dependency);
      }
      else
      {
        // Gathers the arguments already covered by every existing dependency on this target, so
        // that only new arguments get subscriptions.
        List<IAttribute> uniqueDependencyList = new List<IAttribute>();
        foreach (DependencyBase d in _dependencies)
          if (d.DataObject == dependency.DataObject)
          {
            foreach (IAttribute tobj in d.Arguments)
              if (tobj != null && !uniqueDependencyList.Contains(tobj))
                uniqueDependencyList.Add(tobj);
          }

        // New arguments subscribe targetDependency, the existing ring representative, not the new
        // dependency.
        foreach (IAttribute dobj in dependency.Arguments)
          if ( dobj != null && !uniqueDependencyList.Contains(dobj))
            dobj.AddListeningSubscriber(targetDependency);

        // Splices the new dependency in after targetDependency: the ring d0→d1→d0 with new n
        // becomes d0→n→d1→d0.
        dependency.Next = targetDependency.Next;
        targetDependency.Next = dependency;
      }

      // Appended so that later full or per-object calculations also force it.
      _dependencies.Add(dependency);
    }
  }

  /// <summary>
  /// Visitor that marks device parameters for device storage and uses the subnodes' Decorating flag
  /// to bracket its traversal.
  /// </summary>
  public class StorageTargetDeviceVisitor : IDataObjectVisitor 
  {
    #region IDataObjectVisitor implementation
    void IDataObjectVisitor.VisitDataObject(IDataObjectBase dataObject)
    {
      // Every visited data object is cast to these flag interfaces. A device parameter gets its
      // storage target set to device, and unless it is a record it is also marked as not
      // source-synchronized.
      if (((IDataObjectFlagsWritable)dataObject).IsDeviceParameter)
      {
        ((IDataObjectFlagsWritable)dataObject).StorageTargetIsDevice = true;
        if (!((IDataObjectParent)dataObject).IsRecord)
          ((IDataObjectStateWritable)dataObject).IsSourceSynchronized = false;
      }
    }
    void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
    {
      // Fails if the subnode is already decorating, which catches nested or overlapping traversals
      // of the same node.
      if (descendingTo.Decorating)
        DbC.Fail(this, "Treenode already decorating: " + descendingTo.FullQualifiedName);
      descendingTo.Decorating = true;
    }
    void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
    {
      // Requires the flag set by DescendHierarchy, so balanced pairs from VisitHierarchy leave
      // each subnode's flag cleared again.
      if (!ascendingFrom.Decorating)
        DbC.Fail(this, "Treenode not decorating: " + ascendingFrom.FullQualifiedName);
      ascendingFrom.Decorating = false;
    }
    #endregion
  }
}
