namespace System
{
	public partial class DotNetEnvironment
	{
		/// <summary>
		/// Bits of the internal control state that <see cref="GetControlState(System.Windows.Forms.Control, int)"/> tests.
		/// </summary>
		public static class StateFlags
		{
			public const int Visible = ControlStateVisible;
			public const int Enabled = ControlStateEnabled;
			public const int Disposed = 0x800;
		}
	}
}
