/*
 * A two-field data object tree used by the data access and persistence tests, built through
 * Create.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace DataObjects.Tests
{
    /// <summary>A small data object tree as a device model declares one.</summary>
    public class TestDevice : DataObjectContainerBase
    {
        /// <summary>
        /// Persistent places Count in the persisted data, which PersistenceTests saves and loads
        /// back. DAWritable lets DataAccessTests write it.
        /// </summary>
        [NoConstraints, DAWritable, Persistent]
        public I32DataObject Count;

        /// <summary>
        /// Tag is persisted as well, which is how "Valve 7" survives the round trip.
        /// </summary>
        [NoConstraints, DAWritable, Persistent]
        public StringDataObject Tag;

        /// <summary>
        /// Builds the tree and initializes it under the given name, which becomes the first part of
        /// paths such as "Dev.Count".
        /// </summary>
        public static TestDevice Create(string name)
        {
            TestDevice device = new TestDevice();
            device.InitializeFull(name, false);
            return device;
        }
    }
}
