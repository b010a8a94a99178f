/*
 * Settings screen. It keeps the base binding to the state, puts the addin name and version into
 * Tag, and registers its labels and buttons for translation in OnInitialized.
 */
using System.Windows.Controls;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfSettings.xaml
    /// </summary>
    public partial class ctrlStateWpfSettings : ctrlStateWpf
    {
        //constructor
        public ctrlStateWpfSettings()
        {
            InitializeComponent();
        }
        protected override void SetDataContext()
        {
            base.SetDataContext();
            // Name and version are joined with a single space.
            Tag = StateMachine.Addin.Name + " " + StateMachine.Addin.Version;
        }
        protected override void OnInitialized()
        {
            // Controls are registered here, before Initialize calls SetLanguage, so they are
            // included when the language is set.
            base.OnInitialized();
            AddTranslateControl(lblGeneralSettings);
            AddTranslateControl(lblLanguage);
            AddTranslateControl(lblRepresentation);
            AddTranslateControl(lblShowIntermediateStates);
            AddTranslateControl(lblShowLastCommunication);
            AddTranslateControl(btUpdateDeviceCatalogue);
            AddTranslateControl(btAdministrateDeviceCatalogue);
        }
    }
}
