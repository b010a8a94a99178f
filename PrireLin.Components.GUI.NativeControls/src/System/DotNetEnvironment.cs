#pragma warning disable 0436

namespace System
{
	/// <summary>
	/// Provides obtaining properties and methods from .NET Framework objects via reflection.
	/// </summary>
	public partial class DotNetEnvironment
	{
		#region Constants

		/// <summary>
		/// Bit masks tested against the value returned by GetControlState.
		/// </summary>
		public const int ControlStateVisible = 0x02;
		public const int ControlStateEnabled = 0x04;

		public const int ControlStateNoZOrder = 0x100;
		public const int ControlCreatingHandle = 0x40000;

		#endregion

		#region Dynamic members

		/// <summary>
		/// Each delegate is created on the first call that needs it and reused for every later call
		/// on any control.
		/// </summary>
		private static PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.GetHandler _controlStateGetter;
		private static PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.SetHandler _controlStateSetter;
		private static PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.GetHandler _controlStyleGetter;
		private static PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.GetHandler _layoutSuspendedCountGetter;

		/// <summary>
		/// Only the MethodInfo is cached; the method is still invoked through reflection on each
		/// call.
		/// </summary>
		private static System.Reflection.MethodInfo findMarshalingControlDelegate;

		#endregion

		private DotNetEnvironment() { }

		#region Public methods

		/// <summary>
		/// Lets the enclosing container be found from currentCtrl's parent.
		/// </summary>
		public static bool SelectNextControl(System.Windows.Forms.Control currentCtrl, bool forward)
		{
			return SelectNextControl(null, currentCtrl, forward);
		}

		public static bool SelectNextControl(System.Windows.Forms.Control containerCtrl, System.Windows.Forms.Control currentCtrl, bool forward)
		{
			if (containerCtrl == null)
			{
				// When no container can be found, currentCtrl itself is searched from its first
				// child, which is what passing null as the start control means.
				if (currentCtrl.Parent != null) containerCtrl = currentCtrl.Parent.GetContainerControl() as System.Windows.Forms.Control;
				if (containerCtrl == null)
				{
					containerCtrl = currentCtrl;
					currentCtrl = null;
				}
			}
			while (containerCtrl != null)
			{
				// Wrapping around is allowed only at a Form or a top-level control; in nested
				// containers, reaching the end instead moves the search outward.
				bool wrap = containerCtrl is System.Windows.Forms.Form || containerCtrl.Parent == null;
				// Only tab stops are considered, and controls nested in child containers are
				// included.
				if (containerCtrl.SelectNextControl(currentCtrl, forward, true, true, wrap))
				{
					return true;
				}
				// On failure the container becomes the start point within the next outer
				// container, so the search continues after it there.
				currentCtrl = containerCtrl;
				containerCtrl = containerCtrl.Parent;
				if (containerCtrl != null) containerCtrl = containerCtrl.GetContainerControl() as System.Windows.Forms.Control;
			}
			return false;
		}

		/// <summary>
		/// Moves ctrl within its parent's Controls so its index follows the nearest preceding
		/// native window that maps to a managed Control.
		/// </summary>
		public static void UpdateChildControlIndex(System.Windows.Forms.Control ctrl)
		{
			if (ctrl == null) return;
			// Without a handle or a parent there is no native position to match, so nothing is
			// done.
			if (!ctrl.IsHandleCreated || ctrl.Parent == null) return;

			int nInsertAfter = 0, nControlTo = ctrl.Parent.Controls.GetChildIndex(ctrl);

			// Walks back through earlier windows in the native z-order and skips any window with
			// no Control attached.
			for (System.IntPtr hNext = ctrl.Handle; (hNext = Win32API.GetWindow(hNext, Win32API.GW.HWNDPREV)) != System.IntPtr.Zero; )
			{
				// Check if the window is a child window owned by the same parent window.
				System.Windows.Forms.Control uNext = System.Windows.Forms.Control.FromHandle(hNext);
				if (uNext != null)
				{
					// GetChildIndex without throwing returns -1 for a control in another parent,
					// which makes the target index 0.
					nInsertAfter = ctrl.Parent.Controls.GetChildIndex(uNext, false /* Don't throw */) + 1;
					break;
				}
			}
			// Removing ctrl shifts later children down by one. For example, ctrl at index 2
			// following a sibling at index 4 gives 5, then 4.
			if (nInsertAfter > nControlTo) --nInsertAfter;

			// Find the first child that is visible after "calculated" position
			while (nInsertAfter < nControlTo && !ctrl.Parent.Controls[nInsertAfter].IsHandleCreated) ++nInsertAfter;

			// Before this call, the target was moved past any children that still lack handles, up
			// to ctrl's own index at most.
			ctrl.Parent.Controls.SetChildIndex(ctrl, nInsertAfter);    // Move the window
		}

