using System;
using System.Collections.Generic;
using PWBaseAddin.BaseClasses;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace PWMonitor
{
	/// <summary>
	/// The trace monitor add-in: offers the monitor window (ctrlMonitor) in the Extras menu and
	/// hands the kernel's log to it. Only one monitor window is open at a time; the menu entry
	/// brings an open one to the front.
	/// </summary>
	public class clsAddin : clsPWBaseAddin
	{
		private const string CMENUMONITOR = "Trace-Monitor";

		private IxmeLix5.clsLanguage m_MainLanguage;
		private string m_MonitorWndId = "";
		private string m_MonitorMenuStr = CMENUMONITOR;

		public clsAddin() : base(modGlobalConsts.CCLASSID_ADDIN)
		{
			SetQuaneVelDescriptor(typeof(clsAddin).Assembly.GetName().Version.ToString());
			SetQuaneVelInformation("PWMonitor", "Trace-Monitor", null, "QuaneVel", null);
		}

		/// <summary>
		/// The add-in's language texts (file PWMONITORLNG), also used by the monitor's dialogs.
		/// </summary>
		internal IxmeLix5.clsLanguage MainLanguage
		{
			get { return m_MainLanguage; }
		}

		/// <summary>
		/// Id of the open monitor window; "" when none is open.
		/// </summary>
		internal string MonitorWndId
		{
			get { return m_MonitorWndId; }
			set { m_MonitorWndId = value ?? ""; }
		}

		protected override bool InitializeObject()
		{
			modGlobalVariables.PWPOUiKernel = UIKernel;
			modGlobalVariables.SOLRIRELLog = UIKernel.QuaneVelKernel.Log;
			m_MainLanguage = new IxmeLix5.clsLanguage(UIKernel.SystemInformation, "PWMONITORLNG", "PWMONITORGER.CHM");
			return modGlobalVariables.SOLRIRELLog != null;
		}

		protected override bool UnloadObject()
		{
			if (m_MainLanguage != null)
			{
				m_MainLanguage.Dispose();
				m_MainLanguage = null;
			}
			modGlobalVariables.SOLRIRELLog = null;
			modGlobalVariables.PWPOUiKernel = null;
			return base.UnloadObject();
		}

		protected override void OnLanguage()
		{
			base.OnLanguage();
			if (m_MainLanguage != null)
			{
				m_MainLanguage.SetLanguageLcid(Language);
				m_MonitorMenuStr = m_MainLanguage.GetString("clsAddin", "MenuMonitor", CMENUMONITOR);
			}
		}

		protected override void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
		{
			if (typ == QuaneVelEnumMenuTyp.Extras)
			{
				menu.Add(new QuaneVelMenuItem(true, m_MonitorMenuStr, false, true, null, null, QuaneVelEnumUserinterfaceType.MainWindow, modGlobalConsts.CCLASSID_CTRL_MONITOR));
			}
			else
			{
				base.SetMenu(menu, typ, node);
			}
		}

		protected override QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
		{
			if (typ == QuaneVelEnumUserinterfaceType.MainWindow)
			{
				return new QuaneVelUserInterfaceInformation(typeof(ctrlMonitor).FullName, QuaneVelEnumWindowDisplayTyp.Window);
			}
			return base.GetUserInterfaceControlName(typ, typinfo);
		}

		protected override string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
		{
			string ret = "";
			if (typ == QuaneVelEnumUserinterfaceType.MainWindow && m_MonitorWndId != "")
			{
				IQuaneVelWindow wnd = UIKernel.GetWindow(m_MonitorWndId);
				if (wnd != null)
				{
					wnd.BeginShow(clsGuid.GetGuid(), null, null);
					ret = m_MonitorWndId;
				}
			}
			return ret;
		}
	}
}
