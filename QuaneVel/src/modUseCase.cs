using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Threading;

namespace QuaneVel
{
    public static class modUseCase
    {
        #region Public Method
        //; ----------------------------------------------------------------------------------------
        //; Public Methods
        //; ----------------------------------------------------------------------------------------

        ///===========================================================================
        /// <summary>
        /// Add new sub plant node.
        /// </summary>
        /// <param name="parentnode">The selected node.</param>
        /// <returns>
        /// None.
        /// </returns>
        /// <remarks></remarks>
        ///===========================================================================

        public static void AddPlantNode(IQuaneVelPlantNode parentnode)
        {
            // The parent node is passed both as parent and as the second node argument. The
            // caption is empty.
            modGlobalVariables.SOLRIREL.Plant.BeginAddPlantNode(clsGuid.GetGuid(), parentnode, parentnode, "");
        }


        /// <summary>
        /// Remove selected sub plant node.
        /// </summary>
        /// <param name="node">Selected node.</param>
        /// <param name="verbose">Flag for verbosage.</param>
        /// <returns>None.</returns>
        /// <remarks></remarks>

        public static void DeletePlantNode(IQuaneVelPlantNode node, bool verbose)
        {
            // remove node
            if (node is object)
            {
                // With verbose false, the node is removed without asking. Any answer other than No
                // goes on.
                if (!verbose || modMessage.ShowMessage(modMessage.MSG_REMOVE_PLANTNODE, QuaneVelEnumMessageTypes.VBYesNo | QuaneVelEnumMessageTypes.VBQuestion, 0L, node.Caption) != QuaneVelEnumMessageReturn.VBNo)
                {
                    modGlobalVariables.SOLRIREL.Plant.BeginRemovePlantNode(clsGuid.GetGuid(), node);
                }
            }
        }


        /// <summary>
        /// Remove plant icon.
        /// </summary>
        /// <param name="node">Selected node.</param>
        /// <param name="verbose">Flag for verbosage.</param>
        /// <returns>None.</returns>
        /// <remarks></remarks>

        public static void DeletePlantIcon(IQuaneVelPlantNode node, bool verbose)
        {
            if (node is object)
            {
                if (!verbose || modMessage.ShowMessage(modMessage.MSG_REMOVE_PLANTICON, QuaneVelEnumMessageTypes.VBYesNo | QuaneVelEnumMessageTypes.VBQuestion, 0L, node.Caption) != QuaneVelEnumMessageReturn.VBNo)
                {
                    // Passing a null icon clears the node's icon.
                    node.BeginSetIcon(clsGuid.GetGuid(), null);
                }
            }
        }


        /// <summary>
        /// Add plant icon.
        /// </summary>
        /// <param name="node">Selected node.</param>
        /// <returns>None.</returns>
        /// <remarks></remarks>

        public static void AddPlantIcon(IQuaneVelPlantNode node)
        {
            Icon uicon = null;
            if (node is object)
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Icon Files (*.ICO)|*.ICO";
                if (dialog.ShowDialog() == true)
                {
                    // A file that cannot be loaded as an icon is ignored, and the node's icon is
                    // left unchanged.
                    try
                    {
                        uicon = new Icon(dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                    }

                    if (uicon is object)
                    {
                        node.BeginSetIcon(clsGuid.GetGuid(), uicon);
                    }
                }

                dialog = null;
            }
        }


        /// <summary>
        /// Use Case - Perform device upload.
        /// </summary>
        /// <param name="node">Selected node.</param>
        /// <returns>None.</returns>
        public static void UploadPlantDevices(IQuaneVelPlantNode node)
        {
            // Starts an upload for this node's device only if its catalogue entry supports the
            // Upload use case.
            IQuaneVelProjectNode prjnod = node.ProjectNode;
            if (prjnod is object)
            {
                var cat = prjnod.CatalogueObject;
                if (cat is object)
                {
                    if (cat.UseCaseSupported(QuaneVelEnumDeviceUseCase.Upload))
                    {
                        modGlobalVariables.SOLRIREL.Project.BeginUploadNode(clsGuid.GetGuid(), prjnod.Id, false, true);
                    }
                }
            }

            // execute the same request for each sub plantnode 
            for (int sI = 0, loopTo = node.Children.Count - 1; sI <= loopTo; sI++)
                UploadPlantDevices(node.Children[sI]);
        }


