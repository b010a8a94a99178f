using PWID.Intern.Interfaces;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;
using PWID.Intern.Enumerations;
using PWID;


namespace SOLRIREL
{
    /// <summary>
    ///   Applikation Kernel Objekt für die PWPOWinSrfBO Applikation
    /// </summary>
    public partial class clsSOLRIREL : clsPWBase, IQuaneVelKernel, IQuaneVelKernel2, IQuaneVelKernelInt, IQuaneVelErrorHandler, IQuaneVelLog, IQuaneVelControlInformation, IQuaneVelLoadAction, IQuaneVelAction2, IQuaneVelDiagnosis2, IQuaneVelCatalogue
    {
        #region device objects list (inialise etc.)
        private void ActionInitialiseDeviceObjectList(object state)
        {
            try
            {
                PWDebug.TraceIn();

                // The state must be the ActionParameterResult1<bool> built in
                // BeginInitialiseDeviceObjectList. Its Result1 carries the force-refresh flag, and
                // its AsyncResult is the AsyncResultNoResult that the caller waits on.
                ActionParameterResult1<bool> actionparameter = (ActionParameterResult1<bool>)state;
                AsyncResultNoResult ar = (AsyncResultNoResult)actionparameter.AsyncResult;

                Exception err = null;
                try
                {
                    object forcerefreshdevicecatalogue = actionparameter.Result1;

                    bool cataloguerefresh = false;

                    clsXml cataloguecacheld = null;
                    // The cached catalogue is used only if it exists, parses and has the expected
                    // version. Any other outcome leaves cataloguecacheld null, and that later
                    // requests a full scan.
                    if (File.Exists(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + @"QUANEVEL.CAT"))
                    {
                        cataloguecacheld = new clsXml();
                        try
                        {
                            cataloguecacheld.Load(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + @"QUANEVEL.CAT");
                        }
                        catch (Exception ex)
                        {
                            // A damaged or unreadable cache file is not an error. It is treated as
                            // if no cache were present.
                            cataloguecacheld = null;
                        }
                    }
                    if (((object)cataloguecacheld != null))
                    {
                        // A cache written under a different CCATALOGUE_VERSION is discarded, so an
                        // incompatible layout is never handed to LoadDeviceCatalogue.
                        if (Operators.ConditionalCompareObjectNotEqual(cataloguecacheld.GetInformation(@"QuaneVelCatalogue/QuaneVel/Version", null, ""), CCATALOGUE_VERSION, false))
                        {
                            cataloguecacheld = null;
                        }
                    }

                    if (((object)cataloguecacheld != null))
                    {
                        // m_PersDataCol is cleared and refilled under its own lock, so other
                        // threads never see a half-built collection.
                        lock (m_PersDataCol)
                        {
                            m_PersDataCol.Clear();

                            XmlElement xelement = cataloguecacheld.GetFirstElement(@"QuaneVelCatalogue/AdditionalNodes", null);
                            XmlElement xelementnode;
                            // Each child of AdditionalNodes yields one entry, keyed by its Id,
                            // with the Data text of its NodeData element as the value. An empty
                            // AdditionalNodes element leaves the collection empty.
                            Object xnode = cataloguecacheld.GetFirstChildElement(xelement);
                            while ((xnode != null))
                            {
                                xelementnode = cataloguecacheld.GetFirstElement(@"NodeData", (XmlElement)xnode);
                                m_PersDataCol.Add(cataloguecacheld.GetInformationByElement((XmlElement)xnode, @"Id", ""),
                                                  cataloguecacheld.GetInformation(@"Data", xelementnode, ""));
                                xnode = cataloguecacheld.GetNextElement((XmlElement)xnode);
                            }
                        }
                    }
                    else
                    {
                        // With no usable cache, a rescan is requested. It can still be overruled
                        // by the user-role check below.
                        cataloguerefresh = true;
                    }

                    IQuaneVelDeviceInt docint = null;
                    Collection doidcol = null;

                    // The device object list is replaced, not appended to. A repeated
                    // initialisation therefore starts from an empty list.
                    m_DOCol = new List<IQuaneVelDevice>();
                    doidcol =
                        IxmeLix5.clsRegistry.EnumerateSections(Microsoft.Win32.Registry.LocalMachine,
                                                              modGlobalVariables.QuaneVelSystemInformation.
                                                                  LocalMachineRegistryPath + @"\" + @"PWDO");
                    // A missing PWDO registry key is treated as zero sections. The failure then
                    // surfaces as "No QuaneVel device objects loaded".
                    if ((doidcol == null))
                    {
                        doidcol = new Collection();
                    }
                    int icount = doidcol.Count;
                    // The registry sections come back in a VB Collection, which is 1-based. With 3
                    // sections, i runs 1, 2, 3.
                    for (int lastloop = icount, i = 1; i <= lastloop; i += 1)
                    {
                        docint =
                            (IQuaneVelDeviceInt)
                                modAssemby.LoadObject(Conversions.ToString(Operators.AddObject(@"PWDO\", doidcol[i])), @"PWID.IQuaneVelDevice");

                        // A section whose plug-in cannot be loaded is skipped silently, and so is
                        // one whose BeginInitialise returns null.
                        if (((object)docint != null))
                        {
                            object asyncmgt = docint.BeginInitialise(modGlobalVariables.SOLRIREL, null, null);
                            if ((asyncmgt != null))
                            {
                                try
                                {
                                    // Only device objects whose EndInitialise returns true enter
                                    // m_DOCol. A false return drops that plug-in without an error.
                                    if (docint.EndInitialise((IAsyncResult)asyncmgt))
                                    {
                                        m_DOCol.Add((IQuaneVelDevice)docint);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception from any single plug-in aborts the whole
                                    // initialisation. The message names the failing type.
                                    throw new Exception(string.Format("Initialize PWDO {0} failed: {1}", docint.GetType().FullName, ex.Message));
                                }

                            }
                        }
                    }
                    // At least one device object is required. An empty list fails the operation
                    // before any catalogue work starts.
                    if ((m_DOCol.Count == 0))
                    {
                        throw new Exception("No QuaneVel device objects loaded.");
                    }

                    clsXml xml;
                    xml = new clsXml();
                    // The program parameters are read once here. They are reused below for the
                    // external scanner flag and the update service flag.
                    xml.XmlStream = modGlobalVariables.PWPOUiKernel.ProgramParameter.Parameter;

                    // The presence of this marker file requests a catalogue scan. A hint is shown,
                    // and the UseExternalCatalogScanner parameter is set to 1 if it is not
                    // already.
                    if (File.Exists(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + @"QUANEVELCATALOGUESCANACTIVE.TXT"))
                    {
                        modMessage.ShowMessage(224, PWID.Enumerations.QuaneVelEnumMessageTypes.Hint, 0L, "");

                        if (Operators.CompareString(xml.GetInformation(@"x:QuaneVel/x:Parameters/x:UseExternalCatalogScanner/useExternalCatalogScanner", null, "").Trim(), "1", false) != 0)
                        {
                            xml.GetFirstElement(@"x:QuaneVel/x:Parameters/x:UseExternalCatalogScanner", null).Attributes[@"useExternalCatalogScanner"].Value = "1";
                            // The parameter write is only performed when the stored value differs
                            // from "1". The result of EndSetParameter is not examined.
                            object asyncmgt = modGlobalVariables.PWPOUiKernel.ProgramParameter.BeginSetParameter(IxmeLix5.clsGuid.GetGuid(false),
                                                                                                          xml.OuterXml, null,
                                                                                                          null);
                            if ((asyncmgt != null))
                            {
                                modGlobalVariables.PWPOUiKernel.ProgramParameter.EndSetParameter((IAsyncResult)asyncmgt);
                            }
                        }
                        cataloguerefresh = true;
                    }

                    // Only users with role Expert or higher can trigger a catalogue rescan. For
                    // all lower roles, the refresh request is reset to false, even when the cache
                    // was missing or the marker file was found.
                    if (modGlobalVariables.PWUA.UserRole >= PWID.Enumerations.QuaneVelEnumUserRole.Expert)
                    {
                        if (!cataloguerefresh)
                        {
                            // The caller's force flag is considered only when no other reason for
                            // a refresh has already been found.
                            cataloguerefresh = Conversions.ToBoolean(forcerefreshdevicecatalogue);
                        }
                        if (!cataloguerefresh)
                        {
                            // Only the first device object that reports CatalogueUpdateRequired
                            // leads to a prompt. The loop stops after that one answer, whether it
                            // was Yes or No, so the user is asked at most once.
                            foreach (IQuaneVelDeviceInt currentdocc in m_DOCol)
                            {
                                if (currentdocc.CatalogueUpdateRequired)
                                {
                                    if (modMessage.ShowMessage(223, PWID.Enumerations.QuaneVelEnumMessageTypes.YesNo, 0L, "") ==
                                        PWID.Enumerations.QuaneVelEnumMessageReturn.Yes)
                                    {
                                        cataloguerefresh = true;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        cataloguerefresh = false;
                    }

                    // For users below Expert, cataloguecacheld can still be null at this point,
                    // because the refresh decided above was reset. LoadDeviceCatalogue then
                    // receives null.
                    if (!cataloguerefresh)
                    {
                        LoadDeviceCatalogue(cataloguecacheld);
                    }
                    else
                    {
                        // The scan runs through the SOLRIRELAction interface and is awaited
                        // synchronously. A null async result and a false end result are both
                        // turned into exceptions.
                        object asyncmgt = modGlobalVariables.SOLRIRELAction.BeginScanDeviceCatalogue(IxmeLix5.clsGuid.GetGuid(false), null, null);
                        if ((asyncmgt == null))
                        {
                            throw new Exception("Unexpected error on BeginScanDeviceCatalogue: empty result returned.");
                        }
                        if (!modGlobalVariables.SOLRIRELAction.EndScanDeviceCatalogue((IAsyncResult)asyncmgt))
                        {
                            throw new Exception("Scan device catalogue failed.");
                        }
                    }

                    // The default "1" means the update manager is created when the
                    // UseUpdateService parameter is absent. Any value other than "1" after
                    // trimming disables it.
                    if (Operators.CompareString(xml.GetInformation(@"x:QuaneVel/x:Parameters/x:UseUpdateService/useUpdateService", null, "1").Trim(), "1", false) == 0)
                    {
                        m_UpdateManager = new SOLRIREL.UpdateManager.clsPWUpdateManager(this);
                    }

                    // Plant, project and clipboard are created only after the device objects and
                    // the catalogue are ready. If any earlier step throws, they stay unset.
                    m_Plant = new clsPlant();
                    m_Project = new clsProject();
                    m_Clipboard = new clsProjectClipboard();

                }
                catch (Exception ex)
                {
                    // Every failure in the steps above is traced and then passed to the caller
                    // through the async result. It is raised again from
                    // EndInitialiseDeviceObjectList.
                    IxmeLix5.PWDebug.TraceActionException(this, ex);
                    err = ex;
                }

                if (err is Exception)
                {
                    ar.SetAsCompleted(err, false);
                }
                else
                {
                    ar.SetAsCompleted(null, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // This outer handler covers failures of the wrapper itself, such as the cast of
                // the state object. The async result is not completed from here.
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        ///   Asynchrone Operation: Aktualisiert und initialisiert den Device Catalog.<br />
        /// </summary>
        /// <param name="forcerefreshdevicecatalogue">
        ///   Device Catalogfragment wird neu gelesen, auch wenn kein manueller Scan
        ///   durchgeführt werden soll.
        /// </param>
        /// <param name="callback">
        ///   Benutzer definierter Delegat für Callback.<br />
        ///   Die Eigenschaft AsyncState liefert den im BeginXXX Aufruf genutzten Wert für state.<br />
        ///   Wird null geliefert (Nothing), kann die Methode EndXXX aus diesem IAsyncResult nicht aufgerufen werden und
        ///   das Ende der Operation
        ///   kann lediglich über IsCompleted festgestellt werden.
        /// </param>
        /// <param name="state">
        ///   Ein definierbarer Wert - Wird in der AsyncState Eigenschaft des IAsyncResult wiedergeliefert.
        /// </param>
        /// <remarks>
        ///   Bei AsyncResult.AsyncState kann man auch einen eigenen Zustand transportieren. Dieser wird bei BeginXXX
        ///   als state parameter übergeben.<br />
        /// </remarks>
        public IAsyncResult BeginInitialiseDeviceObjectList(bool forcerefreshdevicecatalogue, AsyncCallback callback,
                                                       object state)
        {
            // The force-refresh flag travels as Result1 of the parameter object. The invoke id is
            // empty.
            return AsyncResultFactory.StartAction(
                                                  new ActionParameterResult1<bool>(new AsyncResultNoResult(callback, state), "",
                                                                                  forcerefreshdevicecatalogue),
                                                  ActionInitialiseDeviceObjectList);
        }

        /// <summary>
        ///   EndXXX Operation: Initialisieren der Geräteobjektliste.<br />
        /// </summary>
        /// <param name="asyncResult">
        ///   IAsyncResult liefert die Statusinformationen für den asynchronen Aufruf.
        /// </param>
        /// <remarks>
        /// </remarks>
        public void EndInitialiseDeviceObjectList(IAsyncResult asyncResult)
        {
            // Any exception stored by ActionInitialiseDeviceObjectList is rethrown here.
            AsyncResultFactory.EndAction(asyncResult);
        }
        #endregion

        #region save device catalogue
        /// <summary>
        ///   Asynchroner Ausführungsschritt: Speichert den Device Catalog.<br />
        /// </summary>
        /// <param name="state">
        ///   Zustandsdaten des Aufrufs, diese werden mit dem Datentyp ActionParameter übergeben.
        /// </param>
        /// <remarks>
        /// </remarks>
        private void ActionSaveDeviceCatalogue(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool result = false;

                // The state must carry an AsyncResult<bool>, because EndSaveDeviceCatalogue reads
                // the result as a bool.
                AsyncResult<bool> ar = (AsyncResult<bool>)((ActionParameter)state).AsyncResult;

                Exception err = null;
                try
                {
                    // True is reported only when CatalogueSave returns without throwing. Any
                    // exception is returned to the caller through the async result.
                    CatalogueSave();
                    result = true;
                }
                catch (Exception ex)
                {
                    err = ex;
                }

                if (err is Exception)
                {
                    ar.SetAsCompleted(err, false);
                }
                else
                {
                    ar.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        ///   Asynchrone Operation: Speichert den Device Catalog.<br />
        /// </summary>
        /// <param name="callback">
        ///   Benutzer definierter Delegat für Callback.<br />
        ///   Die Eigenschaft AsyncState liefert den im BeginXXX Aufruf genutzten Wert für state.<br />
        ///   Wird null geliefert (Nothing), kann die Methode EndXXX aus diesem IAsyncResult nicht aufgerufen werden und
        ///   das Ende der Operation
        ///   kann lediglich über IsCompleted festgestellt werden.
        /// </param>
        /// <param name="state">
        ///   Ein definierbarer Wert - Wird in der AsyncState Eigenschaft des IAsyncResult wiedergeliefert.
        /// </param>
        /// <remarks>
        ///   Bei AsyncResult.AsyncState kann man auch einen eigenen Zustand transportieren. Dieser wird bei BeginXXX
        ///   als state parameter übergeben.<br />
        /// </remarks>
        public IAsyncResult BeginSaveDeviceCatalogue(AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(
                                                  new ActionParameter(new AsyncResult<bool>(callback, state), ""),
                                                  ActionSaveDeviceCatalogue);
        }

        /// <summary>
        ///   EndXXX Operation: Speichern des Device Catalogs.<br />
        /// </summary>
        /// <param name="asyncResult">
        ///   IAsyncResult liefert die Statusinformationen für den asynchronen Aufruf.
        /// </param>
        /// <remarks>
        /// </remarks>
        public bool EndSaveDeviceCatalogue(IAsyncResult asyncResult)
        {
            // Returns true on success and rethrows any exception from CatalogueSave.
            return AsyncResultFactory.EndActionBool(asyncResult);
        }
        #endregion

        #region plantnode-related methods
        /// <summary>
        ///   Asynchroner Ausführungsschritt: Create an IQuaneVelPlantNode object with data from form ipwposingle<br />
        /// </summary>
        /// <param name="state">
        ///   Zustandsdaten des Aufrufs mit Pointer to parent und Pointer to data.
        /// </param>
        /// <remarks>
        /// </remarks>
        private void ActionCreatePlantNodeFromBlob(object state)
        {

            try
            {
                PWDebug.TraceIn();

                // Result1 is the parent node and Result2 the persistent data item, in the order
                // passed to BeginCreatePlantNodeFromBlob.
                var actionparameter = (ActionParameterResult2<IQuaneVelPlantNode,IQuaneVelPersistentDataItem>)state;
                var ar = (AsyncResult<IQuaneVelPlantNode>)actionparameter.AsyncResult;

                Exception err = null;
                IQuaneVelPlantNode result = null;
                try
                {
                    // The node is registered with the plant under the invoke id. m_Plant must
                    // therefore already exist, which holds only after device-object initialisation
                    // has succeeded. An error in the constructor or in AddNode completes the
                    // operation with that exception.
                    result = new clsPlantNode(actionparameter.Result1,actionparameter.Result2);
                    (((clsPlant)m_Plant)).AddNode(actionparameter.InvokeId, result);
                }
                catch (Exception ex)
                {
                    err = ex;
                }

                if (err is Exception)
                {
                    ar.SetAsCompleted(err, false);
                }
                else
                {
                    ar.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Starts creating a plant node from stored data below the given parent. The invoke id is
        /// empty.
        /// </summary>
        public IAsyncResult BeginCreatePlantNodeFromBlob(IQuaneVelPlantNode parent, IQuaneVelPersistentDataItem data, AsyncCallback callback,
                                                         object state)
        {
            return AsyncResultFactory.StartAction(
                                                  new ActionParameterResult2<IQuaneVelPlantNode, IQuaneVelPersistentDataItem>(new AsyncResult<IQuaneVelPlantNode>(callback, state),
                                                                             "", parent, data),
                                                  ActionCreatePlantNodeFromBlob);
        }

        /// <summary>
        /// Returns the created node, or rethrows the error raised while creating or adding it.
        /// </summary>
        public IQuaneVelPlantNode EndCreatePlantNodeFromBlob(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelPlantNode>(asyncResult);
        }
        #endregion

        #region language-related methods
        /// <summary>
        ///   Asynchroner Ausführungsschritt zum Einstellen der Sprache.<br />
        /// </summary>
        /// <param name="state">
        ///   Zustandsdaten des Aufrufs, diese werden mit dem Datentyp ActionParameter übergeben.
        /// </param>
        /// <remarks>
        /// </remarks>
        private void ActionSetLanguage(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool result = false;

                ActionParameterResult1<int> actionparameter = (ActionParameterResult1<int>)state;
                AsyncResult<bool> ar = (AsyncResult<bool>)actionparameter.AsyncResult;

                Exception err = null;
                try
                {
                    // Nothing is forwarded when the requested LCID equals the current one. The
                    // operation still reports true.
                    if (actionparameter.Result1 != modGlobalVariables.MainLanguage.SelectedLCID)
                    {
                        // The main language is set first. The components below are then passed the
                        // LCID the main language actually selected, not the raw argument.
                        modGlobalVariables.MainLanguage.SetLanguageLcid(actionparameter.Result1, false);

                        // These BeginSetLanguage calls are started but never ended. Their
                        // completion and any errors they report are not awaited, so true here does
                        // not mean that every component has switched.
                        modGlobalVariables.PWUA.BeginSetLanguage(modGlobalVariables.MainLanguage.SelectedLCID, null, null);
                        modGlobalVariables.PWDBInt.BeginSetLanguage(modGlobalVariables.MainLanguage.SelectedLCID, null, null);
                        foreach (IQuaneVelDeviceInt docc in m_DOCol)
                        {
                            docc.BeginSetLanguage(modGlobalVariables.MainLanguage.SelectedLCID, null, null);
                        }
                        // The update manager exists only if the update service was enabled during
                        // initialisation.
                        if ((m_UpdateManager is Object))
                        {
                            m_UpdateManager.SetLanguage(modGlobalVariables.MainLanguage.SelectedLCID);
                        }
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    err = ex;
                }

                if (err is Exception)
                {
                    ar.SetAsCompleted(err, false);
                }
                else
                {
                    ar.SetAsCompleted(result, false);
                }


                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        ///   Operation: Einstellen der Spracheinstellung des QuaneVel und aller Geräte.<br />
        /// </summary>
        /// <param name="languageid">
        ///   LCID der einzustellenden Sprache.
        /// </param>
        /// <param name="callback">
        ///   Callback für asynchrone Ausführung
        /// </param>
        /// <param name="state">
        ///   User state for asynchronous execution.
        /// </param>
        /// <remarks>
        /// </remarks>
        public IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(
                                                  new ActionParameterResult1<int>(new AsyncResult<bool>(callback, state), "", languageid),
                                                  ActionSetLanguage);
        }

        /// <summary>
        ///   EndXXX Operation: Einstellen der Sprache.<br />
        /// </summary>
        /// <param name="asyncResult">
        ///   IAsyncResult liefert die Statusinformationen für den asynchronen Aufruf.
        /// </param>
        /// <remarks>
        /// </remarks>
        public bool EndSetLanguage(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }
        #endregion

        #region terminate
        /// <summary>
        ///   Asynchroner Ausführungsschritt zur Freigabe der PWPOWinSrfBO Applikation.<br />
        /// </summary>
        /// <param name="state">
        ///   Zustandsdaten des Aufrufs, diese werden mit dem Datentyp ActionBaseParameter übergeben.
        /// </param>
        /// <remarks>
        /// </remarks>
        private void ActionTerminate(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool result = false;

                AsyncResult<bool> ar = (AsyncResult<bool>)((ActionParameter)state).AsyncResult;

                Exception err = null;
                try
                {
                    // The catalogue is written only when it has changed. An exception from
                    // CatalogueSave ends termination before any component is released.
                    if (m_CatalogueChanged)
                    {
                        CatalogueSave();
                    }
                    // The UI kernel reference is dropped before the other components are shut
                    // down.
                    modGlobalVariables.PWPOUiKernel = null;
                    if ((modGlobalVariables.PWUA != null))
                    {
                        try
                        {
                            // Termination of user authentication is started but not awaited.
                            // Errors are ignored so that shutdown continues, and the reference is
                            // cleared in either case.
                            modGlobalVariables.PWUA.BeginTerminate(null, null);
                        }
                        catch (Exception ex)
                        {
                            // Im Fehlerfall einfach weitermachen
                        }
                        modGlobalVariables.PWUA = null;
                    }

                    if (m_DOCol != null)
                    {
                        // Each device object gets its own try block. A failing plug-in does not
                        // stop the others from being terminated.
                        foreach (IQuaneVelDeviceInt docc in m_DOCol)
                        {
                            try
                            {
                                object asyncmgt = docc.BeginTerminate(null, null);
                                if ((asyncmgt != null))
                                {
                                    // Each device object gets at most about 1000 ms to finish,
                                    // checked every 10 ms. After that the loop moves on without
                                    // waiting for or ending the operation. With n plug-ins,
                                    // shutdown can take up to roughly n seconds.
                                    clsPerformanceTime tm = new clsPerformanceTime();
                                    tm.SetStart();
                                    do
                                    {
                                        // IsCompleted is read late-bound, because BeginTerminate
                                        // returns a plain object.
                                        if (Conversions.ToBoolean(Interaction.CallByName(asyncmgt, @"IsCompleted", CallType.Get)))
                                        {
                                            break;
                                        }

                                        Thread.Sleep(10);
                                    } while (!(tm.TimeElapstMS >= 1000));
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                    // The system information is cleared before the update manager is disposed.
                    // Code running after this point must not rely on it.
                    modGlobalVariables.QuaneVelSystemInformation = null;
                    if ((null != m_UpdateManager))
                    {
                        m_UpdateManager.Dispose();
                        m_UpdateManager = null;
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    err = ex;
                }

                if (err is Exception)
                {
                    ar.SetAsCompleted(err, false);
                }
                else
                {
                    ar.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        ///   Operation: Freigabe der PWPOWinSrfBO Applikation.<br />
        /// </summary>
        /// <param name="callback">
        ///   Callback für asynchrone Ausführung
        /// </param>
        /// <param name="state">
        ///   User state for asynchronous execution.
        /// </param>
        /// <remarks>
        /// </remarks>
        public IAsyncResult BeginTerminate(AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(
                                                  new ActionParameter(new AsyncResult<bool>(callback, state), ""),
                                                  ActionTerminate);
        }

        /// <summary>
        ///   EndXXX Operation: Freigabe der PWPOWinSrfBO Applikation.<br />
        /// </summary>
        /// <param name="asyncResult">
        ///   IAsyncResult liefert die Statusinformationen für den asynchronen Aufruf.
        /// </param>
        /// <remarks>
        /// </remarks>
        public void EndTerminate(IAsyncResult asyncResult)
        {
            // The bool result is discarded. Only an exception from ActionTerminate reaches the
            // caller.
            AsyncResultFactory.EndActionBool(asyncResult);
        }
        #endregion

        #region details for frmwrong...

        /// <summary>
        ///   Statische Methode: Gibt der Aktuell vom Benutzer eingestellten Sprache zurück.<br />
        /// </summary>
        /// <remarks>
        ///   Ermittlung der aktuellen Sprache dient zur Anzeige der Sprache im OnPaint des frmWrongOptionDialog Dialogs.
        /// </remarks>
        /// <returns>
        ///   Aktuell vom Benutzer eingestellte Sprache
        /// </returns>
        public int Language
        {
            get
            {
                // Returns the LCID actually selected by the main language, which can differ from
                // the last value passed to SetLanguage.
                return modGlobalVariables.MainLanguage.SelectedLCID;
            }
        }

        /// <summary>
        ///   Eigenschft: Interface für UserAuthentication.<br />
        /// </summary>
        /// <returns>
        /// </returns>
        public IQuaneVelUserAuthenticationInt UserAuthentication
        {
            get
            {
                return modGlobalVariables.PWUA;
            }
        }
        #endregion
        
        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelErrorHandler.AcknowledgeEvent
        {
            // Synchronized accessors lock on the instance, so concurrent subscription and removal
            // do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ErrorLog_AcknowledgeEventEvent = (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Combine(ErrorLog_AcknowledgeEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ErrorLog_AcknowledgeEventEvent = (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Remove(ErrorLog_AcknowledgeEventEvent, value);
            }
        }
        

        #region error log acknowledgment

        /// <summary>
        ///   Asynchroner Ausführungsschritt zum Absetzen einer Empfangsbestätigung des Errors.<br />
        /// </summary>
        /// <param name="state">
        ///   Zustandsdaten des Aufrufs, diese werden mit dem Datentyp ActionBaseParameter übergeben.
        /// </param>
        /// <remarks>
        /// </remarks>
        private void ActionErrorLog_Acknowledge(object state)
        {

            try
            {
                PWDebug.TraceIn();

                bool result = false;

                IxmeLix5.ActionParameter actionparameter = (IxmeLix5.ActionParameter)state;
                AsyncResult<bool> ar = (AsyncResult<bool>)actionparameter.AsyncResult;

                Exception err = null;
                try
                {
                    // An acknowledgement always succeeds. No error list is changed here.
                    result = true;
                }
                catch (Exception ex)
                {
                    err = ex;
                }

                // fire the event AcknowledgedEvent
                EventHandler<QuaneVelEventActionBaseArgs> handler = ErrorLog_AcknowledgeEventEvent;
                if (handler is Object)
                {
                    // Subscribers are notified before the async result completes. An exception
                    // from a handler ends up in the outer catch, and the async result is then
                    // never completed.
                    handler(this, new QuaneVelEventActionBaseArgs(actionparameter.InvokeId, result, err));
                }

                if (err is Exception)
                {
                    ar.SetAsCompleted(err, false);
                }
                else
                {
                    ar.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        ///   Asynchrone Operation: Absetzen einer Empfangsbestätigung des Errors.<br />
        /// </summary>
        /// <param name="invokeid">
        ///   Eindeutige Identifikation des Errors (in der Reihenfolge standart, application, implementation,
        ///   -1 bedeutet Fehreridentifikation nicht möglich).
        /// </param>
        /// <param name="callback">
        ///   Benutzer definierter Delegat für Callback.<br />
        ///   Die Eigenschaft AsyncState liefert den im BeginXXX Aufruf genutzten Wert für state.<br />
        ///   Wird null geliefert (Nothing), kann die Methode EndXXX aus diesem IAsyncResult nicht aufgerufen werden und
        ///   das Ende der Operation
        ///   kann lediglich über IsCompleted festgestellt werden.
        /// </param>
        /// <param name="state">
        ///   Ein definierbarer Wert - Wird in der AsyncState Eigenschaft des IAsyncResult wiedergeliefert.
        /// </param>
        /// <remarks>
        ///   Bei AsyncResult.AsyncState kann man auch einen eigenen Zustand transportieren. Dieser wird bei BeginXXX
        ///   als state parameter übergeben.<br />
        /// </remarks>
        IAsyncResult IQuaneVelErrorHandler.BeginAcknowledge(string invokeid, AsyncCallback callback, object state)
        {
            // The error's invoke id is stored as the invoke id of the action. It is echoed back in
            // the acknowledge event.
            return AsyncResultFactory.StartAction(
                                                  new ActionParameter(new AsyncResult<bool>(callback, state), invokeid),
                                                  ActionErrorLog_Acknowledge);
        }

        /// <summary>
        ///   EndXXX Operation: Absetzen einer Empfangsbestätigung des Errors.<br />
        /// </summary>
        /// <param name="asyncResult">
        ///   IAsyncResult liefert die Statusinformationen für den asynchronen Aufruf.
        /// </param>
        /// <remarks>
        /// </remarks>
        bool IQuaneVelErrorHandler.EndAcknowledge(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }
        #endregion

        #region error log add

        event EventHandler<QuaneVelEventActionErrorDescriptorArgs> IQuaneVelErrorHandler.AddEvent
        {
            // Locks on the instance, like the AcknowledgeEvent accessors.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ErrorLog_AddEventEvent = (EventHandler<QuaneVelEventActionErrorDescriptorArgs>)Delegate.Combine(ErrorLog_AddEventEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ErrorLog_AddEventEvent = (EventHandler<QuaneVelEventActionErrorDescriptorArgs>)Delegate.Remove(ErrorLog_AddEventEvent, value);
            }
        }

        /// <summary>
        ///   Asynchroner Ausführungsschritt für das Hinzufügen eines Errors zum in der Pflege befindlichem Error.<br />
        /// </summary>
        /// <param name="state">
        ///   Zustandsdaten des Aufrufs, diese werden mit dem Datentyp ActionBaseParameter übergeben.
        /// </param>
        /// <remarks>
        /// </remarks>
        private void ActionErrorLog_Add(object state)
        {
            try
            {
                PWDebug.TraceIn();

                // A state of any other type becomes null. The pending queue is still drained, but
                // nothing new is added.
                var actionparameter = state as ActionParameterResult1<QuaneVelErrorDescriptor>;
                // The whole queue is processed while holding the lock. Items are handled one at a
                // time, in the order they were added.
                lock (m_OpenErrorList)
                {
                    if ((actionparameter is Object))
                    {
                        m_OpenErrorList.Add(new clsErrorItem(actionparameter.InvokeId, actionparameter.Result1, (AsyncResult<QuaneVelErrorDescriptor>)actionparameter.AsyncResult));
                    }
                    while ((m_OpenErrorList.Count > 0))
                    {
                        clsErrorItem errorItem = m_OpenErrorList[0];
                        bool result = false;
                        Exception err = null;

                        // The item leaves the queue before it is processed. A failure while
                        // handling it can therefore never cause it to be processed again.
                        m_OpenErrorList.RemoveAt(0);
                        try
                        {
                            lock (m_ErrorCol)
                            {
                                m_ErrorCol.Add(errorItem.Err);
                            }

                            result = true;
                        }
                        catch (Exception ex)
                        {
                            err = ex;
                        }

                        // Exceptions from AddEvent subscribers are swallowed, so that the caller's
                        // async result is still completed and the remaining queued errors are
                        // still handled.
                        try
                        {
                            // fire the event AddEvent
                            EventHandler<QuaneVelEventActionErrorDescriptorArgs> handler = ErrorLog_AddEventEvent;
                            if (handler is Object)
                            {
                                handler(this, new QuaneVelEventActionErrorDescriptorArgs(errorItem.Invokeid, result, err, errorItem.Err));
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                        if (err is Exception)
                        {
                            errorItem.Result.SetAsCompleted(err, false);
                        }
                        else
                        {
                            // On success, the caller receives the same error descriptor it
                            // submitted.
                            errorItem.Result.SetAsCompleted(errorItem.Err, false);
                        }
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
        #endregion
    }
}
