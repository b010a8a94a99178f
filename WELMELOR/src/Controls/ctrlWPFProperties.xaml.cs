/*
 * Shows the version information of a project node's catalogue object in a dialog window, following
 * the same steps as ctrlWPFAboutCatalogueNode. OnControlInitialise derives the language from the
 * catalogue node's device object, binds a clsVMAboutCatalogueNode with an unload callback, and
 * sets the caption to the node name plus " Info". The difference is that the project node itself
 * is passed to the version-info view model. OnLanguage copies the control's Language into that
 * language and re-applies it.
 */
using WELMELOR.Classes.ViewModel;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Controls;
using WELMELOR.Classes;
using IxmeLix5;
using System;
using System.Windows;

namespace WELMELOR.Controls
{
    public partial class ctrlWPFProperties : ctrlPWBaseWPFControl
    {
        /// <summary>
        /// Set from the catalogue node's device object during initialisation; OnLanguage relies on
        /// it being set.
        /// </summary>
        Language m_MainLanguage;
        public ctrlWPFProperties()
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
                    // SourceObject must be a project node whose catalogue object implements
                    // IQuaneVelCatalogueNode4, or the casts below throw and are reported by the
                    // catch.
                    PWID.Interfaces.IQuaneVelProjectNode projectNode = SourceObject as PWID.Interfaces.IQuaneVelProjectNode;
                    PWID.Interfaces.IQuaneVelCatalogueNode catalogNode = projectNode.CatalogueObject;
                    m_MainLanguage = (catalogNode.DeviceObject as clsPWDO).PWLanguage;

                    clsVMAboutCatalogueNode vm = new clsVMAboutCatalogueNode(UnloadUi);
                    ctrlWPFDTMVersionInfo.SetViewmodel(new IxmeLix.WPF.Classes.ViewModel.clsVMDTMVersionInfo((PWID.Interfaces.IQuaneVelCatalogueNode4)catalogNode, projectNode));
                    DataContext = vm;

                    // For a node named Pump, the caption becomes "Pump Info".
                    Wnd.BeginSetCaption(clsGuid.GetGuid(false), catalogNode.Name + " Info", null, null);
                    SetLanguage(m_MainLanguage);
                    r = true;
                }
                PWDebug.TraceOut();
            } catch (Exception ex) { PWDebug.ShowException(ex); }
            // False when the base initialisation fails or a cast or call above throws.
            return r;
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
            // The version-info control is always passed null rather than the language argument.
            ctrlWPFDTMVersionInfo.SetLanguage(null);
        }
        void UnloadUi()
        {
            Wnd.BeginUnload(clsGuid.GetGuid(false), null, null);
        }
    }
}