        /// <summary>
        /// Use Case - Perform device download.
        /// </summary>
        /// <param name="node">Selected node.</param>
        /// <returns>None.</returns>
        public static void DownloadPlantDevices(IQuaneVelPlantNode node)
        {
            IQuaneVelProjectNode prjnod = node.ProjectNode;
            if (prjnod is object)
            {
                var cat = prjnod.CatalogueObject;
                if (cat is object)
                {
                    if (cat.UseCaseSupported(QuaneVelEnumDeviceUseCase.Download))
                    {
                        modGlobalVariables.SOLRIREL.Project.BeginDownloadNode(clsGuid.GetGuid(), prjnod.Id, false, true);
                    }
                }
            }

            // execute the same request for each sub plantnode 
            for (int sI = 0, loopTo = node.Children.Count - 1; sI <= loopTo; sI++)
                DownloadPlantDevices(node.Children[sI]);
        }


        /// <summary>
        /// Use Case - Perform plant devices auto connect.
        /// </summary>
        /// <param name="node">Selected node.</param>
        /// <returns>None.</returns>
        public static void ConnectPlantDevices(IQuaneVelPlantNode node)
        {
            IQuaneVelProjectNode prjnod = node.ProjectNode;
            if (prjnod is object)
            {
                var cat = prjnod.CatalogueObject;
                if (cat is object)
                {
                    // Connection is offered only when the catalogue entry supports
                    // OnlineConnection. Disconnect below checks the same use case.
                    if (cat.UseCaseSupported(QuaneVelEnumDeviceUseCase.OnlineConnection))
                    {
                        modGlobalVariables.SOLRIREL.Project.BeginConnectNode(clsGuid.GetGuid(), prjnod.Id, false, true);
                    }
                }
            }

            // execute the same request for each sub plantnode 
            for (int sI = 0, loopTo = node.Children.Count - 1; sI <= loopTo; sI++)
                ConnectPlantDevices(node.Children[sI]);
        }


        /// <summary>
        /// Use Case - Perform plant devices disconnect.
        /// </summary>
        /// <param name="node">Selected node.</param>
        /// <returns>None.</returns>

        public static void DisconnectPlantDevices(IQuaneVelPlantNode node)
        {
            IQuaneVelProjectNode prjnod = node.ProjectNode;
            if (prjnod is object)
            {
                var cat = prjnod.CatalogueObject;
                if (cat is object)
                {
                    if (cat.UseCaseSupported(QuaneVelEnumDeviceUseCase.OnlineConnection))
                    {
                        modGlobalVariables.SOLRIREL.Project.BeginDisconnectNode(clsGuid.GetGuid(), prjnod.Id, true);
                    }
                }
            }

            // execute the same request for each sub plantnode 
            for (int sI = 0, loopTo = node.Children.Count - 1; sI <= loopTo; sI++)
                DisconnectPlantDevices(node.Children[sI]);
        }


        /// <summary>
        /// Execute the API-Function synchron.
        /// </summary>
        /// <param name="pwobj">QuaneVel-Objekt, das den Aufruf der APIFunktion ausgelöst hat.</param>
        /// <param name="startcall">BeginFunktion als anonyme Funktion.</param>
        /// <param name="endcall">EndFunktion als anonyme Funktion.</param>
        /// <returns>None.</returns>

        public static T ExecuteAsyncFunction<T>(IQuaneVelDescriptor pwobj, Func<AsyncCallback, IAsyncResult> startcall, Func<IAsyncResult, T> endcall)
        {
            // Runs a host Begin/End pair synchronously and returns its result. If startcall
            // returns null, endcall never runs and default(T) is returned.
            T result = default;
            // The callback is null, so completion is found only by polling IsCompleted below.
            var ar = startcall(null);
            if (ar is object)
            {
                // check dispatcher
                var dispatcher = Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
                // A thread that owns a dispatcher must keep pumping. Blocking here would stall any
                // completion the host posts back to this thread.
                if (dispatcher is object)
                {
                    // (UI-)Thread continue, but waiting for dispatcher messages not flooding the message queue
                    while (!ar.IsCompleted)
                        dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                }
                else
                {
                    // (Thread sleep)
                    while (!ar.IsCompleted)
                        Thread.Sleep(50);
                }

                // EndXxx is called only after IsCompleted is true, so it returns at once and
                // raises any error the operation stored.
                result = endcall(ar);
            }

            return result;
        }


