using System.Xml.XPath;

using CoDIA.Databus.Frameworks.Content.ResourceManager;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

using CoDIA.Databus.Frameworks.DataAccessServiceProvider.Transactional;
using CoDIA.Databus.Frameworks.Runtime.Logging;

using CoDIA.Databus.Frameworks.Content.EventManager;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
    /// <summary>
    /// Adds nothing to DatasetManager; the tree, encoding version and dirty callback pass straight
    /// to the base.
    /// </summary>
    public class TransactionalDatasetManager : DatasetManager
    {
        public TransactionalDatasetManager(IDataObjectToplevelTreenode datasetTree, int encodingVersion, DataObjectPersistenceManager.PersistenceDirtyNotificationDelegate persistenceDirtyDelegate)
            : base(datasetTree, encodingVersion, persistenceDirtyDelegate)
        { }
    }
}
