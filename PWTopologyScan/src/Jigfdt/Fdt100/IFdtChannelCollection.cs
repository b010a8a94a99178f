/*
 * Declares a COM-imported enumerable channel collection whose count is read through dispatch ID 2.
 */
namespace Jigfdt.Fdt100
{
	using System.Runtime.InteropServices;
	using System.Collections;

	[ComImport]
	[GuidAttribute("E4F31A10-45BF-11D4-BBB3-0060080993FF")]
	[TypeIdentifier]
	public interface IFdtChannelCollection : IEnumerable 
	{
		[DispId(2)]
		int Count { get; }
	}
}
