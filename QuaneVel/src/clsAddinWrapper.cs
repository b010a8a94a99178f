/*
 * Discovers add-ins in the registry, loads and initialises them, and wraps each loaded add-in
 * kernel so the host can query its menus, show its user interfaces and unload it.
 * FactoryGetAddinDescriptions builds a static catalogue once, from two registry areas.
 * FactoryLoadAddins filters that catalogue by command-line mode and per-add-in settings, and
 * FactoryLoadAddin creates a wrapper only when initialisation succeeds. Each wrapper caches menu
 * lists per menu type and project node, and drops them when the add-in raises its menu-changed
 * event or the language changes. UnloadAddin closes the add-in's windows before unloading the
 * kernel, and Dispose detaches the event handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.EventArgs;
using PWID.Classes;

namespace QuaneVel
{
    public class clsAddinWrapper: IxmeLix5.clsPWBase
    {
        /// <summary>
        /// Ids skipped in both catalogue loops; ids are upper-cased before lookup, so the stored
        /// entries must stay upper-case to match.
        /// </summary>
        static List<string> m_AbandonedAddinIdList = null;
        /// <summary>
        /// Ids tested by IsInternalAddin; the static constructor creates it empty.
        /// </summary>
        static List<string> m_InternalAddinIdList = null;

        /// <summary>
        /// Catalogue keyed by add-in id, built on the first call to FactoryGetAddinDescriptions and
        /// returned unchanged by every later call.
        /// </summary>
        private static Dictionary<string, clsAddinDesc> m_AddinDescList = null;

        /// <summary>
        /// Re-entry guard for UnloadAddin; while it is set, a nested call returns false without
        /// doing anything.
        /// </summary>
        private bool m_UnloadActive = false;
        /// <summary>
        /// The loaded kernel; it becomes null after a successful UnloadAddin or a completed
        /// Dispose, after which Addin returns null.
        /// </summary>
        private IQuaneVelAddinKernel m_Addin = null;
        private clsAddinDesc m_AddinDesc = null;
        /// <summary>
        /// Menu cache keyed by MenuListHash; every read and write of it happens under a lock on
        /// this dictionary.
        /// </summary>
        private Dictionary<string, ReadOnlyCollection<PWID.Classes.QuaneVelMenuItem>> m_MenuList = null;

        /// <summary>
        /// Creates the add-in object registered for addindesc and initialises it. Returns a
        /// wrapper, or null when the object cannot be created or initialisation reports failure.
        /// </summary>
        public static clsAddinWrapper FactoryLoadAddin(clsAddinDesc addindesc)
        {          
            clsAddinWrapper ret = null;

            IQuaneVelAddinKernel addin = 
                 (IQuaneVelAddinKernel)modAssemby.LoadObjectByReg(addindesc.RegBasePath, addindesc.RegSection, "IQuaneVelAddinKernel");
            if (addin!= null)
            {
                // Initialisation is requested with the host object; a null async result is treated
                // as a start failure and leads to the disabling branch below.
                IAsyncResult asyncresult  = addin.BeginInitialise(modGlobalVariables.PWPO, null, null);
                if (asyncresult != null)
                {
                    if (addin.EndInitialise(asyncresult))
                    {
                        ret = new clsAddinWrapper(addin, addindesc);
                    }
                    // The language is sent whenever initialisation was started, even when
                    // EndInitialise returned false and no wrapper is created; this call is not
                    // awaited.
                    addin.BeginSetLanguage(modGlobalVariables.MainLanguage.SelectedLCID, null, null);
                }
                else
                {
                    // Not okay try to change reg key
                    object tmp = IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, addindesc.RegBasePath, "PWADDIN_SETTINGS", addindesc.RegSection, null);
                    // Without a settings value, the add-in's own State value is read, defaulting
                    // to -1 so that a missing value does not lead to disabling.
                    if (tmp == null)
                    {
                        tmp = IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, addindesc.RegBasePath, addindesc.RegSection, "State", -1);
                    }
                    // Only a value equal to 1 leads to the error message and to State being
                    // written as 0.
                    if ( Operators.ConditionalCompareObjectEqual(tmp, 1, false))
                    {
                        // The section's default value names the add-in in the message; when it is
                        // empty, a PWADDIN path built from the section name is shown instead.
                        string s = Conversions.ToString(IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, addindesc.RegBasePath, addindesc.RegSection, "", ""));
                        if (Operators.CompareString(s, "", false) == 0)
                        {
                            s = "PWADDIN\\" + addindesc.RegSection;
                        }

                        modMessage.ShowMessage(modMessage.MSG_ADDIN_DISABLE, PWID.Enumerations.QuaneVelEnumMessageTypes.ERROR_OCCURED, 0, s);
                        IxmeLix5.clsRegistry.SetRegValue(Registry.LocalMachine, addindesc.RegBasePath, addindesc.RegSection, "State", 0);
                    }
                }
            }

            return ret;
        }

       
        /// <summary>
        /// Loads each enabled catalogue entry and returns the wrappers keyed by id. A force id
        /// (compared case-insensitively) enables only its match, but in non-exclusive mode the
        /// other add-ins are still decided by their registry setting. Examples: exclusive mode
        /// without a force id loads every entry; exclusive with force X loads only X; non-exclusive
        /// with force X loads X plus each add-in whose setting is 1.
        /// </summary>
        public static Dictionary<string, clsAddinWrapper> FactoryLoadAddins(bool exclusivaddinmode, string forceaddinid)
        {
            Dictionary<string, clsAddinWrapper> ret = new Dictionary<string, clsAddinWrapper>();
            string basepath = modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath;

            foreach (KeyValuePair<string, clsAddinDesc> entry in FactoryGetAddinDescriptions() )
            {
                clsAddinDesc addindesc = entry.Value;
                bool enableddock = true;

                bool forced = false;

                if ( !string.IsNullOrEmpty(forceaddinid))
                {
                    enableddock = (string.Compare(addindesc.Id, forceaddinid, true) == 0);
                    forced = enableddock;
                }
                if ( ! exclusivaddinmode && ! forced)
                {
                    // The PWADDIN_SETTINGS value for the id must equal 1; when it is absent, the
                    // description's AddinState is used as the default.
                    enableddock = Operators.ConditionalCompareObjectEqual(IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, basepath, "PWADDIN_SETTINGS", addindesc.Id, addindesc.AddinState), 1, false);
                }
     
                if (enableddock)
                {
                    clsAddinWrapper addin = FactoryLoadAddin(addindesc);
                    if (addin != null)
                    {
                        // Ids cannot collide here because they come from the catalogue
                        // dictionary's keys.
                        ret.Add(addindesc.Id, addin);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the add-in catalogue and builds it on first use: first the add-ins under the
        /// product's PWADDIN key with version 0, then vendor add-ins whose required product version
        /// is in range. The cached dictionary itself is returned, so changes a caller makes to it
        /// persist.
        /// </summary>
        public static Dictionary<string, clsAddinDesc> FactoryGetAddinDescriptions()
        {
            if (m_AddinDescList == null)
            {
                m_AddinDescList = new Dictionary<string, clsAddinDesc>();

                Collection uids;
                int i, cnt;
                clsAddinDesc desc;

                string subkey = modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath + "PWADDIN";
                uids = IxmeLix5.clsRegistry.EnumerateSections(Registry.LocalMachine, subkey);
                if (uids == null)
                {
                    uids = new Collection();
                }

                cnt = uids.Count;
                // The registry helper returns a one-based Collection, so the loop runs from 1 to
                // Count.
                for (i = 1; i <= cnt; i++)
                {
                    desc = new clsAddinDesc(Conversions.ToString(uids[i]), subkey, 0);

                    // Upper-casing makes the abandoned-id test independent of the case used in the
                    // registry.
                    if (! m_AbandonedAddinIdList.Contains(desc.Id.ToUpper()))
                    {
                        m_AddinDescList.Add(desc.Id, desc);
                    }
                }

               
                // Second loop
                subkey = @"Software\QuaneVel\VENDORADDINS";
                uids = IxmeLix5.clsRegistry.EnumerateSections(Registry.LocalMachine, subkey);
                if (uids == null)
                {
                    uids = new Collection();
                }

                string val = "6.3.0.29";
                long currentrelease;
                string[] buildvers = val.Split('.');
                currentrelease = 0;
                for (i = 0; i <= 3; i++)
                {
                    if (i < buildvers.Length)
                    {
                        currentrelease = (long)Math.Round(currentrelease * 1000.0 + Conversion.Val(buildvers[i]));
                    }
                    else
                    {
                        currentrelease *= 1000L;
                    }
                }

                long minimumversion = 5;
                minimumversion *= 1000;
                minimumversion *= 1000;
                minimumversion *= 1000;

                // Vendor entries are gathered here first so that several sections with the same id
                // can be reduced to the highest version before they enter the catalogue.
                IxmeLix5.clsCollection tmpaddins = new IxmeLix5.clsCollection();

                // Find entries of addins 

                cnt = uids.Count;
                for (i = 1; i <= cnt; i++)
                {
                    // The section's Key value gives the add-in id; when it is absent, the section
                    // name itself is used.
                    string addinid = Conversions.ToString( IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, subkey, Conversions.ToString(uids[i]), "Key", RuntimeHelpers.GetObjectValue(uids[i])));

                    if (m_AbandonedAddinIdList.Contains(addinid.ToUpper()))
                    {
                        // An empty id makes the test below skip this entry.
                        addinid = "";
                    }


                    // Ids already found under PWADDIN take precedence over vendor entries with the
                    // same id.
                    if (Operators.CompareString(addinid, "", false) != 0 && !m_AddinDescList.ContainsKey(addinid))
                    {
                        string addinversion = Conversions.ToString(IxmeLix5.clsRegistry.GetRegValue(Registry.LocalMachine, subkey, Conversions.ToString(uids[i]), "QuaneVelVersion", ""));

                        long addinmin_version;
                        if (Operators.CompareString(addinversion, "", false) != 0)
                        {
                            addinmin_version = 0;
                            int j = 0;
                            do
                            {

                                try
                                {
                                    addinmin_version = (long)Math.Round(addinmin_version * 1000.0 + Conversion.Val(IxmeLix5.clsStringUtil.NextString(ref addinversion, ".")));
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    // A part that cannot be parsed invalidates the entry; -1 then
                                    // fails the range test below.
                                    addinmin_version = -1;
                                    ProjectData.ClearProjectError();
                                    break;
                                }

                                j += 1;
                            } while (j <= 3);
                            // Text left over after four parts means the string has more than four
                            // parts, which also invalidates the entry.
                            if (Operators.CompareString(addinversion, "", false) != 0)
                            {
                                addinmin_version = -1;
                            }
                        }
                        else
                        {
                            // A vendor add-in without a QuaneVelVersion value counts as requiring
                            // the current release, so it always passes the range test.
                            addinmin_version = currentrelease;
                        }

                        // Accepts only required versions from 5000000000 up to the current
                        // release, both bounds inclusive; -1 always fails the lower bound.
                        if ((addinmin_version >= minimumversion) & (currentrelease >= addinmin_version))
                        {
                            var cnt2 = tmpaddins.Count;
                            // Among vendor entries with the same id only the higher required
                            // version survives: a higher one replaces the stored entry, and an
                            // equal or lower one is discarded by setting its version to -1.
                            for (int j = 1; j <= cnt2; j++)
                            {   // Remove older version
                                desc = (clsAddinDesc)tmpaddins.Item(j);
                                if (Operators.CompareString(desc.Id, addinid, false) == 0)
                                {
                                    if (addinmin_version > desc.VersionNumber)
                                    {   // replace old Version
                                        // Removing shifts the later items, which does not matter
                                        // because the loop ends right after.
                                        tmpaddins.Remove(j);
                                    }
                                    else
                                    {   // do not replace old version - remove from newlist
                                        addinmin_version = -1;
                                    }
                                    break;
                                }
                            }
                            // Entries discarded above carry -1 and are not added.
                            if (addinmin_version > 0)
                            {
                                desc = new clsAddinDesc(addinid, subkey, addinmin_version);
                                tmpaddins.Add(desc);
                            }
                        }
                    }
                }
                // Surviving vendor descriptions join the catalogue only after every section has
                // been compared.
                cnt = tmpaddins.Count;
                for (i = 1; i <= cnt; i++)
                {
                    desc = (clsAddinDesc)tmpaddins.Item(i);
                    m_AddinDescList.Add(desc.Id, desc);
                }
            }


            return m_AddinDescList;
        }

        /// <summary>
        /// Case-insensitive membership test done by upper-casing id; a null id throws.
        /// </summary>
        public static bool IsInternalAddin(string id)
        {
            return (m_InternalAddinIdList.Contains(id.ToUpper()));
        }

        /// <summary>
        /// Runs before any static member is used, so both id lists exist before the catalogue is
        /// first built and the abandoned-id tests cannot hit a null list.
        /// </summary>
        static clsAddinWrapper()
        {
            m_AddinDescList = null;

            m_AbandonedAddinIdList = new List<string>();

            m_AbandonedAddinIdList.Add("{46D40014-EF62-42A1-82D9-83CEF704E978}");
            m_AbandonedAddinIdList.Add("{4B288AF5-5C9F-4092-A5B5-69E46B101BB5}");
            m_AbandonedAddinIdList.Add("{5BF9A816-4768-474F-98AB-4A82DEDAFE7B}");
            m_AbandonedAddinIdList.Add("{5F25B385-9066-4CEA-869C-7ED38A22EF80}");
            m_AbandonedAddinIdList.Add("{D9A8E21A-4043-49A9-86BC-2F14FBB2EA4D}");
            m_AbandonedAddinIdList.Add("{78C576A9-7A11-4661-AD43-7D11BFF41E0B}");
            m_AbandonedAddinIdList.Add("{C8BADB3D-FC06-4C8B-9219-7715DD652B6D}");
            m_AbandonedAddinIdList.Add("{A42BF6D6-B81F-4AFC-AA1E-E57B848CBC79}");
            m_AbandonedAddinIdList.Add("{C8AC2041-0BCB-4268-84CE-E226F7734521}");
            m_AbandonedAddinIdList.Add("{7BE40D8A-F53B-4616-8D53-78134D422951}");
            m_AbandonedAddinIdList.Add("{34258A47-4C99-412E-B39A-50EFA4E79DF0}");

            m_InternalAddinIdList = new List<string>();
        }

        /// <summary>
        /// Subscribes to the add-in's menu-changed event so that cached menus can be invalidated;
        /// Dispose removes the subscription.
        /// </summary>
        public clsAddinWrapper(IQuaneVelAddinKernel addin, clsAddinDesc addindesc) 
        {
            m_Addin = addin;
            m_AddinDesc = addindesc;
            m_MenuList = new Dictionary<string, ReadOnlyCollection<PWID.Classes.QuaneVelMenuItem>>();
            addin.MenuChangedEvent += Addin_MenuChanged;

        }

        /// <summary>
        /// When disposing is true, the event handler is detached; if that throws, the exception is
        /// shown, false is returned and the references are kept. When disposing is false, the
        /// references are simply cleared.
        /// </summary>
        protected override bool Dispose( bool disposing)
        {
            bool ret = false;

            if ( disposing)
            {
                try
                {
                    // Has not been removed
                    if ( m_Addin != null)
                    {
                        m_Addin.MenuChangedEvent -= Addin_MenuChanged;
                    }
                    ret = true;
                }
                catch (Exception e)
                {   //  Do not stop starting and halting
                    IxmeLix5.PWDebug.ShowException(e);
                }
            }
            else
            {
                ret = true;
            }

            if ( ret)
            {
                m_Addin = null;
                m_AddinDesc = null;
            }

            return ret;
        }

        /// <summary>
        /// Returns the add-in's menu for typ and node and asks modUseCase only on a cache miss. The
        /// lock is released during that call, so two threads that miss at the same time may both
        /// fetch, and the later write wins. A null result is cached as well and returned on later
        /// hits.
        /// </summary>
        public ReadOnlyCollection< PWID.Classes.QuaneVelMenuItem> GetMenuList( PWID.Enumerations.QuaneVelEnumMenuTyp typ, PWID.Interfaces.IQuaneVelProjectNode node)
        {

            ReadOnlyCollection<PWID.Classes.QuaneVelMenuItem> ret = null;

            string hashkey = MenuListHash(typ, node);

            bool HasData = false;
            lock ( m_MenuList)
            {
                if ( m_MenuList.ContainsKey(hashkey))
                {
                    ret =  m_MenuList[hashkey];
                    HasData = true;
                }
            }

            if ( ! HasData)
            {
                ret = modUseCase.GetAddinMenu(m_Addin, typ, node);
                lock ( m_MenuList)
                {
                    m_MenuList[hashkey] = ret;
                }
            }

            return ret;
        }


        /// <summary>
        /// Clears every cached menu before passing on the new LCID, because menu texts such as the
        /// monitor's Extras entry are read in the selected language; the add-in call is started but
        /// not awaited.
        /// </summary>
        public void SetLanguage(int lcid)
        {

            lock ( m_MenuList)
            {
                m_MenuList.Clear();
            }

            Addin.BeginSetLanguage( lcid, null, null);
        }

        /// <summary>
        /// UIs of executable type are started through BeginStartApplication and
        /// EndStartApplication, and count as shown when a non-empty window id comes back. Other UIs
        /// go through the modal window helper and leave the result false. Any exception is shown
        /// and yields false.
        /// </summary>
        public bool ShowModalUI( PWID.Enumerations.QuaneVelEnumUserinterfaceType uityp, string uitypinfo)
        {
            bool ret = false;

            try
            {
                IxmeLix5.PWDebug.TraceIn();

                PWID.Enumerations.QuaneVelEnumWindowDisplayTyp DisplayTyp = default(PWID.Enumerations.QuaneVelEnumWindowDisplayTyp);
                bool invokewithexeprozess = false;
                modUseCase.GetUserInterfaceProgId(Addin, uityp, uitypinfo, ref DisplayTyp, ref invokewithexeprozess);

                if (DisplayTyp == PWID.Enumerations.QuaneVelEnumWindowDisplayTyp.WindowAppType_Executable)
                {   // Not a modal window
                    IAsyncResult result = Addin.BeginStartApplication( uityp, uitypinfo, null, null);
                    if (result != null)
                    {
                        // An empty string from the add-in means that no window was started or
                        // brought to the front.
                        ret = Operators.CompareString(Addin.EndStartApplication(result), "", false) != 0;
                    }

                }
                else
                {
                    IxmeLix5.AsyncActionHelper.ShowModalWindow(modGlobalVariables.PWPOUiKernel, Addin, uityp, uitypinfo);
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Closes the add-in's windows and then unloads its kernel; returns true on success or when
        /// the add-in is already unloaded. A re-entrant call during an unload returns false. On
        /// failure the kernel is kept and, unless forceunload is set, the user is told that
        /// unloading is not possible.
        /// </summary>
        internal bool UnloadAddin( bool forceunload = false)
        {
            bool ret = false;

            if ( ! m_UnloadActive)
            {
                m_UnloadActive = true;

                try
                {
                    IQuaneVelAddinKernel addin = m_Addin;

                    if (addin != null)
                    {
                        ReadOnlyCollection<IQuaneVelWindow> windows =  modGlobalVariables.PWPO.WindowCollection;
                        ret = true;

                        // Project-node and plain add-ins first close the shared windows identified
                        // by these UiTypInfo values. Every matching window is tried even after one
                        // fails, and any failure skips the steps below.
                        switch (m_Addin.AddinTyp)
                        {
                            case PWID.Enumerations.QuaneVelEnumAddinTyp.ADDINTYP_PROJECTNODE:
                                foreach (IQuaneVelWindow win in windows)
                                {
                                    if (Operators.CompareString(win.UiTypInfo, "{6CFE2534-1F78-4b30-AC8F-0A89CAAD974E}", false) == 0)
                                    {
                                        if (! IxmeLix5.AsyncActionHelper.UnloadWindow(win))
                                        {
                                            ret = false;
                                        }
                                    }
                                }
                                break;
                            case PWID.Enumerations.QuaneVelEnumAddinTyp.ADDINTYP_PLAIN:
                                foreach (IQuaneVelWindow win in windows)
                                {
                                    if (Operators.CompareString(win.UiTypInfo, "{4D7C5625-6687-4dc5-A7F8-B6D5EBDF045C}", false) == 0)
                                    {
                                        if (! IxmeLix5.AsyncActionHelper.UnloadWindow(win))
                                        {
                                            ret = false;
                                        }
                                    }
                                }
                                break;
                        }
                        //Unload Windows

                        if ( ret)
                        {
                            // Windows whose Source is this add-in are gathered first and then
                            // closed; the first window that cannot be closed ends the loop with
                            // false.
                            List<IQuaneVelWindow> removewindows=new List<IQuaneVelWindow>();
                            foreach (IQuaneVelWindow win in windows)
                            {
                                if (win.Source == addin)
                                {
                                    removewindows.Add(win);
                                }
                            }
                            foreach (IQuaneVelWindow win in removewindows)
                            {
                                if (! IxmeLix5.AsyncActionHelper.UnloadWindow(win))
                                {
                                    ret = false;
                                    break;
                                }
                            }
                            removewindows = null;
                        }
                        //Unload Interface
                        if ( ret)
                        {
                            // The kernel is asked to unload only after all its windows are gone; a
                            // null async result counts as failure.
                            IAsyncResult result = m_Addin.BeginUnload( null, null);
                            if (result != null)
                            {
                                ret = m_Addin.EndUnload(result);
                            }
                            else
                            {
                                ret = false;
                            }
                        }

                        if (ret)
                        {
                            // Clearing the reference makes any later call take the
                            // already-unloaded path and return true.
                            m_Addin = null;
                        }
                        else if (! forceunload)
                        { 
                            modMessage.ShowMessage(modMessage.MSG_UNLOAD_ADDIN_NOT_POSSIBLE, PWID.Enumerations.QuaneVelEnumMessageTypes.ERROR_OCCURED, 0, "");
                        }
                    }
                    else
                    {
                        ret = true;
                    }
                }
                catch (Exception ex)
                {
                     // Exceptions are only logged; the finally block still clears the re-entry
                     // flag.
                     IxmeLix5.PWDebug.ShowData(1, "Unload Addin failed: " + ex.Message);
                }
                finally
                {
                    m_UnloadActive = false;
                }
            }

            return ret;
        }



        /// <summary>
        /// A UI counts as supported when modUseCase yields a non-empty ProgId or reports the
        /// executable display type.
        /// </summary>
        public bool UserInterfaceSupported(PWID.Enumerations.QuaneVelEnumUserinterfaceType uityp, string uitypinfo)
        {
            bool ret = false;

            PWID.Enumerations.QuaneVelEnumWindowDisplayTyp DispTyp = default(PWID.Enumerations.QuaneVelEnumWindowDisplayTyp);
            bool invokewithexeprozess = false;
            ret = Operators.CompareString(modUseCase.GetUserInterfaceProgId(Addin, uityp, uitypinfo, ref DispTyp, ref invokewithexeprozess), "", false) != 0;

            if (!ret)
            {
                ret = DispTyp == PWID.Enumerations.QuaneVelEnumWindowDisplayTyp.WindowAppType_Executable;
            }

            return ret;
        }


        public IQuaneVelAddinKernel Addin
        {
            get
            {
                return m_Addin;
            }
        }

        public clsAddinDesc AddinDesc
        {
            get
            {
                return this.m_AddinDesc;
            }

             
        }

        /// <summary>
        /// Builds the cache key from the enum name and, when a node is given, from its id: Extras
        /// with node id N1 gives Extras_N1, and without a node just Extras.
        /// </summary>
        private static string MenuListHash( PWID.Enumerations.QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
        {
            string ret = typ.ToString();
            if ( node != null)
            {
                ret += "_" + node.Id;
            }
            return ret;
        }

        /// <summary>
        /// Drops only the cache entry for the reported menu type and node, so the next GetMenuList
        /// call fetches it again while other entries stay.
        /// </summary>
        private void Addin_MenuChanged(object sender, PWID.EventArgs.QuaneVelEventMenuChangedArgs e)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                lock ( m_MenuList)
                {
                    string  key = MenuListHash(e.MenuTyp, e.ProjectNode);
                    if ( m_MenuList.ContainsKey(key))
                    {
                        m_MenuList.Remove(key);
                    }
                }
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException(ex);
            }

        }
    }

}
