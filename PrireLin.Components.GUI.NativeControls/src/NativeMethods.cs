namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// Window style and hit-test constants of the static (label) control.
	/// </summary>
	internal static class NativeMethods
	{
		public const int WS_BORDER = 0x00800000;
		public const int SS_NOPREFIX = 0x00000080;
		public const int SS_SUNKEN = 0x00001000;
		public const int WM_NCHITTEST = 0x0084;
		public const int HTNOWHERE = 0;
	}
}
