/*
 * Registry for manageable controls: add, remove, and ask whether a given control is currently
 * registered.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public interface IControlManager
    {
        bool IsManageableControlRegistered(IManageableControl control);
        void RegisterManageableControl(IManageableControl control);
        void UnregisterManageableControl(IManageableControl control);
    }
}
