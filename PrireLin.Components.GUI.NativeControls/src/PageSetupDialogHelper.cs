using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Configuration;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Globalization;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// To work around PageSetupDialog BUG!
	/// 
	/// USE THIS METHOD INSTEAD OF PageSetupDialog.ShowDialog
	/// </summary>
	public sealed class PageSetupDialogHelper
	{		
		/// <summary>
		/// Name of the configuration key for enabling the <b>PageSetupDialog</b> fix <b>(Value is ApplyPageSetupDialogFix)</b>
		/// </summary>
		public const string ApplyFixConfigKeyName = "ApplyPageSetupDialogFix";

		/// <summary>
		/// Currently selected locale's measure unit code
		/// </summary>
		private const int LOCALE_IMEASURE = 13;

		// Code to Get the selected locale's MeasureUnitCode info
		/// <summary>
		/// Gets you the selected locale's code
		/// </summary>
		/// <returns>The currently selected locale's code</returns>
		[DllImport("Kernel32")]
		static extern int GetUserDefaultLCID(); 

		/// <summary>
		/// Gets locale info
		/// </summary>
		/// <param name="lcid">Locale code</param>
		/// <param name="lctype">Data type of the info caller wants</param>
		/// <param name="lcdata">Data holder</param>
		/// <param name="cchData">Data holder size</param>
		/// <returns>Information string length</returns>
		[DllImport("Kernel32", CharSet=CharSet.Auto, SetLastError=true)]
		static extern int GetLocaleInfo(int lcid, int lctype, StringBuilder lcdata, int cchData);
		
		/// <summary>
		/// USE THIS METHOD INSTEAD OF PageSetupDialog.ShowDialog
		/// </summary>
		/// <param name="dlg">The <see cref="PageSetupDialog"/> instance</param>
		/// <returns><see cref="DialogResult"/> Enumerater</returns>
		public static DialogResult ShowDialog(PageSetupDialog dlg)
		{
			return ShowDialog(dlg, null);
		}
		 
		
		/// <summary>
		/// USE THIS METHOD INSTEAD OF PageSetupDialog.ShowDialog
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="dlg"></param>
		/// <returns></returns>
		public static DialogResult ShowDialog(PageSetupDialog dlg, IWin32Window owner) 
		{
			if (dlg == null)
			{
				// The text is passed as the parameter name, not as the message.
				throw new ArgumentNullException("'dlg' paramter missing!");
			}
			
			if (dlg.Document == null)
			{
				throw new InvalidOperationException("'dlg.document' setting have to be set!");
			}
						
			// These margins are kept so they can be put back when the dialog is not confirmed,
			// which undoes the conversion below.
			Margins m = dlg.Document.DefaultPageSettings.Margins;			
			string applyFixConfig = ConfigurationManager.AppSettings[ApplyFixConfigKeyName];

			// An absent setting counts as enabled. Only "yes" in any letter case enables it
			// otherwise, and any other value turns the conversion off.
			if (applyFixConfig == null || string.Compare(applyFixConfig, "yes", true)==0)
			{
				if (IsMetric)
				{				
					// Only on metric locales, the margins are converted from display units
					// (hundredths of an inch) to tenths of a millimeter before the dialog opens.
					// The dialog then shows them in the unit it expects.
					dlg.Document.DefaultPageSettings.Margins = PrinterUnitConvert.Convert(dlg.Document.DefaultPageSettings.Margins, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);				
				}
			}
			
			DialogResult res = dlg.ShowDialog(owner);
			
			
			// On OK the margins set in the dialog are kept; on any other result the saved margins
			// are restored.
			if (res != DialogResult.OK) {
			
				dlg.Document.DefaultPageSettings.Margins = m;			
			}
			return res;
		}

		private static bool IsMetric
		{
			get
			{	
				int lc = GetUserDefaultLCID();
				StringBuilder sb = new StringBuilder(10);
				// The buffer holds the short code string; a result of 0 means the call failed.
				int i = GetLocaleInfo(lc, LOCALE_IMEASURE, sb, sb.Capacity);

				// so something wrong, can't determinate locale info
				if (i==0) return RegionInfo.CurrentRegion.IsMetric;
				
				// in other cases the result is "0" for Metric, "1" for inches .e.g. US
				return sb.ToString() == "0";
				
			}
		}
	}
}
