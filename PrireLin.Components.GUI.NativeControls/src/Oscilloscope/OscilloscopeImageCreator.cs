using System.Drawing;
using PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
	/// <summary>
	/// Exports the oscilloscope display to a bitmap
	/// </summary>
	public class OscilloscopeImageCreator
	{
		/// <summary>
		/// Creates a new OscilloscopeImageCreator instance
		/// </summary>
		/// <param name="osciTheme">The theme definition to use</param>
		/// <param name="osciLocalization">The text definitions to use</param>
		public OscilloscopeImageCreator(OscilloscopeTheme osciTheme, OscilloscopeLocalization osciLocalization)
		{
			// The ZoomManager works on this same DisplayData instance for the creator's whole
			// lifetime.
			displayData = new DisplayData(false);
			this.zoomManager = new ZoomManager(this.displayData);

			// The constructor never stores a null theme or localization. The property setters,
			// however, accept null.
			if (osciTheme == null)
				osciTheme = OscilloscopeTheme.DefaultTheme();
			if (osciLocalization == null)
				osciLocalization = new OscilloscopeLocalization();

			this.osciTheme = osciTheme;
			this.osciLocalization = osciLocalization;

			// The labels are laid out once here. LoadData fills them for each data store and Reset
			// clears them.
			this.infoLabels = OscilloscopeCore.LayoutInfoLabels(null, null, this.osciTheme, this.osciLocalization);
		}
		
		#region properties and field

		/// <summary>
		/// Gets / sets the OscilloscopeDataStore instance to be used
		/// </summary>
		public OscilloscopeDataStore DataStore
		{
			get
			{
				return this.osciDataStore;
			}
			set
			{
				// Assigning the current store again does nothing. A different store first resets
				// everything tied to the old one and then loads the new one. Assigning null only
				// resets.
				if (value != this.osciDataStore)
				{
					if (this.osciDataStore != null)
						this.Reset();

					this.osciDataStore = value;

					if (this.osciDataStore != null)
						this.LoadData();
				}
			}
		}

		/// <summary>
		/// Gets/ sets the OscilloscopeTheme instance to be used
		/// </summary>
		public OscilloscopeTheme OsciTheme
		{
			get { return this.osciTheme; }
			set { this.osciTheme = value; }
		}

		/// <summary>
		/// Gets/ sets the OscilloscopeLocalization instance to be used
		/// </summary>
		public OscilloscopeLocalization OsciLocalization
		{
			get { return this.osciLocalization; }
			set { this.osciLocalization = value; }
		}

		/// <summary>
		/// Gets the ZoomManager instance to be used
		/// </summary>
		public ZoomManager ZoomManager
		{
			get { return this.zoomManager; }
		}

		/// <summary>
		/// Gets the AnalysisData instance containing the analysis data
		/// </summary>
		public AnalysisData AnalysisData
		{
			get { return this.analysisData; }
		}

		/// <summary>
		/// Gets the DisplayData instance
		/// </summary>
		public DisplayData DisplayData
		{
			get { return this.displayData; }
		}

		#endregion

		#region private members

		private DisplayData displayData;
		private ZoomManager zoomManager;
		private OscilloscopeDataStore osciDataStore;
		private AnalysisData analysisData;
		private OscilloscopeTheme osciTheme;
		private OscilloscopeLocalization osciLocalization;
		private OscilloscopeLabelCollection infoLabels;

		#endregion

		#region reset part

		/// <summary>
		/// Resets the OscilloscopeImageCreator
		/// </summary>
		public void Reset()
		{
			// Analysis results are discarded with the store, so AnalyzeData has to run again after
			// a new store is assigned.
			this.osciDataStore = null;
			this.analysisData = null;
			this.zoomManager.OsciDataStore = null;

			this.infoLabels.Reset();
		}

		#endregion

		#region load data

		private void LoadData()
		{
			// Raw data with no display data gets an averaged clone as its display data. The raw
			// data itself is left untouched. The LoadRawDataOnly setting skips this step.
			if (this.osciDataStore.Data.DataFilterState == DataFilterState.Raw && 
				!this.osciDataStore.DisplayDataSet && 
				!OscilloscopeCore.IsSet(RuntimeSettings.LoadRawDataOnly))
			{
				OscilloscopeData displayData = this.osciDataStore.Data.Clone() as OscilloscopeData;
				displayData.SetData(Analyser.RealAverage(this.osciDataStore.Data.Data));
				this.osciDataStore.DisplayData = displayData;
			}

			// Shadow data is created only when display data exists, including the display data
			// built just above.
			if (OscilloscopeCore.IsSet(RuntimeSettings.ShowRawData) && this.osciDataStore.DisplayDataSet)
				this.osciDataStore.CreateShadowData();

			OscilloscopeCore.LoadInfoLabels(this.infoLabels, this.osciDataStore);

			// The ZoomManager receives the store before autoscaling and Zoom1to1 are called. Keep
			// the store assignment ahead of those two calls.
			this.displayData.CurrentTime = 0.0;
			this.zoomManager.OsciDataStore = this.osciDataStore;
			this.zoomManager.PerformVerticalAutoscaling();
			this.zoomManager.Zoom1to1();
		}

		#endregion

		#region analyze data

		/// <summary>
		/// Extracts the analysis data from the loaded dataset
		/// </summary>
		public void AnalyzeData()
		{
			// Without a store, or when parsing fails, analysisData keeps its previous value, which
			// is null after a Reset.
			if (this.osciDataStore != null)
			{
				Analyser analyser = new Analyser(this.osciDataStore);
				if (analyser.ParsingSuccessful)
				{
					// The order of these Add calls is the order of the layers in AnalysisData and
					// of index access through it.
					this.analysisData = new AnalysisData();
					this.analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer1_Bits, "Layer 1 Bit Level", analyser.GetL1Bits(), true));
					this.analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer1_Sections, "Layer 1 Sections", analyser.GetL1Sections(), true));
					this.analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer2_Short, "Layer 2 Short", analyser.GetL2ShortData(), true));
					this.analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer2, "Layer 2", analyser.GetL2Data(), true));
					this.analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer1_Physical, "Layer 1 Physical Measurements", analyser.GetPhysicalLayer(), true));
					this.analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer2_Short_FullTelLength, "Layer 2 Overview", analyser.GetL2ShortDataWithFullLength(), true));
				}
			}
		}

		#endregion

		#region create an image of the current situation

		/// <summary>
		/// Creates an image of the current oscilloscope display
		/// </summary>
		/// <param name="imageSize">The image size to use (may differ from the Oscilloscope-control size)</param>
		/// <param name="osciElements">Defines which elements (such as grid lines, channels, ...) should be shown</param>
		/// <returns>The image showing the current display of the oscilloscope control</returns>
		public Bitmap CreateImage(Size imageSize, OscilloscopeElement osciElements)
		{
			// The image reflects the current zoom, display data and analysis data. It is rendered
			// with the creator's theme and localization, not a control's.
			return OscilloscopeCore.CreateImage(imageSize, osciElements, this.osciTheme, this.osciLocalization, 
												this.displayData, this.zoomManager, this.osciDataStore, this.analysisData,
												this.infoLabels, null, null);
		}

		#endregion
	}
}
