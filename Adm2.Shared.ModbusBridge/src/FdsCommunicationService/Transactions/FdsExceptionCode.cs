namespace Adm2.Services.Communication.FdsCommunicationService.Transactions
{
	/// <summary>
	/// Error codes of Modbus exception responses: 0x20000000 + n for failures of the communication
	/// path, 0x21000000 + the Modbus exception code for exceptions a device or gateway answered.
	/// </summary>
	public enum FdsExceptionCode
	{
		CommunicationFailed = 0x20000001,
		IllegalFunction = 0x21000001,
		IllegalDataAddress = 0x21000002,
		IllegalDataValue = 0x21000003,
		ServerDeviceFailure = 0x21000004,
		Acknowledge = 0x21000005,
		ServerDeviceBusy = 0x21000006,
		MemoryParityError = 0x21000008,
		GatewayPathUnavailable = 0x2100000A,
		GatewayTargetFailedToRespond = 0x2100000B
	}
}
