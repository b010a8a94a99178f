/*
 * Shows a single translated label, used by ctrlMainUI when no state control is hosted; the label
 * is registered for translation after InitializeComponent, because only then does it exist.
 */
using System.Windows;
using System.Windows.Controls;
using IxmeLix.WPF;
using IxmeLix.WPF.Controls;
using ex = System.Runtime.CompilerServices.ExtensionAttribute;
using System.CodeDom.Compiler;
using System.Windows.Markup;

namespace PWDCWPF.Controls
{
    /// <summary>
    /// Interaktionslogik für ctrlWpfNoState.xaml
    /// </summary>
    public partial class ctrlWpfNoState : ctrlBaseWpf
    {

        // Constructor
        // ============================================================
        #region "Constructor"

        public ctrlWpfNoState()
        {
            this.InitializeComponent();

            this.AddTranslateControl(this.lblNoState);
        }

        #endregion
    }
}
