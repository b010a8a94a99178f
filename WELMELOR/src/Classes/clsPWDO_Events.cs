using System.Linq;

namespace WELMELOR.Classes
{
    public partial class clsPWDO
    {
        #region Event handling

        //Events --------------------------------------------------

        #region Events from localizable Objects

        /// <summary>
        /// Forwards the event of an opened DTM user interface function to the matching project node
        /// </summary>
        /// <param name="sender">DTM proxy who sents the event</param>
        /// <param name="dtmId">id of DTM which should be called</param>
        /// <param name="invokeId">unique id of the called function</param>

        private void CCFrameProject_DTMUiFunctionOpened(object sender, string dtmId, string invokeId)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                // The node is looked up by DTM id. If no node matches, or it is not a
                // clsProjectNode, o is null and the event is dropped without a message.
                clsProjectNode o = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;

                if (o != null)
                {

                    // Passes the original sender on, so the node sees the DTM proxy that raised
                    // the event.
                    o.DtmProxy_Events_DTMUiFunctionOpened(sender, dtmId, invokeId ); 
                }

                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception ex)
            {
                IxmeLix5.PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// EventHandler for finishing a DTM-Function.
        /// </summary>
        /// <param name="dtmId"></param>
        /// <param name="functionId"></param>
        /// <param name="success"></param>
        /// <param name="functionResult"></param>

        private void CCFrameProject_DTMFunctionFinished(
        object sender, string dtmId, string functionId,
        bool success, Fdt.Dtm.Functions.FunctionResult functionResult)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();
                            
                // The same lookup as for UI functions, so an unknown or non-clsProjectNode id
                // drops the finished event too.
                clsProjectNode o = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;

                if (o != null)
                {
              
                    o.DtmProxy_Events_DTMFunctionFinished(sender, dtmId, functionId, success, functionResult);
                }

                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception ex)
            {
                IxmeLix5.PWDebug.ShowException(ex);
            }
        }
        #endregion
        #region Events from Name-Conflicts

        /// <summary>
        /// Callback for adding the persistent object to the database.
        /// </summary>
        /// <param name="result">result of the asynchronous add operation</param>
        private void Database_AddPersistentObject(System.IAsyncResult result)
        {
            // Any exception, including one from EndAddPersistentObject, is shown and not rethrown
            // to the caller of this callback.
            try
            {
                IxmeLix5.PWDebug.TraceIn();


                // The add result is stored first. If EndAddPersistentObject throws,
                // CCNewFrameProject is skipped and m_PersistentDataItem keeps its old value.
                m_PersistentDataItem = m_SOLRIREL.Database.EndAddPersistentObject(result);
                // Passes true after the add completes. The update handler passes false for the
                // same rebuild.
                CCNewFrameProject(true);

                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception ex)
            {
                IxmeLix5.PWDebug.ShowException(ex);
            }
        }

        #region Database - Event
        /// <summary>
        /// EventHandler for the PW-Event UpdatedEvent
        /// </summary>
        /// <param name="sender">clsDatabase</param>
        /// <param name="e">PWID.EventArgs.QuaneVelEventActionProjectArgs</param>
        private void Database_UpdatedEvent(object sender, PWID.EventArgs.QuaneVelEventActionProjectArgs e)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();
                CCNewFrameProject(false);
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception ex)
            {
                IxmeLix5.PWDebug.ShowException(ex);
            }

        }



        /// <summary>
        /// EventHandler for the PW-Event BeforeSaveEvent.
        /// </summary>
        /// <param name="sender">clsDatabase</param>
        /// <param name="e">PWID.EventArgs.QuaneVelEventBaseArgs</param>
        private void Database_BeforeSaveEvent(object sender, PWID.EventArgs.QuaneVelEventBaseArgs e)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn();

                // Runs inside BeforeSaveEvent, so the frame project is saved before the database
                // save. A failure is shown here and not passed back to the database.
                SaveFrameProject();
                IxmeLix5.PWDebug.TraceOut();
            }
            catch (System.Exception ex)
            {
                IxmeLix5.PWDebug.ShowException(ex);
            }
        }
        #endregion
        #endregion

        #endregion

        #region Delegates

        private delegate void DelegateCCNewFrameProject(bool initialflag);
        private delegate void DelegateOnCreateNode(PWID.Interfaces.IQuaneVelProjectNode node, bool success);
        private delegate void DelegateOnDeleteNode(PWID.Interfaces.IQuaneVelProjectNode node, bool success);
        private delegate void DelegateOnGetCatalogueNodes();

        #endregion
    }
}