        /// <summary>
        /// Execute the API-Function synchron without a return-value.
        /// </summary>
        /// <param name="pwobj">QuaneVel-Objekt, das den Aufruf der APIFunktion ausgelöst hat.</param>
        /// <param name="startcall">BeginFunktion als anonyme Funktion.</param>
        /// <param name="endcall">EndFunktion als anonyme Funktion.</param>
        /// <returns>None.</returns>

        public static void ExecuteAsyncFunction(IQuaneVelDescriptor pwobj, Func<AsyncCallback, IAsyncResult> startcall, Action<IAsyncResult> endcall)
        {
            // Same waiting scheme as the generic overload, for End methods with no return value. A
            // null IAsyncResult skips endcall.
            var ar = startcall(null);
            if (ar is object)
            {
                // check dispatcher
                var dispatcher = Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
                if (dispatcher is object)
                {
                    // (UI-)Thread continue, but waiting for dispatcher messages not flooding the message queue
                    while (!ar.IsCompleted)
                        dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                }
                else
                {
                    // (Thread sleep)
                    while (!ar.IsCompleted)
                        Thread.Sleep(50);
                }

                // Called after completion so that the host's End method can finish the operation
                // and raise any error it stored.
                endcall(ar);
            }
        }


        /// <summary>
        /// Setup the specified User Interface Control with the specified setup data..
        /// </summary>
        /// <param name="wnd">IPACWarewindow, required the User Interface.</param>
        /// <param name="ctrl">IQuaneVelControl, required the setup.</param>
        /// <param name="src">Descriptor of the PACWare object which needs the User Interface.</param>
        /// <param name="uityp">UserInterface Type, which user Interface is required.</param>
        /// <param name="typinfo">Type specific information, which user interface is required.</param>
        /// <returns>True or False, depends on succesful setup.</returns>

        // API-Use Case ausführen, und das Ergebnis der BeginShowDialog direkt durch die selbe Methode auswerten lassen,
        // um so die Methode synchron laufen zu lassen und den Aufrufer nicht vorzeitig zu beenden

        public static bool InitializeControl(IQuaneVelWindow wnd, IQuaneVelControl ctrl, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, object typinfo)
        {
            // typinfo is converted to a string before it is passed to the host.
            return ExecuteAsyncFunction(wnd, callback => ctrl.BeginInitialise(wnd, src, uityp, Conversions.ToString(typinfo), callback), ctrl.EndInitialise);
        }


        /// <summary>
        /// Unload the specified User Interface Control.
        /// </summary>
        /// <param name="ctrl">IQuaneVelControl, required the setup.</param>
        /// <returns>True or False, depends on succesful setup.</returns>

        // API-Use Case ausführen, und das Ergebnis der BeginShowDialog direkt durch die selbe Methode auswerten lassen,
        // um so die Methode synchron laufen zu lassen und den Aufrufer nicht vorzeitig zu beenden

        public static bool UnloadControl(IQuaneVelControl ctrl)
        {
            return ExecuteAsyncFunction(ctrl, callback => ctrl.BeginUnload(callback, null), ctrl.EndUnload);
        }


        /// <summary>
        /// Collect the menu items from projectnode for a specific menual position.
        /// </summary>
        /// <param name="prjnode">Projectnode, asking for the menuitems.</param>
        /// <param name="menutyp">Enum Type, that identify the wanted menu posision.</param>
        /// <returns>List of menuitems required from projectnode.</returns>

        // API-Use Case ausführen, und das Ergebnis der BeginShowDialog direkt durch die selbe Methode auswerten lassen,
        // um so die Methode synchron laufen zu lassen und den Aufrufer nicht vorzeitig zu beenden

