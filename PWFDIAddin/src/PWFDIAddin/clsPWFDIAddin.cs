using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows;

using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using PWID;
using PWID.Interfaces;
using PWID.Classes;
using PWID.Enumerations;
using IxmeLix5;
using PWID.EventArgs;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Controls;

namespace PWFDIAddin
{
    /// <summary>
    /// Addin to add uninstall/Install functionality to QuaneVel
    /// </summary>
    public class clsPWFDIAddin : clsPWBaseAddin
    {

        #region Some internal stuff

        private Language m_Language;
        private string m_FDIAddinStr = "QuaneVel FDI Addin";

        private string m_ManageMenuStr = "Manage Package(s)";

        /// <summary>
        /// works always
        /// use this location for iDTM storage
        /// </summary>
        internal string IdtmFdiDataPath
        {
            get
            {
                // Built on the machine-wide common application data folder, so every user on the
                // machine gets the same storage location.
                return Path.Combine(ProgramDataPath, "iDTM-Products", "CodeWrights", "iDTM-FDI QuaneVel");
            }
        }
        /// <summary>
        /// Field initializers run before the constructor body, so this is already set whenever
        /// IdtmFdiDataPath is read.
        /// </summary>
        string ProgramDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData); // works always


        #endregion

        #region General Usage

        /// <summary>
        /// Constructor
        /// </summary>
        public clsPWFDIAddin()
            : base("{D34C5CB5-68DE-4119-92A2-9D7E672E21D6}")
        {
            // Registers this addin against the host version constant compiled into this assembly.
            SetQuaneVelDescriptor(QuaneVel.PWVersion.CVERSION);

            // The first argument is the fixed internal name. The second is the display text shown
            // to the user. Both icon arguments are null, so the host gets no image for this addin.
            SetQuaneVelInformation("FDI Addin",       // Static name of this addin
                                   m_FDIAddinStr,       // Show name of this addin
                                   null, // Icon or null
                                   QuaneVel.PWVersion.CCOMPANY,
                                   null);
        }

        /// <summary>
        /// InitializeObject for this addin
        /// </summary>
        /// <returns>true = OK</returns>
        protected override bool InitializeObject()
        {
            // Always true, so the host never sees this initialization fail.
            bool ret = true;

            // The language server is created here rather than in the constructor. OnLanguage
            // checks m_Language for null, so a language change before this point leaves the menu
            // text unchanged.
            m_Language = new Language(UIKernel.QuaneVelKernel.UserInterface.SystemInformation.Path,
                                      "PWFDIADDINLNG",
                                      "ENG",
                                      "English",
                                      1033);

            return ret;
        }

        #endregion

