using System.Xml;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using Xunit;

namespace FDT12Host.Tests
{
    public class HostTests
    {
        private const string Parameters =
            "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDevice><Speed value=\"42\"/></DtmDevice></FDT>";

        private static TestDtm StartNew(TestFrame frame)
        {
            return TestFrame.Start(new TestDtm(), frame, "TestDtm1");
        }

        [Fact]
        public void NewDtmTakesParametersAndKeepsThemThroughItsPersistence()
        {
            TestFrame frame = new TestFrame();
            TestDtm dtm = StartNew(frame);

            Assert.Contains("Functions", ((IDtm)dtm).GetFunctions(string.Empty));
            Assert.True(((IDtmParameter)dtm).SetParameters("FDT", Parameters));
            Assert.Contains("value=\"42\"", ((IDtmParameter)dtm).GetParameters("FDT"));

            PropertyBag bag = new PropertyBag();
            ((UCOMIPersistPropertyBag)dtm).Save(bag, true, true);

            TestDtm loaded = new TestDtm();
            ((UCOMIPersistPropertyBag)loaded).Load(bag, null);
            Assert.True(((IDtm)loaded).Environment("TestDtm2", new TestFrame()));
            Assert.True(((IDtm)loaded).Config(TestFrame.UserInfo("planningEngineer")));
            Assert.Contains("value=\"42\"", ((IDtmParameter)loaded).GetParameters("FDT"));
        }

        /// <summary>
        /// Every error the DTM shows reaches the frame, not only the first one.
        /// </summary>
        [Fact]
        public void EachErrorShownReachesTheFrame()
        {
            TestFrame frame = new TestFrame();
            TestDtm dtm = StartNew(frame);

            dtm.DisplayErrorMessage(new System.Exception("first error"));
            dtm.DisplayErrorMessage(new System.Exception("second error"));

            Assert.Contains(frame.Events, e => e.StartsWith("Error ") && e.Contains("first error"));
            Assert.Contains(frame.Events, e => e.StartsWith("Error ") && e.Contains("second error"));
        }

        /// <summary>
        /// Once the device application has failed (here it cannot read the parameters it is given),
        /// a direct call is no longer served and is answered as not supported.
        /// </summary>
        [Fact]
        public void DirectCallAfterTheDeviceApplicationFailedIsAnsweredAsNotSupported()
        {
            TestDtm dtm = StartNew(new TestFrame());
            Assert.False(((IDtmParameter)dtm).SetParameters("FDT", "<FDT><DtmDevice>"));

            object[] result = dtm.ExecuteDirect("Caller", "Function", new string[0]);

            Assert.Equal(IDirectExecutionDataContainer.ResultToId(new DirectCallNotSupportedException()), result[1]);
        }

        /// <summary>
        /// A module's synchronous invoke on its CoDIA thread runs the method and hands back its result.
        /// </summary>
        [Fact]
        public void ModuleThreadInvokeReturnsTheMethodsResult()
        {
            StartNew(new TestFrame());

            object result = FDT12Host.TestDevice.DeviceMainPort.Current.ModuleThread.Invoke(new System.Func<int>(() => 6 * 7), new object[0]);

            Assert.Equal(42, result);
        }
    
        /// <summary>
        /// The frame hands the DTM its parent channel's communication; the device opens a connection
        /// and runs a transaction: both go to the parent channel, and the channel's answer comes back
        /// to the device through the host's translation.
        /// </summary>
        [Fact]
        public void CommunicationRequestGoesToTheParentChannelAndItsResponseComesBack()
        {
            TestDtm dtm = StartNew(new TestFrame());
            TestParentChannel channel = new TestParentChannel(
                "<FDT><ConnectResponse communicationReference=\"C1\"/></FDT>",
                request => request.Replace("Request", "Response").Replace("?", "21.5"));
            Assert.True(((IDtm)dtm).SetCommunication(channel));

            string answer = FDT12Host.TestDevice.DeviceMainPort.Current.Exchange("{d4a1b5e0-0054-4bd1-a7a2-4e1c0b0c0054}",
                "<FDT><ConnectRequest address=\"3\"/></FDT>", "<FDT><ReadRequest value=\"?\"/></FDT>", System.TimeSpan.FromSeconds(20));

            Assert.Equal("<FDT><ReadResponse value=\"21.5\" /></FDT>", answer);
            Assert.Equal(new[] { "Connect {d4a1b5e0-0054-4bd1-a7a2-4e1c0b0c0054} <FDT><ConnectRequest address=\"3\"/></FDT>",
                "Transaction <FDT><ReadRequest value=\"?\"/></FDT>" }, channel.Requests);
        }
    }
}
