/*
 * Tests offline data object sessions connected to a device model's objects. Open builds a session
 * over the session container's top tree node and connects it to the device's. One test starts a
 * command that only the session container declares and expects it active. The other disposes a
 * session and expects the device record's listening subscribers to be back to their count before
 * the session existed.
 */
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using Xunit;

namespace DataObjects.Tests
{
    // A screen's session on a device model: the session's objects take their values from the device model's
    // objects of the same name.
    public class SessionTests
    {
        public class SessionDevice : DataObjectContainerBase
        {
            [NoConstraints, DAWritable, Persistent]
            public I32DataObject Count;

            // Only in the session, as a port's command that the device model does not hold.
            [NoConstraints, DAWritable]
            public DeviceModelCommandDataObject Locate;
        }

        public class RecordDevice : DataObjectContainerBase
        {
            public RecordTests.PairRecord Pair;
        }

        private static DataObjectSession Open(DataObjectContainerBase device, DataObjectContainerBase session)
        {
            // Offline session rooted at the session container, so its objects are the ones the
            // test then uses.
            DataObjectSession dataSession = new DataObjectSession(DataObjectSession.SessionType.Offline, session.ToplevelTreenode);
            // Connecting links the session's objects to the device model's objects of the same
            // name.
            dataSession.Connect(device.ToplevelTreenode);
            return dataSession;
        }

        [Fact]
        public void SessionOnlyCommandIsStartedInTheSession()
        {
            TestDevice device = TestDevice.Create("Dev");
            SessionDevice session = new SessionDevice();
            session.InitializeFull("DevSession", true);
            Open(device, session);

            // No device model object is named Locate, so the command has nothing to take its value
            // from.
            session.Locate.StartCommand();

            Assert.Equal(ECommandState.Active, session.Locate.State);
        }

        [Fact]
        public void ClosedSessionLeavesNoObserverOnTheDeviceModelsRecord()
        {
            RecordDevice device = new RecordDevice();
            device.InitializeFull("Records", false);
            RecordDevice session = new RecordDevice();
            session.InitializeFull("RecordsSession", true);
            // Counted before the session exists, so any subscription made by Connect must be
            // removed by Dispose for the counts to match.
            int before = device.Pair.NumberOfListeningSubscribers;
            Open(device, session).Dispose();

            Assert.Equal(before, device.Pair.NumberOfListeningSubscribers);
        }
    }
}
