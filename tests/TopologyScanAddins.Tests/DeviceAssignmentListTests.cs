/*
 * Tests that a device assignment list, built over a folder and a catalogue, keeps one catalogue
 * node per scanned device identification, writes it with SaveList and, when built again over the
 * same folder, restores only the entries whose catalogue node is still in the given catalogue.
 * Each test instance works in a fresh temporary folder that Dispose deletes. Dtm and Device build
 * the mocked catalogue nodes and the protocol-plus-ident-number identifications the list is keyed
 * on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Moq;
using PWBaseAddin.TopologyScan.Classes;
using PWID.Classes;
using PWID.Interfaces;
using Xunit;

namespace TopologyScanAddins.Tests
{
    /// <summary>
    /// The topology scan's device assignment list (scanned device identification to catalogue DTM):
    /// saved to the common settings folder and read back against the catalogue.
    /// </summary>
    public class DeviceAssignmentListTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the random GUID gives every test its own
        /// folder and no saved list is shared.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "TopologyScanAddins.Tests", Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(m_Folder))
            {
                // The recursive delete also removes whatever SaveList wrote into the folder.
                Directory.Delete(m_Folder, true);
            }
        }

        private static IQuaneVelCatalogueNode Dtm(string id)
        {
            Mock<IQuaneVelCatalogueNode> node = new Mock<IQuaneVelCatalogueNode>();
            // Only the descriptor Id gets a value; every other member of the loose mock returns
            // its default.
            node.As<IQuaneVelDescriptor>().Setup(d => d.Id).Returns(id);
            return node.Object;
        }

        private static clsSemanticIdList Device(string identnumber)
        {
            clsSemanticIdList list = new clsSemanticIdList(new QuaneVelProtocol("{036D1498-387B-11D4-86E1-00E0987270B9}", "Profibus DP/V1"));
            list.SetData(enumSemanticId.Protocol, "{036D1498-387B-11D4-86E1-00E0987270B9}");
            // The test's devices share one protocol and differ only in this ident number.
            list.SetData("Ident_Number", "Ident number", true, identnumber, new List<string>(), "", false, false);
            return list;
        }

        [Fact]
        public void AssignmentListIsSavedAndReadBackAgainstTheCatalogue()
        {
            IQuaneVelCatalogueNode dtmA = Dtm("{A0000000-0000-0000-0000-00000000000A}");
            IQuaneVelCatalogueNode dtmB = Dtm("{B0000000-0000-0000-0000-00000000000B}");
            clsDeviceAssignmentList list = new clsDeviceAssignmentList(m_Folder, new List<IQuaneVelCatalogueNode> { dtmA, dtmB }.AsReadOnly());
            Assert.Empty(list.List);
            list.Add(Device("0x0815"), dtmA);
            list.Add(Device("0x4711"), dtmA);
            list.Add(Device("0x4711"), dtmB); // the same device type again: the new DTM replaces the old
            list.SaveList();

            // A second list over the same folder starts from what the first one saved.
            clsDeviceAssignmentList read = new clsDeviceAssignmentList(m_Folder, new List<IQuaneVelCatalogueNode> { dtmA, dtmB }.AsReadOnly());
            Assert.Equal(2, read.List.Count);
            // Assert.Same requires the restored entry to hold the very catalogue instance passed
            // to the constructor.
            Assert.Same(dtmA, read.GetCatalogueNode(Device("0x0815")));
            Assert.Same(dtmB, read.GetCatalogueNode(Device("0x4711")));
            // An ident number that was never added has no entry, so the lookup gives null.
            Assert.Null(read.GetCatalogueNode(Device("0x9999")));

            // a DTM no longer in the catalogue drops its entries
            clsDeviceAssignmentList withoutB = new clsDeviceAssignmentList(m_Folder, new List<IQuaneVelCatalogueNode> { dtmA }.AsReadOnly());
            // Only dtmA is in this catalogue, so the 0x4711 entry, which now points at dtmB, is
            // dropped and the 0x0815 entry is the single one left.
            Assert.Same(dtmA, Assert.Single(withoutB.List).CatalogueNode);
        }
    }
}
