/*
 * Exposes the EmbeddedDesignerPanel a host holds, through one read-only property.
 */
namespace PrireLin.Components.GUI.NativeControls.Design
{
	public interface IEmbeddedPanelHost
	{
		EmbeddedDesignerPanel EmbeddedPanel { get; }
	}
}
