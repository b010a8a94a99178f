using System;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
	/// <summary>
	/// Flags: Both is the combination of the two bits, value 3.
	/// </summary>
	[Flags]
	public enum enumDtmCommunicationType
	{
		Supported = 1,
		Required = 2,
		Both = Supported | Required,
		// The names 028 uses: a MASTER bus category is one the DTM offers its children through its
		// channel (supported), a SLAVE one is what it needs from its parent (required).
		MASTER = Supported,
		SLAVE = Required
	}
}
