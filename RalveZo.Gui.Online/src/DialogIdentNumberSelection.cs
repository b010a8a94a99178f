/*
 * Lets the user pick a value for the device's PhysicalBlock.IDENT_NUMBER_SELECTOR parameter
 * through a bound enum combobox, and shows a permanent hint that changing it reboots the device.
 * During initialization, the OK and Cancel session buttons are mapped to the Apply and Revert
 * session actions. Their click handlers then set DialogResult, which reports the choice to whoever
 * shows the dialog.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase;

namespace RalveZo.Gui.Online
{
	public partial class DialogIdentNumberSelection : CustomManagedDialogTemplate
	{
		/// ----------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="DialogIdentNumberSelection" /> class.
		/// </summary>
		/// ----------------------------------------------------------------------
		public DialogIdentNumberSelection()
			: base()
		{
			InitializeComponent();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// The string lookup passes the English sentence as a fallback text, and the hint is
			// added once with an information icon.
			messageareaRebootHint
				.Messages.Add(new MessageTemplate(null, ResourceManager.GetString("RalveZo.Gui.Online.Strings", "DialogIdentNumberSelection.RebootHint.Text", "f1e0a60f-a876-4e55-bdaf-66517094b43d", "Please be aware that the device will execute a reboot when the Ident Number is changed.", "Text shown as always visible hint in IdentNumberSlection dialog in order to remind user that the device will reboot when the value is changed."), ResourceManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information")));

			// OK applies pending changes and Cancel reverts them. The designer leaves both buttons
			// disabled, so enabling them is left to the base session handling.
			sessionControlButtonOk.ActionToExecute = PrireLin.Frameworks.GUIBase.SessionAction.Apply;
			sessionControlButtonCancel.ActionToExecute = PrireLin.Frameworks.GUIBase.SessionAction.Revert;
		}

        private void sessionControlButtonOk_Click(object sender, EventArgs e)
        {
            // These handlers only set the result. The apply or revert work is done by the
            // ActionToExecute assigned in OnInitialize.
            DialogResult = DialogResult.OK;
        }

        private void sessionControlButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
	}
}
