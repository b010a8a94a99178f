using System;
using System.Runtime.InteropServices;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
using PrireLin.Services.Extensions.Fdt;

namespace Zenlavex.Hosts.Dtm
{
	/// <summary>
	/// Used to wrap the Control Room application
	/// The .Net Ocx parent only ensures that the window procedures are never overwritten,
	/// DTM1.2 allows gui aspects to behave differently.
	/// </summary>
	[Guid("2E727DF2-F5EC-4A49-A468-4927AF251D72")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("DTM_HD2_GTR_4PA.Gui")]
	public class Sk3Gui : GUITransparentProxy
	{
		/// <summary>
		/// Register this GUI with the system.
		/// </summary>
		/// <param name="t">Type that created the callback.</param>
		[ComRegisterFunction]
		public static void RegisterFunction(Type t)
		{
			// Registers this class as a creatable control with the GUI category and MiscStatus
			// value, without a threading model.
			DtmComRegistrationHelper.RegisterGui(t);
		}

		/// <summary>
		/// Unregisters this GUI from the system..
		/// </summary>
		/// <param name="t">Type that created the callback.</param>
		[ComUnregisterFunction()]
		public static void UnregisterFunction(Type t)
		{
			// Removes the whole CLSID key for this GUI class if present.
			DtmComRegistrationHelper.UnregisterGui(t);
		}
	}
}