		#endregion

		#region Public properties

		public static bool IsControlVisible(System.Windows.Forms.Control ctrl)
		{
			return ((DotNetEnvironment.GetControlState(ctrl) & DotNetEnvironment.ControlStateVisible) != 0);
		}

		public static bool IsControlEnabled(System.Windows.Forms.Control ctrl)
		{
			return ((DotNetEnvironment.GetControlState(ctrl) & DotNetEnvironment.ControlStateEnabled) != 0);
		}

		public static int GetControlState(System.Windows.Forms.Control ctrl)
		{
			if (_controlStateGetter == null)
			{
				System.Type type = typeof(System.Windows.Forms.Control);
				// The private "state" field is looked up once. If it is absent, the Mono getter is
				// tried and, when created, cached and used at once.
				System.Reflection.FieldInfo field = type.GetField("state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				// Mono keeps the state in single fields instead (see DotNetEnvironment.Mono.cs).
				if (field == null && (_controlStateGetter = CreateMonoControlStateGetter()) != null) return (int)_controlStateGetter(ctrl);
				// Reached only when neither layout is available.
				if (field == null) throw new System.Exception("Unable to detect inner control state using reflection! Can not access 'state' member.");
				_controlStateGetter = PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.CreateGetHandler(type, field);
				if (_controlStateGetter == null) throw new System.Exception("Unable to create dynamic field getter delegate for 'state' member of Control class!");
			}
			return (int)_controlStateGetter(ctrl);
		}

		public static bool GetControlState(System.Windows.Forms.Control ctrl, int state)
		{
			return ((DotNetEnvironment.GetControlState(ctrl) & state) != 0);
		}

		/// <summary>
		/// Overwrites the whole state word; this setter looks up only the "state" field.
		/// </summary>
		public static void SetControlState(System.Windows.Forms.Control ctrl, int state)
		{
			if (_controlStateSetter == null)
			{
				System.Type type = typeof(System.Windows.Forms.Control);
				System.Reflection.FieldInfo field = type.GetField("state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (field == null) throw new System.Exception("Unable to detect inner control state using reflection! Can not access 'state' member.");
				_controlStateSetter = PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.CreateSetHandler(type, field);
				if (_controlStateSetter == null) throw new System.Exception("Unable to create dynamic field setter delegate for 'state' member of Control class!");
			}
			_controlStateSetter(ctrl, state);
		}

		public static void SetControlState(System.Windows.Forms.Control ctrl, int state, bool value)
		{
			// For example, an old state of 0x06 with state 0x04 and value false gives 0x02. The
			// write is skipped when nothing changes.
			int nOldState = DotNetEnvironment.GetControlState(ctrl), nNewState = value ? nOldState | state : nOldState & ~state;
			if (nNewState != nOldState) DotNetEnvironment.SetControlState(ctrl, nNewState);
		}

		public static System.Windows.Forms.ControlStyles GetControlStyles(System.Windows.Forms.Control ctrl)
		{
			if (_controlStyleGetter == null)
			{
				System.Type type = typeof(System.Windows.Forms.Control);
				System.Reflection.FieldInfo field = type.GetField("controlStyle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				// Falls back to the Mono field name.
				if (field == null) field = type.GetField("control_style", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance); // Mono's name
				if (field == null) throw new System.Exception("Unable to detect inner control style using reflection! Can not access 'controlStyle' member.");
				_controlStyleGetter = PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.CreateGetHandler(type, field);
				if (_controlStyleGetter == null) throw new System.Exception("Unable to create dynamic field getter delegate for 'controlStyle' member of Control class!");
			}
			return (System.Windows.Forms.ControlStyles)_controlStyleGetter(ctrl);
		}

		public static bool GetControlStyles(System.Windows.Forms.Control ctrl, System.Windows.Forms.ControlStyles styles)
		{
			// True only when every requested style bit is set.
			return (DotNetEnvironment.GetControlStyles(ctrl) & styles) == styles;
		}

		public static bool IsControlLayouting(System.Windows.Forms.Control ctrl)
		{
			if (_layoutSuspendedCountGetter == null)
			{
				System.Type type = typeof(System.Windows.Forms.Control);
				System.Reflection.FieldInfo field = type.GetField("layoutSuspendCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (field == null) field = type.GetField("layout_suspended", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance); // Mono's name
				if (field == null) throw new System.Exception("Unable to detect control layout state using reflection! Can not access 'layoutSuspendCount' member.");
				_layoutSuspendedCountGetter = PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.CreateGetHandler(type, field);
				if (_layoutSuspendedCountGetter == null) throw new System.Exception("Unable to create dynamic field getter delegate for 'layoutSuspendCount' member of Control class!");
			}
			// Convert.ToInt32 accepts whatever integral type the field has; any count above zero
			// means layout is suspended.
			return System.Convert.ToInt32(_layoutSuspendedCountGetter(ctrl)) > 0;
		}

		public static System.Windows.Forms.Control FindMarshalingControl(System.Windows.Forms.Control ctrl)
		{
			if (findMarshalingControlDelegate == null)
			{
				findMarshalingControlDelegate = typeof(System.Windows.Forms.Control).GetMethod("FindMarshalingControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (findMarshalingControlDelegate == null) throw new System.Exception("Unable to get FindMarshalingControl method using reflection!");
			}
			// Returns null when the result is not a Control.
			return (findMarshalingControlDelegate.Invoke(ctrl, new object[0])) as System.Windows.Forms.Control;
		}

		private static PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.GetHandler _useCompatibleTextRenderingDefaultGetter;

		public static bool UseCompatibleTextRenderingDefault
		{
			get
			{
				if (_useCompatibleTextRenderingDefaultGetter == null)
				{
					Type typeControl = typeof(System.Windows.Forms.Control);
					System.Reflection.FieldInfo fieldInfo = typeControl.GetField("UseCompatibleTextRenderingDefault", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
					// Mono keeps this flag on Application instead of Control.
					if (fieldInfo == null) fieldInfo = typeof(System.Windows.Forms.Application).GetField("use_compatible_text_rendering", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static); // Mono's place
					if (fieldInfo == null) throw new System.Exception("Resolving of 'UseCompatibleTextRendering' field failed!");
					_useCompatibleTextRenderingDefaultGetter = PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodCompiler.CreateGetHandler(typeControl, fieldInfo);
					if (_useCompatibleTextRenderingDefaultGetter == null) throw new System.Exception("Creation of dynmic getter for 'UseCompatibleTextRendering' field failed!");
				}
				// The field is static, so the getter is called with a null target.
				return (bool)_useCompatibleTextRenderingDefaultGetter(null);
			}
		}


		private static PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodDelegateFactory.DynamicMethodDelegate _createControlForcedDelegate;

		public static void CreateControl(System.Windows.Forms.Control ctrl, bool ignoreVisible)
		{
			// Without ignoreVisible, the public CreateControl is used, which respects visibility.
			if (!ignoreVisible)
			{
				ctrl.CreateControl();
				return;
			}
			if (_createControlForcedDelegate == null)
			{
				System.Reflection.MethodInfo miCreateControl = typeof(System.Windows.Forms.Control).GetMethod("CreateControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, Type.DefaultBinder, new Type[] { typeof(bool) }, null);
				// The Mono fallback returns without caching anything, so every later forced call
				// repeats the lookup.
				if (miCreateControl == null && CreateMonoControlHandles(ctrl)) return;
				if (miCreateControl == null) throw new Exception("Unable to resolve 'System.Windows.Forms.Control.CreateControl(bool)' method via reflection.");
				_createControlForcedDelegate = PrireLin.Components.GUI.NativeControls.Classes.DynamicMethodDelegateFactory.Create(miCreateControl);
				if (_createControlForcedDelegate == null) throw new Exception("Unable to create DynamicMethod for calling 'System.Windows.Forms.Control.CreateControl(bool)'.");
			}
			_createControlForcedDelegate(ctrl, new object[] { ignoreVisible });
		}

		public static bool IsInDesignMode
		{
			get
			{
				bool inDesignMode = (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime);
				// Outside the license manager's design time, the process name is also checked for
				// "devenv"; the Process object is disposed after the check.
				if (!inDesignMode) using (System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess()) inDesignMode = process.ProcessName.ToLowerInvariant().Contains("devenv");
				return inDesignMode;
			}
		}

		#endregion
	}
}
