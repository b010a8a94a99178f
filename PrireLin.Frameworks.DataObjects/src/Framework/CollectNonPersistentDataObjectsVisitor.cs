namespace PrireLin.Frameworks.DataObjects.Framework
{
#region Not Persistent DataObjects
/// <summary>
/// A visitor that collects non persistent DataObject attributes from a hierarchy.
/// </summary>
public class CollectNonPersistentDataObjectsVisitor : CollectorVisitorBase
{
	//================
	// Construction
	//================
	/// <summary>
	/// Constructs a new instance of the <see cref="CollectNonPersistentDataObjectsVisitor"/>.
	/// </summary>
	public CollectNonPersistentDataObjectsVisitor() : base() {}

	
	//================
	// CollectorVisitorBase implementation
	//================
	protected override bool CheckDataObject(IDataObjectBase dataObject)
	{
		// Every visited object must implement IDataObjectStateWritable, otherwise the cast throws.
		// Objects excluded from persistence are the ones collected.
		return !((IDataObjectStateWritable)dataObject).IncludeInPersistence;
	}
}
#endregion
}
