/*
 * A read-only grid column for DataState values that cannot be made current or sorted, with
 * centered content, a fixed width and an empty title.
 */
using System.Windows.Forms;
using PrireLin.Components.GUI.Xceed.Grid;
using HorizontalAlignment=Xceed.Grid.HorizontalAlignment;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid {
	public class StateColumn : ExtendedColumn {
		public StateColumn ( string fieldName, int width ) : base(fieldName, typeof(DataState)) {
			Width = width;
			HorizontalAlignment = HorizontalAlignment.Center;
			CanBeCurrent = false;
			CanBeSorted = false;
			ReadOnly = true;
		}

		/// <summary>
		/// Cells with no value are shown as DataState.None.
		/// </summary>
		protected override object DefaultNullValue { get { return DataState.None;	} }
		protected override string DefaultTitle { get { return string.Empty;	} }
	}
}
