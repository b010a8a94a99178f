namespace PrireLin.Infrastructure.Helper
{
	/// <summary>
	/// Endianness describes how to convert every byte sequence to a number in a defined way.
	/// </summary>
	public enum Endianness
	{
    /// <summary>
    /// When converting byte sequences to numbers, the most significant byte
    /// is on the right end.
    /// </summary>
    LittleEndian,

    /// <summary>
    /// When converting byte sequences to numbers, the most significant byte
    /// is on the left end.
    /// </summary>
    BigEndian,

    // A caller names the big endian order Big.
    Big = BigEndian
	}
}
