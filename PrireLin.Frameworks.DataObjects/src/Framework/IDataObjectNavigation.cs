/*
 * Lookup contract over a node's data objects and subnodes, with counts, enumerations and lookups
 * by name or reference.
 */
using System.Collections.Generic;
using System.Collections;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectNavigation : IDataObjectName
	{
		int NumberOfDataObjects { get; }
		IEnumerable DataObjects { get; }

		IDataObjectBase GetDataObject ( string name );
		/// <summary>
		/// The startingHint overloads also take an object or subnode to start the search from.
		/// </summary>
		IDataObjectBase GetDataObject ( string name, IDataObjectBase startingHint );

		IEnumerable Subnodes { get; }

		int NumberOfSubnodes { get; }

		IDataObjectTreeNode GetSubnode ( string name );
		IDataObjectTreeNode GetSubnode ( string name, IDataObjectTreeNode startingHint );

		/// <summary>
		/// Returns IAttribute, so the result may be a plain attribute as well as a data object.
		/// </summary>
		IAttribute FindDataObject ( DataObjectReferenceValue fullQualifiedName );
		IAttribute FindDataObject ( string name );
	}
}
