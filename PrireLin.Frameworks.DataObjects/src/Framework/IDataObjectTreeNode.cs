/*
 * Contract for a node in the data object tree. It raises TreeElementEvent with the sender
 * attribute, reasons and an argument. It holds data objects and subnodes, brackets changes between
 * BeginTransaction and EndTransaction, calculates rules and node state, and can be walked with a
 * visitor.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public delegate void DataObjectTreeElementEventDelegate ( IAttribute sender, IPublishingReasons reason, object argument );

	public interface IDataObjectTreeNode : IDataObjectParent, IDataObjectNavigation, IDisposable, ITreeSummaryState
	{
		event DataObjectTreeElementEventDelegate TreeElementEvent;

		IAttribute FindDataObjectInternal ( DataObjectReferenceValue fullQualifiedNameArray, int index );

		bool IsDisposed { get; }

		IDataObjectContainer Container { get; }

		/// <summary>
		/// Here Parent is typed as a tree node, and IDataObjectParent declares no Parent, so no
		/// inherited member clashes with it.
		/// </summary>
		IDataObjectTreeNode Parent { get; set; }

		/// <summary>
		/// The new modifier adds a setter to the read-only Decorating inherited from
		/// IDataObjectParent. One implicit property can implement both declarations.
		/// </summary>
		new bool Decorating { get; set; }

		IDataObjectTreeNode MasterTree { get; set; }

		string TreeBaseName { get; set; }

		// visit operation

		void VisitHierarchy ( IDataObjectVisitor visitor );

		// modify operations

		void AddDataObject ( IDataObjectBase dataObject );
		void RemoveDataObject ( IDataObjectBase dataObject );

		void AddSubnode ( IDataObjectTreeNode node );
		void RemoveSubnode ( IDataObjectTreeNode node );

		void BeginTransaction ();
		void EndTransaction ();

		DataObjectFlagsDataObject NodeStateDataObject { get; }

		void CalculateRules ( IDataObjectBase obj );

		void CalculateNodeState ();
		void InitialCalculateRules ();
		void ExpandRules ( bool isSession );

		new void SetContext ( string name, object value );

		void AddDependency ( IDataObjectBase dataObject, DependencyBase dependency, IList<IAttribute> arguments );
	}
}
