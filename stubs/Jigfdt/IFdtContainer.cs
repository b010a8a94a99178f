// Stand-in for the FDT 1.2 interface assembly (Jigfdt.Fdt100): the container interface of FDT 1.2,
// which a frame hands to a DTM (only the type so far; its members come with issue 26).
namespace Jigfdt.Fdt100
{
    /// <summary>FDT 1.2 IFdtContainer: the frame's container of DTM user interfaces.</summary>
    public interface IFdtContainer
    {
    }
}
