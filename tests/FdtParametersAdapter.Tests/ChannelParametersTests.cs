using System;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters;
using Xunit;

namespace FdtParametersAdapter.Tests
{
    /// <summary>
    /// The FDT parameters of a channel: the channel's tag goes into the document a frame asks for
    /// (GetChannelParameters), and a frame's document sets it (SetChannelParameters).
    /// </summary>
    public class ChannelParametersTests
    {
        [Fact]
        public void ChannelTagIsWrittenToTheDocumentAndSetFromIt()
        {
            Guid protocol = Guid.NewGuid();
            var channel = new DtmChannel("Ch1", new DtmReference("Dtm1"), DtmChannelType.Communication, "Ch1", new[] { new BusCategory("Test", protocol) });
            var tag = new StringDataObject("TT-101");
            var server = new BasicChannelParametersServer(tag);

            string document = server.GetChannelParameterRequest(channel, new GetRequestParameter("", protocol.ToString(), "1.0", "Test", "Vendor", "2020-01-01")).OuterXml;
            Assert.Contains("tag=\"TT-101\"", document);

            // The frame renames the channel and sends the document back.
            string changed = document.Replace("TT-101", "TT-202");
            var context = new SequenceContext();
            server.Sequence_SetChannelParameterRequest(context, channel, new SetRequestParameter("", protocol.ToString(), changed), changed);

            Assert.True(context.ExecutionResult.IsSuccessful());
            Assert.Equal("TT-202", tag.Value);
        }
    }
}
