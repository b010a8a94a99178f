/*
 * Drives the kernel through its Begin/End call pairs, each ended at once so every step runs to
 * completion before the next. InitialisedKernel loads and initialises one kernel that all tests of
 * KernelTests share, so state such as the open project, the log and the error list carries from
 * test to test. Tests that need an empty project call NewProject first and clear the device's call
 * record before checking it. TestDevice keeps each device operation as a string like "Upload Node
 * 1", so the order of operations is checked by filtering those strings. KernelLoadTests builds its
 * own environment in each test and registers another component before loading, to check
 * initialisations that fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PWID.Classes;
using PWID.EventArgs;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using Moq;
using Xunit;

namespace SOLRIREL.Tests
{
    /// <summary>
    /// The kernel loaded as the UI kernel loads it and initialised as it initialises it: PWDB and
    /// the user authentication loaded by the registry, log-in, the device object list with a
    /// catalogue scan; shared by the tests of this class.
    /// </summary>
    public sealed class InitialisedKernel : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the environment already exists
        /// when LoadKernel is called below; disposing it is the fixture's only clean-up.
        /// </summary>
        public readonly ProgramEnvironment Environment = new ProgramEnvironment();
        public readonly IQuaneVelKernel Kernel;
        /// <summary>
        /// False when the kernel refused to start; the test class constructor asserts on it, so
        /// each test fails with the collected messages as its reason.
        /// </summary>
        public readonly bool Initialised;

        public InitialisedKernel()
        {
            Kernel = Environment.LoadKernel();
            IQuaneVelKernelInt kernelint = (IQuaneVelKernelInt)Kernel;
            // Begin and End are called back to back with no callback or state, so the constructor
            // blocks until initialisation is over; the UI kernel's mock object is handed in as the
            // host.
            Initialised = kernelint.EndInitialise(kernelint.BeginInitialise(Environment.UiKernel.Object, null, null));
            // The device object list is built only on a kernel that initialised, and its result is
            // not checked here.
            if (Initialised)
            {
                kernelint.EndInitialiseDeviceObjectList(kernelint.BeginInitialiseDeviceObjectList(false, null, null));
            }
        }

        /// <summary>
        /// xUnit disposes a class fixture once, after the last test of the class.
        /// </summary>
        public void Dispose()
        {
            Environment.Dispose();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build one InitialisedKernel for the whole class, while a new
    /// KernelTests instance is made for each test.
    /// </summary>
    public class KernelTests : IClassFixture<InitialisedKernel>
    {
        private readonly InitialisedKernel m_Fixture;
        private readonly IQuaneVelKernel m_Kernel;
        private readonly TestDevice m_Device;

        public KernelTests(InitialisedKernel fixture)
        {
            m_Fixture = fixture;
            m_Kernel = fixture.Kernel;
            m_Device = fixture.Environment.Device;
            // Runs in every test's constructor, so a kernel that did not initialise fails each
            // test with the environment's messages.
            Assert.True(fixture.Initialised, string.Join("; ", fixture.Environment.Messages));
        }

        /// <summary>
        /// The kernel object also carries the project actions; the cast only gives them a short
        /// name.
        /// </summary>
        private IQuaneVelAction Action => (IQuaneVelAction)m_Kernel;

        private string AddNode(string parentid = "")
        {
            // Adds a node from the single catalogue entry under parentid and returns the new
            // node's id; the default empty parentid puts it at the top of the project tree.
            return m_Kernel.Project.EndAddProjectNodeFromCatalogue(m_Kernel.Project.BeginAddProjectNodeFromCatalogue("add", parentid, ProgramEnvironment.CatalogueId, null, null));
        }

        /// <summary>
        /// Returns the last two items in their order, e.g. [a, b, c, d] gives [c, d]; with fewer
        /// than two items Skip gets zero or a negative count and returns them all.
        /// </summary>
        private static IEnumerable<string> Last2(IEnumerable<string> calls)
        {
            List<string> list = calls.ToList();
            return list.Skip(list.Count - 2);
        }

        private void NewProject()
        {
            // Starts an empty project without saving the current one, and asserts that it worked.
            Assert.True(Action.EndNewProject(Action.BeginNewProject("new", "", QuaneVelEnumSaveMode.ID_SAVE_NO, null, null)));
        }

        [Fact]
        public void Initialise_LoadsTheComponentsAndScansTheCatalogue()
        {
            Assert.Equal("PWDB.clsPWDB", m_Kernel.Database.GetType().FullName);
            Assert.Equal(QuaneVelEnumUserRole.Expert, m_Kernel.UserRole);
            // Single also proves that the device object list holds exactly the one test device.
            Assert.Same(m_Device.Object, ((IQuaneVelKernel2)m_Kernel).DeviceObjectCollection.Single());
            Assert.Equal(ProgramEnvironment.CatalogueId, m_Kernel.Catalogue.Collection.Single().Id);
            // the program parameters switch the update service on
            Assert.Equal("SOLRIREL.UpdateManager.clsPWUpdateManager", ((IQuaneVelKernel2)m_Kernel).UpdateManager.GetType().FullName);
            // the scanned catalogue is kept for the next start
            string cat = File.ReadAllText(m_Fixture.Environment.SettingsFolder + "QUANEVEL.CAT");
            // The catalogue file is searched as plain text for the scanned data and the device id.
            Assert.Contains("catalogue-blob", cat);
            Assert.Contains(ProgramEnvironment.DeviceId, cat);
        }

        [Fact]
        public void SaveAndOpen_BringBackThePlantAndNameTheProject()
        {
            NewProject();
            IQuaneVelPlantNode plant = m_Kernel.Plant.EndAddPlantNode(m_Kernel.Plant.BeginAddPlantNode("plant", null, null, "Hall 1"));
            Assert.True(m_Kernel.Plant.EndAddPlantNode(m_Kernel.Plant.BeginAddPlantNode("plant", plant, null, "Line 2")) != null);
            // Adding nodes marks the plant changed; after saving and reopening the flag is
            // expected to be false.
            Assert.True(m_Kernel.Plant.Changed);
            string file = Path.Combine(m_Fixture.Environment.Folder, "project.pw6");

            // A plain save to the given path, after which the project takes that full path as its
            // name.
            Assert.True(Action.EndSaveProject(Action.BeginSaveProject("save", file, false, null, null)));
            Assert.Equal(file, m_Kernel.Project.Name);

            // a safety copy goes beside the project and leaves its name alone
            Assert.True(Action.EndSaveProject(Action.BeginSaveProject("copy", "", true, null, null)), "save copy: " + string.Join(" | ", m_Fixture.Environment.Messages));
            // The copy's name is the project file's name with ~$ in front, in the same folder:
            // project.pw6 gives ~$project.pw6.
            string copy = Path.Combine(m_Fixture.Environment.Folder, "~$project.pw6");
            Assert.True(File.Exists(copy), string.Join(",", Directory.GetFiles(m_Fixture.Environment.Folder)));
            Assert.Equal(file, m_Kernel.Project.Name);
            // With an empty path the copy that belongs to the current project is removed.
            Assert.True(Action.EndKillSaveCopy(Action.BeginKillSaveCopy("kill", "", null, null)));
            Assert.False(File.Exists(copy));

            // A fresh project empties the plant, so any nodes found after opening can only come
            // from the file.
            NewProject();
            Assert.Empty(m_Kernel.Plant.Collection);
            Assert.True(Action.EndOpenProject(Action.BeginOpenProject("open", file, QuaneVelEnumSaveMode.ID_SAVE_NO, null, null)));
            Assert.Equal(file, m_Kernel.Project.Name);
            // The node is looked up by the id it had before saving, so ids have to survive the
            // round trip.
            IQuaneVelPlantNode hall = m_Kernel.Plant.GetPlantNode(plant.Id);
            Assert.Equal("Hall 1", hall.Caption);
            Assert.Equal("Line 2", m_Kernel.Plant.Collection.Single(n => n.Parent == hall).Caption);
            Assert.False(m_Kernel.Plant.Changed);
        }

        [Fact]
        public void OpenProject_OfAFileThatIsNoProject_FailsAndLeavesTheProjectUnnamed()
        {
            NewProject();
            string file = Path.Combine(m_Fixture.Environment.Folder, "broken.pw6");
            File.WriteAllText(file, "no project");
            // Stays null if no OpenProjectEvent is raised; xUnit's Assert.False on a null bool?
            // fails, so the event must come with Success false.
            bool? success = null;
            Action.OpenProjectEvent += (s, e) => success = e.Success;

            bool opened;
            // A thrown exception counts as a failed open, the same as a false result; the checks
            // below must hold either way.
            try
            {
                opened = Action.EndOpenProject(Action.BeginOpenProject("open", file, QuaneVelEnumSaveMode.ID_SAVE_NO, null, null));
            }
            catch (Exception)
            {
                opened = false;
            }
            Assert.False(opened);
            Assert.False(success);
            // The name was empty after NewProject and must stay so after the failed open.
            Assert.Equal("", m_Kernel.Project.Name);
        }

        [Fact]
        public void ProjectTree_AddSortAndRemoveNodes()
        {
            NewProject();
            string top = AddNode();
            string child = AddNode(top);
            // The collection lists the nodes in the order they were added, parent before child.
            Assert.Equal(new[] { top, child }, m_Kernel.Project.Collection.Select(n => n.Id));
            Assert.True(m_Kernel.Project.Changed);

            Assert.True(m_Kernel.Project.EndSortProjectNodes(m_Kernel.Project.BeginSortProjectNodes("sort", top, true, null, null)));
            // The only child of top is expected to get the key 000000 after the sort.
            Assert.Equal("000000", m_Kernel.Project.GetProjectNode(child).SortKey);

            // removing a node takes its children along, children first
            Assert.True(m_Kernel.Project.EndRemoveProjectNode(m_Kernel.Project.BeginRemoveProjectNode("remove", top)));
            Assert.Empty(m_Kernel.Project.Collection);
            // Node 1 is top and Node 2 its child, by order of adding; Last2 looks only at the
            // final two deletes, as earlier tests may have deleted nodes too.
            Assert.Equal(new[] { "Delete Node 2", "Delete Node 1" }, Last2(m_Device.Calls.Where(c => c.StartsWith("Delete"))));
        }

        [Fact]
        public void UploadDownloadAndDisconnect_OfTheWholeProject()
        {
            NewProject();
            // Cleared before adding so calls from earlier tests stay out of the checks below.
            m_Device.Calls.Clear();
            string top = AddNode();
            AddNode(top);

            // the upload of one node asks first whether to connect it
            m_Fixture.Environment.Answer = QuaneVelEnumMessageReturn.Yes;
            // The answer is put back in finally, so a failing assertion cannot leave later tests
            // answering Yes to the kernel's questions.
            try
            {
                // Only top is named, yet Upload Node 2 is expected below, so the child is uploaded
                // along with it.
                Assert.True(m_Kernel.Project.EndUploadNode(m_Kernel.Project.BeginUploadNode("up", top, true, false)));
            }
            finally
            {
                m_Fixture.Environment.Answer = QuaneVelEnumMessageReturn.No;
            }
            // each upload connects the node's way down from the top, and the connections are closed at the end
            Assert.Contains("Upload Node 1", m_Device.Calls);
            Assert.Contains("Upload Node 2", m_Device.Calls);
            Assert.All(m_Device.Nodes, n => Assert.Equal(QuaneVelEnumNodeOnlineState.Disconnected, n.OnlineState));

            // Cleared again so the order check below sees only the download's calls.
            m_Device.Calls.Clear();
            Assert.True(((IQuaneVelProject2)m_Kernel.Project).EndDownloadNodeList(((IQuaneVelProject2)m_Kernel.Project).BeginDownloadNodeList("down", new[] { top }, true, false)));
            // Downloads go parent first, the opposite of the order of deletes and disconnects.
            Assert.Equal(new[] { "Download Node 1", "Download Node 2" }, m_Device.Calls.Where(c => c.StartsWith("Download")));

            Assert.True(m_Kernel.Project.EndConnectNode(m_Kernel.Project.BeginConnectNode("connect", top, true, false)));
            // Connecting top brings every node online, the child included.
            Assert.All(m_Device.Nodes, n => Assert.Equal(QuaneVelEnumNodeOnlineState.Online, n.OnlineState));
            // an empty id is the whole project
            Assert.True(m_Kernel.Project.EndDisconnectNode(m_Kernel.Project.BeginDisconnectNode("disconnect", "", false)));
            Assert.All(m_Device.Nodes, n => Assert.Equal(QuaneVelEnumNodeOnlineState.Disconnected, n.OnlineState));
            // Disconnecting the whole project goes child first: Node 2, then Node 1.
            Assert.Equal(new[] { "Disconnect Node 2", "Disconnect Node 1" }, Last2(m_Device.Calls.Where(c => c.StartsWith("Disconnect"))));
        }

        // A node whose upload fails fails the run, even when a later node's upload succeeds.
        [Fact]
        public void Upload_OfTwoNodesWhereTheFirstFails_FailsTheRun()
        {
            NewProject();
            string top = AddNode();
            AddNode(top);
            // Only the first node's EndUpload is set to return false; As reaches the internal node
            // interface on the same mock.
            m_Device.Nodes[0].Mock.As<IQuaneVelProjectNodeInt>().Setup(n => n.EndUpload(It.IsAny<IAsyncResult>())).Returns(false);

            m_Fixture.Environment.Answer = QuaneVelEnumMessageReturn.Yes;
            try
            {
                // A failed node comes out of EndUploadNode as a user-cancel exception, not as a
                // false result.
                Assert.Throws<PWID.Exceptions.QuaneVelExceptionUserCancel>(() => m_Kernel.Project.EndUploadNode(m_Kernel.Project.BeginUploadNode("up", top, true, false)));
            }
            finally
            {
                m_Fixture.Environment.Answer = QuaneVelEnumMessageReturn.No;
            }
            // Node 2 is uploaded even though Node 1 failed, so a failure does not stop the run.
            Assert.Contains("Upload Node 2", m_Device.Calls);
        }

        [Fact]
        public void CyclicDiagnosis_EndsWhenCancelled()
        {
            NewProject();
            string id = AddNode();
            TestNode node = m_Device.Nodes.Single();
            IQuaneVelDiagnosis diagnosis = m_Kernel.Diagnosis;

            // Begun with true and 100 and left running; its result is ended only after the cancel.
            IAsyncResult running = diagnosis.BeginDiagnosisUpdate("diag", m_Kernel.Project.Collection, true, 100, null, null);
            // Waits up to ten seconds until the node has seen the update start, so the cancel is
            // not sent before anything runs.
            Assert.True(node.DiagnosisStarted.Wait(10000));
            Assert.True(diagnosis.EndCancelDiagnosisUpdate(diagnosis.BeginCancelDiagnosisUpdate("cancel", null, null)));

            // Ending the cancelled update throws ActionCancelled, so the cancel reaches whoever
            // ends the update.
            Assert.Throws<PWID.Exceptions.QuaneVelExceptionActionCancelled>(() => diagnosis.EndDiagnosisUpdate(running));
            Assert.True(node.DiagnosisCancelled);
            // nothing runs any more
            Assert.False(diagnosis.EndCancelDiagnosisUpdate(diagnosis.BeginCancelDiagnosisUpdate("cancel", null, null)));
        }

        [Fact]
        public void PersistentDataAndLanguage_ReachTheCatalogueFileAndTheComponents()
        {
            // The kernel also implements the persistent data interface.
            IQuaneVelNodePersistentData data = (IQuaneVelNodePersistentData)m_Kernel;
            // The data is set on the device's catalogue node and read back from the same node.
            Assert.True(data.EndSetPersistentData(data.BeginSetPersistentData("set", m_Device.CatalogueNode.Object, "user settings", null, null)));
            Assert.Equal("user settings", data.EndGetPersistentData(data.BeginGetPersistentData("get", m_Device.CatalogueNode.Object, null, null)));
            IQuaneVelKernelInt kernelint = (IQuaneVelKernelInt)m_Kernel;
            // Saving the catalogue writes QUANEVEL.CAT, where the stored string must then appear.
            Assert.True(kernelint.EndSaveDeviceCatalogue(kernelint.BeginSaveDeviceCatalogue(null, null)));
            Assert.Contains("user settings", File.ReadAllText(m_Fixture.Environment.SettingsFolder + "QUANEVEL.CAT"));

            // 1033 is passed through unchanged; both verifications check that it reached the user
            // authentication and the device with null callback and state.
            Assert.True(kernelint.EndSetLanguage(kernelint.BeginSetLanguage(1033)));
            m_Fixture.Environment.UserAuthentication.Verify(u => u.BeginSetLanguage(1033, null, null));
            m_Device.Mock.As<IQuaneVelDeviceInt>().Verify(d => d.BeginSetLanguage(1033, null, null));
        }

        [Fact]
        public void ErrorHandlerAndLog_CollectTheirEntries()
        {
            IQuaneVelErrorHandler errors = m_Kernel.ErrorHandler;
            // EndAdd returns the descriptor built from the device object and the description.
            QuaneVelErrorDescriptor added = errors.EndAdd(errors.BeginAdd("err", m_Device.Object, "device failed", null, null));
            Assert.Equal("device failed", added.Description);
            Assert.Contains(errors.Collection, e => e.Description == "device failed");

            // the log records only while someone listens to it
            IQuaneVelLog log = m_Kernel.Log;
            // With no LogEvent listener the add returns null and keeps nothing, so the collection
            // later holds only the heard entry.
            Assert.Null(log.EndAdd(log.BeginAdd("log", m_Device.Object, null, QuaneVelEnumLogTyp.ID_LOG_WARNING, "unheard", null, null)));
            List<string> logged = new List<string>();
            log.LogEvent += (s, e) => logged.Add(e.Log.Description);
            QuaneVelLogDescriptor entry = log.EndAdd(log.BeginAdd("log", m_Device.Object, null, QuaneVelEnumLogTyp.ID_LOG_WARNING, "device slow", null, null));
            Assert.Equal("device slow", entry.Description);
            // The listener is called once, with the entry's description.
            Assert.Equal(new[] { "device slow" }, logged);
            Assert.Equal(new[] { "device slow" }, log.Collection.Select(e => e.Description));
        }

        [Fact]
        public void LogAddAndClipboardSelection_GiveTheirListenersTheCallersInvokeId()
        {
            List<string> logIds = new List<string>();
            List<string> clipboardIds = new List<string>();
            // Each handler records the invoke id it receives, showing which caller's id reached
            // the listeners.
            EventHandler<QuaneVelEventActionLogDescriptorArgs> added = (s, e) => logIds.Add(e.InvokeId);
            EventHandler<QuaneVelEventActionClipboardNodeArgs> selected = (s, e) => clipboardIds.Add(e.InvokeId);
            m_Kernel.Log.AddEvent += added;
            m_Kernel.SetSelectedClipboardNodeEvent += selected;
            // Handlers are removed in finally because the kernel is shared with the tests that
            // follow.
            try
            {
                m_Kernel.Log.EndAdd(m_Kernel.Log.BeginAdd("log-7", m_Device.Object, null, QuaneVelEnumLogTyp.ID_LOG_WARNING, "device slow", null, null));
                Assert.True(m_Kernel.EndSetSelectedClipboardNode(m_Kernel.BeginSetSelectedClipboardNode("clip-8", null, null, null)));
            }
            finally
            {
                m_Kernel.Log.AddEvent -= added;
                m_Kernel.SetSelectedClipboardNodeEvent -= selected;
            }
            Assert.Contains("log-7", logIds);
            Assert.Equal(new[] { "clip-8" }, clipboardIds);
        }

        [Fact]
        public void LogAdd_EndsWithTheListenersException_WhenALogListenerThrows()
        {
            IQuaneVelLog log = m_Kernel.Log;
            // Throws only for its own invoke id, so log adds made elsewhere while it is attached
            // are not affected.
            EventHandler<QuaneVelEventActionLogDescriptorArgs> failing = (s, e) =>
            {
                if (e.InvokeId == "failing")
                {
                    throw new InvalidOperationException("listener failed");
                }
            };
            log.AddEvent += failing;
            try
            {
                IAsyncResult result = log.BeginAdd("failing", m_Device.Object, null, QuaneVelEnumLogTyp.ID_LOG_WARNING, "device slow", null, null);
                // Waiting on the handle first bounds the test to one minute if the add never
                // completes, before the exception is checked.
                Assert.True(result.AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(1)), "the add never ended");
                // EndAdd rethrows the listener's exception with its message unchanged.
                Assert.Equal("listener failed", Assert.Throws<InvalidOperationException>(() => log.EndAdd(result)).Message);
            }
            finally
            {
                log.AddEvent -= failing;
            }
        }
    }
}

namespace SOLRIREL.Tests
{
    /// <summary>
    /// Each test builds and disposes its own environment and does not use the shared kernel.
    /// </summary>
    public class KernelLoadTests
    {
        [Fact]
        public void Initialise_FailsWithAMessage_WhenTheDatabaseDoesNotLoad()
        {
            using (ProgramEnvironment environment = new ProgramEnvironment())
            {
                // Points the PWDB component at a file that does not exist, before the kernel is
                // loaded.
                ProgramEnvironment.SetComponent("PWDB", "$(QuaneVelPath)missing.dll", "PWDB.clsPWDB");
                IQuaneVelKernelInt kernel = (IQuaneVelKernelInt)environment.LoadKernel();

                Assert.False(kernel.EndInitialise(kernel.BeginInitialise(environment.UiKernel.Object, null, null)));
                // The message must hold the full path: $(QuaneVelPath)missing.dll becomes the
                // program folder followed by missing.dll.
                Assert.Contains(environment.Messages, m => m.Contains(environment.ProgramFolder + "missing.dll"));
                // the user authentication is not even asked
                environment.UserAuthentication.Verify(u => u.BeginLogin(It.IsAny<AsyncCallback>(), It.IsAny<object>()), Times.Never());
            }
        }

        /// <summary>
        /// The real user authentication (PasswordUtilities), loaded by the registry as the program
        /// has it: without user data and the installer's install key it lets nobody log in, and the
        /// kernel does not start.
        /// </summary>
        [Fact]
        public void Initialise_FailsWhenTheUserAuthenticationRefusesTheLogIn()
        {
            using (ProgramEnvironment environment = new ProgramEnvironment())
            {
                // Registers the PasswordUtilities class as PWUA before loading.
                ProgramEnvironment.SetComponent("PWUA", "$(QuaneVelPath)PasswordUtilities.dll", "PasswordUtilities.clsPWUA");
                IQuaneVelKernel kernel = environment.LoadKernel();
                IQuaneVelKernelInt kernelint = (IQuaneVelKernelInt)kernel;

                bool initialised;
                // A throw and a false result both count as a refusal.
                try
                {
                    initialised = kernelint.EndInitialise(kernelint.BeginInitialise(environment.UiKernel.Object, null, null));
                }
                catch (Exception)
                {
                    initialised = false;
                }
                Assert.False(initialised);
                // The loaded authentication is the registered class, so the refusal came from it.
                Assert.Equal("PasswordUtilities.clsPWUA", kernelint.UserAuthentication.GetType().FullName);
                // No role is set when nobody logs in.
                Assert.Equal(QuaneVelEnumUserRole.None, kernel.UserRole);
            }
        }
    }
}
