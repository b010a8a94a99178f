/*
 * A grid cell adapter base that connects the data type adapters supplied by a subclass to a
 * control manager, to accessibility lookup and to tooltips. Initialize stores the manager and
 * registers every adapter from DataTypeAdapters. Release unregisters the same adapters and clears
 * the manager, so it must follow Initialize. For accessibility, the adapters' identifiers are
 * added after the base ones, and lookups ask the adapters before the base.
 */
using System.Windows.Forms;

using System.Collections.Specialized;
using System.Drawing;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.Xceed.Grid;
using Xceed.Grid;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid.CellAdapters {
	/// <summary>
	/// The base clase for all CellAdapter which are part of the GuiBase frame work.
	/// </summary>
	public abstract class CodiaCellAdapterBase : PrireLin.Components.GUI.Xceed.Grid.CellAdapters.CellAdapterBase, IManagedControlContainer, IManageableControl {
		protected const string MsaaValueIdentifier = "Value";
		protected const string MsaaUnitIdentifier = "Unit";
		protected const string MsaaParameterStateIdentifier = "ParameterState";

		#region ControlManager
		private IControlManager controlManager;

		protected IControlManager ControlManager { get { return controlManager; } }
		#endregion ControlManager

		#region DataTypeAdapters
		public abstract PrireLin.Frameworks.GUIBase.DataTypeAdapters.DataTypeAdapterBaseBase[] DataTypeAdapters {		get;		}
		#endregion DataTypeAdapters
		
		#region GetTooltip
		/// <summary>
		/// Returns null when the adapter is null or has both an empty Help and an empty Label.
		/// Otherwise it builds a template for the event without a control, shows a state icon only
		/// for states other than None and NotModified, and aligns cell-positioned tooltips to the
		/// cell.
		/// </summary>
		protected ITooltipTemplate GetTooltip(TooltipEvent ttEvent, PrireLin.Frameworks.GUIBase.DataTypeAdapters.DataTypeAdapterBase dataTypeAdapter) {
			if(dataTypeAdapter != null && (!string.IsNullOrEmpty(dataTypeAdapter.Help) || !string.IsNullOrEmpty(dataTypeAdapter.Label))) {
				TooltipTemplate ttTempl = TooltipTemplate.CreateByEvent(ttEvent, (Control)null);
				ttTempl.Text = dataTypeAdapter.Help;
				ttTempl.Caption = dataTypeAdapter.Label;
				if(dataTypeAdapter.DataState != DataState.None && dataTypeAdapter.DataState != DataState.NotModified) ttTempl.Icon = dataTypeAdapter.DataStateImage;
				if(ttTempl.Position == TooltipPosition.Cell) base.AlignTooltipTemplateToCell(ttTempl);
				return ttTempl;
			}
			return null;
		}
		#endregion GetTooltip
		#region IManagedControlContainer
		#region IManageableControl
		/// <summary>
		/// Only the control manager is kept; the interaction, information and resource managers are
		/// ignored. DataTypeAdapters must not be null, because it is enumerated.
		/// </summary>
		public void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager) {
			this.controlManager = controlManager;

			foreach(PrireLin.Frameworks.GUIBase.DataTypeAdapters.DataTypeAdapterBaseBase adapter in DataTypeAdapters) {
				this.controlManager.RegisterManageableControl(adapter);
			}
		}
		#endregion IManageableControl

		#region IControlManagerPart
		/// <summary>
		/// DataTypeAdapters is read again here, so it has to yield the adapters that Initialize
		/// registered. It relies on controlManager having been set by Initialize.
		/// </summary>
		public void Release(ReleaseReason reason) {
			foreach(PrireLin.Frameworks.GUIBase.DataTypeAdapters.DataTypeAdapterBaseBase adapter in DataTypeAdapters) {
				controlManager.UnregisterManageableControl(adapter);
			}
			this.controlManager = null;
		}
		#endregion IControlManagerPart

		public override void GetAccessibleObjects(StringCollection objectIdentifiers) {
			base.GetAccessibleObjects (objectIdentifiers);
			foreach(PrireLin.Frameworks.GUIBase.DataTypeAdapters.DataTypeAdapterBaseBase adapter in DataTypeAdapters) {
				adapter.GetAccessibleObjects(objectIdentifiers);
			}
		}

		/// <summary>
		/// Adapters are asked in array order and the first non-null result wins. An adapter that
		/// answers an identifier therefore hides the base object for that identifier.
		/// </summary>
		public override object GetAccessibleObject(string objectIdentifier) {
			object result;
			foreach(PrireLin.Frameworks.GUIBase.DataTypeAdapters.DataTypeAdapterBaseBase adapter in this.DataTypeAdapters) {
				result = adapter.GetAccessibleObject(objectIdentifier);
				if(result != null) return result;
			}
			return base.GetAccessibleObject (objectIdentifier);
		}
		#endregion IManagedControlContainer
	}
}
