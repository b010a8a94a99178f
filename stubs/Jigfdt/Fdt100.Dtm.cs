// Stand-in for the FDT 1.2 interface assembly (Jigfdt.Fdt100): the interfaces of an FDT 1.2 DTM object that a
// frame calls (IDtm, IDtm2, IDtmInformation, IDtmActiveXInformation, IDtmDocumentation, IDtmChannel, IFdtEvents),
// as plain .NET interfaces (there is no COM here), with the members the DTM base classes (033) implement and the
// frame and host (035, 054) call.
namespace Jigfdt.Fdt100
{
    /// <summary>FDT 1.2 IDtm: the life cycle and functions of a DTM.</summary>
    public interface IDtm
    {
        /// <summary>Hands the DTM the user information XML; true when accepted.</summary>
        bool Config(string userInfo);

        /// <summary>Hands the DTM its system tag and the frame's container.</summary>
        bool Environment(string systemTag, IFdtContainer container);

        /// <summary>The DTM's functions (DTMFunctionsSchema XML) for an operation state.</summary>
        string GetFunctions(string operationState);

        /// <summary>Initialises a new DTM instance with a device type (FDT device type XML).</summary>
        bool InitNew(string deviceType);

        /// <summary>Starts a function (DTMFunctionCallSchema XML) of the DTM.</summary>
        bool InvokeFunctionRequest(string invokeId, string functionCall);

        bool PrepareToDelete();

        bool PrepareToRelease();

        bool PrepareToReleaseCommunication();

        bool PrivateDialogEnabled(bool enabled);

        bool ReleaseCommunication();

        /// <summary>Hands the DTM the communication interface of its parent's channel.</summary>
        bool SetCommunication(IFdtCommunication communication);

        bool SetLanguage(int languageId);
    }

    /// <summary>FDT 1.2 IDtm2: environment with frame information, system GUI label.</summary>
    public interface IDtm2
    {
        bool Environment2(string systemTag, IFdtContainer container, string frameInfo);

        bool SetSystemGuiLabel(string systemGuiLabel);
    }

    /// <summary>FDT 1.2 IDtmInformation: the DTM information XML (DTMInformationSchema) with its device types.</summary>
    public interface IDtmInformation
    {
        string GetInformation();
    }

    /// <summary>FDT 1.2 IDtmActiveXInformation: the user interface control of a DTM function.</summary>
    public interface IDtmActiveXInformation
    {
        string GetActiveXGuid(string functionCall);

        string GetActiveXProgId(string functionCall);
    }

    /// <summary>FDT 1.2 IDtmDocumentation: the documentation (HTML) of a function.</summary>
    public interface IDtmDocumentation
    {
        string GetDocumentation(string functionCall);
    }

    /// <summary>FDT 1.2 IDtmChannel: the channels of a DTM.</summary>
    public interface IDtmChannel
    {
        IFdtChannelCollection GetChannels();
    }

    /// <summary>FDT 1.2 IFdtEvents: what the frame tells a DTM about other DTMs and its data set.</summary>
    public interface IFdtEvents
    {
        void OnChildParameterChanged(string systemTag);

        void OnLockDataSet(string systemTag, string userName);

        void OnParameterChanged(string systemTag, string parameter);

        bool OnUnlockDataSet(string systemTag, string userName);
    }

    /// <summary>FDT 1.2 IDtmEvents: what a DTM tells the frame (implemented by the frame's container).</summary>
    public partial interface IDtmEvents
    {
        void OnOnlineStateChanged(string systemTag, bool onlineState);

        void OnParameterChanged(string systemTag, string parameter);

        void OnPreparedToRelease(string systemTag);

        void OnPreparedToReleaseCommunication(string systemTag);
    }
}
