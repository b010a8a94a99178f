using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin;
using PrireLin.Frameworks;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using RalveZo.Gui.Offline;


namespace RalveZo.Gui.Online
{
	/// <summary>
	/// Float textbox that also subscribes to a status value, resolved relative to the root path,
	/// for alarm display.
	/// </summary>
	public class FloatExtStatusTextbox : PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox
	{
		/// <summary>
		/// Subscription id for the status value, passed to AddSubscription alongside the base
		/// subscriptions.
		/// </summary>
		private const int SubscriptionIdAlarmState = 10;
		
		private System.ComponentModel.IContainer components;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		
		
		private DataPath statusDataPath = DataPath.Empty;
		
		
		public FloatExtStatusTextbox()
		{
			// The InitializeComponent call is required for Windows Forms designer support.
			InitializeComponent();
		}
		
		
		[Category("Codia Data")]
		public DataPath StatusDataPath
		{
			get { return statusDataPath; }
			// Assigning the same instance again is always accepted; a different instance throws
			// once resourceManager is set, except in design mode.
			set
			{
				// Check if the actual DataPath object instance is switched
				if (!object.ReferenceEquals(value, this.statusDataPath))
				{
					// Check if the resource manager is already set since
					// the control is registered, this is not possible!
					if ((this.resourceManager != null) && (!this.DesignMode))
						throw new InvalidOperationException("StatusDataPath may only be set as long as control is not registered!");
					
					this.statusDataPath = value;
				}
			}
		}
		
		protected override void AddObserver(PrireLin.Frameworks.GUIBase.Observer parameterObserver)
		{
			base.AddObserver (parameterObserver);
			
			// for subscription with status information
			this.parameterObserver.AddSubscription(SubscriptionIdAlarmState, this.RootPathProvider.FullDataPath.Append(this.statusDataPath));
		}
		
		protected override void ResetControl()
		{
			// The default state image is cleared before the base reset runs.
			base.DefaultParameterStateImage = null;
			
			base.ResetControl();
		}
	}
}
