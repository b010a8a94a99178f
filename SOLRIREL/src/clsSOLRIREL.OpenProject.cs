/*
 * Manages the project lifecycle of the kernel: creating a new project, opening a project or
 * template, deleting a project's "~$" safety copy, and finishing a device catalogue scan with
 * rollback to a saved catalogue. Worker methods receive a parameter object that carries an
 * AsyncResult<Boolean>. They do the work, raise the matching event and complete that result with
 * either the Boolean outcome or the exception. Opening runs ActionProject, which may first wait
 * for diagnosis to stop through ActionProjectCancelDiagnosisUpdate_Callback. It then runs
 * ActionProjectInternal, which unloads the current project from the device objects in m_DOCol and
 * the plant, loads data and ends in FinishLoadProject. ActionProjectInternal sets the
 * BlockSelectedProjectNode flag and starts a transaction, and FinishLoadProject releases both.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PWID;
using PWID.Interfaces;
using PWID.Intern;
using PWID.Intern.Interfaces;
using PWID.Exceptions;
using PWID.Enumerations;
using PWID.EventArgs;
using IxmeLix5;

namespace SOLRIREL{
    public partial class clsSOLRIREL : clsPWBase, IQuaneVelKernel, IQuaneVelKernel2, IQuaneVelKernelInt, IQuaneVelErrorHandler, IQuaneVelLog, IQuaneVelControlInformation, IQuaneVelLoadAction, IQuaneVelAction2, IQuaneVelDiagnosis2, IQuaneVelCatalogue{

        /// <summary>
        /// Tells each device object that the catalogue scan ended. On success it discards the
        /// ".SAV" backup. On failure it deletes the current catalogue file, moves the backup back
        /// into its place and reloads it. After a failed scan, LoadDeviceCatalogue is called after
        /// the restore attempt even when that attempt threw. It receives null when there was no
        /// backup, the backup failed to load or its version differed from CCATALOGUE_VERSION.
        /// Exceptions are shown through PWDebug and not rethrown.
        /// </summary>
        private void FinishDeviceCatalogueScan(bool success)
        {
            try
            {
                PWDebug.TraceIn();

                String projectFilenameSav;
                String ProjectFilename;
                // The catalogue file sits directly in the common application settings folder;
                // Path.Combine inserts a separator if the folder path lacks one.
                ProjectFilename = System.IO.Path.Combine(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath, "QUANEVEL.CAT");
                // For example, "...\QUANEVEL.CAT" gives "...\QUANEVEL.CAT.SAV", the copy restored
                // on failure.
                projectFilenameSav = ProjectFilename + ".SAV";
                
                 // device catalog scan finished
                foreach(var item in m_DOCol){
                    // An exception from any device ends the method in the outer catch, so later
                    // devices are not told and no backup handling runs; End is called only when
                    // Begin returned a result.
                    IQuaneVelDeviceInt devInt = (IQuaneVelDeviceInt)item;
                    var ar = devInt.BeginCatalogueScanFinished(null, null, success);
                    if ((ar != null))
                    {
                        devInt.EndCatalogueScanFinished(ar);
                    }
                }

                // On success the backup is no longer needed and is deleted if present.
                if (success)
                {                    
                    if(System.IO.File.Exists(projectFilenameSav)){
                        Microsoft.VisualBasic.FileSystem.Kill(projectFilenameSav);
                    }
                }
                else
                {
                    // Stays null unless the backup is moved back, loads, and carries the expected
                    // version string.
                    clsXml oXmlCatalogueSav2 = null;
                    
                    try{
                        // The current catalogue is deleted first because File.Move throws when the
                        // target file already exists; the backup is then renamed into its place.
                        if(System.IO.File.Exists(ProjectFilename)){
                            System.IO.File.Delete(ProjectFilename);
                        }
                        if (System.IO.File.Exists(projectFilenameSav))
                        {
                            System.IO.File.Move(projectFilenameSav, ProjectFilename);
                            oXmlCatalogueSav2 = new clsXml();
                            try{
                                // A load failure is swallowed and leaves the object null, so a
                                // damaged backup is treated like a missing one.
                                oXmlCatalogueSav2.Load(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + "QUANEVEL.CAT");
                            }catch (Exception){
                                oXmlCatalogueSav2 = null;
                                }
                            if (oXmlCatalogueSav2 != null)
                            {
                                // A backup written with a different catalogue version string is
                                // discarded; CompareOrdinal compares exactly, so a difference in
                                // case also counts as a mismatch.
                                if (String.CompareOrdinal(oXmlCatalogueSav2.GetInformation("QuaneVelCatalogue/QuaneVel/Version"), CCATALOGUE_VERSION) != 0)
                                {
                                    oXmlCatalogueSav2 = null;
                                }
                            }
                        }
                    }catch (Exception ex){
                        PWDebug.ShowException(ex);
                    }

                    // Runs even when the restore block threw, so the catalogue is reloaded after
                    // every failed scan that reaches this point.
                    LoadDeviceCatalogue(oXmlCatalogueSav2);
                }
                PWDebug.TraceOut();
            }catch (Exception ex){
                PWDebug.ShowException(ex);
            }


        }
        /// <summary>
        /// Creates the clsCatalogueStateRestore on first access under m_LockObject, so threads
        /// reading it at the same time get the same instance; later reads return the stored one.
        /// </summary>
        private clsCatalogueStateRestore CatStateRestore {            
            get{

                lock (m_LockObject) {
                    if ((m_CatStateRestore == null))
                        m_CatStateRestore = new clsCatalogueStateRestore();
                    return m_CatStateRestore;
                }            }
        }


        #region " Save Copy "
        /// <summary>
        /// Exposes the private KillSaveCopyEventEvent delegate, which ActionKillSaveCopy raises
        /// after each delete attempt.
        /// </summary>
        public event EventHandler<QuaneVelEventActionProjectArgs> KillSaveCopyEvent { add { KillSaveCopyEventEvent += value; } remove { KillSaveCopyEventEvent -= value; } }

        /// <summary>
        /// Worker for BeginKillSaveCopy: deletes the "~$" safety copy that belongs to a project
        /// file and reports the outcome. A missing safety copy counts as success; only an exception
        /// yields success false, and then the async result is completed with that exception instead
        /// of the Boolean.
        /// </summary>
        private void ActionKillSaveCopy(object state)
        {
            try
            {
              
                PWDebug.TraceIn();

                Boolean success = false;
                // asynchronous function state object
                var par = state as ActionParameterResult1<string>;
                var lAsyncResult = (AsyncResult<Boolean>)par.AsyncResult;
                Exception ex = null;
                try
                {
                    // get filename
                    string projName = par.Result1;
                    // Name resolution order: the requested name, then the current project's name,
                    // then a fallback file "SAFECOPY.PW5" in the common settings folder.
                    if (string.IsNullOrEmpty(projName))
                    {
                        projName = m_Project.Name;
                        if (string.IsNullOrEmpty(projName))
                        {
                            projName = modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + "SAFECOPY" + ".PW5";
                        }
                    }
                    string safeTempProjName;
                    string fileNameShort;
                    string fileNameDir;
                    fileNameDir = System.IO.Path.GetDirectoryName(projName);
                    fileNameShort = System.IO.Path.GetFileName(projName);
                    // The safety copy lives next to the project with "~$" prefixed to its file
                    // name, e.g. "C:\Plants\Line1.PW5" gives "C:\Plants\~$Line1.PW5"; a name
                    // without a folder gives just "~$Line1.PW5".
                    safeTempProjName = System.IO.Path.Combine(fileNameDir, "~$" + fileNameShort);
                    if (System.IO.File.Exists(safeTempProjName))
                    {
                        System.IO.File.Delete(safeTempProjName);
                        success = true;
                    }
                    else
                    {
                        success = true;
                    }
                }
                catch (Exception sex)
                {
                    ex = sex;
                }

			    // signal the result
			    var args = new QuaneVelEventActionProjectArgs(par.InvokeId, success, ex, par.Result1);
			    // The handler is copied to a local first so a subscriber removed on another thread
			    // between the null check and the call cannot cause a NullReferenceException. The
			    // event carries the name as requested, which may be empty, not the resolved one.
			    var handler = KillSaveCopyEventEvent;
			    if ((handler != null)) {
			  	    handler(this, args);
			    }

		        // The event is raised before completion, so subscribers see the outcome before
		        // EndKillSaveCopy can return it.
		        if ((ex != null))
		        {
			        // function had errors
			        lAsyncResult.SetAsCompleted(ex, false);
		        }
		        else
		        {
			        // function was success
			        lAsyncResult.SetAsCompleted(success, false);
		        }

		        PWDebug.TraceOut();


            }catch (Exception ex){
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Starts ActionKillSaveCopy in the background with the invoke id and project name; a null
        /// or empty name makes the worker fall back to the current project name. The returned
        /// object is what AsyncResultFactory.StartAction hands back and is the one to pass to
        /// EndKillSaveCopy.
        /// </summary>
        public System.IAsyncResult BeginKillSaveCopy(string invokeid, string name, AsyncCallback callback, Object state)
        {  
            var asr = (System.IAsyncResult)(new AsyncResult<Boolean>(callback, state));
            // Run async function.
            var ret = AsyncResultFactory.StartAction(new ActionParameterResult1<string>(asr, invokeid, name), ActionKillSaveCopy);
            return ret;
        }

        /// <summary>
        /// Ends the call started by BeginKillSaveCopy and yields the worker's Boolean outcome
        /// through EndActionBool.
        /// </summary>
        public Boolean EndKillSaveCopy(System.IAsyncResult asyncResult){
            return AsyncResultFactory.EndActionBool(asyncResult);
        }


        #endregion

        #region " OPEN Project "
        
        /// <summary>
        /// Final stage of a project action. ActionProjectInternal calls it directly, or builds the
        /// same parameters into the provider appended to the asynchronous load sequence. It
        /// releases the selected-node block, ends the transaction, initialises a new project or
        /// closes the project load, and raises the completion events. Exceptions are shown through
        /// PWDebug and not passed on.
        /// </summary>
        internal  void FinishLoadProject(clsAsyncActionFinishLoadProject par)
        {
            try
            {
                // Undoes the block set at the start of ActionProjectInternal; it is cleared before
                // the node selections further down are issued.
                modGlobalVariables.SOLRIRELPriv.BlockSelectedProjectNode = false;

                // Closes the transaction opened by DoTransactionStart in ActionProjectInternal,
                // passing whether the action succeeded.
                DoTransactionEnd(par.Invokeid, par.Success);



                {
                    // A new project loads nothing from the database, so it is set up here: name
                    // set, change flags cleared, fresh project and plant node selections, and
                    // database data reset. A failed new project gets none of this.
                    if ((par.ActionType == enumProjectActionType.NewProject))
                    {
                        if (par.Success)
                        {
                            // Initialisiere Projekt
                            {
                                clsProject l_project = (clsProject)modGlobalVariables.SOLRIREL.Project;
                                l_project.ProjectName = par.ProjName;
                                l_project.SetChangeFlag(false);
                            }

                            // Each call gets a fresh GUID as its invoke id; the returned results
                            // are not waited on.
                            modGlobalVariables.SOLRIREL.BeginSetSelectedProjectNode(IxmeLix5.clsGuid.GetGuid(), null, null, null);
                            modGlobalVariables.SOLRIREL.BeginSetSelectedPlantNode(IxmeLix5.clsGuid.GetGuid(), null, null, null);
                            var l_plant = (clsPlant)modGlobalVariables.SOLRIREL.Plant;
                            l_plant.SetChangeFlag(false);

                            // An error from EndResetData is only logged and does not turn
                            // par.Success to false, so the events below still report success.
                            var ar = modGlobalVariables.PWDBInt.BeginResetData(par.ProjName, null, null);
                            if (ar != null)
                            {
                                try
                                {
                                    modGlobalVariables.PWDBInt.EndResetData(ar);
                                }
                                catch (Exception ex)
                                {
                                    PWDebug.ShowData(modGlobalVariables.SOLRIREL, 1, "Error calling PWDBInt.EndResetData Error: " + ex.Message);
                                }
                            }
                        }
                    }
                    else
                    {
                        // free project obj
                        clsProject l_project = (clsProject)modGlobalVariables.SOLRIREL.Project;
                        // EndProjectLoad runs for every action other than NewProject, whether it
                        // succeeded or not.
                        if (!par.Success)
                        {
                            // löschen in der BTW tritt ein Fehler auf Dann muss der Projektname gelöscht werden
                            l_project.ProjectName = "";
                        }
                        l_project.EndProjectLoad();
                        l_project = null;

                    }
                    {
                        // OpenProjektEventEvent Feuern
                        switch (par.ActionType)
                        {
                            // A new project raises only NewProjectEvent.
                            case enumProjectActionType.NewProject:
                                {
                                    var args = new QuaneVelEventActionProjectArgs(par.Invokeid, par.Success, par.Exception, par.ProjName);
                                    var handler = NewProjectEventEvent;
                                    if ((handler != null))
                                    {
                                        handler(this, args);
                                    }
                                    break;
                                }

                            // A template raises OpenTemplateEvent and then OpenProjectEvent, each
                            // with its own args object holding the same values.
                            case enumProjectActionType.OpenTemplate:
                                {
                                    var args = new QuaneVelEventActionProjectArgs(par.Invokeid, par.Success, par.Exception, par.ProjName);
                                    var handler = OpenTemplateEventEvent;
                                    if ((handler != null))
                                    {
                                        handler(this, args);
                                    }
                                    {
                                        var args2 = new QuaneVelEventActionProjectArgs(par.Invokeid, par.Success, par.Exception, par.ProjName);
                                        var handler2 = OpenProjectEventEvent;
                                        if ((handler2 != null))
                                        {
                                            handler2(this, args2);
                                        }
                                        break;
                                    }
                                }

                            // Opening a project, and any other action type, raises only
                            // OpenProjectEvent.
                            default:
                                {
                                    var args = new QuaneVelEventActionProjectArgs(par.Invokeid, par.Success, par.Exception, par.ProjName);
                                    var handler = OpenProjectEventEvent;
                                    if ((handler != null))
                                    {
                                        handler(this, args);
                                    }
                                    break;
                                }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
        /// <summary>
        /// Erzeugt ein leeres/vorladenes Projekt
        /// bzw. öffnet ein vorhandenes
        /// </summary>
        private void ActionProjectInternal(ActionParameterResult5<String, QuaneVelEnumSaveMode, QuaneVelEnumErrorMode, enumProjectActionType, Boolean> par)
        {
            
            // request fuer aktion einloggen
            AsyncResult<Boolean> lAsyncResult = (AsyncResult<Boolean>)par.AsyncResult;
            enumProjectActionType ActionType = par.Result4;
            string projName = par.Result1;
            // The transaction started here and the block set below are both released in
            // FinishLoadProject, whichever path reaches it.
            var tAsr = DoTransactionStart();
            bool success = false;
            Exception ex = null;
            
            IAsyncResult oRetVal;
            // ActionProject fills this slot from its askForSaveName value, so it is false exactly
            // when the caller's save mode carried UseSaveNameAsDefault. It goes to
            // PrepareUnloadProject. It also decides whether load actions run through the UI kernel
            // or one by one on this thread.
            bool doAsyncActions = par.Result5;
            bool actionsDone = false;
            modGlobalVariables.SOLRIRELPriv.BlockSelectedProjectNode = true;
            try{
                //path to Proj or Template is selected
                QuaneVelEnumErrorMode errMode = par.Result3;
                QuaneVelEnumSaveMode saveMode = par.Result2;
                // The current project is dealt with first; if this reports false, no device, plant
                // or database step runs and FinishLoadProject reports the failure.
                success = PrepareUnloadProject(saveMode, doAsyncActions);
                // disconnect all DOs
                if (success)
                {
                    // Each device object must drop the current project before another is loaded;
                    // the first device that finally fails stops this loop and the whole action.
                    foreach (IQuaneVelDeviceInt devInt in m_DOCol)
                    {
                        // A regular destroy is tried first with destroyState false; after an error
                        // the error mode can order one retry with true, and a failure of that
                        // retry is then accepted.
                        bool destroyState = false;
                        do
                        {
                            ex = null;
                            try
                            {
                                // A null result counts as an internal error and is handled like
                                // any other failure below.
                                oRetVal = devInt.BeginDestroyProject(destroyState, null, null);
                                if ((oRetVal != null))
                                {
                                    success = devInt.EndDestroyProject(oRetVal);
                                }
                                else
                                {
                                    ex = new QuaneVelExceptionInternalError("BeginDestroyProject returned null");
                                    success = false;
                                }
                            }
                            catch(QuaneVelExceptionFunctionAlreadyRunning exar){
                                // A device reporting that a function is already running aborts at
                                // once, without asking and without a forced retry.
                                success = false;
                                ex = exar;
                                break;
                            }
                            catch (Exception ex2)
                            {
                                ex = ex2;
                                success = false;
                            }
                            if (!(success))
                            {
                                // Example with errMode Ask: the first attempt fails, the user
                                // answers Yes, and the retry runs with destroyState true. Had the
                                // user answered No, the break below leaves the loop with success
                                // false.
                                if ((destroyState == false))
                                {
                                    if ((errMode == QuaneVelEnumErrorMode.Ask))
                                    {
                                        string strMsg = "";
                                        if ((ex == null))
                                        {
                                            strMsg = "PWDO destroy project returned false.";
                                        }
                                        else
                                        {
                                            strMsg = ex.Message;
                                        }
                                        if ((modMessage.ShowMessage(222, PWID.Enumerations.QuaneVelEnumMessageTypes.Information | PWID.Enumerations.QuaneVelEnumMessageTypes.YesNo, Microsoft.VisualBasic.Conversion.Int(0), strMsg) == PWID.Enumerations.QuaneVelEnumMessageReturn.Yes))
                                        {
                                            destroyState = true;
                                            // continue in a do-while jumps to the loop condition,
                                            // and success == false still holds, so the destroy
                                            // call repeats with the new state.
                                            continue;
                                        }

                                    }
                                    else if ((errMode == QuaneVelEnumErrorMode.Ignorce))
                                    {
                                        // Ignorce retries with the forced state without asking.
                                        destroyState = true;
                                        continue;
                                    }
                                    else if ((errMode == QuaneVelEnumErrorMode.Break))
                                    {
                                        if ((ex == null))
                                        {
                                            ex = new QuaneVelException("PWDO destroy project returned false.");
                                        }
                                    }
                                    // Reached for Ask answered No, for Break (which makes sure an
                                    // exception is set), and for any other mode; the device loop
                                    // is then left too because success is false.
                                    break;
                                }
                                else
                                {
                                    // A failure on the forced retry is accepted so the next device
                                    // is processed.
                                    success = true;
                                }
                            }
                        }
                        while ((success == false));
                        if ((success == false))
                        {
                            //OK or break selected
                            break;
                        }
                    }
                }

                // Disconnect plant
                if (success && modGlobalVariables.SOLRIREL.Plant.Collection.Count > 0)
                {
                    // Plant nodes are removed only if there are any, and the result becomes the
                    // action's success.
                    success = (((clsPlant)modGlobalVariables.SOLRIREL.Plant).RemoveAllNodes());
                }


                if ((success))
                {
                    // The change flag is cleared on every successful unload, including for a new
                    // project.
                    var project = (clsProject)m_Project;
                    project.SetChangeFlag(false);

                    // Only OpenProject and OpenTemplate load from the database and set
                    // actionsDone; NewProject, like any other type, leaves actionsDone false and
                    // goes straight to FinishLoadProject below.
                    switch (ActionType)
                    {
                        case enumProjectActionType.OpenProject:
                            {
                                IAsyncResult tar;
                                tar = modGlobalVariables.PWDBInt.BeginLoadData(projName, null, null);
                                if ((tar == null))
                                {
                                    success = false;
                                }
                                else
                                {
                                    success = (modGlobalVariables.PWDBInt.EndLoadData(tar));
                                }
                                actionsDone = true;
                                break;
                            }

                        case enumProjectActionType.OpenTemplate:
                            {
                                IAsyncResult tar;
                                tar = modGlobalVariables.PWDBInt.BeginLoadTemplate(projName, null, null);
                                if ((tar == null))
                                {
                                    success = false;
                                }
                                else
                                {
                                    success = (modGlobalVariables.PWDBInt.EndLoadTemplate(tar));
                                }
                                actionsDone = true;
                                break;
                            }
                    }


                    if ((success))
                    {
                        if ((actionsDone))
                        {
                            ((clsProject)modGlobalVariables.SOLRIREL.Project).StartProjectLoad();
                            IAsyncResult ar;
                            // The transaction handle is stored in m_LoadActionReference while the
                            // load actions run.
                            m_LoadActionReference = tAsr;
                            if (doAsyncActions)
                            {
                                string caption = modGlobalVariables.MainLanguage.GetString("clsSOLRIREL", "LoadActionTitle", "Lade Projekt");
                                // The registered load actions are copied into a new list so the
                                // finishing step can be appended without changing m_LoadActionCol.
                                // The clsAsyncActionFinishLoadProject goes last, after all load
                                // actions, and the list is handed to the UI kernel read-only.
                                var alist = new List<IQuaneVelAsyncActionProvider>(this.m_LoadActionCol);
                                alist.Add(new clsAsyncActionFinishLoadProject(this, tAsr, ActionType, projName, success, ex));                                
                                ar = modGlobalVariables.PWPOUiKernel.BeginStartAsyncAction(tAsr, caption, alist.AsReadOnly(), null, null);
                                if ((ar == null))
                                {
                                    success = false;
                                }
                                else
                                {
                                    // If the UI kernel cannot start the sequence, success turns
                                    // false and FinishLoadProject is called directly below.
                                    success = modGlobalVariables.PWPOUiKernel.EndStartAsyncAction(ar);
                                }
                            }
                            else
                            {

                             
                                // ensure all async loads are done
                                foreach (var item in m_LoadActionCol)
                                {
                                    // Synchronous path: each load action is started and awaited in
                                    // turn on this thread; the first that fails, throws or returns
                                    // no result stops the rest.
                                    IQuaneVelAsyncActionProvider DOint = item;
                                    ar = DOint.BeginStartAction(null, null);
                                    if ((ar != null))
                                    {
                                        try
                                        {
                                            success = DOint.EndStartAction(ar);
                                        }
                                        catch (Exception ex2)
                                        {
                                            ex = ex2;
                                            success = false;
                                        }
                                    }
                                    else
                                    {
                                        success = false;
                                    }
                                    if ((success == false))
                                    {
                                        //OK or break selected
                                        break;
                                    }
                                }

                            }
                        }
                    }


                }
            }catch (Exception outerexception){
                ex = outerexception;
                success = false;
            }
            // FinishLoadProject runs here unless the load actions were handed to the UI kernel
            // successfully, where the appended provider holds the same parameters. Example:
            // NewProject leaves actionsDone false, so it is called here with success true and
            // performs the new-project setup.
            if ((actionsDone == false || doAsyncActions == false || success == false))
            {
                FinishLoadProject(new clsAsyncActionFinishLoadProject(this, tAsr, ActionType, projName, success, ex));
            }
            // A kept exception completes the result instead of the Boolean.
            if ((ex != null))
            {
                // function had errors
                lAsyncResult.SetAsCompleted(ex, false);
            }
            else
            {
                // function was success
                lAsyncResult.SetAsCompleted(success, false);
            }


        }
        /// <summary>
        /// Callback of the BeginCancelDiagnosisUpdate started by ActionProject, with the five-slot
        /// parameter object as its state. Once diagnosis has stopped it runs ActionProjectInternal,
        /// which completes the async result itself. Only on failure does this method raise the
        /// failure events and complete the result with the exception.
        /// </summary>
        private void ActionProjectCancelDiagnosisUpdate_Callback(IAsyncResult ar)
        {                     
            try{
                PWDebug.TraceIn();

                var par = ar.AsyncState as ActionParameterResult5<String, QuaneVelEnumSaveMode, QuaneVelEnumErrorMode, enumProjectActionType, Boolean>;
                Exception ex = null;
                try
                {                  
                    if(Diagnosis.EndCancelDiagnosisUpdate(ar)) {
                        // Polls Diagnosis.Active every 50 ms; if it is still true after 15000 ms
                        // (15 s), the wait throws and is reported as a failure.
                        clsPerformanceTime timer = new IxmeLix5.clsPerformanceTime();
                        timer.SetStart();
                        while(Diagnosis.Active){
                            if (timer.TimeElapstMS > 15000.0D)
                            {
                                throw new QuaneVelExceptionInternalError("Diagnosis did not stop after 15 seconds.");
                            }
                            System.Threading.Thread.Sleep(50);
                        }
                        // From here on ActionProjectInternal completes the async result and raises
                        // the events.
                        ActionProjectInternal(par);
                    }else{
                        ex = new QuaneVelExceptionInternalError("CancelDiagnosisUpdate failed");
                    }
                }catch(Exception outerex){
                    ex = outerex;
                }
                if ((ex != null))
                {
                    // Result4 holds the action type, which picks the events the same way as
                    // FinishLoadProject, here always with success false.
                    var oldDiag = par.Result4;
                    var lAsyncResult = (AsyncResult<Boolean>)par.AsyncResult;
                    string projName = par.Result1;
                    switch (oldDiag)
                    {
                        case enumProjectActionType.NewProject:
                            {
                                var args = new QuaneVelEventActionProjectArgs(par.InvokeId, false, ex, projName);
                                var handler = NewProjectEventEvent;
                                if ((handler != null))
                                {
                                    handler(this, args);
                                }
                                break;
                            }

                        case enumProjectActionType.OpenTemplate:
                            {
                                var args = new QuaneVelEventActionProjectArgs(par.InvokeId, false, ex, projName);
                                var handler = OpenTemplateEventEvent;
                                if ((handler != null))
                                {
                                    handler(this, args);
                                }
                                {
                                    var args2 = new QuaneVelEventActionProjectArgs(par.InvokeId, false, ex, projName);
                                    var handler2 = OpenProjectEventEvent;
                                    if ((handler2 != null))
                                    {
                                        handler2(this, args2);
                                    }
                                    break;
                                }
                            }

                        default:
                            {
                                var args = new QuaneVelEventActionProjectArgs(par.InvokeId, false, ex, projName);
                                var handler = OpenProjectEventEvent;
                                if ((handler != null))
                                {
                                    handler(this, args);
                                }
                                break;
                            }

                    }
                    // Completes the caller's result with the failure.
                    lAsyncResult.SetAsCompleted(ex, false);
                }

                PWDebug.TraceOut();
            }catch (Exception ex){
                PWDebug.ShowException(ex);
            }
        }
        /// <summary>
        /// Entry worker for project actions, run with an ActionParameterResult4 of path, save mode,
        /// error mode and action type. It raises the Before event and asks for a file name when
        /// opening without one. It then hands over to ActionProjectInternal, or first waits for
        /// diagnosis to be cancelled. It completes the async result and raises completion events
        /// only on failure or cancellation; otherwise the later stages do.
        /// </summary>
        private void ActionProject(object state)
        {
            try
            {
                PWDebug.TraceIn();

                Boolean success = false;
                // asynchronous function state object
                var par = state as ActionParameterResult4<string, QuaneVelEnumSaveMode, QuaneVelEnumErrorMode, enumProjectActionType>;
                var AR = (AsyncResult<Boolean>)par.AsyncResult;
                
                // The invoke id given to the later stages is the save mode's numeric value as
                // text, e.g. a save mode of 5 gives "5"; the events raised here use par.InvokeId
                // instead.
                string invokeid = ((int)par.Result2).ToString();
                Exception ex = null;
                

                string projName = par.Result1;
                QuaneVelEnumSaveMode saveMode = par.Result2;
                QuaneVelEnumErrorMode errMode = par.Result3;
                enumProjectActionType actionType = par.Result4;
                try{
                    Boolean askForSaveName = true;
                    // UseSaveNameAsDefault is stripped from the save mode passed on and recorded
                    // as askForSaveName false, which becomes Result5 of the next stage.
                    if ((saveMode & QuaneVelEnumSaveMode.UseSaveNameAsDefault) == QuaneVelEnumSaveMode.UseSaveNameAsDefault)
                    {
                        saveMode &= ~QuaneVelEnumSaveMode.UseSaveNameAsDefault;
                        askForSaveName = false;
                    }


                    // Templates raise BeforeOpenProjectEvent too; the name passed is the one
                    // requested, so it is empty when the dialog below will ask for it.
                    var beforeopenArg = new QuaneVelEventBeforeActionProjectArgs(par.InvokeId, projName);
                    if((actionType == enumProjectActionType.NewProject)){
                        var handlerNew = BeforeNewProjectEventEvent;
                        if ((handlerNew != null))
                        {
                            handlerNew(this, beforeopenArg);
                        }
                    }else{
                        var handlerOpen = BeforeOpenProjectEventEvent;
                        if ((handlerOpen != null))
                        {
                            handlerOpen(this, beforeopenArg);
                        }
                    }


                    // A new project needs no file. Opening without a name shows the open-file
                    // dialog on the GUI thread, and a cancelled dialog (empty name) makes success
                    // false without an exception.
                    if (!(actionType == enumProjectActionType.NewProject) && string.IsNullOrEmpty(projName))
                    {
                        projName = modGlobalVariables.PWPOUiKernel.GUIThreadInvoker.Invoke(new Func<string>(OpenFileDialog)) as string;
                        success = !string.IsNullOrEmpty(projName);
                    }
                    else
                    {
                        success = true;
                    }
			        if ((success)) {
                        object tPar = new ActionParameterResult5<string, QuaneVelEnumSaveMode, QuaneVelEnumErrorMode, enumProjectActionType, Boolean>(AR, invokeid, projName, saveMode, errMode, actionType, askForSaveName);
                        // While diagnosis is running, its update is cancelled first and the work
                        // continues in ActionProjectCancelDiagnosisUpdate_Callback. This method
                        // then returns with success still true and leaves completion to that
                        // callback.
                        if(Diagnosis.Active){
                            if ((Diagnosis.BeginCancelDiagnosisUpdate(IxmeLix5.clsGuid.GetGuid(), new AsyncCallback(ActionProjectCancelDiagnosisUpdate_Callback), tPar) == null))
					        {
						        ex = new QuaneVelExceptionInternalError("BeginCancelDiagnosisUpdate returned null");
						        success = false;
                            }
                        }else{
                            // Without diagnosis the rest runs on this thread, and
                            // ActionProjectInternal completes the async result itself.
                            ActionProjectInternal((ActionParameterResult5<String, QuaneVelEnumSaveMode, QuaneVelEnumErrorMode, enumProjectActionType, Boolean>)tPar);
                        }
		        }
                }catch (Exception exouter){
                    ex = exouter;
                    success = false;
                }

                // some error occured
		        if ((success == false)) {
                    // Failure events use the same mapping as FinishLoadProject: NewProjectEvent,
                    // OpenTemplateEvent followed by OpenProjectEvent, or OpenProjectEvent alone.
                    switch (actionType)
                    {
                        case enumProjectActionType.NewProject:
                            {
                                var args = new QuaneVelEventActionProjectArgs(par.InvokeId, success, ex, projName);
                                var handler = NewProjectEventEvent;
                                if ((handler != null))
                                {
                                    handler(this, args);
                                }
                                break;
                            }

                        case enumProjectActionType.OpenTemplate:
                            {
                                var args = new QuaneVelEventActionProjectArgs(par.InvokeId, success, ex, projName);
                                var handler = OpenTemplateEventEvent;
                                if ((handler != null))
                                {
                                    handler(this, args);
                                }
                                {
                                    var args2 = new QuaneVelEventActionProjectArgs(par.InvokeId, success, ex, projName);
                                    var handler2 = OpenProjectEventEvent;
                                    if ((handler2 != null))
                                    {
                                        handler2(this, args2);
                                    }
                                    break;
                                }
                            }

                        default:
                            {
                                var args = new QuaneVelEventActionProjectArgs(par.InvokeId, success, ex, projName);
                                var handler = OpenProjectEventEvent;
                                if ((handler != null))
                                {
                                    handler(this, args);
                                }
                                break;
                            }

                    }
				    // function had errors
				    if ((ex != null)) {
					    // An error completes with the exception, while a cancelled dialog
					    // completes with false.
					    AR.SetAsCompleted(ex, false);
				    } else if ((success == false)) {
					    // function was terminated from user
					    AR.SetAsCompleted(false, false);
				    }
			    }

		        PWDebug.TraceOut();

            }catch (Exception ex){
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Exposes the private OpenProjectEventEvent delegate, raised when opening a project or
        /// template ends and when any action other than NewProject fails.
        /// </summary>
        public event EventHandler<QuaneVelEventActionProjectArgs> OpenProjectEvent { add { OpenProjectEventEvent += value; } remove { OpenProjectEventEvent -= value; } }

        #endregion

    }

}
