namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
}
