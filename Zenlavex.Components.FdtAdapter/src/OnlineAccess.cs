/*
 * Answers a frame's single device data access requests without any items of its own. An item list
 * request gets an empty base document, and a read request gets one errored item for each requested
 * id. The function execution client is created with the object and handed out, while the server
 * and the frame name come in through setters.
 */
using System;
using System.Xml;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Frameworks.FdtParametersAdapter;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace Zenlavex.Components.FdtAdapter
{
    /// <summary>
    /// Single device data access (IDtmSingleDeviceDataAccess) of the interface unit. The DTM
    /// publishes no data items of its own: the item list is empty, and every item that a frame
    /// asks for is answered with an item error.
    /// </summary>
    internal class OnlineAccess : IOnlineAccess
    {
        private readonly FunctionExecutionClient _functionExecutionClient = new FunctionExecutionClient();
        private IFunctionExecutionServer _functionExecutionServer;
        private string _frameName;

        public IFunctionExecutionClient GetFunctionExecutionClient()
        {
            return _functionExecutionClient;
        }

        public void SetFunctionExecutionServer(IFunctionExecutionServer functionExecutionServer)
        {
            _functionExecutionServer = functionExecutionServer;
        }

        public void SetFrame(string frameName)
        {
            _frameName = frameName;
        }

        public void Sequence_IDtmSingleDeviceDataAccessItemListRequest(SequenceContext context)
        {
            XmlDocument doc = DtmItemInfoList.CreateBaseDocument();
            context.SetSequenceResult(CoDIAException.Success, doc);
        }

        public void Sequence_IDtmSingleDeviceDataAccessReadRequest(SequenceContext context, string[] itemSelectionList)
        {
            XmlDocument doc = DtmItemList.CreateBaseDocument();
            XmlElement itemList = DtmItemList.AppendDtmItemList(doc);
            // Each id gets one entry, in request order. Duplicates repeat, and an empty selection
            // yields an empty item list.
            foreach (string id in itemSelectionList)
            {
                // Each item gets the current local time and the value "0", then an error that
                // names its id.
                XmlElement item = DtmItemList.AppendDtmItem(itemList, id, DateTime.Now, "0");
                DtmItemList.AppendItemError(item, "Unknown item: " + id);
            }
            // Success is the overall result; the failures travel per item inside the document.
            context.SetSequenceResult(CoDIAException.Success, doc);
        }
    }
}
