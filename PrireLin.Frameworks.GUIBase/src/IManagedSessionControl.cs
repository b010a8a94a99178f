/*
 * Session controller and dialog action executer whose SessionAction type can be read and set.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using PrireLin.Components.GUI.NativeControls;

    public interface IManagedSessionControl : IManagedSessionController, IManageableControl, IDialogActionExecuter
    {
        SessionAction SessionControlType { get; set; }
    }
}
