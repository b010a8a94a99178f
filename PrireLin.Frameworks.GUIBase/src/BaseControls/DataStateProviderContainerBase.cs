/*
 * Builds a container user control that exposes a data state by delegating to two helper objects
 * created in its constructor. The event, DataState, StateSummarizer and provider registration all
 * pass straight through to the DataStateProvider helper. The protected SummarizeDataStates flag
 * maps onto the Enabled property of the DataStateProviderContainer helper. Subclasses react to
 * state changes by overriding OnDataStateChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
	[ToolboxItem(false)]
	[Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner), typeof(System.ComponentModel.Design.IDesigner))]
	public class DataStateProviderContainerBase : ContainerUserControl, IDataStateProvider
	{
		//Aggregated Implementation Attributes
        private PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProvider dataStateProviderImpl;
        private PrireLin.Frameworks.GUIBase.AggregationClasses.DataStateProviderContainer dataStateProviderContainerImpl;

        #region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// DataStateProviderContainer
			//
			this.Name = "DataStateProviderContainer";
		}
		#endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        public DataStateProviderContainerBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Both helpers receive this control and exist only after the constructor runs, which
			// every member below relies on. The subscription routes the helper's DataStateChanged
			// events to OnDataStateChanged.
			dataStateProviderImpl = new AggregationClasses.DataStateProvider(this);
            dataStateProviderImpl.DataStateChanged += new DataStateChangedEventHandler(OnDataStateChanged);

            dataStateProviderContainerImpl = new AggregationClasses.DataStateProviderContainer((IDataStateProvider) this);
        }

        /// <summary>
        /// The control keeps no copy of this flag, so reads always return whatever the container
        /// helper reports.
        /// </summary>
        protected bool SummarizeDataStates
        {
            set { dataStateProviderContainerImpl.Enabled = value; }
            get { return dataStateProviderContainerImpl.Enabled; }
        }

        /// <summary>
        /// Empty by default, so overrides run each time the aggregated provider raises
        /// DataStateChanged.
        /// </summary>
        protected virtual void OnDataStateChanged(Object sender, DataStateChangedEventArgs e)
        {
        }

        //Aggregated implementation
        #region DataStateProvider Code Aggregated Class
        [Category("Brinolin Events")]
        public event PrireLin.Frameworks.GUIBase.DataStateChangedEventHandler DataStateChanged
        {
            // Handlers are stored on the helper, so they fire from the same event that drives
            // OnDataStateChanged.
            add { dataStateProviderImpl.DataStateChanged += value; }
            remove { dataStateProviderImpl.DataStateChanged -= value; }
        }

        /// <summary>
        /// Hidden from the property grid and skipped by designer serialization because it has only
        /// a getter and its value comes from the helper.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrireLin.Frameworks.GUIBase.DataState DataState
        {
            get { return dataStateProviderImpl.DataState; }
        }

        [Category("Brinolin Data")]
        [DefaultValue(null)]
        public PrireLin.Frameworks.GUIBase.IDataStateProvider StateSummarizer
        {
            set { dataStateProviderImpl.StateSummarizer = value; }
            get { return dataStateProviderImpl.StateSummarizer; }
        }

        /// <summary>
        /// Forwarded unchanged, so the helper decides how null or duplicate providers are handled.
        /// </summary>
        public void RegisterStateProvider(PrireLin.Frameworks.GUIBase.IDataStateProvider stateProvider)
        {
            dataStateProviderImpl.RegisterStateProvider(stateProvider);
        }

        public void UnregisterStateProvider(PrireLin.Frameworks.GUIBase.IDataStateProvider stateProvider)
        {
            dataStateProviderImpl.UnregisterStateProvider(stateProvider);
        }
        #endregion

    }
}
