/*
 * Collector visitor that accepts a data object only when its IncludeInPersistence and IsDAWritable
 * are both true, as read through the writable state interface.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
    public class CollectPersistentWritableDataObjectsVisitor : CollectorVisitorBase
    {
        protected override bool CheckDataObject(IDataObjectBase dataObject)
        {
            return (dataObject as IDataObjectStateWritable).IncludeInPersistence
                && (dataObject as IDataObjectStateWritable).IsDAWritable;
        }
    }
}
