namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// The position of a device filter in its chain, named by the direction it serves:
    /// the filter at position 0 turns the device's raw value into the data object's value (received),
    /// the one at position 1 turns the data object's value back into the device's format (sent).
    /// </summary>
    public enum EDeviceFilterDirection
    {
        Receive = 0,
        Send = 1
    }
}
