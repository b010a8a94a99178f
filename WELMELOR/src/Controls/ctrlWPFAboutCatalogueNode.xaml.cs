/*
 * Shows the version information of a catalogue node in a dialog window. OnControlInitialise reads
 * the node from SourceObject, takes the language from its device object, binds a view model that
 * is given the unload callback, and feeds the embedded version-info control. OnLanguage and
 * SetLanguage later re-apply that language.
 */
using WELMELOR.Classes.ViewModel;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Controls;
using WELMELOR.Classes;
using IxmeLix5;
using System;

namespace WELMELOR.Controls
{
    public partial class ctrlWPFAboutCatalogueNode : ctrlPWBaseWPFControl
    {
        /// <summary>
        /// Language of the node's device object. It is set in OnControlInitialise and reused by
        /// OnLanguage, and it stays null until initialisation gets that far.
        /// </summary>
        Language m_MainLanguage;
        public ctrlWPFAboutCatalogueNode()
        {
            InitializeComponent();
            AddTranslateControl(btOK);
            SetStandardSize(new System.Drawing.Size(600, 400));
        }
        protected override Boolean OnControlInitialise()
        {
            Boolean r = false;
            try {
                PWDebug.TraceIn();
                if (base.OnControlInitialise()) {
                    // SourceObject must be a catalogue node implementing IQuaneVelCatalogueNode4;
                    // otherwise the casts throw and the catch reports it.
                    PWID.Interfaces.IQuaneVelCatalogueNode catalogNode = SourceObject as PWID.Interfaces.IQuaneVelCatalogueNode;
                    m_MainLanguage = (catalogNode.DeviceObject as clsPWDO).PWLanguage;

                    clsVMAboutCatalogueNode vm = new clsVMAboutCatalogueNode(UnloadUi);
                    // The version-info view model gets the node cast to IQuaneVelCatalogueNode4
                    // and null as its second argument, where ctrlWPFProperties passes a project
                    // node instead.
                    ctrlWPFDTMVersionInfo.SetViewmodel(new IxmeLix.WPF.Classes.ViewModel.clsVMDTMVersionInfo((PWID.Interfaces.IQuaneVelCatalogueNode4)catalogNode, null));
                    DataContext = vm;

                    Wnd.BeginSetCaption(clsGuid.GetGuid(false), catalogNode.Name + " Info", null, null);
                    SetLanguage(m_MainLanguage);
                    r = true;
                }
                PWDebug.TraceOut();
            } catch (Exception ex) { PWDebug.ShowException(ex); }
            // True only when the base initialisation and every step above succeeded; an exception
            // leaves it false.
            return r;
        }
        protected override void OnLanguage()
        {
            try {
                PWDebug.TraceIn();
                base.OnLanguage();
                // Copies the control's current Language into m_MainLanguage before re-applying it.
                m_MainLanguage.SetLanguageLCID(Language);
                SetLanguage(m_MainLanguage);
                PWDebug.TraceOut();
            } catch (System.Exception ex) { PWDebug.ShowException(ex); }
        }
        public override void SetLanguage(Language language)
        {
            base.SetLanguage(language);
            ctrlWPFDTMVersionInfo.SetLanguage(null);
        }
        void UnloadUi() {
            Wnd.BeginUnload(clsGuid.GetGuid(false), null, null);
        }
    }
}
