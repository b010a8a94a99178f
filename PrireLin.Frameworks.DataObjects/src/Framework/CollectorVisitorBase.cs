using System;
using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Frameworks.DataObjects.Framework
{
/// <summary>
/// Abstract base class for visitors that collect certain DataObjects anywhere in the hierarchy.
/// </summary>
public abstract class CollectorVisitorBase : IDataObjectVisitor
{
	//================
	// Fields
	//================
	private ArrayList _collectedDataObjects = new ArrayList();

	//================
	// Construction
	//================
	/// <summary>
	/// Constructs a new instance of the <see cref="CollectorVisitorBase"/>.
	/// </summary>
	protected CollectorVisitorBase()
	{}

	//================
	// Other methods
	//================
	/// <summary>
	/// Returns the DataObjects this visitor collected.
	/// </summary>
	/// <returns>DataObjects this visitor collected.</returns>
	public IDataObjectBase[] GetDataObjects()
	{
		// Returns a copy, so callers can keep the array while the visitor goes on collecting.
		IDataObjectBase[] ret = new IDataObjectBase[_collectedDataObjects.Count];
		_collectedDataObjects.CopyTo(ret, 0);

		return ret;
	}

	/// <summary>
	/// This method is to be overridden to define which DataObjects should be checked.
	/// </summary>
	protected abstract bool CheckDataObject(IDataObjectBase dataObject);


	//================
	// IDataObjectVisitor implementation
	//================
	void IDataObjectVisitor.VisitDataObject(IDataObjectBase dataObject)
	{
		// Objects are added in visit order, and the same object is added again if it is visited
		// twice.
		if(this.CheckDataObject(dataObject))
			_collectedDataObjects.Add(dataObject);
	}

	/// <summary>
	/// Hierarchy moves are ignored; the collection is flat no matter how deep an object sits.
	/// </summary>
	void IDataObjectVisitor.DescendHierarchy(IDataObjectTreeNode descendingTo)
	{}

	void IDataObjectVisitor.AscendHierarchy(IDataObjectTreeNode ascendingFrom)
	{}
}
}
