/*
 * Builds Moq mocks of the kernel, its UI kernel, the project and plant trees and a single device
 * object, backed by plain lists that the tests read and reset. Every Begin method returns an
 * already completed Task, which serves as the IAsyncResult. The matching End method casts it back
 * and reads its Result, so all calls complete synchronously. During a load, project nodes are
 * created by the device mock and plant nodes by the kernel mock. Both record the data item and
 * parent id in Created and register a new node named after the item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Moq;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

namespace PWDB.Tests
{
    /// <summary>
    /// What clsPWDB sees of the program around it: the kernel with its project and plant trees, the
    /// UI kernel (its progress window runs the save at once) and one device object, which creates a
    /// project node from each persistent item handed to it, as the kernel's load does.
    /// </summary>
    internal sealed class ProjectKernel
    {
        // the device object's id, which the PW4 import asks for by name
        public const string DeviceId = "{D9E8F758-745C-4729-B2A4-27BB838FA48D}";

        /// <summary>
        /// A unique folder under the system temp path for each instance, so tests never share
        /// files.
        /// </summary>
        public readonly string Folder;
        public readonly List<IQuaneVelProjectNode> ProjectNodes = new List<IQuaneVelProjectNode>();
        public readonly List<IQuaneVelPlantNode> PlantNodes = new List<IQuaneVelPlantNode>();
        // (item, parent id) of each node the load created, in order
        public readonly List<Tuple<IQuaneVelPersistentDataItem, string>> Created = new List<Tuple<IQuaneVelPersistentDataItem, string>>();
        // the arguments of each BeginCreatePersistentObjectFromPW4Data
        public readonly List<string> PW4Calls = new List<string>();
        /// <summary>
        /// The tests set up this mock, and the database gets Kernel.Object.
        /// </summary>
        public readonly Mock<IQuaneVelKernel2> Kernel = new Mock<IQuaneVelKernel2>();
        public readonly IQuaneVelDevice Device;

        public ProjectKernel()
        {
            Folder = Path.Combine(Path.GetTempPath(), "PWDB.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);

            var info = new Mock<IQuaneVelSystemInformation>();
            // Path ends in a directory separator, while TemplatePath does not.
            info.SetupGet(i => i.Path).Returns(Folder + Path.DirectorySeparatorChar);
            info.SetupGet(i => i.TemplatePath).Returns(Folder);

            var window = new Mock<IQuaneVelWindow>();
            var ui = new Mock<IQuaneVelUIKernel2>();
            ui.SetupGet(u => u.SystemInformation).Returns(info.Object);
            ui.SetupGet(u => u.Language).Returns(1031);
            // No progress window is shown: the loaded handler runs at once with the mock window,
            // and the returned task is already complete.
            ui.Setup(u => u.BeginShowProgressWindow(It.IsAny<string>(), It.IsAny<IQuaneVelDescriptor>(), It.IsAny<string>(), It.IsAny<EventHandler<QuaneVelEventWindowArgs>>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
              .Returns((string id, IQuaneVelDescriptor src, string title, EventHandler<QuaneVelEventWindowArgs> loaded, AsyncCallback cb, object state) =>
              {
                  loaded(src, new QuaneVelEventWindowArgs(id, window.Object));
                  return Task.FromResult(id);
              });

            var project = new Mock<IQuaneVelProject>();
            // Collection returns a fresh copy on each read, so a caller enumerating it is not
            // disturbed by nodes added meanwhile; unknown ids give null in GetProjectNode.
            project.SetupGet(p => p.Collection).Returns(() => ProjectNodes.ToList().AsReadOnly());
            project.Setup(p => p.GetProjectNode(It.IsAny<string>())).Returns((string id) => ProjectNodes.FirstOrDefault(n => n.Id == id));
            var plant = new Mock<IQuaneVelPlant>();
            plant.SetupGet(p => p.Collection).Returns(() => PlantNodes.ToList().AsReadOnly());
            plant.Setup(p => p.GetPlantNode(It.IsAny<string>())).Returns((string id) => PlantNodes.FirstOrDefault(n => n.Id == id));

            var device = new Mock<IQuaneVelDevice>();
            device.SetupGet(d => d.Id).Returns(DeviceId);
            device.SetupGet(d => d.ObjectTyp).Returns(QuaneVelEnumObjectTyp.SupportDevice);
            // As<> adds the internal device interface to the same mock, so the device object can
            // be cast to it.
            device.As<IQuaneVelDeviceInt>()
                  .Setup(d => d.BeginCreateNodeFromBlob(It.IsAny<IQuaneVelProjectNode>(), It.IsAny<IQuaneVelPersistentDataItem>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                  .Returns((IQuaneVelProjectNode parent, IQuaneVelPersistentDataItem data, AsyncCallback cb, object state) =>
                  {
                      Created.Add(Tuple.Create(data, parent?.Id));
                      // The new node's id is the item's name, so an item named node-2 becomes
                      // project node node-2, which later lookups by id find.
                      return Task.FromResult(AddProjectNode(data.Name, parent));
                  });
            device.As<IQuaneVelDeviceInt>()
                  .Setup(d => d.EndCreateNodeFromBlob(It.IsAny<IAsyncResult>()))
                  .Returns((IAsyncResult ar) => ((Task<IQuaneVelProjectNode>)ar).Result);
            device.As<IQuaneVelDeviceInt>()
                  .Setup(d => d.BeginCreatePersistentObjectFromPW4Data(It.IsAny<IQuaneVelPersistentDataItem>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<ReadOnlyCollection<string>>(), It.IsAny<string>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                  .Returns((IQuaneVelPersistentDataItem item, string id, string parentid, string parentdtmid, string channel, ReadOnlyCollection<string> children, string data, AsyncCallback cb, object state) =>
                  {
                      // A null item gives an empty first field, and the children are joined with
                      // commas inside the last field.
                      PW4Calls.Add(string.Join("|", item?.Name, id, parentid, parentdtmid, channel, string.Join(",", children)));
                      return Task.FromResult(true);
                  });
            device.As<IQuaneVelDeviceInt>()
                  .Setup(d => d.EndCreatePersistentObjectFromPW4Data(It.IsAny<IAsyncResult>()))
                  .Returns((IAsyncResult ar) => ((Task<bool>)ar).Result);
            Device = device.Object;

            Kernel.SetupGet(k => k.UserInterface).Returns(ui.Object);
            Kernel.SetupGet(k => k.Project).Returns(project.Object);
            Kernel.SetupGet(k => k.Plant).Returns(plant.Object);
            // The kernel knows exactly one device object.
            Kernel.SetupGet(k => k.DeviceObjectCollection).Returns(new List<IQuaneVelDevice> { Device }.AsReadOnly());
            // The kernel also implements the load-action interface, with no setups, so its members
            // return Moq's default values.
            Kernel.As<IQuaneVelLoadAction>();
            Kernel.As<IQuaneVelKernelInt>()
                  .Setup(k => k.BeginCreatePlantNodeFromBlob(It.IsAny<IQuaneVelPlantNode>(), It.IsAny<IQuaneVelPersistentDataItem>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                  .Returns((IQuaneVelPlantNode parent, IQuaneVelPersistentDataItem data, AsyncCallback cb, object state) =>
                  {
                      Created.Add(Tuple.Create(data, parent?.Id));
                      return Task.FromResult(AddPlantNode(data.Name, parent));
                  });
            Kernel.As<IQuaneVelKernelInt>()
                  .Setup(k => k.EndCreatePlantNodeFromBlob(It.IsAny<IAsyncResult>()))
                  .Returns((IAsyncResult ar) => ((Task<IQuaneVelPlantNode>)ar).Result);
        }

        public string File(string name) => Path.Combine(Folder, name);

        /// <summary>
        /// A project node whose catalogue entry belongs to the device object.
        /// </summary>
        public IQuaneVelProjectNode AddProjectNode(string id, IQuaneVelDescriptor parent = null)
        {
            // DefaultValue.Mock makes members without a setup return mocks instead of null, and
            // the CatalogueObject.DeviceObject setup ties every project node to the one device.
            var node = new Mock<IQuaneVelProjectNode> { DefaultValue = DefaultValue.Mock };
            node.SetupGet(n => n.Id).Returns(id);
            node.SetupGet(n => n.ObjectTyp).Returns(QuaneVelEnumObjectTyp.ProjectNode);
            node.SetupGet(n => n.CatalogueObject.DeviceObject).Returns(Device);
            ProjectNodes.Add(node.Object);
            return node.Object;
        }

        public IQuaneVelPlantNode AddPlantNode(string id, IQuaneVelPlantNode parent = null)
        {
            var node = new Mock<IQuaneVelPlantNode>();
            node.SetupGet(n => n.Id).Returns(id);
            node.SetupGet(n => n.ObjectTyp).Returns(QuaneVelEnumObjectTyp.Plant);
            // The plant node's parent is the one passed, or null for a top node.
            node.SetupGet(n => n.Parent).Returns(parent);
            PlantNodes.Add(node.Object);
            return node.Object;
        }

        /// <summary>
        /// The kernel's part of a new project: the nodes are gone.
        /// </summary>
        public void ClearNodes()
        {
            // Created is cleared as well, so after a reopen it lists only the nodes of that load.
            ProjectNodes.Clear();
            PlantNodes.Clear();
            Created.Clear();
        }
    }
}
