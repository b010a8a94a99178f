namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Marks an object that the GUI manager can register. What it is given on Initialize and gives up on
    /// Release depends on the managed interfaces it also implements (IManagedDataControl,
    /// IManagedDataComponent, IManagedComponent, IManagedControlContainer, IManagedSessionController).
    /// </summary>
    public interface IManageableControl
    {
    }
}
