/*
 * COM-registered DTM that offers one or two converter device types and builds their channels,
 * connections and parameters. The constructor reads registry switches, checks the host process to
 * decide whether device types may be published, and fills m_DeviceList. SetDeviceType then stores
 * the active entry in m_Device, which the factory methods use for the connection type and the
 * parameter object. FactoryGetChannelList picks the channel class from the master bus category of
 * the active device type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using Microsoft.Win32;
using PWFdt12BaseDtm.Classes.Fdt12;
using PWFdt12BaseDtm.Classes.General;
using QuaneVel;

namespace PWFdt12DpcDtm.Classes
{
	[ComVisible(true)]
	[Guid("E05864C9-D888-4769-B961-7D5E11E8A416")]
	[ProgId("PWFdt12DpcDtm.DtmMain")]
    public class PWFdt12DpcDtm : PWDtmBase
	{
		#region "Constant declarations"
		const string CPROTID_IOLINK = "2C4CD8B8-D509-4ECB-94A7-019F12569C8B";
		const string CPROTID_HARTFSK = "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D";
		public const string CPROTID_HART = "036D1498-387B-11D4-86E1-00E0987270B9";
		const string CHARTDEVICE = "QuaneVel Protocol Converter HART";
		const string CIOLINKDEVICE = "QuaneVel Protocol Converter IO-Link";
		#endregion

		#region "Attributes"
        /// <summary>
        /// Keyed by device type name; the HART converter is always present, and the IO-Link entry
        /// only when its registry switch is on.
        /// </summary>
        private Dictionary<string, PWFdt12DpcDtmDescription> m_DeviceList = new Dictionary<string, PWFdt12DpcDtmDescription>();

		/// <summary>
		/// Active description; it stays null until SetDeviceType runs.
		/// </summary>
		private PWFdt12DpcDtmDescription m_Device;
		/// <summary>
		/// When false, FactoryCreateDtmInformation publishes no device types.
		/// </summary>
		private bool m_ValidFrame;

		private bool m_TransactionFail;
		#endregion

		#region "Methods"

		#region "DTM Registration/Unregistration"
        /// <summary>
        /// The key argument is not used; registration always happens under the fixed class GUID.
        /// </summary>
        [ComRegisterFunction]
		public static void RegisterClass(string key)
		{
			DtmRegister("E05864C9-D888-4769-B961-7D5E11E8A416");
		}

		[ComUnregisterFunction]
		private static void UnregisterClass(string key)
		{
			DtmUnregister("E05864C9-D888-4769-B961-7D5E11E8A416");
		}
		#endregion

        public PWFdt12DpcDtm()
			: base()
		{

			// A switch counts as on only if its value reads YES in any letter case; a missing key
			// or value yields the default NO.
			m_TransactionFail = GetRegValue(Registry.CurrentUser, @"SOFTWARE\QuaneVel\QuaneVel 6.0\Settings\PWDtmBase", "TransactionFail", "NO").ToString().ToUpper() == "YES";
			m_ValidFrame = GetRegValue(Registry.CurrentUser, @"SOFTWARE\QuaneVel\QuaneVel 6.0\Settings\PWDtmBase", "ShowDtmInOtherFrames", "NO").ToString().ToUpper() == "YES";
			// Without the override, the host must be the expected executable with the expected
			// product name at version 4.0 build 23104 or later: 5.x and 4.1 pass, 4.0.23104
			// passes, 4.0.23103 does not.
			if (!m_ValidFrame)
			{
				// Any failure reading the process module or its version info is swallowed and
				// leaves m_ValidFrame false.
				try
				{
					var proc1 = Process.GetCurrentProcess();
					if (String.Compare(proc1.MainModule.ModuleName, "QuaneVel.EXE", true) == 0)
					{
						var fileVersion = FileVersionInfo.GetVersionInfo(proc1.MainModule.FileName);
						if (String.Compare(fileVersion.ProductName, "fdtCONTAINER component", true) == 0)
						{
							if (fileVersion.ProductMajorPart > 4)
							{
								m_ValidFrame = true;
							}
							else if (fileVersion.ProductMajorPart == 4)
							{
								if (fileVersion.ProductMinorPart > 0)
								{
									m_ValidFrame = true;
								}
								else if (fileVersion.ProductBuildPart >= 23104)
								{
									m_ValidFrame = true;
								}
							}
						}
						Log.WriteLine("PROCESS: " + proc1.MainModule.FileName + " " + proc1.MainModule.ModuleName + " " + fileVersion.FileVersion + " " + fileVersion.ProductName + " " + fileVersion.ProductMajorPart.ToString() + " " + fileVersion.ProductMinorPart.ToString() + " " + fileVersion.ProductBuildPart.ToString() + " " + fileVersion.ProductPrivatePart.ToString() + " -> " + m_ValidFrame.ToString());
					}
				}
				catch
				{
				}
			}

			m_DeviceList.Add(CHARTDEVICE,
							 new PWFdt12DpcDtmDescription(
								new PWDtmDeviceType(CHARTDEVICE, "QuaneVel Consortium e.V.", "", "", "", "6.3.0.29", PWVersion.CVERSIONDATE, enumDtmAccess.QuaneVel,
														new PWDtmBusCategory[] {	new PWDtmBusCategory(CPROTID_HARTFSK, "HART FSK", enumDtmCommunicationType.MASTER),
																					new PWDtmBusCategory(CPROTID_HART, "HART", enumDtmCommunicationType.SLAVE)}),
								new PWFdt12DpcParameterHart(this),
								typeof(PWFdt12DpcConnection)));

			if (GetRegValue(Registry.CurrentUser, @"SOFTWARE\QuaneVel\QuaneVel 6.0\Settings\PWDtmBase", "ShowIOLinkTestDtm", "NO").ToString().ToUpper() == "YES")
			{
				m_DeviceList.Add(CIOLINKDEVICE,
								 new PWFdt12DpcDtmDescription(
									new PWDtmDeviceType(CIOLINKDEVICE, "QuaneVel Consortium e.V.", "", "", "", "6.3.0.29", PWVersion.CVERSIONDATE, enumDtmAccess.QuaneVel,
														new PWDtmBusCategory[] { new PWDtmBusCategory(CPROTID_IOLINK, "IO-Link", enumDtmCommunicationType.SLAVE),
																				new PWDtmBusCategory(CPROTID_IOLINK, "IO-Link", enumDtmCommunicationType.MASTER)}),
									new PWDtmParameterBase(this),
									typeof(PWFdt12DpcConnection)));
			}
		}

		/// <summary>
		/// Returns defvalue when the subkey is missing, when the value is missing, or when opening
		/// throws (the exception is logged).
		/// </summary>
		private object GetRegValue(RegistryKey basekey, string path, string name, object defvalue)
		{
			object result = defvalue;

			try
			{
				using (var key = basekey.OpenSubKey(path, false))
				{
					if (key != null)
					{
						result = key.GetValue(name, defvalue);
					}
				}
			}
			catch (System.Exception ex)
			{
				Log.TraceException(ex);
			}

			return result;
		}


        /// <summary>
        /// Needs m_Device, so SetDeviceType must run first; the connection type is created through
        /// its four-argument constructor.
        /// </summary>
        protected override PWFdt12BaseDtm.Classes.Fdt12.PWDtmConnectionBase FactoryCreateConnenction(PWFdt12BaseDtm.Classes.Fdt12.PWDtmBase dtm, PWFdt12BaseDtm.Classes.Fdt12.PWDtmFdtChannelCommBase channel, Jigfdt.Fdt100.IFdtCommunicationEvents callback, string protocolid)
		{
			return (PWFdt12BaseDtm.Classes.Fdt12.PWDtmConnectionBase)Activator.CreateInstance(m_Device.ConnectionType, new object[] { dtm, channel, callback, protocolid });
		}

		protected override PWFdt12BaseDtm.Classes.Fdt12.PWDtmParameterBase FactoryCreateDtmParameter()
		{
			if (m_Device != null)
			{
                return m_Device.Parameter;
			}
			// Before a device type is chosen, this returns the first entry's parameter object, the
			// same instance used once that type is selected.
			return m_DeviceList.FirstOrDefault().Value.Parameter;
		}

		protected override PWFdt12BaseDtm.Classes.Fdt12.PWDtmInformationBase FactoryCreateDtmInformation()
		{
            var listDevices = new List<PWFdt12BaseDtm.Classes.Fdt12.PWDtmDeviceType>();
			if (m_ValidFrame)
			{
				foreach (var p in m_DeviceList)
				{
					listDevices.Add(p.Value.DeviceType);
				}
			}

			return new PWDtmInformationBase("QuaneVel Protocol Converter", "QuaneVel Consortium e.V.", "6.3.0.29", PWVersion.CVERSIONDATE, enumDtmAccess.QuaneVel, listDevices.ToArray());
		}

		protected override PWFdt12BaseDtm.Classes.Fdt12.PWDtmFdtChannelBase[] FactoryGetChannelList()
		{
			PWFdt12BaseDtm.Classes.Fdt12.PWDtmFdtChannelBase[] result = null;
			string protocol = "";
			// Uses the first bus category flagged MASTER. For the HART type this is HART FSK,
			// which gives the HART FSK channel; for IO-Link it is the second entry, which gives a
			// plain channel. With no master category the result is null.
			foreach (PWDtmBusCategory data in DeviceType.BuscategoryList)
			{
				if ((data.CommunicationType & enumDtmCommunicationType.MASTER) == enumDtmCommunicationType.MASTER)
				{
					protocol = data.Id;
					break;
				}
			}

			if (!string.IsNullOrEmpty(protocol))
			{
				if (protocol == CPROTID_HARTFSK)
				{
					result = new PWDtmFdtChannelBase[] { new PWFdt12DpcChannelHartFsk(this, "Channel", protocol) };
				}
				else
				{
					result = new PWDtmFdtChannelBase[] { new PWFdt12DpcChannel(this, "Channel", protocol) };
				}
			}

			return result;
		}

		protected override void SetDeviceType(string devicename)
		{
			if (m_DeviceList.ContainsKey(devicename))
			{
				m_Device = m_DeviceList[devicename];
			}
			else
			{
				// An unknown name falls back to the first enumerated entry; base.SetDeviceType
				// still receives the original name.
				m_Device = m_DeviceList.ElementAt<KeyValuePair<string, PWFdt12DpcDtmDescription>>(0).Value;
			}
			base.SetDeviceType(devicename);
		}
		#endregion

		#region "Properties"

		internal bool TransactionFail
		{
			get { return m_TransactionFail; }
		}


		#endregion
	}
}
