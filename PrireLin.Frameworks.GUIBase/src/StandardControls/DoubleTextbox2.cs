using System;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls;

using PrireLin.Frameworks.GUIBase.DataTypeAdapters;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	/// <summary>
	/// A textbox control for a double value.
	/// </summary>
    /// <exclude/>
	public class DoubleTextbox2 : TextBoxBase2
	{
		private DoubleAdapter doubleAdapter;

		/// <summary>
		/// Initializes a new instance of the DoubleTextbox2 class.
		/// Everything is done in the baseclass constructor.
		/// </summary>
		public DoubleTextbox2()
		{
		}

		/// <summary>
		/// Returns the Double DataTypeAdapter configured with the settings from this control.
		/// </summary>
		protected override DataTypeAdapterBase DataTypeAdapter
		{
			get
			{
				// Created lazily because the base constructor reads DataTypeAdapter before this
				// class's field initializers and constructor body would run.
				if (this.doubleAdapter == null) 
				{
				this.doubleAdapter = new DoubleAdapter(this, this);
				}
				return this.doubleAdapter;
			}
		}
	}
}
