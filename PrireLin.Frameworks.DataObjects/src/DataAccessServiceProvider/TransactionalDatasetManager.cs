/*
 * Declares a DatasetManager subtype that adds no members of its own; its constructor passes the
 * dataset tree, encoding version and persistence-dirty callback unchanged to the base.
 */
using System.Xml.XPath;

using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;



namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
    public class TransactionalDatasetManager : DatasetManager
    {
        public TransactionalDatasetManager(IDataObjectToplevelTreenode datasetTree, int encodingVersion, DataObjectPersistenceManager.PersistenceDirtyNotificationDelegate persistenceDirtyDelegate)
            : base(datasetTree, encodingVersion, persistenceDirtyDelegate)
        { }
    }
}
