using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.DataTypes
{
	/// <summary>
	/// Describes a device function that a DTM offers to the frame: its internal name, the text and
	/// help shown for it, its function and application identifiers and whether it is a GUI and an
	/// online function.
	/// </summary>
	[Serializable]
	public abstract class FunctionDescriptor : CustomHashDataServiceParameterBase, ICloneable
	{
		/// <summary>
		/// Standard function identifiers.
		/// </summary>
		public enum EFunctionId
		{
			OnlineParameterization = 1,
			OfflineParameterization,
			Diagnosis,
			Measurement,
			Simulate,
			FirmwareUpdate
		}

		/// <summary>
		/// The application a function belongs to (where the frame shows it). The callers name some
		/// applications in several spellings; those spellings share one value.
		/// </summary>
		public enum EApplicationId
		{
			Undefined = 0,
			Unknown = Undefined,
			// Functions that are no FDT standard function (upload, download, commands, further screens): the
			// FDT 1.2 host writes an application id other than Unknown as a standard function, which must be a
			// GUI function with an FDT application id.
			BASIC = Undefined,
			BasicUi = BASIC,
			Standard = BASIC,
			OnlineParameterize,
			OnlineView = OnlineParameterize,
			OfflineParameterize,
			OfflineView = OfflineParameterize,
			Diagnosis,
			DIAGNOSIS = Diagnosis,
			DiagnosisView = Diagnosis,
			Measurement,
			Simulation,
			Observe,
			Force,
			Configuration,
			RALVEZO_Offline,
			// The PnpbDtm function manager's (086): its offline and online screens are FDT's offline and online
			// parameterization, its topology scan and device commands no FDT standard function.
			PNPB_ONLINE = OnlineParameterize,
			PNPB_OFFLINE = OfflineParameterize,
			OTHERS = Undefined,
			// The Zenlavex function manager's (097) names for its diagnosis, offline and online screens.
			AssetManagement = Diagnosis,
			OfflineTool = OfflineParameterize,
			FieldCare = OnlineParameterize,
			// The PnioComm function manager's (079): its offline screen is the offline parameterization, its
			// topology scan no FDT standard function.
			Offline_Frame = OfflineParameterize,
			DTM_Frame = Undefined,
			// The Caltevia function manager's (046): its measurement and simulation screens are FDT's observe and
			// force, its firmware update no FDT standard function.
			MeasurementView = Observe,
			SimulateView = Force,
			FirmwareUpdate = Undefined
		}

		public readonly string InternalName;
		public readonly LocalizedString Name;
		public readonly LocalizedString Help;
		public readonly int FunctionId;
		public readonly EApplicationId ApplicationId;
		public readonly bool IsGuiFunction;
		public readonly bool IsOnlineFunction;

		/// <summary>
		/// The function has a print function.
		/// </summary>
		public bool Printable;

		/// <summary>
		/// The icon shown with the function.
		/// </summary>
		public LocalizedImage Icon;

		protected FunctionDescriptor(string internalName, LocalizedString name, LocalizedString help, int functionId,
			EApplicationId applicationId, bool isGuiFunction, bool isOnlineFunction)
		{
			InternalName = internalName;
			Name = name;
			Help = help;
			FunctionId = functionId;
			ApplicationId = applicationId;
			IsGuiFunction = isGuiFunction;
			IsOnlineFunction = isOnlineFunction;
		}

		/// <summary>
		/// Why the function cannot be started; <see cref="FunctionState.Enabled"/> while nothing stops it.
		/// </summary>
		private FunctionState _enabledState = FunctionState.Enabled;

		/// <summary>
		/// Why the function is not offered in menus although it is enabled (e.g. an online function
		/// while communication is not allowed).
		/// </summary>
		private FunctionState _enabledInMenusState = FunctionState.Enabled;

		/// <summary>
		/// True while no check disabled the function.
		/// </summary>
		public bool Enabled
		{
			get { return _enabledState == FunctionState.Enabled; }
		}

		/// <summary>
		/// True while the function is enabled and may be offered in menus.
		/// </summary>
		public bool EnabledInMenus
		{
			get { return Enabled && _enabledInMenusState == FunctionState.Enabled; }
		}

		public void SetEnabledState(FunctionState state)
		{
			_enabledState = state;
		}

		public void SetEnabledInMenusState(FunctionState state)
		{
			_enabledInMenusState = state;
		}

		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		public override string ToString()
		{
			return InternalName + " (" + FunctionId + ", " + ApplicationId + (IsGuiFunction ? ", GUI" : "") + (IsOnlineFunction ? ", online" : ", offline") + ")";
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			customHashFields.Add(InternalName);
			customHashFields.Add(Name);
			customHashFields.Add(Help);
			customHashFields.Add(FunctionId);
			customHashFields.Add(ApplicationId);
			customHashFields.Add(IsGuiFunction);
			customHashFields.Add(IsOnlineFunction);
			customHashFields.Add(Printable);
			customHashFields.Add(_enabledState);
			customHashFields.Add(_enabledInMenusState);
		}
	}
}
