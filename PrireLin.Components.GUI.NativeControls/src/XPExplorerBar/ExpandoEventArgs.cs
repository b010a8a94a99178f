using System;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
	/// <summary>
	/// Provides data for events that concern an Expando.
	/// </summary>
	public class ExpandoEventArgs : EventArgs
	{
		private Expando expando;

		public ExpandoEventArgs():base()
		{
			// With this constructor Expando is null, so handlers must allow for that.
			expando = null;
		}

		public ExpandoEventArgs(Expando expando):base()
		{
			this.expando = expando;
		}

		public Expando Expando
		{
			get { return expando; }
		}

	}
}
