using GUIBase = PrireLin.Frameworks.GUIBase;

using System.Drawing;
using System.Linq;
using System.Windows.Forms;


///////////////////////////////////////////////////////////////////////////////

namespace Caltevia.Gui.Offline {
	public partial class OfflineGui : GUIBase.BaseControls.BaseForm {
		/// <summary>
		/// Twelve colors, one per channel, in channel order. A channel index of 12 or more falls
		/// outside the array, so adding channels means adding colors here.
		/// </summary>
		private static readonly Color[] BiChannelColors = new Color [] { Color.LightSkyBlue, Color.LightGreen, Color.Navy, Color.Green, Color.Gold, Color.DarkRed, Color.Wheat, Color.OrangeRed, Color.Magenta, Color.DarkViolet, Color.MediumTurquoise, Color.LimeGreen};
		
		/// <summary>
		/// In the offline gui each control (or group of controls, as time plots are groups) is assigned
		/// some information about the task item it has to display as well as about the data path that
		/// provides this information. The task item information is stored in DataPathProvider and DataPath.
		/// Both types of information can be stored in this struct.  This is possible, because  all data path
		/// providers are derived from IDataPathProvider.
		/// </summary>
		private struct TaskitemData {
			/// <summary>
			/// Control assigned to the data path provider.
			/// </summary>
			public Control AssignedControl;
			
			/// <summary>
			/// Data path provider for the data DataPath.
			/// </summary>
			public GUIBase.IDataPathProvider DataPathProvider;

			/// <summary>
			/// The concrete DataPath assigned to the specified DataPathProvider.
			/// </summary>
			public GUIBase.DataPath DataPath;
			
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="assignedControl">Control that will display the data.</param>
			/// <param name="dataPathProvider">explicit data path provider</param>
			/// <param name="dataPath">explicit data path</param>
			public TaskitemData(Control assignedControl, GUIBase.IDataPathProvider dataPathProvider, GUIBase.DataPath dataPath = null) {
				// A struct's constructor must assign every field before it returns, so none of
				// these three assignments can be dropped.
				AssignedControl = assignedControl;
				DataPathProvider = dataPathProvider;
				// Null by default, so a control can be tied to a provider before any concrete data
				// path is known.
				DataPath = dataPath;
			}
		}


		/// <summary>
		/// An enumeration of all USIS subscriptions related to basic setup.
		/// </summary>
		private enum BasicSetupSubscriptionId : int {
			Channel_1_4_7_10_DisabledHint = 1, // can be used to update the gui
			MeasurementCycle_1_4_7_10 = 2,     // can be used to update the gui
			MeasurementCycle_2_3_5_6_8_9_11_12 = 3, // can be used to update the gui

			/// <summary>
			/// Ids from 100 upwards are kept for per-channel tags, so the fixed ids below them must
			/// stay under 100.
			/// </summary>
			BIChannelTagOffset = 100          // reserve enough ids for further client setup additions
		}


		/// <summary>
		/// An enumeration of all subscription related to sample acquisition.
		/// </summary>
		private enum SubscriptionId : int {
			CalteviaMode=2,
			/// <summary>
			/// Channel tag ids are built by adding to these bases, so each range holds at most 100
			/// channels before it runs into the next one.
			/// </summary>
			BIChannelTagOffset = 100,
			VCChannelTagOffset = 200
		}


	}
}


///////////////////////////////////////////////////////////////////////////////
