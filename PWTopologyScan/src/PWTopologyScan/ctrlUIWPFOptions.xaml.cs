/*
 * Options dialog for the add-in. The constructor registers its labels, radio buttons and buttons
 * for translation. OnControlInitialise takes the add-in from SourceObject, binds a clsVMOptions
 * built on it and applies the language. OnControlUnload detaches and disposes that view model, and
 * OK starts unloading the dialog through its parent.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using IxmeLix5;
using IxmeLix.WPF.Controls;
using PWTopologyScan.Classes.ViewModel;

namespace PWTopologyScan
{
    /// <summary>
    /// Interaction logic for ctrlUIWPFOptions.xaml
    /// </summary>
    public partial class ctrlUIWPFOptions : ctrlPWBaseWPFControl
    {
        private clsPWAddin m_Source;
        private clsVMOptions m_ViewModel;
        public ctrlUIWPFOptions()
        {       
            this.InitializeComponent();

            AddTranslateControl(lblGenericDtm);
            AddTranslateControl(rdGenericDtmNotShow);
            AddTranslateControl(rdGenericDtmShow);
            AddTranslateControl(rdGenericDtmUse);
            AddTranslateControl(lblMasterConfigurationConflict);
            AddTranslateControl(rdMasterConfigurationUsePlugged);
            AddTranslateControl(rdMasterConfigurationUseConfigured);
            AddTranslateControl(rdMasterConfigurationIssue);
            AddTranslateControl(btOK);
            AddTranslateControl(btCancel);

        }


        /// <summary>
        /// Occurs in the creation phase of the object.
        /// </summary>
        protected override bool OnControlInitialise()
        {
            var ret = false;
            try
            {
                PWDebug.TraceIn();
                // The cast throws unless SourceObject is a clsPWAddin; the catch then displays the
                // exception and the method returns false.
                this.m_Source = (clsPWAddin)this.SourceObject;
                m_ViewModel = new clsVMOptions(m_Source);
                this.DataContext = m_ViewModel;
                // Must follow the assignment of m_Source, because OnLanguage reads the add-in's
                // WPF language.
                OnLanguage();
                ret = true;
                PWDebug.TraceOut();

            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
            return ret;
        }


        /// <summary>
        /// Occurs in the disposing phase of the object.
        /// </summary>
        protected override bool OnControlUnload()
        {
            if (this.m_ViewModel != null)
            {
                // The DataContext is cleared before the view model is disposed, so the bindings
                // stop referring to it first.
                this.DataContext = null;
                this.m_ViewModel.Dispose();
                this.m_ViewModel = null;
            }
            return base.OnControlUnload();
        }


        protected override void OnLanguage()
        {
            base.OnLanguage();
            // The section name serves as both section and key; the English text is the fallback.
            Caption = this.m_Source.LanguageWpf.GetString(this.LanguageSectionName, this.LanguageSectionName, "Advanced scan settings");
           this.SetLanguage(this.m_Source.LanguageWpf);

        }


        /// <summary>
        /// Eventhandler for clicking the OK-Button
        /// </summary>
        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // Only starts unloading through the parent, under a new guid.
            this.ControlParent.BeginUnload(clsGuid.GetGuid(), null, null);
        }

     
    }
}
