namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
	/// <summary>
	/// An IBasicDataObjectVisitor that collects writable persistent DateObject references
	/// </summary>
	public class CollectPersistentWritableDataObjectsVisitor : CollectorVisitorBase
	{
		/// <summary>
		/// Performs check whether the object should be visited
		/// </summary>
		/// <param name="dataObject">the object to be checked</param>
		protected override bool CheckDataObject(IBasicDataObjectBase dataObject)
        {
            // Both casts are unchecked, so a visited object that lacks either interface throws
            // instead of being skipped; an object is collected only when it is both marked for
            // persistence and writable.
            return ((IBasicDataObjectFlagsWritable)dataObject).IncludeInPersistence && ((IBasicDataObjectStateWritable)dataObject).IsDAWritable;
        }
    
	}
}
