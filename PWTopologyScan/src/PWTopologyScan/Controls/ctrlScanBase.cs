/*
 * Base control for the scan views: it holds a scan engine, system information and a language
 * helper, and hands them to subclasses through protected properties. SetScanEngine stores them and
 * then calls the OnSetScanEngine hook, so overrides can already use ScanEngine and Language there.
 * UpdateLanguage refreshes the helper and then calls OnUpdateLanguage. Until SetScanEngine runs,
 * all three properties return null.
 */
using PWBaseAddin.TopologyScan;
using PWBaseAddin.TopologyScan.Classes;
using PWID.Interfaces;
using IxmeLix5;




namespace PWTopologyScan.Controls
{
	public class ctrlScanBase : System.Windows.Forms.UserControl
	{
		private clsScanEngine m_ScanEngine = null;
		private IQuaneVelSystemInformation m_QuaneVel;
		private clsControlLanguageHelper m_Language = null;
		private System.ComponentModel.IContainer components = null;






		public ctrlScanBase()
		{
			InitializeComponent();
		}




		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				if (m_Language != null)
				{
					m_Language.Dispose();
				}
			}
			m_Language = null;
			m_ScanEngine = null;
			m_QuaneVel = null;
			base.Dispose(disposing);
		}




		public void SetScanEngine(clsScanEngine scanengine, IQuaneVelSystemInformation quanevel, clsLanguage language)
		{
			m_Language = new clsControlLanguageHelper(language, this);
			m_ScanEngine = scanengine;
			m_QuaneVel = quanevel;
			OnSetScanEngine();
		}




		public void UpdateLanguage()
		{
			if (m_Language != null)
			{
				m_Language.Update();
			}
			// The hook runs even when no helper exists yet, so overrides must not assume Language
			// is set.
			OnUpdateLanguage();
		}




		public virtual void OnControlUnload()
		{
		}




		protected virtual void OnSetScanEngine()
		{
		}




		protected virtual void OnUpdateLanguage()
		{
		}




		protected clsScanEngine ScanEngine
		{
			get
			{
				return m_ScanEngine;
			}
		}




		protected IQuaneVelSystemInformation QuaneVel
		{
			get
			{
				return m_QuaneVel;
			}
		}




		protected clsControlLanguageHelper Language
		{
			get
			{
				return m_Language;
			}
		}




		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctrlScanBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ctrlScanBase";
			this.ResumeLayout(false);
		}
	}
}
