/*
 * Registers the add-in with its descriptor and information, then reads the stored cycle time from
 * the current user's registry settings in InitializeObject. InitializeObject must run first
 * because it creates the language object: OnLanguage and GetString fall back to default texts
 * while it is null. SetMenu and GetUserInterfaceControlName work as a pair; the project-menu entry
 * they offer opens the WPF view. GetString caches texts under a lock until the next language
 * change. UnloadObject disposes the language object only after the base class agreed to unload.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using PWBaseAddin.BaseClasses;
using PWID;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace PWDiagnosisDeviceStateManager
{
    /// <summary>
    /// The diagnosis-state add-in: adds the "Device State" entry to the project menu, opens the WPF
    /// view ctrlUIWPFDiagnosisState over the kernel's project, keeps the cycle time of the cyclic
    /// diagnosis update in the user's registry settings and hands out its texts.
    /// </summary>
    public class AddinBase : clsPWBaseAddin
    {
        private const string CLANGUAGEFILE = "PWDIAGNOSISDEVICESTATEMANAGERLNG";
        /// <summary>
        /// Fallback cycle time in ms, used when the registry holds no value or one that is not a
        /// positive integer.
        /// </summary>
        private const int CDEFAULT_CYCLE_TIME = 1000;

        /// <summary>
        /// Exists only between InitializeObject and UnloadObject; while null, texts keep their
        /// defaults.
        /// </summary>
        private clsLanguage m_MainLanguage;
        /// <summary>
        /// Serialises access to m_LanguageStrings so the check-then-Add in GetString cannot add one
        /// key twice, which Dictionary.Add would reject with an exception.
        /// </summary>
        private readonly object m_LockObject = new object();
        /// <summary>
        /// Item to text cache for GetString; OnLanguage clears it so texts are looked up again in
        /// the new language.
        /// </summary>
        private readonly Dictionary<string, string> m_LanguageStrings = new Dictionary<string, string>();
        private string m_DeviceStateStr = "Device State";
        private int m_CycleTimeInterval = CDEFAULT_CYCLE_TIME;

        public AddinBase()
          : base(GlobalConstants.CCLASSUUID_AddinBase)
        {
            SetQuaneVelDescriptor(GlobalConstants.CVERSION);
            SetQuaneVelInformation("Diagnosis Device State Manager", "QuaneVel diagnosis device state addin", null, "QuaneVel Consortium e.V.", null);
        }

        /// <summary>
        /// The kernel the add-in works on.
        /// </summary>
        public IQuaneVelKernel SOLRIREL
        {
            get { return UIKernel == null ? null : UIKernel.QuaneVelKernel; }
        }

        /// <summary>
        /// The project's persistent data of this add-in (created on first use); null without a database.
        /// </summary>
        public IQuaneVelPersistentDataItem PersistentDataItem
        {
            get
            {
                IQuaneVelKernel kernel = SOLRIREL;
                if (kernel == null || kernel.Database == null)
                {
                    return null;
                }
                // The Begin and End calls are chained, so the item is fetched synchronously.
                return kernel.Database.EndAddPersistentObject(kernel.Database.BeginAddPersistentObject(this, null, null));
            }
        }

        /// <summary>
        /// The cycle time (ms) of the cyclic diagnosis update, kept under the user's settings.
        /// </summary>
        public int CycleTimeInterval
        {
            get { return m_CycleTimeInterval; }
            set
            {
                // Stored without a range check; a 0 or negative value written here is rejected on
                // the next load, which then falls back to 1000.
                m_CycleTimeInterval = value;
                clsRegistry.SetRegValue(Registry.CurrentUser, GlobalConstants.CREG_PATH_CURRENTUSER_SETTINGS, GlobalConstants.CCLASSUUID_AddinBase, GlobalConstants.CCYCLE_TIME_KEYNAME, m_CycleTimeInterval.ToString());
            }
        }

        protected override bool InitializeObject()
        {
            IQuaneVelSystemInformation info = UIKernel.QuaneVelKernel.UserInterface.SystemInformation;
            m_MainLanguage = new clsLanguage(info, CLANGUAGEFILE, "");
            int cycle;
            // The registry default is "1000", so a missing key yields 1000. "250" gives 250, while
            // "0", "-5" or "abc" leave the field at 1000.
            if (int.TryParse(clsRegistry.GetRegValue(Registry.CurrentUser, GlobalConstants.CREG_PATH_CURRENTUSER_SETTINGS, GlobalConstants.CCLASSUUID_AddinBase, GlobalConstants.CCYCLE_TIME_KEYNAME, CDEFAULT_CYCLE_TIME.ToString()).ToString(), out cycle) && cycle > 0)
            {
                m_CycleTimeInterval = cycle;
            }
            return true;
        }

        protected override void OnLanguage()
        {
            base.OnLanguage();
            // The cache is cleared even without a language object, so stale texts never survive a
            // language change.
            m_LanguageStrings.Clear();
            if (m_MainLanguage == null)
            {
                return;
            }
            // The language must be switched before the lookup, or the caption comes from the
            // previous language.
            m_MainLanguage.SetLanguageLcid(Language);
            m_DeviceStateStr = m_MainLanguage.GetString("clsAddin", "DeviceState", "Device State");
        }

        protected override void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
        {
            if (typ == QuaneVelEnumMenuTyp.Project && WPFControlUISupported)
            {
                // The SOLRIREL null check short-circuits before Project is touched. The entry's
                // flag is true only when the project collection holds at least one entry. The node
                // id, or "" without a node, is passed as type info.
                menu.Add(new QuaneVelMenuItem(true, m_DeviceStateStr, false, SOLRIREL != null && SOLRIREL.Project.Collection.Count > 0, null, null, QuaneVelEnumUserinterfaceType.Userinterface, node == null ? "" : node.Id));
            }
        }

        protected override QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            if (typ == QuaneVelEnumUserinterfaceType.Userinterface && WPFControlUISupported)
            {
                // The control is named by its full type name and shown non-modally.
                return new QuaneVelUserInterfaceInformation("PWDiagnosisDeviceStateManager.GUI.ctrlUIWPFDiagnosisState", QuaneVelEnumWindowDisplayTyp.NotModalVisible);
            }
            return base.GetUserInterfaceControlName(typ, typinfo);
        }

        protected override bool UnloadObject()
        {
            // If the base class refuses to unload, the language object is kept so the add-in stays
            // usable.
            if (!base.UnloadObject())
            {
                return false;
            }
            if (m_MainLanguage != null)
            {
                m_MainLanguage.Dispose();
                m_MainLanguage = null;
            }
            return true;
        }

        /// <summary>
        /// The text of an item in the current language, its default when the language file lacks it,
        /// with the fill items put in.
        /// </summary>
        internal string GetString(string item, string defvalue, params string[] fillitems)
        {
            string text = defvalue;
            lock (m_LockObject)
            {
                // A cached text wins over this call's defvalue, so the first default passed for an
                // item sticks until the next language change.
                if (m_LanguageStrings.ContainsKey(item))
                {
                    text = m_LanguageStrings[item];
                }
                else if (m_MainLanguage != null)
                {
                    text = m_MainLanguage.GetString("Strings", item, defvalue);
                    // Only looked-up texts are cached; calls made before InitializeObject are not
                    // cached and return defvalue.
                    m_LanguageStrings.Add(item, text);
                }
            }
            if (fillitems != null)
            {
                // The fill step runs outside the lock on the local copy, so the cached text keeps
                // its placeholders.
                text = IxmeLix.Language.Classes.Language.FillString(text, fillitems);
            }
            return text;
        }
    }
}
