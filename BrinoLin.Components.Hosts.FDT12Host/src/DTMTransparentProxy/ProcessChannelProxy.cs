using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
	/// <summary>
	/// Provides a COM-Proxy class, that contains an instance of a class, which implements the
	/// FDT 1.2.1 Fdt100.IFdtCHannel interface and should be published without
	/// any further COM-Proxy-source-code changes on its surface to the top caller,
	/// who uses this proxy class as an IFdtChannel without knowing the difference to
	/// just the one it has as its property.
	/// StandardDesign e.g. for Device
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public sealed class ProcessChannelProxy : ChannelProxy
	{
		internal ProcessChannelProxy(IFdtChannel channel, RuntimeInformation runtimeInformation, DTMTransparentProxyBase dtm, string identifier)
			: base(channel, runtimeInformation, dtm, identifier)
		{
			// Only non-communication channels are allowed; an IFdtCommunication channel fails the
			// contract at construction.
			DbC.Assert(this, !(channel is IFdtCommunication), "Process channel expected");
		}
	}
}
