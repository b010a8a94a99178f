// Stand-in for the FDT 1.2 interface assembly (Jigfdt.Fdt100): the FDT 1.2 interfaces that the FDT 1.2 host (054)
// implements towards the frame and the DTMs (channel scan and sub-topology, function block data, the ActiveX control
// of a DTM function) and the frame callbacks it hands on (scan, dialog, ActiveX, single-device data access and
// state events, the extended communication events), as plain .NET interfaces with the members the host calls.
namespace Jigfdt.Fdt100
{
    /// <summary>FDT 1.2 IDtmActiveXControl: the user interface control of a DTM function, as the frame starts and ends it.</summary>
    public interface IDtmActiveXControl
    {
        /// <summary>Binds the control to its DTM and the function call (DTMFunctionCallSchema XML); true when it is shown.</summary>
        bool Init(string invokeId, string functionCall, IDtm dtm);
        /// <summary>Asks the control to close; true when it accepted.</summary>
        bool PrepareToRelease();
    }

    /// <summary>FDT 1.2 IFdtChannelScan: a channel that scans its bus for devices.</summary>
    public interface IFdtChannelScan
    {
        /// <summary>Starts a scan; the result comes through IDtmScanEvents.OnScanResponse.</summary>
        bool ScanRequest(string invokeId, string request);
        bool CancelAction(string invokeId);
    }

    /// <summary>FDT 1.2.1 IFdtChannelSubTopology2: sets the bus addresses of the children below a channel.</summary>
    public interface IFdtChannelSubTopology2
    {
        /// <summary>Takes a DTMDeviceListSchema document and gives back the addresses as set.</summary>
        string SetChildrenAdresses(string dtmDeviceList);
    }

    /// <summary>FDT 1.2 IFdtFunctionBlockData: function block instance data of a channel.</summary>
    public interface IFdtFunctionBlockData
    {
        string GetFBInstanceData(string systemTag);
        bool SelectFBInstance(string systemTag);
    }

    /// <summary>FDT 1.2.1 IFdtCommunicationEvents2: the connect response with the parent's version information.</summary>
    public interface IFdtCommunicationEvents2
    {
        void OnConnectResponse2(string invokeId, string parentInformation, string response);
    }

    /// <summary>FDT 1.2 IDtmScanEvents: scan results a DTM reports to the frame.</summary>
    public interface IDtmScanEvents
    {
        void OnScanResponse(string invokeId, string response);
        void OnScanHardwareResponse(string invokeId, string response);
    }

    /// <summary>FDT 1.2 IFdtDialog: a message the frame shows to the user for a DTM; the user's answer comes back.</summary>
    public interface IFdtDialog
    {
        string UserDialog(string systemTag, string userMessage);
    }

    /// <summary>FDT 1.2 IFdtActiveX: asks the frame to open or close the user interface of a DTM function.</summary>
    public interface IFdtActiveX
    {
        bool OpenActiveXControlRequest(string systemTag, string functionCall);
        bool CloseActiveXControlRequest(string invokeId);
    }

    /// <summary>FDT 1.2 IDtmSingleDeviceDataAccessEvents: the answers of a DTM's single-device data access.</summary>
    public interface IDtmSingleDeviceDataAccessEvents
    {
        void OnDeviceItemListChanged(string systemTag);
        void OnItemListResponse(string invokeId, string response);
        void OnReadResponse(string invokeId, string response);
        void OnWriteResponse(string invokeId, string response);
    }

    /// <summary>FDT 1.2 IDtmEvents2: a DTM's state change (DTMStateSchema XML) reported to the frame.</summary>
    public interface IDtmEvents2
    {
        void OnStateChanged(string systemTag, string xmlDocument);
    }

    /// <summary>FDT 1.2 IDtmEvents: the events of a DTM's functions and user interfaces that the host (054) hands on to the frame.</summary>
    public partial interface IDtmEvents
    {
        void OnApplicationClosed(string invokeId);
        void OnChannelFunctionChanged(string systemTag, string channelPath);
        void OnDownloadFinished(string invokeId, bool success);
        void OnErrorMessage(string systemTag, string errorMessage);
        void OnFunctionChanged(string systemTag);
        void OnInvokedFunctionFinished(string invokeId, bool success);
        void OnPrint(string systemTag, string functionCall);
        void OnProgress(string systemTag, string title, short percent, bool show);
        void OnScanResponse(string invokeId, string response);
        void OnUploadFinished(string invokeId, bool success);
    }

    /// <summary>FDT 1.2 IFdtTopology: a DTM creates and deletes its children in the frame's topology.</summary>
    public partial interface IFdtTopology
    {
        /// <summary>Creates a child DTM of the device type below the channel; its system tag, or null.</summary>
        string CreateChild(string deviceType, string channelPath);
        bool DeleteChild(string systemTag, string channelPath);
    }
}
