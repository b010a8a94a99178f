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
		ReadWrite = 3,
		// The access of the QuaneVel built-in DTMs' device types (028): read and write.
		QuaneVel = ReadWrite
	}
}
