/*
 * Contract for an object that owns a data object tree. Several initialization entry points take a
 * name, online and session switches, and a module configuration dictionary. Treenode and
 * ToplevelTreenode expose the tree, and SetContext pairs with the Context dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Communication;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectContainer : IDisposable, IDataObjectName, ITreeSummaryState
	{
		/// <summary>
		/// Decorate returns nothing and takes a DecorationFinishedHandler, so completion is
		/// reported through that callback.
		/// </summary>
		void Decorate ( string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession, System.Collections.IDictionary moduleConfig );

		void InitializeFull ( string name, bool isSession, System.Collections.IDictionary moduleConfig );
		void InitializeFullOnline ( string name, bool isSession, System.Collections.IDictionary moduleConfig );
		void BasicInitialization ( string name, bool isOnline, bool isSession, System.Collections.IDictionary moduleConfig );
		// not the Initialize() method from base classes, but a real one with Data
		void Initialize ( System.Collections.IDictionary initData );
		IDataObjectTreeNode Treenode { get; }
		IDataObjectToplevelTreenode ToplevelTreenode { get; }

		void SetContext ( string name, object value );
		IDictionary Context { get; }
	}
}
