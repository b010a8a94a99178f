using System.Collections;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using RalveZo.DeviceModel;
using RalveZo.DeviceModel.Structure;
using Xunit;

namespace RalveZo.Tests
{
    public class DeviceModelTests
    {
        /// <summary>The device model's dataset as the device application server sets it up.</summary>
        private static IModuleDataset NewDataset(out SystemOfflineDeviceModel device)
        {
            Dataset dataset = new Dataset();
            ((IModuleDataset)dataset).Initialize("RalveZo.DeviceModel", "Instance1", new Hashtable());
            ((IModuleDataset)dataset).SetDefault(true);
            device = (SystemOfflineDeviceModel)dataset.DataObjectContainer;
            return dataset;
        }

        /// <summary>An offline session on the device model, as the offline screen's port opens it.</summary>
        private static SystemOfflineSession OpenSession(SystemOfflineDeviceModel device, out DataObjectSession session)
        {
            SystemOfflineSession container = new SystemOfflineSession();
            container.InitializeFull("RalveZoSession", true);
            session = new DataObjectSession(DataObjectSession.SessionType.Offline, container.ToplevelTreenode);
            session.Connect(device.ToplevelTreenode);
            return container;
        }

        /// <summary>
        /// A channel's linearization type changed in the offline session reaches the device model on Apply and
        /// is found back in a dataset set from the saved one; the other channels keep their default.
        /// </summary>
        [Fact]
        public void OfflineParameterIsAppliedAndKeptThroughThePersistence()
        {
            SystemOfflineDeviceModel device;
            IModuleDataset dataset = NewDataset(out device);
            DataObjectSession session;
            SystemOfflineSession offline = OpenSession(device, out session);

            offline.TempTransducerBlock[2].LIN_TYPE.Value = (int)ELinType.Type_K__Ni10Cr___Ni__IEC_584__;
            session.Apply();
            Assert.Equal((int)ELinType.Type_K__Ni10Cr___Ni__IEC_584__, device.TempTransducerBlock[2].LIN_TYPE.Value);

            int datasetId, encodingVersion, encodingFormat;
            byte[] saved = dataset.GetDataset(out datasetId, out encodingVersion, out encodingFormat);

            SystemOfflineDeviceModel loaded;
            IModuleDataset reloaded = NewDataset(out loaded);
            reloaded.SetDataset(saved, encodingVersion, encodingFormat, true);
            Assert.Equal((int)ELinType.Type_K__Ni10Cr___Ni__IEC_584__, loaded.TempTransducerBlock[2].LIN_TYPE.Value);
            Assert.Equal((int)ELinType.Electromotive_force__mV_, loaded.TempTransducerBlock[1].LIN_TYPE.Value);
        }

        /// <summary>
        /// A channel tag changed in the session is checked against its rule (printable characters, at most 32):
        /// a tag outside it leaves the constraint unsatisfied, a valid one satisfies it.
        /// </summary>
        [Fact]
        public void ChannelTagOutsideItsRuleIsRefused()
        {
            SystemOfflineDeviceModel device;
            NewDataset(out device);
            DataObjectSession session;
            SystemOfflineSession offline = OpenSession(device, out session);
            var tag = offline.AIFunctionBlock[0].StdBlockParameters.TAG_DESC;

            tag.Value = "TT-101 \u00e4";
            Assert.False(tag.AreConstraintsSatisfied);
            tag.Value = new string('T', 33);
            Assert.False(tag.AreConstraintsSatisfied);
            tag.Value = "TT-101";
            Assert.True(tag.AreConstraintsSatisfied);
        }
    }
}