        public static ReadOnlyCollection<QuaneVelMenuItem> GetMenu(IQuaneVelProjectNode prjnode, QuaneVelEnumMenuTyp menutyp)
        {
            return ExecuteAsyncFunction(prjnode, callback => prjnode.BeginGetMenu(menutyp, callback), prjnode.EndGetMenu);
        }


        /// <summary>
        /// Collect the addin menu items from addin for a specific menual posision.
        /// </summary>
        /// <param name="addin">Addin, asking for the menuitems.</param>
        /// <param name="menutyp">Enum Type, that identify the wanted menu posision.</param>
        /// <param name="node">Projectnode, where addin is to included.</param>
        /// <returns>List of menuitems required from addin.</returns>

        // API-Use Case ausführen, und das Ergebnis der BeginShowDialog direkt durch die selbe Methode auswerten lassen,
        // um so die Methode synchron laufen zu lassen und den Aufrufer nicht vorzeitig zu beenden

        public static ReadOnlyCollection<QuaneVelMenuItem> GetAddinMenu(IQuaneVelAddinKernel addin, QuaneVelEnumMenuTyp menutyp, IQuaneVelProjectNode node)
        {
            return ExecuteAsyncFunction(addin, callback => addin.BeginGetMenu(menutyp, node, callback), addin.EndGetMenu);
        }


        /// <summary>
        /// Get the UserInterface Progid.
        /// </summary>
        /// <param name="typ">UserInterface Type.</param>
        /// <param name="typinfo">UserInterface Typinfo.</param>
        /// <returns></returns>
        public static string GetUserInterfaceProgId(object src, QuaneVelEnumUserinterfaceType typ, object typinfo)
        {
            // Overload for callers that do not need the display-type outputs. Their values are
            // thrown away.
            var windowdisplaytyp = default(QuaneVelEnumWindowDisplayTyp);
            bool windowdisplaytypsupported = default;
            return GetUserInterfaceProgId(src, typ, typinfo, ref windowdisplaytyp, ref windowdisplaytypsupported);
        }


        /// <summary>
        /// Get the UserInterface Progid.
        /// </summary>
        /// <param name="typ">UserInterface Type.</param>
        /// <param name="typinfo">UserInterface Typinfo.</param>
        /// <param name="windowdisplaytyp">Windowdisplaytype.</param>
        /// <param name="windowdisplaytypsupported">Flag, if the windowdisplaytyp is supported.</param>
        /// <returns></returns>

        // API-Use Case ausführen, und das Ergebnis der BeginShowDialog direkt durch die selbe Methode auswerten lassen,
        // um so die Methode synchron laufen zu lassen und den Aufrufer nicht vorzeitig zu beenden