        #region Menu

#pragma warning disable CS0672 // Member überschreibt veraltetes Element. Überschreibendes Element ebenfalls als veraltet kennzeichnen.
        /// <summary>
        /// Set menuentries
        /// </summary>
        /// <param name="menu">List of menuentries</param>
        /// <param name="typ">type of menuentries</param>
        protected override void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
        {
            // The entry is offered only in the device catalogue menu. Every other menu type goes
            // to the base class.
            if (typ == QuaneVelEnumMenuTyp.IsInDeviceCatalogue)
            {
                // No projectitems -> Show menu
                if (IxmeLix.FDI.Classes.clsFDIPackageHelper.InitializeException == null)
                {
                    // Added only when the package helper reported no initialization exception.
                    // Otherwise the catalogue menu gets no entry from this addin.
                    menu.Add(new QuaneVelMenuItem(true,                 // Enabled?
                                                  m_ManageMenuStr,      // Menuname
                                                  false,                // Sub Menu?
                                                  true,                 // Show in Menu?
                                                  null,                 // Menu Icon or null
                                                  null,                  // Parent for sub items or null
                                                  QuaneVelEnumUserinterfaceType.AddinUI,
                                                  m_ManageMenuStr));    // Name for callback function

                }
            }
            else
                base.SetMenu(menu, typ, node);


        }
#pragma warning restore CS0672 // Member überschreibt veraltetes Element. Überschreibendes Element ebenfalls als veraltet kennzeichnen.
        /// <summary>
        /// Chose or create Langugae control to display change language form
        /// </summary>
        /// <param name="typ">Type of GUI to display</param>
        /// <param name="typinfo">class type to display</param>
        /// <returns>null = no GUI available otherwise:  classfullname of GUI class</returns>
        protected override QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ,
                                                                                        string typinfo)
        {
            QuaneVelUserInterfaceInformation ret = null;

            switch(typ)
            {
                case QuaneVelEnumUserinterfaceType.AddinUI:
                    {
                        // typinfo is the callback name passed with the menu item, which is the
                        // current m_ManageMenuStr. If OnLanguage changes that text after the menu
                        // was built, the old callback name no longer matches and no UI is
                        // returned.
                        if (WPFControlUISupported && typinfo == m_ManageMenuStr)
                        {
                            // The package list opens as a modal window, and only when the host
                            // supports WPF controls.
                            ret = new QuaneVelUserInterfaceInformation(typeof(PWFDIAddin.ctrlUIWPFPackageList).FullName,
                                                                       QuaneVelEnumWindowDisplayTyp.MODAL);
                        }
                        break;
                    }
                // End case
                case QuaneVelEnumUserinterfaceType.Symbol: // no own symbol available -> send empty UIInfo
                    {
                        // An empty info object tells the host there is no own symbol. Returning
                        // null would instead mean that no GUI is available.
                        ret = new QuaneVelUserInterfaceInformation();
                        break;
                    }
                //End case
                default:
                    ret = base.GetUserInterfaceControlName(typ,
                                                           typinfo);
                    break;
            } // End switch

            return ret;
        }



        /// <summary>
        /// Handle start of a addin (dtm, bus, addin)
        /// </summary>
        /// <param name="typ">type of addin</param>
        /// <param name="typinfo">additional info about addin</param>
        /// <returns>additional info about addin</returns>
        protected override string OnStartApplication(QuaneVelEnumUserinterfaceType typ, 
                                                     string typinfo)
        {
            // Empty for every type except Symbol. For Symbol the same GUID is returned and used as
            // the invoke id.
            string ret = "";

            try
            {
                PWDebug.TraceIn();

                if (typ == QuaneVelEnumUserinterfaceType.Symbol)
                {
                    // A fresh GUID on each start, so each modal show has its own invoke id.
                    ret = clsGuid.GetGuid();
                    this.UIKernel.BeginShowModalWindow(ret, // InvokeId -> return from POBegin.....() or fromPOShow.....()
                                                       this.UIKernel,	// PWDescriptor
                                                       QuaneVelEnumUserinterfaceType.Symbol,               // PWUserinterface 
                                                       "",          // PWUserinterfaceInfo, leer wenn nur ein UI pro Addin vorhanden
                                                       null,
                                                       null,
                                                       null);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }

            return ret;
        }

        #endregion

        #region Language
        /// <summary>
        /// Calls when the Language changed 
        /// </summary>
        protected override void OnLanguage()
        {
            base.OnLanguage();

            if (m_Language != null)
            {
                // The LCID must be set before GetString, or the lookup below uses the previous
                // language.
                m_Language.SetLanguageLCID(Language);

                // Menu
                m_ManageMenuStr = m_Language.GetString("ctrlUIWPFPackageList", "ctrlUIWPFPackageList", "Manage Package(s)", new string[] { });
            }
        }



        #endregion


        internal void TriggerErrorMessage(string errorMessage)
        {
            // A new GUID is used for every call, so each message becomes a separate entry in the
            // host error list.
            this.UIKernel.QuaneVelKernel.ErrorHandler.BeginAdd(IxmeLix5.clsGuid.GetGuid(),
                                                               this,
                                                               errorMessage,
                                                               null,
                                                               null);
        }

        /// <summary>
        /// Relative root handed to the catalogue scan. It must match the tail of the folder used in
        /// IdtmFdiDataPath.
        /// </summary>
        private string dtmRootPath = @"CodeWrights\iDTM-FDI QuaneVel";

        internal void TriggerCatalogUpdate()
        {
            // Hosts whose Action object does not implement the newer interface get no rescan at
            // all.
            PWID.Interfaces.IQuaneVelAction2 devAction =  this.UIKernel.QuaneVelKernel.Action as PWID.Interfaces.IQuaneVelAction2;
            if (devAction != null)
            {
                // No cancellation is possible, and no callback or state object is passed.
                System.IAsyncResult ar = devAction.BeginScanDeviceCatalogue(IxmeLix5.clsGuid.GetGuid(),
                                                                            System.Threading.CancellationToken.None,
                                                                            dtmRootPath,
                                                                            null,
                                                                            null);
                // Calling End right after Begin blocks the caller until the scan finishes. The
                // result is not used.
                bool success = devAction.EndScanDeviceCatalogue(ar);
                
            }


        }

        #region Accessor

        /// <summary>
        /// Access to Language Server
        /// </summary>
        internal Language LanguageWpf { get { return m_Language; } }

        #endregion

    }
    // End Addin class
}
