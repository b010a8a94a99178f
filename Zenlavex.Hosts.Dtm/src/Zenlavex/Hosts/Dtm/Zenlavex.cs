using System;
using System.Runtime.InteropServices;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
using BrinoLin.Infrastructure.Localization;
using Jigfdt.Fdt100;
using PrireLin.Services.Extensions.Fdt;
using PrireLin.Services.Extensions.Fdt.PersistenceConversion;

namespace Zenlavex.Hosts.Dtm
{
	/// <summary>
	/// Proxy exposing the FDT DTM 1.2 communication interfaces.
	/// </summary>
	/// <remarks>
	/// DTM protocol stacks:
	///  (PC)COM <-> DTM Comm1.2 <-> DTM Comm1.2 <-> (VB)COM <-> Application.
	/// Interface: IDtmSingleDeviceDataAccess, IDtmOnlineParameter
	/// Interface Category Implemented {15E5ED7E-7D14-4E1C-9F83-C5C07730153F}
	/// </remarks>
	[Guid("6D170199-07EF-43AF-B086-B24749011B7E")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("DTM_HD2_GTR_4PA.DTMMain")]
	public class Zenlavex : DTMTransparentProxyBase, IDtmOnlineParameter, IDtmSingleDeviceDataAccess, IDtmInformation2
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public Zenlavex()
			: base("HD2-GTR-4PA", typeof(Sk3Gui), new PersistenceConverter())
		{
		}

		/// <summary>
		/// Enables this FDT DTM 1.2 environment to run this DTM.
		/// </summary>
		/// <param name="t">Type that created the callback.</param>
		[ComRegisterFunction]
		public static void RegisterFunction(Type t)
		{
			// Runs during COM registration of this class; the DTM category is added and the
			// threading model value removed.
			DtmComRegistrationHelper.RegisterDtm(t);
		}

		/// <summary>
		/// Disables this DTM from being loaded into FDT DTM environments.
		/// </summary>
		/// <param name="t">Type that created the callback.</param>
		[ComUnregisterFunction()]
		public static void UnregisterFunction(Type t)
		{
			// Deletes the whole CLSID key of this class, including its category and server keys.
			DtmComRegistrationHelper.UnregisterDtm(t);
		}

		/// <see cref="Jigfdt.Fdt100.IDtmOnlineParameter.CancelAction(string)"/>
		bool IDtmOnlineParameter.CancelAction(string invokeId)
		{
			return base.CancelAction(invokeId);
		}

		/// <see cref="Jigfdt.Fdt100.IDtmOnlineParameter.DownloadRequest(string, string)"/>
		bool IDtmOnlineParameter.DownloadRequest(string invokeId, string parameterPath)
		{
			return base.DownloadRequest(invokeId, parameterPath);
		}

		/// <see cref="Jigfdt.Fdt100.IDtmOnlineParameter.UploadRequest(string, string)"/>
		bool IDtmOnlineParameter.UploadRequest(string invokeId, string parameterPath)
		{
			return base.UploadRequest(invokeId, parameterPath);
		}

		/// <see cref="Jigfdt.Fdt100.IDtmSingleDeviceDataAccess.CancelRequest(string)"/>
		bool IDtmSingleDeviceDataAccess.CancelRequest(string invokeId)
		{
			return base.CancelRequest(invokeId);
		}

		/// <see cref="Jigfdt.Fdt100.IDtmSingleDeviceDataAccess.ItemListRequest(string)"/>
		void IDtmSingleDeviceDataAccess.ItemListRequest(string invokeId)
		{
			base.ItemListRequest(invokeId);
		}

		/// <see cref="Jigfdt.Fdt100.IDtmSingleDeviceDataAccess.ReadRequest(string, string)"/>
		void IDtmSingleDeviceDataAccess.ReadRequest(string invokeId, string itemSelectionList)
		{
			base.ReadRequest(invokeId, itemSelectionList);
		}

		/// <see cref="Jigfdt.Fdt100.IDtmSingleDeviceDataAccess.WriteRequest(string, string)"/>
		void IDtmSingleDeviceDataAccess.WriteRequest(string invokeId, string itemList)
		{
			base.WriteRequest(invokeId, itemList);
		}

		/// <summary>
		/// <see cref="IDtmInformation2.GetDeviceIdentificationInformation"/>
		/// </summary>
		string IDtmInformation2.GetDeviceIdentificationInformation(string request, string protocolId)
		{
			string response = string.Empty;

			// Entry and exit are logged with the arguments and the returned response.
			LogEnter("IDtmInformation2.GetDeviceIdentificationInformation", new object[] { request, protocolId });

			// The protocol ID is compared in upper case, so lowercase IDs match; braces are not
			// stripped, so a braced ID does not match. Any other protocol gets an empty string.
			if (protocolId.ToUpperInvariant() == "036D1499-387B-11D4-86E1-00E0987270B9")
			{
				// The identification XML is embedded in this assembly under this resource name;
				// renaming the file or namespace breaks the lookup.
				response = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Zenlavex).Assembly, @"Zenlavex.Hosts.Dtm.DeviceIdentification.xml");
			}

			LogExit("IDtmInformation2.GetDeviceIdentificationInformation", response);

			return response;
		}
	}
}
