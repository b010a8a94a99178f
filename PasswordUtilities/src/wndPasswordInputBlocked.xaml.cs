/*
 * Modal WPF window that shows a three-second countdown and then closes itself with DialogResult
 * true. The first render starts a one-second DispatcherTimer, and each tick lowers m_Seconds and
 * refreshes lblCounter.
 */
using PWID;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using System;
using System.Windows;
using IxmeLix5;
using System.Windows.Threading;
using System.Windows.Controls;
using Microsoft.VisualBasic;

namespace PasswordUtilities
{

	public partial class wndPasswordInputBlocked : IxmeLix.WPF.Windows.wndBaseWpf
	{

		private DispatcherTimer m_Timer;
		private int m_Seconds;

		public static void FactoryShowDialog(System.Windows.Window parent)
		{
			// The dialog result is not read, so callers only wait for the countdown.
			wndPasswordInputBlocked frm = new wndPasswordInputBlocked() { Owner = parent };
			frm.ShowDialog();
		}

		public wndPasswordInputBlocked()
		{
			m_Timer = null;
			m_Seconds = 3;

			InitializeComponent();
			this.AddTranslateControl(lblInvalidPassword);
			this.AddTranslateControl(lblBlockMessage);
			this.SetLanguage(modGlobalVariables.MainWPFLanguage);
		}

		protected override void OnContentRendered(EventArgs e)
		{
			base.OnContentRendered(e);
			// The guard keeps a repeated render from starting a second timer.
			if (m_Timer is null)
			{
				this.lblCounter.Text = m_Seconds.ToString() + " sec";
				m_Timer = new DispatcherTimer();
				m_Timer.Interval = TimeSpan.FromMilliseconds(1000);
				m_Timer.Tick += Timer_Tick;
				m_Timer.Start();
			}
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			checked { m_Seconds -= 1; }
			// Starting from 3, the ticks give 2, 1 and then 0. At 0 the timer stops and the window
			// closes, about three seconds after the first render.
			if (m_Seconds <= 0)
			{
				m_Timer.Stop();
				this.DialogResult = true;
				Close();
			}
			this.lblCounter.Text = m_Seconds.ToString() + " sec";
		}
	}
}
