/*
 * Reuses DataState numbers for the listed states; Automatic, at 0xff, matches no DataState member.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public enum DataStatePreset
    {
        None = 0,
        NotModified = 1,
        NotModifiedDataset = 4,
        NotModifiedDynamic = 2,
        ValidModified = 0x20,
        InvalidModified = 0x40,
        Insecure = 0x80,
        Automatic = 0xff
    }
}
