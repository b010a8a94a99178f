/*
 * FDT states numbered 0 to 11; PWFdtExceptionInvalidFdtState puts the current state's name into
 * its message.
 */
namespace PWFdt12BaseDtm.Classes.Fdt12
{
	public enum enumFdtState
	{
		Up = 0,
		NewCreated = 1,
		ExistingCreated = 2,
		NewEnabled = 3,
		Running = 4,
		Configured = 5,
		CommunicationSet = 6,
		GoingOnline = 7,
		Online = 8,
		GoingOffline = 9,
		Destroyed = 10,
		Zombie = 11
	}
}
