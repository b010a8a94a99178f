/*
 * Declares the contracts of a hierarchical data object model. Data objects are added to tree
 * nodes, and tree nodes implement the parent interface that the objects point back to. Nodes nest
 * under parent nodes up to a top-level node, and a container exposes both kinds of node. Changes
 * travel through two channels: ChangeNotification and TreeElementEvent carry an object, a reason
 * and an argument, while ISyncPublisher sends a reason and an argument to
 * ISyncSubscriber.ChangedIndication. Traversal goes through IDataObjectVisitor.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
    /******************************************************************/
    public delegate void DataObjectTreeElementEventDelegate(IBasicObject sender, IBasicPublishingReasons reason, object argument);
    /// <summary>
    /// A container holds two separate node references, the top-level node and a tree node, and it
    /// can be initialized either with or without a name.
    /// </summary>
    public interface IBasicDataObjectContainer : IDisposable, IBasicDataObjectName
    {
        void Decorate(string name);

        void InitializeFull();
        void InitializeFull(string name);

        IBasicDataObjectToplevelTreenode ToplevelTreenode { get; }
        IBasicDataObjectTreeNode Treenode { get; }
    }

    /******************************************************************/
    public interface IBasicDataObjectBase :
        IBasicObject,
        ISyncPublisher,
        IBasicDataObjectName, // name,
        IBasicDataObjectStateWritable, // state read/write
        IBasicDataObjectState, // state, readonly
        IBasicDataObjectFlagsWritable // flags
    {
        /// <summary>
        /// IBasicObject already brings ISyncPublisher, IBasicDataObjectName and
        /// IBasicDataObjectStateWritable, so listing them again changes nothing in C#. DefaultValue
        /// is the only member this interface adds itself.
        /// </summary>
        CoDIAValue DefaultValue {
            get;
            set;
        }
    }

    /******************************************************************/
    public interface IBasicDataObjectTreeNode :
        IDisposable,
        IBasicDataObjectNavigation,
        IBasicDataObjectParent
    {
        /// <summary>
        /// Handlers receive the same object, reason and argument triple that
        /// IBasicDataObjectParent.ChangeNotification takes.
        /// </summary>
        event DataObjectTreeElementEventDelegate TreeElementEvent;

        /// <summary>
        /// Unlike the public FindDataObject overloads, this one also takes an integer index
        /// alongside the qualified name.
        /// </summary>
        IBasicObject FindDataObjectInternal(DataObjectReferenceValue fullQualifiedNameArray, int index);

        Boolean IsDisposed { get; }

        /// <summary>
        /// This is typed as a tree node, not as an IBasicDataObjectParent like IBasicObject.Parent.
        /// Every tree node is also an IBasicDataObjectParent, so a node can be stored as the parent
        /// of its data objects.
        /// </summary>
        IBasicDataObjectTreeNode Parent { get; set; }
        /// <summary>
        /// This hides the get-only Decorating inherited from IBasicDataObjectParent and adds a
        /// setter. A single public get/set property satisfies both declarations.
        /// </summary>
        Boolean Decorating { get; set; }

        void VisitHierarchy(IDataObjectVisitor visitor);

        /// <summary>
        /// Data objects and subnodes each have their own add and remove pair, matching the separate
        /// DataObjects and Subnodes collections in navigation.
        /// </summary>
        void AddDataObject(IBasicDataObjectBase dataObject);
        void RemoveDataObject(IBasicDataObjectBase dataObject);

        void AddSubnode(IBasicDataObjectTreeNode node);
        void RemoveSubnode(IBasicDataObjectTreeNode node);

        /// <summary>
        /// These are declared as a begin/end pair. IBasicDataObjectToplevelTreenode adds
        /// TransactionFinished, and IBasicPublishingReasons also exposes a TransactionFinished
        /// flag.
        /// </summary>
        void BeginTransaction();
        void EndTransaction();
    }

    /******************************************************************/
    public interface IDataObjectDecoratorAttribute {
        /// <summary>
        /// The method returns nothing, so any effect lands on the data object that is passed in.
        /// </summary>
        void ApplyToDataObject(IBasicDataObjectBase dataObject);
    }

    /******************************************************************/
    public interface IBasicDataObjectName
    {
        String Name { get; set; }
        /// <summary>
        /// Only Name can be set; both qualified forms are read-only DataObjectReferenceValue
        /// values.
        /// </summary>
        DataObjectReferenceValue FullQualifiedName { get; }
        DataObjectReferenceValue BaseName { get; }
    }

    /******************************************************************/
    /// <summary>
    /// Defines the interface that objects in the data object framework
    /// must implement to support type identification in visitors and
    /// basic meta data used for persistence. This interface is
    /// "augmented" by IBasicDataObjectBase (which allows definition of
    /// agregate and leaf nodes) and, inside a data object hierarchy,
    /// by IBasicDataObjectTreeNode.
    /// </summary>
    public interface IBasicObject :
        ISyncPublisher,
        IBasicDataObjectName,
        IBasicDataObjectStateWritable
    {
        IBasicDataObjectParent Parent { get; set; }

        /// <summary>
        /// Property Tag
        /// Tag is a string that can be assigned to a Basic Data Object
        /// to indicate ranges of elements (only by applications; this
        /// concept is opaque to the Data Object Backend Services).
        /// </summary>
        String Tag { get; set; }

        CoDIAValue CopyVariantValue { get; set; }
        CoDIAValue VariantValue { get; set; }
        /// <summary>
        /// InitialVariantValue is write-only, unlike VariantValue and CopyVariantValue, which can
        /// also be read.
        /// </summary>
        CoDIAValue InitialVariantValue { set; }
    
        /// <summary>
        /// property flags (of type IBasicDataObjectFlags) contains
        /// all flags that are encoded using IBasicDataObjectFlags.
        /// </summary>
        IBasicDataObjectFlagsValue Flags { get; set; }

    }

    /******************************************************************/
    /// <summary>
    /// Definition of common navigation properties for tree node objects
    /// and all other objects containing sub objects
    /// </summary>
    public interface IBasicDataObjectNavigation : IBasicDataObjectName
    {
        int NumberOfDataObjects { get; }

        /// <summary>
        /// DataObjects and Subnodes are non-generic IEnumerable, so their items arrive as object
        /// and the caller must cast them.
        /// </summary>
        IEnumerable DataObjects { get; }

        IBasicDataObjectBase GetDataObject(String name);

        IBasicDataObjectBase GetDataObject(String name, IBasicDataObjectBase startingHint);

        IEnumerable Subnodes { get; }

        int NumberOfSubnodes { get; }

        /// <summary>
        /// Subnodes can be fetched by integer position or by name, and NumberOfSubnodes gives the
        /// count for the positional form.
        /// </summary>
        IBasicDataObjectTreeNode GetSubnode(int number);

        IBasicDataObjectTreeNode GetSubnode(String name);

        /// <summary>
        /// These lookups return IBasicObject, whereas GetDataObject returns IBasicDataObjectBase.
        /// </summary>
        IBasicObject FindDataObject(DataObjectReferenceValue fullQualifiedName);

        IBasicObject FindDataObject(string name);

    }

    public interface IBasicDataObjectParent : IBasicDataObjectName {
        /// <summary>
        /// This takes the same reason and argument as ISyncSubscriber.ChangedIndication, but names
        /// the source as an IBasicObject rather than a plain object.
        /// </summary>
        void ChangeNotification(IBasicObject dataObject, IBasicPublishingReasons reason, object argument);

        Boolean Decorating { get; }
    }

    /******************************************************************/
    public interface IBasicDataObjectToplevelTreenode :
        IBasicDataObjectTreeNode
    {
        void TransactionFinished();
    }

    /******************************************************************/
    public interface IBasicDataObjectStateWritable : IBasicDataObjectState
    {
        /// <summary>
        /// The new modifier hides the members of the same name in IBasicDataObjectState and adds
        /// setters, and one public property can implement both.
        /// </summary>
        new Boolean IsDAWritable { get; set; }
        new Boolean IsNotApplicable { get; set; }
    }

    /******************************************************************/
    public interface IBasicDataObjectFlagsWritable
    {
        Boolean IncludeInPersistence { get; set; }
    }

    /******************************************************************/
    public interface ISyncPublisher
    {
        /// <summary>
        /// Listening and using subscribers are kept as two independent groups, each with its own
        /// add, remove and count.
        /// </summary>
        void AddListeningSubscriber(ISyncSubscriber subscriber);

        void RemoveListeningSubscriber(ISyncSubscriber subscriber);

        int NumberOfListeningSubscribers { get; }

        void AddUsingSubscriber(ISyncSubscriber subscriber);

        void RemoveUsingSubscriber(ISyncSubscriber subscriber);

        int NumberOfUsingSubscribers { get; }

        /// <summary>
        /// This passes a reason and an argument but no sender, whereas
        /// ISyncSubscriber.ChangedIndication also receives a sender.
        /// </summary>
        void FireSubscriber(IBasicPublishingReasons reason, object argument);
    }

    /******************************************************************/
    public interface ISyncSubscriber
    {
        void ChangedIndication(object sender, IBasicPublishingReasons reason, object argument);
    }

    /******************************************************************/
    public interface ILinkedList
    {
        string Name { get; }
        /// <summary>
        /// Name is read-only, so items are relinked only by setting Next.
        /// </summary>
        ILinkedList Next { get; set; }
    }

    /******************************************************************/
    public interface IDataObjectVisitor
    {
        /// <summary>
        /// IBasicDataObjectTreeNode.VisitHierarchy takes this visitor. Data objects and the nodes
        /// entered or left are reported through separate callbacks.
        /// </summary>
        void VisitDataObject(IBasicDataObjectBase dataObject);

        void DescendHierarchy(IBasicDataObjectTreeNode descendingTo);

        void AscendHierarchy(IBasicDataObjectTreeNode ascendingFrom);
    }

    /******************************************************************/
    public interface IBasicPublishingReasons
    {
        void Reset();
        bool NoneSet();

        /// <summary>
        /// The five flags have only getters here, so code holding this interface cannot set them
        /// one by one.
        /// </summary>
        bool ValueWritten { get; }
        bool ValueChanged { get; }
        bool FlagsChanged { get; }
        bool TransactionFinished { get; }
        bool DatasetStable { get; }
    }
}; // end CoDIA.Frameworks.BasicDataObjects.Framework
