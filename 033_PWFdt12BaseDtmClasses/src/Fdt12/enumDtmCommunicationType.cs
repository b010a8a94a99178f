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
		Both = Supported | Required
	}
}
