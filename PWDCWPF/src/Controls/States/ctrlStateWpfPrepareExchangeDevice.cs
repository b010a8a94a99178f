using System.Windows;
using System.Windows.Controls;
using IxmeLix.WPF;
using System.CodeDom.Compiler;
using System.Windows.Markup;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaktionslogik für ctrlStateWpfPrepareExchangeDevice.xaml
    /// </summary>
    public partial class ctrlStateWpfPrepareExchangeDevice : ctrlStateWpf
    {

        // Constructor
        // ============================================================
        #region "Constructor"

        public ctrlStateWpfPrepareExchangeDevice()
        {
            // Controls are registered for translation only after InitializeComponent has loaded
            // their texts from the markup, which the translation needs.
            this.InitializeComponent();

            // Übersetzung erst nach ausführen von "InitializeComponent" möglich, da die Labels noch leer sind         
            this.AddTranslateControl(this.btNo);
            this.AddTranslateControl(this.btYes);
            this.AddTranslateControl(this.txtDescription);
            this.AddTranslateControl(this.txtQuestion);
            this.AddTranslateControl(this.txtTitle);
        }

        #endregion
    }
}
