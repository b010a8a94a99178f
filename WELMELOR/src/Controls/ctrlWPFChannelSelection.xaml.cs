/*
 * Lets the user pick a channel from a grid in a dialog window. OnControlInitialise takes a
 * clsDTMChannelSelector from SourceObject, reads the language from its PWDO, and binds a
 * clsVMChannelSelection that receives the selector and an unload callback. On load the grid gets
 * keyboard focus, a double-click in the grid runs the view model's select command, and language
 * changes rebuild the window caption.
 */
using IxmeLix.WPF.Controls;
using IxmeLix.Language.Classes;
using WELMELOR.Classes.ViewModel;
using WELMELOR.Classes;
using IxmeLix5;
using WELMELOR.Classes.Helpers;
using System;
using System.Windows.Input;

namespace WELMELOR.Controls
{
    public partial class ctrlWPFChannelSelection : ctrlPWBaseWPFControl
    {
        Language m_MainLanguage;
        public ctrlWPFChannelSelection()
        {
            InitializeComponent();
            AddTranslateControl(gridData);
            AddTranslateControl(btOK);
            AddTranslateControl(btCancel);

            SetStandardSize(new System.Drawing.Size(600, 400));
        }
        protected override Boolean OnControlInitialise()
        {
            Boolean r = false;
            try {
                PWDebug.TraceIn();
                if (base.OnControlInitialise()) {
                    clsDTMChannelSelector deviceSelector = SourceObject as clsDTMChannelSelector;
                    m_MainLanguage = deviceSelector.PWDO.PWLanguage;

                    clsVMChannelSelection vm = new clsVMChannelSelection(deviceSelector, UnloadUi);
                    DataContext = vm;

                    SetLanguage(m_MainLanguage);
                    r = true;
                }
                PWDebug.TraceOut();
            } catch (Exception ex) { PWDebug.ShowException(ex); }
            // False if the base initialisation fails or any step throws, for example when
            // SourceObject is not a clsDTMChannelSelector.
            return r;
        }
        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Focus goes to the grid so the keyboard acts on it without a first click.
            System.Windows.Input.Keyboard.Focus(gridData);
        }
        protected override void OnLanguage()
        {
            try {
                PWDebug.TraceIn();
                base.OnLanguage();
                m_MainLanguage.SetLanguageLCID(Language);
                SetLanguage(m_MainLanguage);
                PWDebug.TraceOut();
            } catch (System.Exception ex) { PWDebug.ShowException(ex); }
        }
        public override void SetLanguage(Language language)
        {
            base.SetLanguage(language);
            // The caption comes from m_MainLanguage, not from the language argument, so
            // OnControlInitialise must have set it first.
            Wnd.BeginSetCaption(clsGuid.GetGuid(false), m_MainLanguage.GetString(LanguageSectionName, LanguageSectionName, "Kanalauswahl"), null, null);
        }
        void UnloadUi()
        {
            Wnd.BeginUnload(clsGuid.GetGuid(false), null, null);
        }
        private void gridData_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Runs the command with a null parameter and without checking CanExecute; any other
            // sender is ignored.
            if(sender is System.Windows.Controls.DataGrid) {
                ((clsVMChannelSelection)DataContext).CommandSetSelectedChannelId.Execute(null);
            }
        }
    }
}
