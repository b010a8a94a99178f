/*
 * Adds a settable write-command-active state to the read-only device state.
 */
namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDeviceStateWritable : PrireLin.DataTypes.IDeviceState
	{
		bool IsWriteCommandActive { get; set; }
	}
}
