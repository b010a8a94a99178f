namespace System
{
	public partial class DotNetEnvironment
	{
		/// <summary>
		/// Mono's Control keeps no combined state word but single fields; this getter builds the
		/// state bits that the controls test (visible, enabled, disposed) from them. Returns null
		/// when the fields are not there either.
		/// </summary>
		private static PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.GetHandler CreateMonoControlStateGetter()
		{
			System.Type type = typeof(System.Windows.Forms.Control);
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			System.Reflection.FieldInfo visible = type.GetField("is_visible", flags);
			System.Reflection.FieldInfo enabled = type.GetField("is_enabled", flags);
			System.Reflection.FieldInfo disposed = type.GetField("is_disposed", flags);
			if (visible == null || enabled == null || disposed == null)
				return null;
			return delegate(object ctrl)
			{
				int state = 0;
				if ((bool)visible.GetValue(ctrl)) state |= ControlStateVisible;
				if ((bool)enabled.GetValue(ctrl)) state |= ControlStateEnabled;
				if ((bool)disposed.GetValue(ctrl)) state |= StateFlags.Disposed;
				return state;
			};
		}

		/// <summary>
		/// Mono's Control has no CreateControl(bool); reading Handle creates a control's window
		/// whether or not it is visible, so the handles of the control and its children are made
		/// that way. Returns false outside Mono.
		/// </summary>
		private static bool CreateMonoControlHandles(System.Windows.Forms.Control ctrl)
		{
			if (System.Type.GetType("Mono.Runtime") == null)
				return false;
			System.IntPtr handle = ctrl.Handle;
			foreach (System.Windows.Forms.Control child in ctrl.Controls)
				CreateMonoControlHandles(child);
			return true;
		}
	}
}
