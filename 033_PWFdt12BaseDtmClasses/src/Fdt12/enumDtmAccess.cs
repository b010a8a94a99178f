using System;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
	/// <summary>
	/// Flags: ReadWrite equals Read | Write, so test bits rather than compare equality.
	/// </summary>
	[Flags]
	public enum enumDtmAccess
	{
		Read = 1,
		Write = 2,
		ReadWrite = 3
	}
}
