// Stand-in for the FDT 1.2 interface assembly (Jigfdt.Fdt100): the optional interfaces of an FDT 1.2 DTM that the
// product DTMs (003, 084, 099, 101) implement, as plain .NET interfaces.
namespace Jigfdt.Fdt100
{
    /// <summary>FDT 1.2.1 IDtmInformation2: the identification of the device that the DTM stands for.</summary>
    public interface IDtmInformation2
    {
        /// <summary>The device identification (protocol-specific identification XML) for a request.</summary>
        string GetDeviceIdentificationInformation(string request, string protocolId);
    }

    /// <summary>FDT 1.2 IDtmSingleDeviceDataAccess: reading and writing single items of the device; the answers come through IDtmSingleDeviceDataAccessEvents.</summary>
    public interface IDtmSingleDeviceDataAccess
    {
        bool CancelRequest(string invokeId);

        void ItemListRequest(string invokeId);

        void ReadRequest(string invokeId, string itemSelectionList);

        void WriteRequest(string invokeId, string itemList);
    }
}
