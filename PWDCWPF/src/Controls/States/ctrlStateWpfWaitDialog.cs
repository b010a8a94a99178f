using System.Windows;
using System.Windows.Controls;
using IxmeLix.WPF;
using PWDCWPF.Classes.States;
using System.CodeDom.Compiler;
using System.Windows.Markup;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaktionslogik für ctrlStateWpfWaitDialog.xaml
    /// </summary>
    public partial class ctrlStateWpfWaitDialog : ctrlStateWpf
    {

        // Constructor
        // ============================================================
        #region "Constructor"

        public ctrlStateWpfWaitDialog()
        {
            // The cancel button text exists only after InitializeComponent, so it is registered
            // for translation afterwards.
            this.InitializeComponent();

            // Übersetzung erst nach ausführen von "InitializeComponent" möglich, da die Labels noch leer sind         
            this.AddTranslateControl(this.btCancel);
        }

        #endregion
    }
}
