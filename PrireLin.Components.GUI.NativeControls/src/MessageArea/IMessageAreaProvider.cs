/*
 * Exposes a collection of message templates through one read-only Messages property.
 */
namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
	public interface IMessageAreaProvider
	{
		MessageTemplateCollection Messages { get; }
	}
}
