// Stand-in for the FDT 1.2 interface assembly (Jigfdt.Fdt100): the parameter interfaces of an FDT 1.2
// DTM object, with the members the frame's device object (035) calls.
namespace Jigfdt.Fdt100
{
    /// <summary>FDT 1.2 IDtmParameter: the DTM's parameters as an FDT XML document.</summary>
    public interface IDtmParameter
    {
        /// <summary>The parameters below parameterPath as an FDT XML document.</summary>
        string GetParameters(string parameterPath, string protocolId, string systemTag);

        /// <summary>Writes the parameters of an FDT XML document; false when the DTM refuses them.</summary>
        bool SetParameters(string parameterPath, string systemTag, string xmlDocument);

        /// <summary>The parameters below parameterPath as an FDT XML document (the form 033 implements and 054 calls).</summary>
        string GetParameters(string parameterPath);

        /// <summary>Writes the parameters of an FDT XML document (the form 033 implements and 054 calls).</summary>
        bool SetParameters(string parameterPath, string xmlDocument);
    }

    /// <summary>FDT 1.2 IDtmOnlineParameter: a DTM that uploads and downloads its parameters.</summary>
    public interface IDtmOnlineParameter
    {
        /// <summary>Cancels a running upload or download.</summary>
        bool CancelAction(string invokeId);

        /// <summary>Starts writing the parameters below parameterPath to the device (the DTMs 099 and 101 implement it).</summary>
        bool DownloadRequest(string invokeId, string parameterPath);

        /// <summary>Starts reading the parameters below parameterPath from the device.</summary>
        bool UploadRequest(string invokeId, string parameterPath);
    }
}
