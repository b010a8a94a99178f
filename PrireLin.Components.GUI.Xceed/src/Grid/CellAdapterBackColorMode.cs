using System;

namespace PrireLin.Components.GUI.Xceed.Grid
{
	/// <summary>
	/// Specifies how the back color of cells should be changed.
	/// </summary>
	[Flags]
	public enum CellAdapterBackColorMode
	{
		/// <summary>
		/// Specifies that the back color should be ignored when the cell is not applicable.
		/// </summary>
		GrayedOutWhenNotApplicable	= 1,

		/// <summary>
		/// Specifies that the back color should be ignored when the cell is disabled.
		/// </summary>
		GrayedOutWhenDisabled		= 2,

		/// <summary>
		/// Specifies that the back color should be ignored when the cell is read-only.
		/// </summary>
		GrayedOutWhenReadOnly		= 4,

		/// <summary>
		/// Specifies that the back color should be changed in all cases.
		/// </summary>
		Default						=
			GrayedOutWhenNotApplicable |
			GrayedOutWhenDisabled |
			GrayedOutWhenReadOnly
	}

}
