// Stand-in for the FDT 1.2 interface assembly (Jigfdt.Fdt100): the container interface of FDT 1.2,
// which a frame hands to a DTM, with the members the DTM base classes (033) and the FDT 1.2 host (054) call.
namespace Jigfdt.Fdt100
{
    /// <summary>FDT 1.2 IFdtContainer: the frame's container of DTM user interfaces.</summary>
    public interface IFdtContainer
    {
        /// <summary>The folder of the FDT XML schemas.</summary>
        string GetXmlSchemaPath();

        /// <summary>Locks the DTM's data set for a change; false when the frame refuses.</summary>
        bool LockDataSet(string systemTag);

        /// <summary>Asks the frame to save the DTM's data set; true when it did.</summary>
        bool SaveRequest(string systemTag);

        /// <summary>Releases the lock of LockDataSet.</summary>
        bool UnlockDataSet(string systemTag);
    }
}
