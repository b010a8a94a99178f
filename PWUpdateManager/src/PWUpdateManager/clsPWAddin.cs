/*
 * Update-manager add-in that registers with the Consts identifier and offers one "Update Service
 * State" menu entry. Which menu shows the entry depends on WPFControlUISupported, and the entry
 * only appears when the kernel's UpdateManager is non-null. The entry's interface type is
 * MainWindow, which GetUserInterfaceControlName resolves to the WPF tab control
 * ctrlUIWPFUpdateManager or to the scalable modal ctrlUpdateManager, using the same WPF flag. The
 * File interface type gets an empty control description, while OnStartApplication opens a modal
 * window for it under a fresh guid.
 */
using System;
using System.Collections.Generic;
using PWBaseAddin.BaseClasses;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix.Language.Classes;
using IxmeLix5;

namespace PWUpdateManager
{
    /// <summary>
    /// Hauptklasse UpdateManager
    /// </summary>
    public class clsPWAddin : clsPWBaseAddin
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="clsPWAddin" />-Klasse.
        /// </summary>
        public clsPWAddin()
            : base(Consts.CADDIN_ID)
        {
            SetQuaneVelInformation("PWUpdateManager", "QuaneVel UpdateManager Addin", null, "Example Software Group", null);
        }

        #region Overrides of clsPWBaseAddin

        /// <inheritdoc />
        /// <summary>
        /// Fügt dem Kontextmenu eines Bereiches eigene Menueinträge hinzu oder ändert Eigenschaften vor dem Anzeigen.
        /// </summary>
        /// <param name="menu">        muss gefüllt werden.</param>
        /// <param name="typ">         Bereich das Kontextmenu.</param>
        /// <param name="node"> 
        /// Optionales Projektelement zu dem das Kontextmenu angezeigt werden soll.</param>
        protected override void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ,
            IQuaneVelProjectNode node)
        {
            // The two cases test the WPF flag in opposite ways, so a host shows the entry in
            // exactly one menu: Extras for WPF, the base tree view otherwise. Other menu types add
            // nothing.
            switch (typ)
            {
                case QuaneVelEnumMenuTyp.Extras:
                {
                    if (WPFControlUISupported && UIKernel.QuaneVelKernel.UpdateManager != null)
                    {
                        // The entry carries interface type MainWindow, which
                        // GetUserInterfaceControlName maps to a control.
                        menu.Add(new QuaneVelMenuItem(true, "Update Service State", false, true, null, null, QuaneVelEnumUserinterfaceType.MainWindow));
                    }

                    break;
                }

                case QuaneVelEnumMenuTyp.BaseTreeView:
                {
                    if (!WPFControlUISupported && UIKernel.QuaneVelKernel.UpdateManager != null)
                    {
                        menu.Add(new QuaneVelMenuItem(true, "Update Service State", false, true, null, null, QuaneVelEnumUserinterfaceType.MainWindow));
                    }

                    break;
                }
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Returns the name of the user control depending on the information type.
        /// </summary>
        /// <param name="typ">The type.</param>
        /// <param name="typinfo">The typinfo.</param>
        /// <returns>
        /// interface information
        /// </returns>
        protected override QuaneVelUserInterfaceInformation GetUserInterfaceControlName(
            QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            QuaneVelUserInterfaceInformation uiControl;

            switch (typ)
            {
                case QuaneVelEnumUserinterfaceType.MainWindow:
                {
                    // The WPF flag must match the one used in SetMenu, so a WPF host gets the
                    // tab-window control and other hosts get the scalable modal control.
                    uiControl = WPFControlUISupported
                        ? new QuaneVelUserInterfaceInformation("PWUpdateManager.ctrlUIWPFUpdateManager",
                            QuaneVelEnumWindowDisplayTyp.TabWindow)
                        : new QuaneVelUserInterfaceInformation("PWUpdateManager.ctrlUpdateManager",
                            QuaneVelEnumWindowDisplayTyp.ModalWindowScalable);
                    break;
                }

                case QuaneVelEnumUserinterfaceType.File:
                {
                    // File has no named control here; OnStartApplication opens its window instead.
                    uiControl = new QuaneVelUserInterfaceInformation();
                    break;
                }

                default:
                {
                    // Other interface types fall back to the base add-in's mapping.
                    uiControl = base.GetUserInterfaceControlName(typ, typinfo);
                    break;
                }
            }

            return uiControl;
        }

        /// <inheritdoc />
        protected override string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            // Stays empty for non-File types, and when the guid call itself throws.
            string guid = "";
            try
            {
                PWDebug.TraceIn();
                if (typ == QuaneVelEnumUserinterfaceType.File)
                {
                    // A new guid identifies the modal window and is returned to the caller.
                    guid = clsGuid.GetGuid();
                    UIKernel.BeginShowModalWindow(guid, UIKernel, QuaneVelEnumUserinterfaceType.File, "", null, null, null);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Exceptions are shown and not rethrown, so a guid set before BeginShowModalWindow
                // failed is still returned.
                PWDebug.ShowException(ex);
            }

            return guid;
        }

        #endregion

        /// <summary>
        /// The result comes from defvalue alone. Because fillitems is a params array, calling with
        /// no extra arguments gives an empty array rather than null, so FillString still runs. For
        /// example, GetString("x", "Hello {0}", "Bob") fills defvalue with "Bob".
        /// </summary>
        internal string GetString(string item, string defvalue, params string[] fillitems)
        {
            string sRet = defvalue;
            if (fillitems != null)
            {
                sRet = IxmeLix.Language.Classes.Language.FillString(sRet, fillitems);
            }

            return sRet;
        }
    }
}
