/*
 * Loads a PW5 project database into the persistent store held by the base loader and rebuilds its
 * items as live objects. OpenProjectDatabase opens the file, hands it to PWDB, loads root nodes,
 * then reads all project-type and node-type items. It creates each project item through a matching
 * device descriptor and each plant item through the plant service. LoadProjectNode and
 * LoadPlantNode load a missing parent recursively, so a parent is created before its children.
 * Progress runs from 1 to 10 during setup and from 10 towards 100 across the items; any failure
 * removes every collected item and resets the persistent data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PWDB.Classes.Data;

namespace PWDB.Classes
{
    internal class clsLoadProjectPW5 : clsLoadProject
    {
        private const string CPROJ_HEAD = "QuaneVelProject";//project root node
        private const string CPROJ_MAIN = "QuaneVel";//project parameter list node
        private const string CPROJ_VERSION = "Version";
        private const string CPROJ_CREATORID = "CreatorId";
        private const string CPROJ_NODES = "ProjectNodes";
        private const string CPROJ_NODE = "ProjectNode";
        private const string CPROJ_NODEID = "NodeId";
        private const string CPROJ_NODETYPE = "NodeTypeId";
        private const string CPROJ_NODEBASETYPE = "BaseNodeTypeId";
        private const string CPROJ_PARENTNODE = "ParentNode";
        private const string CPROJ_NODECAPTION = "NodeCaption";
        private const string CPROJ_DATAELEMENT = "NodeData";
        private const string CPROJ_DATAATTRIBUTE = "Data";

        /// <summary>
        /// Opens PW5 project database and loads its project and plant nodes
        /// </summary>
        protected override bool OpenProjectDatabase(string filename, ref System.Exception exception)
        {
            // Holds the overall success; each stage runs only while it is still true, and a false
            // value at the end triggers the rollback.
            bool fRet = false;
            // Collects every item read from both lists, skipping duplicates, so that the rollback
            // can still remove them by name after the loops have emptied the working lists.
            List<Classes.Data.clsPersistentDataItem> projectnodeholder = new List<Classes.Data.clsPersistentDataItem>();

            try
            {
                Classes.Data.clsPWDatabase pwdb = null;
                List<Classes.Data.clsPersistentDataItem> plantnodes = null, projectnodes = null;
                Classes.Data.clsPersistentDataItem pd = null;

                string msg = modGlobalVariables.MainLanguage.GetString("clsLoadProject", "ProjectLoadNode", "Lade Knoten");
                string msg2 = modGlobalVariables.MainLanguage.GetString("clsLoadProject", "ProjectValidateFile", "Überprüfe Projektdatei");
                // Progress starts at 1 and rises by one per setup stage, never beyond 10, before
                // the per-item phase takes over.
                float progress = 1.0F;

                //open/create database file
                try
                {
                    // A failure to open the file is kept in exception, and every later stage is
                    // skipped because fRet stays false.
                    pwdb = new Classes.Data.clsPWDatabase(Data.enumPWVersion.PW5, filename, false);
                    fRet = true;
                }
                catch (System.Exception ex)
                {
                    exception = ex;
                    fRet = false;
                }

                if (fRet)
                {
                    progress++;
                    // A false return from OnProgress ends the load just like an error, including
                    // the rollback.
                    fRet = base.OnProgress(progress, msg2, ref exception);
                }
                if (fRet)
                {
                    // The database is attached to PWDB before LoadRootNodes, which receives PWDB
                    // as its target.
                    base.PWDB.SetPWDatabase(pwdb);

                    progress++;
                    fRet = base.OnProgress(progress, msg, ref exception);
                }
                if (fRet)
                {
                    try
                    {
                        pwdb.LoadRootNodes(PWDB);
                    }
                    catch (System.Exception ex)
                    {
                        exception = ex;
                        fRet = false;
                    }
                    if (progress < 10.0F)
                        progress++;
                    fRet = base.OnProgress(progress, msg, ref exception);
                }
                // Forces progress to exactly 10 so the item phase starts there; after three setup
                // increments progress is 4, and it becomes 10 here.
                if (fRet && progress < 10.0F)
                {
                    progress = 10.0F;
                    fRet = base.OnProgress(progress, msg, ref exception);
                }

                if (fRet)
                {
                    // LoadNodes reports errors through exception instead of throwing. Its items
                    // are merged into the holder before the check, so whatever it returned is
                    // rolled back too.
                    projectnodes = pwdb.LoadNodes(PWDB, PWID.Enumerations.QuaneVelEnumObjectTyp.enProject, ref exception);
                    foreach (Classes.Data.clsPersistentDataItem pd1 in projectnodes)
                    {
                        if (!projectnodeholder.Contains(pd1))
                            projectnodeholder.Add(pd1);
                    }
                    if (exception != null)
                        fRet = false;
                }
                if (fRet)
                {
                    plantnodes = pwdb.LoadNodes(PWDB, PWID.Enumerations.QuaneVelEnumObjectTyp.enNode, ref exception);
                    foreach (Classes.Data.clsPersistentDataItem pd1 in plantnodes)
                    {
                        if (!projectnodeholder.Contains(pd1))
                            projectnodeholder.Add(pd1);
                    }
                    if (exception != null)
                        fRet = false;
                }
                if (fRet)
                {
                    pd = null;
                    int i = 0;
                    // Both lists share one step count so progress spans both phases. With 3
                    // project items and 1 plant item, the values are 32.5, 55, 77.5 and 100. When
                    // parents are pulled out recursively, fewer iterations run, and progress can
                    // end below 100.
                    float steps = projectnodes.Count + plantnodes.Count;

                    while (projectnodes.Count > 0)
                    {
                        i++;
                        progress = (float)(10.0 + 90.0 * i / steps);
                        fRet = base.OnProgress(progress, msg, ref exception);
                        if (!fRet)
                            break;

                        // The front item leaves the list before it is loaded, so recursive parent
                        // searches only see items that are still pending.
                        pd = projectnodes[0];
                        projectnodes.RemoveAt(0);
                        try
                        {
                            fRet = LoadProjectNode(pd, projectnodes, ref exception);
                            if (!fRet)
                                break;
                        }
                        catch (System.Exception ex)
                        {
                            exception = ex;
                            fRet = false;
                            break;
                        }
                    }
                    // Plant items are loaded only after every project item has loaded without
                    // error.
                    if (fRet)
                    {
                        while (plantnodes.Count > 0)
                        {
                            i++;
                            progress = (float)(10.0 + 90.0 * i / steps);
                            fRet = base.OnProgress(progress, msg, ref exception);
                            if (!fRet)
                                break;

                            pd = plantnodes[0];
                            plantnodes.RemoveAt(0);
                            try
                            {
                                fRet = LoadPlantNode(pd, plantnodes, ref exception);
                                if (!fRet)
                                    break;
                            }
                            catch (System.Exception ex)
                            {
                                exception = ex;
                                fRet = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                exception = ex;
                fRet = false;
            }
            // Removes each collected item by Name, then resets the persistent data, whether the
            // failure came from opening, reading or creating nodes.
            if (!fRet)
            {
                //rollback changes on error
                foreach (clsPersistentDataItem pd in projectnodeholder)
                {
                    PWDB.RemovePersistentObject(pd.Name);
                }
                PWDB.ResetPersistentData();
            }
            return fRet;
        }

        /// <summary>
        /// Creates one plant node from a stored item. Its parent is looked up in PWDB by ParentId.
        /// If the parent is a node-type item with no live plant node yet, it is found in the
        /// pending list by ordinal name match, removed and loaded recursively, then fetched again.
        /// If that parent is not in the pending list, fRet stays false and the item fails. A parent
        /// that is missing or of another type leaves parentNode null.
        /// </summary>
        private bool LoadPlantNode(clsPersistentDataItem dbnode, List<clsPersistentDataItem> pnodes, ref Exception exception)
        {
            bool fRet = false;

            clsPersistentDataItem parentPd = PWDB.GetPersistentObject(dbnode.ParentId);
            PWID.Interfaces.IQuaneVelPlantNode parentNode = null;

            if (parentPd != null && parentPd.ObjectType == PWID.Enumerations.QuaneVelEnumObjectTyp.enNode)
            {
                parentNode = modGlobalVariables.SOLRIREL.Plant.GetPlantNode(parentPd.Name);
                if (parentNode == null)
                {
                    string id = parentPd.Name;
                    parentPd = null;

                    foreach (clsPersistentDataItem pd in pnodes)
                    {
                        if (string.CompareOrdinal(pd.Name, id) == 0)
                        {
                            // Removing from the list during the foreach is followed at once by
                            // break, so the enumerator is never advanced over the changed list.
                            pnodes.Remove(pd);
                            fRet = LoadPlantNode(pd, pnodes, ref exception);
                            break;
                        }
                    }
                    if (fRet)
                        parentNode = modGlobalVariables.SOLRIREL.Plant.GetPlantNode(id);
                }
                else
                    fRet = true;
            }
            else
                fRet = true;

            if (fRet)
            {
                // Begin and End are called back to back with no callback, so under the usual
                // Begin/End pattern the creation completes before this method returns. A non-null
                // result from End counts as success.
                System.IAsyncResult result = modGlobalVariables.SOLRIRELInt.BeginCreatePlantNodeFromBlob(parentNode, dbnode, null, null);
                if (result != null)
                {
                    try
                    {
                        fRet = (modGlobalVariables.SOLRIRELInt.EndCreatePlantNodeFromBlob(result) != null);
                    }
                    catch (System.Exception ex)
                    {
                        exception = ex; fRet = false;
                    }
                }
                else
                {
                    // A null IAsyncResult is turned into an exception so the caller has an error
                    // to report.
                    exception = new PWID.Exceptions.QuaneVelException("Unexpected error BeginCreatePlantNodeFromBlob does not return a result");
                    fRet = false;
                }
            }
            return fRet;
        }

        /// <summary>
        /// Same parent-first scheme as LoadPlantNode, but for project-type parents. The node is
        /// then created by the device descriptor whose Id matches the item's PWDOId.
        /// </summary>
        private bool LoadProjectNode(clsPersistentDataItem dbnode, List<clsPersistentDataItem> pnodes, ref Exception exception)
        {
            bool fRet = false;

            clsPersistentDataItem parentPd = PWDB.GetPersistentObject(dbnode.ParentId);
            PWID.Interfaces.IQuaneVelProjectNode parentNode = null;
            // Clears any earlier error, so a false return caused only by a missing descriptor
            // leaves exception null.
            exception = null;

            if (parentPd != null && parentPd.ObjectType == PWID.Enumerations.QuaneVelEnumObjectTyp.enProject)
            {
                parentNode = modGlobalVariables.SOLRIREL.Project.GetProjectNode(parentPd.Name);
                if (parentNode == null)
                {
                    string id = parentPd.Name;
                    parentPd = null;

                    foreach (clsPersistentDataItem pd in pnodes)
                    {
                        if (string.CompareOrdinal(pd.Name, id) == 0)
                        {
                            pnodes.Remove(pd);
                            fRet = LoadProjectNode(pd, pnodes, ref exception);
                            break;
                        }
                    }
                    if (fRet)
                        parentNode = modGlobalVariables.SOLRIREL.Project.GetProjectNode(id);
                }
                else
                    fRet = true;
            }
            else
                fRet = true;

            if (fRet)
            {
                // Reset so that the item fails unless a descriptor with a matching Id is found and
                // its creation returns a non-null node.
                fRet = false;
                PWID.Intern.Interfaces.IQuaneVelDeviceInt pwdo = null;
                foreach (PWID.Interfaces.IQuaneVelDescriptor descriptor in modGlobalVariables.SOLRIREL.DeviceObjectCollection)
                {
                    if (string.CompareOrdinal(descriptor.Id, dbnode.PWDOId) == 0)
                    {
                        // The cast assumes the matching descriptor implements the internal device
                        // interface. Otherwise it throws, and the caller's catch records the
                        // exception and stops the loop.
                        pwdo = (PWID.Intern.Interfaces.IQuaneVelDeviceInt)descriptor;
                        break;
                    }
                }
                if (pwdo != null)
                {
                    System.IAsyncResult result = pwdo.BeginCreateNodeFromBlob(parentNode, dbnode, null, null);
                    if (result != null)
                    {
                        try
                        {
                            // As with plant nodes, End directly follows Begin, and a null return
                            // from End marks the item as failed without an exception.
                            fRet = (pwdo.EndCreateNodeFromBlob(result) != null);
                        }
                        catch (System.Exception ex)
                        {
                            exception = ex; fRet = false;
                        }
                    }
                    else
                    {
                        exception = new PWID.Exceptions.QuaneVelException("Unexpected error BeginCreateNodeFromBlob does not return a result");
                        fRet = false;
                    }
                }

            }
            return fRet;
        }

        /// <summary>
        /// Passes the database interface to the base loader, which supplies PWDB and OnProgress to
        /// the methods above.
        /// </summary>
        public clsLoadProjectPW5(PWID.Interfaces.IQuaneVelDatabase pwdb) : base(pwdb)
        {
        }
    }
}
