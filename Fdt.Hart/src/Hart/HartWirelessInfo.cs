/*
 * Builds bus categories tagged with a fixed wireless protocol name and identifier, parsing the
 * identifier string into a Guid when first needed.
 */
using System;

namespace Fdt.Hart
{
	public sealed class HartWirelessInfo : HartInfo
	{
		private static Guid _protocolGUID;
		public const string ProtocolName = "HART Wireless";
		public const string ProtocolIdString = "74D29D22-F752-40EF-A747-ACA72C791155";
		public static Guid ProtocolId
		{
			get
			{
				// Guid.Empty marks the not-yet-parsed state; the parsed value is cached for later
				// calls.
				if (_protocolGUID == Guid.Empty)
				{
					_protocolGUID = new Guid(ProtocolIdString);
				}
				return _protocolGUID;
			}
		}

		public static BusCategory CreateBusCategory(BusCategory.CategoryType category)
		{
			return new BusCategory(ProtocolId, ProtocolName, category);
		}
	}
}