        public static string GetUserInterfaceProgId(object src, QuaneVelEnumUserinterfaceType typ, object typinfo, ref QuaneVelEnumWindowDisplayTyp windowdisplaytyp, ref bool windowdisplaytypsupported)
        {
            // If src does not implement IQuaneVelControlInformation, this returns an empty string,
            // with supported set to false and the display type set to ContentModeless.
            string ret = "";

            // create object which has QuaneVelControlInformation-Interface and ask information
            IQuaneVelControlInformation infctrl = src as IQuaneVelControlInformation;

            // supported
            windowdisplaytypsupported = false;
            // content-default
            windowdisplaytyp = QuaneVelEnumWindowDisplayTyp.ContentModeless;
            if (infctrl is object)
            {
                var ti = ExecuteAsyncFunction((IQuaneVelDescriptor)infctrl, callback => infctrl.BeginGetUserInterfaceInfo(typ, Conversions.ToString(typinfo), callback), infctrl.EndGetUserInterfaceInfo);
                // The ref outputs change from their defaults only when the host returns interface
                // info.
                if (ti is object)
                {
                    ret = ti.AssemblyClassname;
                    windowdisplaytypsupported = true;
                    windowdisplaytyp = ti.WindowDisplayType;
                }
            }

            return ret;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Returns true when the parent supports at least one protocol that the catalogue node
        /// requires.
        /// </summary>
        private static bool IsValidParent(IQuaneVelCatalogueNode catalognod, IQuaneVelProjectNode parentnod)
        {
            bool ret = default;
            ReadOnlyCollection<QuaneVelProtocol> reqprotnodlist = null;
            ReadOnlyCollection<QuaneVelProtocol> avlprotnodlist = null;
            // A null parent stands for the virtual root. There, only a node that requires no
            // protocols is valid.
            if (parentnod is null)
            {
                // possible parent is Null from virtual root, so check for required zero Protocols
                ret = catalognod.RequiredProtocols.Count == 0;
            }
            else
            {
                reqprotnodlist = catalognod.RequiredProtocols;
                avlprotnodlist = parentnod.CatalogueObject.SupportedProtocols;
                // With a parent present and an empty required or supported list, the loops never
                // match and the result stays false.
                ret = false;
                for (long sI = 0L, loopTo = avlprotnodlist.Count - 1L; sI <= loopTo; sI++)
                {
                    for (long snI = 0L, loopTo1 = reqprotnodlist.Count - 1L; snI <= loopTo1; snI++)
                    {
                        // Ids are compared with binary (case-sensitive) comparison. The first
                        // match ends both loops.
                        if (Operators.CompareString(avlprotnodlist[(int)sI].Id, reqprotnodlist[(int)snI].Id, false) == 0)
                        {
                            ret = true;
                            break;
                        }
                    }

                    if (ret)
                    {
                        break;
                    }
                }
            }

            return ret;
        }
        #endregion

        #region Device

        public static void DevicePrint(IQuaneVelProjectNode node, QuaneVelEnumUserinterfaceType uityp, string uitypinfo)
        {
            if (node is object)
            {
                // The report type info is the numeric user-interface type, a pipe, then uitypinfo.
                // For example, a uityp value of 3 with "A" gives "3|A".
                modGlobalVariables.PWPOUiKernel.BeginShowWindow(clsGuid.GetGuid(), node, QuaneVelEnumUserinterfaceType.VBReport, Conversions.ToString((int)uityp) + "|" + uitypinfo);
            }
        }

        public static void PrintProject()
        {
            // A project print passes the business object itself as source, with the type info
            // "WPF".
            modGlobalVariables.PWPOUiKernel.BeginShowWindow(clsGuid.GetGuid(), modGlobalVariables.SOLRIREL, QuaneVelEnumUserinterfaceType.VBReport, "WPF");
        }

        /// <summary>
        /// Connect all devices at bus in the history path of the projectnode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="node">IQuaneVelProjectNode</param>
        public static void ConnectDevice(IQuaneVelDescriptor sender, IQuaneVelProjectNode node)
        {
            // A null node is rejected at once, before any host call is started.
            if (node == null) { throw new QuaneVelExceptionInternalError("modUseCase.ConnectDevice: Reference of projectnode must not be null."); }

            // The host connect call is started, and this thread waits until EndConnectNode
            // returns.
            ExecuteAsyncFunction(sender
                , callback => modGlobalVariables.SOLRIREL.Project.BeginConnectNode(clsGuid.GetGuid(), node.Id, false, true)
                , ar => modGlobalVariables.SOLRIREL.Project.EndConnectNode(ar));
        }

        /// <summary>
        /// Connect all devices at bus in the history path of the projectnode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="nodelist">IQuaneVelProjectNode</param>
        public static void ConnectDeviceList(IQuaneVelDescriptor sender, List<IQuaneVelProjectNode> nodelist)
        {
            if (nodelist != null && nodelist.Count > 0)
            {
                // One correlation id covers the whole batch request.
                string csId = clsGuid.GetGuid();
                List<string> csIdlist = new List<string>();
                foreach (IQuaneVelProjectNode node in nodelist)
                {
                    csIdlist.Add(node.Id);
                }

                // The batch call needs IQuaneVelProject2, so this cast fails if the project object
                // does not implement it.
                ExecuteAsyncFunction(modGlobalVariables.SOLRIREL.Project
                    , callback => ((IQuaneVelProject2)modGlobalVariables.SOLRIREL.Project).BeginConnectNodeList(csId, csIdlist.ToArray(), false, true)
                    , ar => ((IQuaneVelProject2)modGlobalVariables.SOLRIREL.Project).EndConnectNodeList(ar));
            }
        }

        /// <summary>
        /// Collects device nodes from this subtree into nodelist. The Contains check stops a node
        /// and its subtree from being walked twice.
        /// </summary>
        private static void AddDisconnectNode(IQuaneVelProjectNode2 node, List<IQuaneVelProjectNode2> nodelist)
        {
            if (!nodelist.Contains(node))
            {
                // Only device-type nodes are collected, but the children of every node are still
                // walked, so devices under non-device nodes are found too.
                if (node.NodeTyp == QuaneVelEnumProjectNodeTyp.VBDevice)
                {
                    nodelist.Add(node);
                }
                foreach (IQuaneVelProjectNode cnode in node.Children)
                {
                    AddDisconnectNode((IQuaneVelProjectNode2)cnode, nodelist);
                }
            }
        }

        /// <summary>
        /// Disconnect all devices at bus in the history path of the projectnode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="node">IQuaneVelProjectNode</param>
        public static void DisconnectDevice(IQuaneVelDescriptor sender, IQuaneVelProjectNode node)
        {
            if (node == null) { throw new QuaneVelExceptionInternalError("modUseCase.ConnectDevice: Reference of projectnode must not be null."); }
            string csId = clsGuid.GetGuid();

            // Disconnects the node and waits for the host to finish, pumping messages if on a UI
            // thread.
            ExecuteAsyncFunction(modGlobalVariables.SOLRIREL.Project
                , callback => modGlobalVariables.SOLRIREL.Project.BeginDisconnectNode(csId, node.Id, true)
                , ar => modGlobalVariables.SOLRIREL.Project.EndDisconnectNode(ar));
        }

        /// <summary>
        /// Disconnect all devices at bus in the history path of the projectnode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="nodelist">IQuaneVelProjectNode</param>
        public static void DisconnectDeviceList(IQuaneVelDescriptor sender, List<IQuaneVelProjectNode> nodelist)
        {
            if (nodelist != null && nodelist.Count > 0)
            {
                // One correlation id covers the whole disconnect batch. A null or empty list does
                // nothing.
                string csId = clsGuid.GetGuid();
                List<string> csIdlist = new List<string>();
                foreach (IQuaneVelProjectNode node in nodelist)
                {
                    csIdlist.Add(node.Id);
                }
                ExecuteAsyncFunction(modGlobalVariables.SOLRIREL.Project
                    , callback => ((IQuaneVelProject2)modGlobalVariables.SOLRIREL.Project).BeginDisconnectNodeList(csId, csIdlist.ToArray(), true)
                    , ar => ((IQuaneVelProject2)modGlobalVariables.SOLRIREL.Project).EndDisconnectNodeList(ar));
            }
        }

        /// <summary>
        /// Asks once for the whole list. If any node is busy or online, nothing is removed and the
        /// user is told.
        /// </summary>
        public static void DeleteDeviceList(List<IQuaneVelProjectNode> nodelist)
        {
            if (nodelist != null && nodelist.Count > 0)
            {
                if (modMessage.ShowMessage(modMessage.MSG_REMOVE_MODULES, QuaneVelEnumMessageTypes.VBYesNo | QuaneVelEnumMessageTypes.VBQuestion, 0L, "") != QuaneVelEnumMessageReturn.VBNo)
                {
                    List<string> csIdlist = new List<string>();
                    foreach (IQuaneVelProjectNode node in nodelist)
                    {
                        csIdlist.Add(node.Id);
                        // Both comparisons are always evaluated because of the non-short-circuit
                        // |. Either state blocks the deletion.
                        if (node.OnlineState == QuaneVelEnumNodeOnlineState.VBBusy | node.OnlineState == QuaneVelEnumNodeOnlineState.VBOnline)
                        {
                            modMessage.ShowMessage(modMessage.MSG_DELETE_NOT_POSSIBLE_CONNECT, QuaneVelEnumMessageTypes.VBInformation, 0L, "");
                            // The return drops the whole batch, including nodes already added to
                            // csIdlist.
                            return;
                        }
                    }

                    ((IQuaneVelProject2)modGlobalVariables.SOLRIREL.Project).BeginRemoveProjectNodeList(clsGuid.GetGuid(), csIdlist.ToArray(), true);
                }
            }
        }

        /// <summary>
        /// The confirmation is asked before the online-state check, so a busy or online node is
        /// still refused after the user says Yes.
        /// </summary>
        public static void DeleteDevice(IQuaneVelProjectNode node, bool verbose)
        {
            if (node is object)
            {
                if (!verbose || modMessage.ShowMessage(modMessage.MSG_REMOVE_MODULE, QuaneVelEnumMessageTypes.VBYesNo | QuaneVelEnumMessageTypes.VBQuestion, 0L, node.Caption) != QuaneVelEnumMessageReturn.VBNo)
                {
                    if (node.OnlineState == QuaneVelEnumNodeOnlineState.VBBusy | node.OnlineState == QuaneVelEnumNodeOnlineState.VBOnline)
                    {
                        modMessage.ShowMessage(modMessage.MSG_DELETE_NOT_POSSIBLE_CONNECT, QuaneVelEnumMessageTypes.VBInformation, 0L, "");
                        return;
                    }
                    modGlobalVariables.SOLRIREL.Project.BeginRemoveProjectNode(clsGuid.GetGuid(), node.Id);
                }
            }
        }


        /// <summary>
        /// With a null node, csId stays empty, and the empty id sets the third argument of
        /// BeginDownloadNode to true.
        /// </summary>
        public static void DownloadDevice(IQuaneVelProjectNode node, bool verbose)
        {
            string csId = "";
            if (node is object)
            {
                csId = node.Id;
                // The confirmation is skipped when a window whose Source is this node is already
                // open.
                if (verbose)
                {
                    foreach (var pwid in modGlobalVariables.PWPO.WindowCollection)
                    {
                        if ((object)pwid.Source == node)
                        {
                            verbose = false;
                            break;
                        }
                    }

                    // show message
                    if (verbose && modMessage.ShowMessage(modMessage.MSG_DOWNLOAD_MODULE, QuaneVelEnumMessageTypes.VBYesNo | QuaneVelEnumMessageTypes.VBQuestion, 0L, node.Caption) == QuaneVelEnumMessageReturn.VBNo)
                    {
                        return;
                    }
                }
            }
            else if (verbose && modMessage.ShowMessage(modMessage.MSG_DOWNLOAD_PROJECT, QuaneVelEnumMessageTypes.VBYesNo | QuaneVelEnumMessageTypes.VBQuestion, 0L, "") == QuaneVelEnumMessageReturn.VBNo)
            {
                return;
            }

            // The third argument is true only when no node was given (csId is empty).
            modGlobalVariables.SOLRIREL.Project.BeginDownloadNode(clsGuid.GetGuid(), csId, Operators.CompareString(csId, "", false) == 0, true);
        }


        /// <summary>
        /// Asks once for the list. Any answer other than No starts one batch download.
        /// </summary>
        public static void DownloadDeviceList(List<IQuaneVelProjectNode> nodelist)
        {
            if (nodelist != null && nodelist.Count > 0)
            {
                if (modMessage.ShowMessage(modMessage.MSG_DOWNLOAD_LIST, QuaneVelEnumMessageTypes.VBYesNo | QuaneVelEnumMessageTypes.VBQuestion, 0L, "") != QuaneVelEnumMessageReturn.VBNo)
                {
                    List<string> csIdlist = new List<string>();
                    foreach (IQuaneVelProjectNode node in nodelist)
                    {
                        csIdlist.Add(node.Id);
                    }

                    ((IQuaneVelProject2)modGlobalVariables.SOLRIREL.Project).BeginDownloadNodeList(clsGuid.GetGuid(), csIdlist.ToArray(), false, true);
                }
            }
        }


        public static void ShowDevicePropertiesWindow(IQuaneVelProjectNode node)
        {
            modGlobalVariables.PWPO.Action.DoProjectNodeAction(clsGuid.GetGuid(), node, QuaneVelEnumUserinterfaceType.VBShowPWIdProperties);
        }


        public static void ShowDeviceEditWindow(IQuaneVelProjectNode node)
        {
            modGlobalVariables.PWPO.Action.DoProjectNodeAction(clsGuid.GetGuid(), node, QuaneVelEnumUserinterfaceType.VBShowPWIdEditWindow);
        }


        /// <summary>
        /// As in DownloadDevice, a null node leaves csId empty, and that sets the third argument to
        /// true. No confirmation is asked.
        /// </summary>
        public static void UploadDevice(IQuaneVelProjectNode node)
        {
            string csId = "";
            if (node is object)
                csId = node.Id;

            modGlobalVariables.SOLRIREL.Project.BeginUploadNode(clsGuid.GetGuid(), csId, Operators.CompareString(csId, "", false) == 0, true);
        }


        /// <summary>
        /// A single batch upload for all given node ids. It asks for no confirmation, and a null or
        /// empty list does nothing.
        /// </summary>
        public static void UploadDeviceList(List<IQuaneVelProjectNode> nodelist)
        {
            if (nodelist != null && nodelist.Count > 0)
            {
                List<string> csIdlist = new List<string>();
                foreach (IQuaneVelProjectNode node in nodelist)
                {
                    csIdlist.Add(node.Id);
                }

                ((IQuaneVelProject2)modGlobalVariables.SOLRIREL.Project).BeginUploadNodeList(clsGuid.GetGuid(), csIdlist.ToArray(), false, true);
            }
        }


        /// <summary>
        /// Nothing starts while a scan is running, and the user has already been told by the check.
        /// </summary>
        public static void DiagnosisScanSelectedNode(IQuaneVelProjectNode projectNode)
        {
            if (!CheckIfDiagnosisScanIsActive())
            {
                var diag = modGlobalVariables.SOLRIREL.Diagnosis;
                if (diag is object)
                {
                    var nodelist = new List<IQuaneVelProjectNode>();
                    nodelist.Add(projectNode);
                    // Scans just the one given node, wrapped in a one-element read-only list.
                    diag.BeginDiagnosisUpdate(clsGuid.GetGuid(), nodelist.AsReadOnly(), false, 0);
                }
            }
        }


        public static void DiagnosisScanPlantNode(IQuaneVelPlantNode plantNode)
        {
            if (!CheckIfDiagnosisScanIsActive())
            {
                var diag = modGlobalVariables.SOLRIREL.Diagnosis;
                // Scans every project node reachable under the plant node, with duplicates
                // removed.
                var nodelist = GetAllProjectNodesFromPlantNode(plantNode);
                diag.BeginDiagnosisUpdate(clsGuid.GetGuid(), nodelist.AsReadOnly(), false, 0);
            }
        }


        /// <summary>
        /// Depth-first walk. Each node's own project node comes before those of its children, and
        /// each project node appears once even if several plant nodes point to it.
        /// </summary>
        public static List<IQuaneVelProjectNode> GetAllProjectNodesFromPlantNode(IQuaneVelPlantNode plantNode)
        {
            var nodelist = new List<IQuaneVelProjectNode>();
            var prjnode = plantNode.ProjectNode;
            if (prjnode is object && !nodelist.Contains(prjnode))
                nodelist.Add(prjnode);
            foreach (var plntnode in plantNode.Children)
            {
                var listnode = GetAllProjectNodesFromPlantNode(plntnode);
                foreach (var node in listnode)
                {
                    if (!nodelist.Contains(node))
                        nodelist.Add(node);
                }
            }
            return nodelist;
        }


        /// <summary>
        /// Returns true when a scan is running, and in that case also shows an information message.
        /// Callers must not show their own.
        /// </summary>
        public static bool CheckIfDiagnosisScanIsActive()
        {
            bool scanRunning = false;
            // The diagnosis state is read by casting the business object itself to
            // IQuaneVelDiagnosis.
            if (((IQuaneVelDiagnosis)modGlobalVariables.SOLRIREL).Active)
            {
                scanRunning = true;
                var e = QuaneVel.modMessage.ShowMessage(modMessage.MSG_DIAGNOSIS_SCAN_ACTIVE, QuaneVelEnumMessageTypes.VBInformation, 0L, "");
            }

            return scanRunning;
        }
        #endregion
    }
}
