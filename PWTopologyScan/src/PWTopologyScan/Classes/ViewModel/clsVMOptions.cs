namespace PWTopologyScan.Classes.ViewModel
{
	using PWBaseAddin.TopologyScan.Interfaces;
	using IxmeLix.WPF.Classes.General;
	using IxmeLix.WPF.Classes.ViewModel;
	using IxmeLix5;
	using System;
	using System.Runtime.CompilerServices;
	using System.Windows.Input;

	/// <summary>
	/// View-model for topology-scan options.
	/// </summary>
	internal class clsVMOptions : clsVMBase
	{
		private const string CLNGSECTION = "ctrlUIWPFOptions";

		private clsPWAddin m_Addin;

		/// <summary>
		/// Using generic dtm flag.
		/// </summary>
		private enumUseGenericDtm m_UseGenericDtm;

		/// <summary>
		/// Master configuration to use.
		/// </summary>
		private enumMasterConfiguration m_MasterConfiguration;

		/// <summary>
		/// Contructor
		/// </summary>
		public clsVMOptions(clsPWAddin addin)
		{
			// Edits stay local to this view-model until the save command runs; the add-in keeps
			// its current values until then.
			m_Addin = addin;
			m_UseGenericDtm = m_Addin.UseGenericDTM;
			m_MasterConfiguration = m_Addin.MasterConfiguration;

			// The save command takes no parameter from the view; the handler ignores it.
			CommandSave = new clsCommand(CommandSave_Action);
		}

		/// <summary>
		/// Command to save options.
		/// </summary>
		public ICommand CommandSave { get; private set; }

		/// <summary>
		/// Property for master configuration to use.
		/// </summary>
		public enumMasterConfiguration MasterConfiguration
		{
			get { return m_MasterConfiguration; }
			set
			{
				// Change notice is raised even when the value is unchanged, so bound views refresh
				// on every set.
				m_MasterConfiguration = value;
				OnPropertyChanged(nameof(MasterConfiguration));
			}
		}

		/// <summary>
		/// Property for using the generic dtm or the devicetype specific.
		/// </summary>
		public enumUseGenericDtm UseGenericDtm
		{
			get { return m_UseGenericDtm; }
			set
			{
				m_UseGenericDtm = value;
				OnPropertyChanged(nameof(UseGenericDtm));
			}
		}

		#region [CommandSave_Action]

		/// <summary>
		/// Command action to save the current selection.
		/// </summary>
		/// <param name="parameter"></param>
		private void CommandSave_Action(object parameter)
		{
			// A failure is shown to the user instead of being thrown. If the first assignment
			// throws, the second is never applied.
			try
			{
				PWDebug.TraceIn();

				// The master configuration is written before the generic-driver choice, so a
				// partial save can leave only that first value changed.
				m_Addin.MasterConfiguration = m_MasterConfiguration;
				m_Addin.UseGenericDTM = m_UseGenericDtm;

				PWDebug.TraceOut(null);
			}
			catch (Exception exc)
			{
				PWDebug.ShowException(exc);
			}
		}

		#endregion
	}
}
