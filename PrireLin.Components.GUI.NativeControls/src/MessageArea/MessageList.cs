namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
}
