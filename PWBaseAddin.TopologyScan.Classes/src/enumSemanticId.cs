namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>
	/// The identification attributes a semantic id list knows by name. The names are matched
	/// against the element names (and ident:name values) of a device identification; any other
	/// attribute is held as Undefined with its own semantic name.
	/// </summary>
	public enum enumSemanticId
	{
		Undefined = 0,
		Protocol,
		IdDeviceTag,
		IdSerialNumber,
		IdAddress,
		DTMName,
		DTMVendor,
		DTMDescription,
		DTMVersion,
		HostManufacturerText,
		HostProductId,
		HostProductText,
		SlaveManufacturerId,
		SlaveManufacturerText,
		SlaveProductId,
		SlaveProductText
	}
}
