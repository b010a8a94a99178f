/*
 * Builds a PWNode tree over the kernel's device DTM project nodes, starting either from a given
 * root or from every parentless diagnosis device DTM in the project. It caches the distinct
 * protocols used in that tree. It forwards node state changes and kernel diagnosis events to
 * subscribers as DoRefreshEvent and BeforeStartDiagnosisUpdateEvent, after finding the matching
 * tree node by a recursive search. Device DTM selection can be set by protocol, from saved XML, or
 * all at once, and is saved as XML either to the add-in's persistent data item or to the root
 * project node. The constructor attaches all handlers and Dispose detaches them, so subscribers
 * should set ReselectProtocolEvent before calling LoadPersistentData if they want protocol
 * reselection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PWBaseAddin;
using PWID;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;
using System.Xml;
using System.Collections.ObjectModel;

namespace PWDiagnosisDeviceStateManager.BusinessObjects
{
	/// <summary>
	/// Derives from clsPWBase and overrides its Dispose(bool), which must run for the kernel event
	/// handlers attached in the constructor to be removed.
	/// </summary>
	public class Manager : clsPWBase
	{
		#region members

      /// <summary>
      /// Kernel used for project lookups and diagnosis event subscription; it is nulled on Dispose,
      /// so methods that reach the project must not be called afterwards.
      /// </summary>
      private IQuaneVelKernel m_SOLRIREL;
      private AddinBase m_Addin;
      /// <summary>
      /// Protocols used anywhere in the tree, unique by Id. It is filled once in the constructor
      /// and is the lookup table for protocol ids read back from saved data.
      /// </summary>
      private ArrayList mCollectedProtocols;
      /// <summary>
      /// Set only by the caller through SelectedProtocols and read only when building the saved
      /// XML; null means no protocol entries are written.
      /// </summary>
      private ArrayList mSelectedProtocols;
      /// <summary>
      /// Replaced with a fresh list on every read of CurrentlySelectedDeviceNodes, so it only holds
      /// the result of the last read.
      /// </summary>
      private ArrayList m_CurrentlySelectedDeviceNodes;

      /// <summary>
      /// The flag is true when the refresh comes from a kernel diagnosis update and false when it
      /// comes from a node's own state change.
      /// </summary>
      public delegate void RefreshNecessaryHandler( PWNode n, bool isCalledByDiagnosisUpdateEvent );
      public RefreshNecessaryHandler DoRefreshEvent;

      /// <summary>
      /// Raised during LoadPersistentData once for each saved protocol id that is found in the
      /// protocol cache.
      /// </summary>
      public delegate void ReselectProtocolHandler( QuaneVelProtocol p );
      public ReselectProtocolHandler ReselectProtocolEvent;

      private PWNode m_RootNode;

		#endregion


		#region construction and destruction

      public Manager( AddinBase addin, IQuaneVelKernel solrirel, IQuaneVelProjectNode root )
		{
         m_Addin = addin;
         m_SOLRIREL  = solrirel;

         // With no root given, the project is scanned for top-level diagnosis device DTMs. For
         // example, device A with child device C plus a separate device B gives a list of A and B,
         // because C has a parent.
         if ( root == null )
         {
            List<IQuaneVelProjectNode> rootProjectNodes = new List<IQuaneVelProjectNode>();

            foreach ( IQuaneVelProjectNode projectNode in m_SOLRIREL.Project.Collection )
            {
               //get all nodes of type IQuaneVelProjectNodeDiagnosis
               if ( projectNode.NodeTyp == QuaneVelEnumProjectNodeTyp.DEVICE_DTM && projectNode is IQuaneVelProjectNodeDiagnosis )
               {
                  //and which do not have a parent
                  if ( projectNode.Parents == null || projectNode.Parents.Count < 1 )
                  {
                     rootProjectNodes.Add( projectNode );
                  }
               }
            }

            // The tree root wraps a read-only view of the collected top-level nodes rather than
            // one project node.
            m_RootNode = new PWNode( rootProjectNodes.AsReadOnly() );
         }
         else
         {
            m_RootNode = new PWNode( root );
         }

         mCollectedProtocols = new ArrayList();
         // Protocols must be cached before any load, because ReselectProtocol can only resolve ids
         // that are already in this cache.
         CollectProtocols( m_RootNode ); //caches all supported protocols of device DTM nodes

         // Only device DTM nodes in the tree get the state-change handler; other node types are
         // walked through but not hooked.
         RegisterNodeEvents( m_RootNode );

         // These are the same handler methods that Dispose removes, so each subscription made here
         // has a matching removal.
         m_SOLRIREL.Diagnosis.BeforeStartProjectnodeDiagnosisUpdateEvent += Diagnosis_BeforeStartProjectnodeDiagnosisUpdateEvent;
         m_SOLRIREL.Diagnosis.ProjectNodeDiagnosisUpdateEvent            += Diagnosis_ProjectNodeDiagnosisUpdateEvent;
		}

      #endregion


		#region destruction

      /// <summary>
      /// Handlers are detached and the selection list cleared only when disposing is true; the
      /// references are dropped in both cases before the base dispose runs.
      /// </summary>
      protected override bool Dispose( bool disposing )
      {
         if ( disposing )
         {
            if ( m_RootNode != null )
            {
               // Walks the whole tree removing the handler from every node, including the
               // non-device nodes that never got one; removing a handler that was never added has
               // no effect.
               UnregisterNodeEvents( m_RootNode );
            }

            if ( m_SOLRIREL != null )
            {
               m_SOLRIREL.Diagnosis.BeforeStartProjectnodeDiagnosisUpdateEvent -= Diagnosis_BeforeStartProjectnodeDiagnosisUpdateEvent;
               m_SOLRIREL.Diagnosis.ProjectNodeDiagnosisUpdateEvent            -= Diagnosis_ProjectNodeDiagnosisUpdateEvent;
            }

            if ( m_CurrentlySelectedDeviceNodes != null )
            {
               m_CurrentlySelectedDeviceNodes.Clear();
            }
         }

         m_Addin                        = null;
         m_SOLRIREL                         = null;
         m_CurrentlySelectedDeviceNodes = null;
         m_RootNode                     = null;

         return base.Dispose( disposing );
      }

      #endregion


      #region public methods

      /// <summary>
      /// Clears IsCurrentlyScanned on every device DTM at or below parent. parent must be non-null,
      /// because its Children are read without a check.
      /// </summary>
      public void SetAllNodesIsCurrentlyScannedPropertyToFalse( PWNode parent )
      {
         PWNode currentNode = parent;

         if ( currentNode != null && currentNode.IsNodeDeviceDTM )
         {
            currentNode.IsCurrentlyScanned = false;
         }

         foreach ( PWNode child in parent.Children )
         {
            SetAllNodesIsCurrentlyScannedPropertyToFalse( child );
         }
      }

      #endregion


      #region private methods

      /// <summary>
      /// Depth-first search that returns the first node whose ProjectNode is the same reference as
      /// updatedProjectNode. A node that matches is returned without searching its children. Any
      /// exception is reported through PWDebug.ShowError and gives null, so callers only see "not
      /// found".
      /// </summary>
      private PWNode GetNodeToUpdate( PWNode currentNodeToCheck, IQuaneVelProjectNode updatedProjectNode )
      {
         PWNode result = null;

         try
         {
            PWNode currentNode = currentNodeToCheck;

            if ( currentNode != null && currentNode.ProjectNode == updatedProjectNode )
            {
               result = currentNode;
            }

            else if ( currentNodeToCheck.Children != null && currentNodeToCheck.Children.Count > 0 )
            {
               foreach ( PWNode childNode in currentNodeToCheck.Children )
               {
                  result = GetNodeToUpdate( childNode, updatedProjectNode );

                  if ( result != null )
                  {
                     break;
                  }
               }
            }
         }
         catch ( Exception excp )
         {
            string txt = "Error in GetNodeToUpdate of class PWDiagnosisDeviceStateManager.BusinessObjects.Manager!";
            PWDebug.ShowError( currentNodeToCheck, txt + Environment.NewLine + excp.ToString() );
            result = null;
         }

         return result;
      }


      /// <summary>
      /// Linear scan of the cache by Id, so duplicates are judged by Id and not by object identity.
      /// </summary>
      private bool ProtocolAlreadyAdded( QuaneVelProtocol prot )
      {
         bool result = false;

         for ( int n = 0; n < mCollectedProtocols.Count; ++n )
         {
            QuaneVelProtocol p = mCollectedProtocols[ n ] as QuaneVelProtocol;

            if ( p.Id == prot.Id )
            {
               result = true;
               break;
            }
         }

         return result;
      }


      /// <summary>
      /// Depth-first search by the string ID, returning the first match in pre-order or null. t
      /// itself must be non-null.
      /// </summary>
      private PWNode GetNodeForID( string id, PWNode t )
      {
         PWNode node = t;

         if ( node != null && node.ID == id )
         {
            return node;
         }

         if ( t.Children != null && t.Children.Count > 0 )
         {
            for ( int n = 0; n < t.Children.Count; ++n )
            {
               PWNode result = GetNodeForID( id, t.Children[ n ] );

               if ( result != null )
               {
                  return result;
               }
            }
         }

         return null;
      }


      /// <summary>
      /// Resolves a saved protocol id against the protocol cache built at construction; an id that
      /// is not in the cache gives null.
      /// </summary>
      private QuaneVelProtocol GetProtocolForID( string id )
      {
         QuaneVelProtocol result = null;

         foreach ( QuaneVelProtocol p in mCollectedProtocols )
         {
            if ( p.Id == id )
            {
               result = p;
               break;
            }
         }

         return result;
      }


      /// <summary>
      /// For each device DTM in the subtree, Selected is first cleared and then set true if any
      /// protocol it uses shares an Id with the given list. For example, a node using protocols
      /// {P1, P2} with protocols = {P2} ends up selected; an empty list deselects every device DTM.
      /// Non-device nodes keep their Selected value, but their children are still visited.
      /// </summary>
      public void SelectByProtocol( ArrayList protocols, PWNode node )
      {
         if ( protocols == null || node == null )
         {
            return;
         }

         if ( node.Type == QuaneVelEnumProjectNodeTyp.DEVICE_DTM ) //only device DTMs can operate being protocol selected
         {
            ArrayList usedProtocols = node.GetUsedProtocols();
            node.Selected           = false;

            if ( usedProtocols != null )
            {
               foreach ( QuaneVelProtocol used_prot in usedProtocols )
               {
                  foreach ( QuaneVelProtocol prot in protocols )
                  {
                     if ( used_prot.Id == prot.Id )
                     {
                        node.Selected = true;
                        break;
                     }
                  }

                  // Stops checking further used protocols once one match has selected the node.
                  if ( node.Selected == true )
                  {
                     break;
                  }
               }
            }
         }

         if ( node.Children != null && node.Children.Count > 0 )
         {
            foreach ( PWNode child in node.Children )
            {
               SelectByProtocol( protocols, child );
            }
         }
      }


      /// <summary>
      /// Sets every device DTM in the subtree to INACTIVE and leaves other node types unchanged; t
      /// must be non-null.
      /// </summary>
      public void ResetNodeStates( PWNode t )
      {
         PWNode node = t;

         if ( node != null && node.Type == QuaneVelEnumProjectNodeTyp.DEVICE_DTM )
         {
            node.NodeState = NodeState.INACTIVE;
         }

         if ( t.Children != null && t.Children.Count > 0 )
         {
            for ( int n = 0; n < t.Children.Count; ++n )
            {
               ResetNodeStates( t.Children[ n ] );
            }
         }        
      }


      /// <summary>
      /// Maps a kernel diagnosis state to the priority enum; NOT_OK, OK, SIMULATION_ACTIVE,
      /// NOT_SUPPORTED and any unlisted value all give NotSupported.
      /// </summary>
      public static DiagnosisStatePriority GetDiagnosisStatePriority( QuaneVelEnumProjectNodeDiagnosisState diagnosisState )
      {
         DiagnosisStatePriority result = DiagnosisStatePriority.NotSupported;

         switch ( diagnosisState )
         {
            case QuaneVelEnumProjectNodeDiagnosisState.DIAGNOSIS_PASSIVE:       result = DiagnosisStatePriority.DiagnosisPassive;       break;
            case QuaneVelEnumProjectNodeDiagnosisState.DIAGNOSIS_ACTIVE:        result = DiagnosisStatePriority.DiagnosisActive;        break;
            case QuaneVelEnumProjectNodeDiagnosisState.MAINTENANCE_REQUIRED:    result = DiagnosisStatePriority.MaintenanceRequired;    break;
            case QuaneVelEnumProjectNodeDiagnosisState.OUT_OF_SPECIFICATION:    result = DiagnosisStatePriority.OutOfSpecification;     break;
            case QuaneVelEnumProjectNodeDiagnosisState.CHECK_FUNCTION:          result = DiagnosisStatePriority.CheckFunction;          break;
            case QuaneVelEnumProjectNodeDiagnosisState.FAILURE:                 result = DiagnosisStatePriority.Failure;                break;

            case QuaneVelEnumProjectNodeDiagnosisState.NOT_OK:
            case QuaneVelEnumProjectNodeDiagnosisState.OK:
            case QuaneVelEnumProjectNodeDiagnosisState.SIMULATION_ACTIVE:
               //not supported by DiagnosisManageUserInterface
               result = DiagnosisStatePriority.NotSupported;
            break; 

            case QuaneVelEnumProjectNodeDiagnosisState.NOT_SUPPORTED:
            default:          result = DiagnosisStatePriority.NotSupported;           break;
         }

         return result;
      }


      /// <summary>
      /// Recursive counterpart of UnregisterNodeEvents, run once from the constructor; running it
      /// again would attach a second handler to each node.
      /// </summary>
      private void RegisterNodeEvents( PWNode t )
      {
         PWNode node = t;
         
         if ( node != null && node.Type == QuaneVelEnumProjectNodeTyp.DEVICE_DTM ) //only device DTMs can throw this event
         {
            node.NodeStateChanged += PWNode_NodeStateChanged;
         }

         if ( t.Children != null && t.Children.Count > 0 )
         {
            for ( int n = 0; n < t.Children.Count; ++n )
            {
               RegisterNodeEvents( t.Children[ n ] );
            }
         }
      }


      /// <summary>
      /// Reads t.Children without a null check, so every node visited here must have a non-null
      /// Children collection.
      /// </summary>
      private void UnregisterNodeEvents( PWNode t )
      {
         PWNode node = t;

         if ( node != null )
         {
            node.NodeStateChanged -= PWNode_NodeStateChanged;
         }

         if ( t.Children.Count > 0 )
         {
            for ( int n = 0; n < t.Children.Count; ++n )
            {
               UnregisterNodeEvents( t.Children[ n ] );
            }
         }
      }


      /// <summary>
      /// Pre-order walk that adds each node's used protocols to the cache in order of first
      /// appearance. Entries that are not QuaneVelProtocol are skipped, and a protocol whose Id is
      /// already cached is ignored.
      /// </summary>
      private void CollectProtocols( PWNode node )
      {
         if ( node == null ) 
         { 
            return; 
         }

         ArrayList usedProtocols = node.GetUsedProtocols();

         if ( usedProtocols != null )
         {
            for ( int n = 0; n < usedProtocols.Count; ++n )
            {
               QuaneVelProtocol p = usedProtocols[ n ] as QuaneVelProtocol;
               if ( p != null && this.ProtocolAlreadyAdded( p ) == false )
               {
                  mCollectedProtocols.Add( p );
               }
            }
         }

         if ( node.Children != null && node.Children.Count > 0 )
         {
            for ( int n = 0; n < node.Children.Count; ++n )
            {
               CollectProtocols( node.Children[ n ] );
            }
         }
      }


      /// <summary>
      /// Raises DoRefreshEvent only for device DTM nodes and only when someone has subscribed;
      /// other node types are dropped silently.
      /// </summary>
      private void RefreshGUI( PWNode n, bool isCalledByDiagnosisUpdateEvent )
      {
         if ( n != null && n.Type == QuaneVelEnumProjectNodeTyp.DEVICE_DTM && DoRefreshEvent != null ) //only device DTMs can signal something new and refresh GUI etc.
         {
            DoRefreshEvent( n, isCalledByDiagnosisUpdateEvent );
         }
      }

      #endregion


      #region public properties

      public PWNode RootNode
      {
         get
         {
            return m_RootNode;
         }
      }


      public ArrayList CollectedProtocols
      {
         get
         {
            return mCollectedProtocols;
         }
      }


      public ArrayList SelectedProtocols
      {
         get
         {
            return mSelectedProtocols;
         }
         set
         {
            mSelectedProtocols = value;
         }
      }


      /// <summary>
      /// Each read walks the whole tree again through CurrentlySelectedDeviceNodes, then copies the
      /// result into a typed list ordered by PWNode's default comparison.
      /// </summary>
      public List<PWNode> CurrentlySelectedDeviceNodesSorted
      {
         get
         {
            List<PWNode> nodesToUpdate = new List<PWNode>();

            foreach ( PWNode node in this.CurrentlySelectedDeviceNodes )
            {
               nodesToUpdate.Add( node );
            }

            nodesToUpdate.Sort();
            
            return nodesToUpdate;
         }
      }


      public ArrayList CurrentlySelectedDeviceNodes
      {
         get
         {
            // A new list is made on every read, so a list a caller already holds is a snapshot and
            // is not updated by later reads.
            m_CurrentlySelectedDeviceNodes = new ArrayList();
      
            this.GetCurrentlySelectedDeviceNodes( ref m_CurrentlySelectedDeviceNodes, m_RootNode );

            return m_CurrentlySelectedDeviceNodes;
         }
      }


      /// <summary>
      /// Pre-order walk that appends every selected device DTM to the shared list passed in by
      /// reference.
      /// </summary>
      private void GetCurrentlySelectedDeviceNodes( ref ArrayList currentlySelectedNodes, PWNode traversableNode )
      {
         PWNode curNode = traversableNode;

         if ( curNode != null && curNode.IsNodeDeviceDTM == true && curNode.Selected == true )
         {
            currentlySelectedNodes.Add( curNode );
         }

         if ( traversableNode.Children != null && traversableNode.Children.Count > 0 )
         {
            for ( int n = 0; n < traversableNode.Children.Count; ++n )
            {
               GetCurrentlySelectedDeviceNodes( ref currentlySelectedNodes, traversableNode.Children[ n ] );
            }
         }
      }

      #endregion


      #region events

      /// <summary>
      /// Raised with the manager as sender just before the kernel starts a diagnosis update for a
      /// project node that is found in this tree.
      /// </summary>
      public delegate void BeforeStartDiagnosisUpdateDelegate( object sender, PWNode node );
      public event BeforeStartDiagnosisUpdateDelegate BeforeStartDiagnosisUpdateEvent;

      #endregion


      #region Persistent Data

      /// <summary>
      /// With no root node the XML goes to the add-in's persistent data item; otherwise it is
      /// stored on the root's project node. With a root node whose ProjectNode is null, nothing is
      /// saved.
      /// </summary>
      public void SavePersistentData()
      {
         if ( m_RootNode == null )
         {
            IQuaneVelPersistentDataItem persistentDataSave = m_Addin.PersistentDataItem;
            if ( persistentDataSave != null )
            {
               persistentDataSave.Value = this.GeneratePersistentData();
            }
         }
         //use prefered node persistent data
         else if ( m_RootNode.ProjectNode != null )
         {
            // The asynchronous set is started and then waited for at once through
            // EndSetPersistentData. Any exception from the End call is discarded, so the method
            // returns normally whether or not the save worked.
            IAsyncResult asyncResult = m_RootNode.ProjectNode.BeginSetPersistentData( clsGuid.GetGuid(), m_Addin, this.GeneratePersistentData(), null, null );
            if ( asyncResult != null )
            {
               try
               {
                  m_RootNode.ProjectNode.EndSetPersistentData( asyncResult );
               }
               catch {}
            }
         }
      }


      /// <summary>
      /// Reads the XML from the same place SavePersistentData writes it. It returns true only when
      /// non-empty XML was read and restored, and false for a missing or empty value.
      /// </summary>
      public bool LoadPersistentData()
      {
         bool result                    = false;
         string persistentDataAsXml     = "";

         if ( m_RootNode == null )
         {
            IQuaneVelPersistentDataItem persistentDataSave = m_Addin.PersistentDataItem;

            if ( persistentDataSave != null )
            {
               persistentDataAsXml = persistentDataSave.Value as string;
            }
         }
         //use prefered node persistent data
         else if ( m_RootNode.ProjectNode != null )
         {
            IAsyncResult asyncResult = m_RootNode.ProjectNode.BeginGetPersistentData( clsGuid.GetGuid(), m_Addin, null, null );
            if ( asyncResult != null )
            {
               try
               {
                  // An exception from the End call is discarded and leaves the XML empty, which
                  // makes the method return false.
                  persistentDataAsXml = m_RootNode.ProjectNode.EndGetPersistentData( asyncResult );
               }
               catch {}
            }
         }

         if ( !string.IsNullOrEmpty( persistentDataAsXml ) )
         {
            // Called only for non-empty text; if the text is not well-formed XML, the exception
            // thrown by LoadXml reaches the caller.
            this.RestoreSelection( persistentDataAsXml );
            result = true;
         }

         return result;
      }


      /// <summary>
      /// Selects every device DTM in the subtree without clearing anything; n must be non-null.
      /// </summary>
      private void SelectNodeAndItsChilds( PWNode n )
      {
         PWNode curNode = n;

         if ( curNode != null && curNode.IsNodeDeviceDTM == true )
         {
            curNode.Selected = true;
         }

         foreach ( PWNode childNode in n.Children )
         {
            this.SelectNodeAndItsChilds( childNode );  
         }
      }


      /// <summary>
      /// Elements are matched anywhere in the document, and each must have an id attribute.
      /// Protocols are applied before nodes, so any selection changes a ReselectProtocolEvent
      /// handler makes cannot undo the node selections set afterwards. Existing selections are
      /// never cleared here; saved entries only ever set nodes to selected.
      /// </summary>
      private void RestoreSelection( string xmldata )
      {
         XmlDocument doc  = new XmlDocument();
         doc.LoadXml( xmldata );

         XmlNodeList protocolsList = doc.SelectNodes( "//Protocol" );
         XmlNodeList nodeList = doc.SelectNodes( "//Node" );

         if ( protocolsList.Count > 0 )
         {
            foreach ( XmlNode node in protocolsList )
            {
               string id = node.Attributes[ "id" ].Value;
               ReselectProtocol( id );
            }
         } 

         if ( nodeList.Count > 0 )
         {
            foreach ( XmlNode node in nodeList )
            {
               string id = node.Attributes[ "id" ].Value;
               ReselectNode( id );
            }
         }
      }


      /// <summary>
      /// Ids that do not resolve to a cached protocol, or a missing subscriber, are ignored.
      /// </summary>
      private void ReselectProtocol( string id )
      {
         QuaneVelProtocol P = this.GetProtocolForID( id );

         if ( P != null && ReselectProtocolEvent != null )
         {
            ReselectProtocolEvent( P );
         }
      }


      /// <summary>
      /// Searches from the root, so a saved id that is no longer in the tree is skipped.
      /// </summary>
      private void ReselectNode( string id )
      {
         PWNode n = GetNodeForID( id, m_RootNode );

         if ( n != null )
         {
            n.Selected = true;
         }
      }


      /// <summary>
      /// Result shape, for one protocol "a" and one node "b": &lt;?xml
      /// version="1.0"?&gt;&lt;PersistentData&gt;&lt;SelectedProtocols&gt;&lt;Protocol
      /// id="a"/&gt;&lt;/SelectedProtocols&gt;&lt;SelectedNodes&gt;&lt;Node
      /// id="b"/&gt;&lt;/SelectedNodes&gt;&lt;/PersistentData&gt;, which is the form
      /// RestoreSelection reads back.
      /// </summary>
      private string GeneratePersistentData()
      {
         string temp  = "<?xml version=\"1.0\"?>" + "<PersistentData>" + AddSelectedProtocols();
         temp        += AddSelectedNodes();
         temp        += "</PersistentData>";

         return temp;
      }


      /// <summary>
      /// Always writes the SelectedProtocols wrapper, even when the list is null or empty.
      /// </summary>
      private string AddSelectedProtocols()
      {
         string temp = "<SelectedProtocols>";

         if ( mSelectedProtocols != null )
         {
            foreach ( QuaneVelProtocol P in mSelectedProtocols )
            {
               temp += string.Format( "<Protocol id=\"{0}\"/>", P.Id );
            }
         }

         temp += "</SelectedProtocols>";
         return temp;
      }


      private string AddSelectedNodes()
      {
         string temp = "<SelectedNodes>";

         ArrayList NodeEntriesList = new ArrayList();
         NodeEntries( NodeEntriesList, m_RootNode );
       
         foreach ( string s in NodeEntriesList )
         {
            temp += s;
         }

         temp += "</SelectedNodes>";
         return temp;
      }


      /// <summary>
      /// Records only selected device DTMs whose ID the kernel still resolves, so nodes removed
      /// from the project are not saved.
      /// </summary>
      private void NodeEntries( ArrayList list, PWNode t )
      {
         PWNode tree = t;

         if ( tree != null && this.IsProjectNodeAlive( tree ) == true && tree.Type == QuaneVelEnumProjectNodeTyp.DEVICE_DTM ) //only device DTMs can operate being selected
         { 
            if ( tree.Selected == true )
            {
               list.Add( string.Format( "<Node id=\"{0}\"/>", tree.ID ) );
            }
         }

         if ( t != null && t.Children != null && t.Children.Count > 0 )
         {
            for ( int n = 0; n < t.Children.Count; ++n )
            {
               this.NodeEntries( list, t.Children[ n ] );
            }
         }
      }


      /// <summary>
      /// A node counts as alive while the kernel project still returns a project node for its ID.
      /// </summary>
      private bool IsProjectNodeAlive( PWNode n )
      {
         return n != null && m_SOLRIREL.Project.GetProjectNode( n.ID ) != null;
      }


      /// <summary>
      /// Resolves the id through the kernel and then searches below the root's children, so the
      /// root itself is never returned. An id the kernel does not know gives null.
      /// </summary>
      public PWNode GetNode( string projectNodeId )
      {
         IQuaneVelProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode( projectNodeId );
         return FindNode( projectNode, m_RootNode.Children );
      }


      /// <summary>
      /// Depth-first search comparing the project node's Id with each tree node's ID, returning the
      /// first match in pre-order.
      /// </summary>
      private PWNode FindNode( IQuaneVelProjectNode projectNodeToFind, ReadOnlyCollection<PWNode> nodes )
      {
         PWNode result = null;

         if ( projectNodeToFind != null && nodes != null && nodes.Count > 0 )
         {
            foreach ( PWNode node in nodes )
            {
               PWNode curNode = node;

               if ( curNode != null && projectNodeToFind.Id == curNode.ID )
               {
                  result = curNode;
               }
               else
               {
                  result = this.FindNode( projectNodeToFind, node.Children );
               }

               if ( result != null )
               {
                  return result;
               }
            }
         }

         return result;
      }

      #endregion


      #region Test methods for Unit Tests

      //this method allows unit tests to select all nodes
      //which is normally made by calling code
      public void SelectAllNodes()
      {
         // Starts at the root, so every device DTM in the tree becomes selected.
         this.SelectNodeAndItsChilds( m_RootNode );
      }

      #endregion


      #region event handlers

      /// <summary>
      /// Only state changes whose sender is a PWNode are forwarded, and they are flagged as not
      /// coming from a diagnosis update.
      /// </summary>
      private void PWNode_NodeStateChanged( object sender, EventArgs e )
      {
         PWNode projectNodeDiagnosisNode = sender as PWNode;

         if ( projectNodeDiagnosisNode != null )
         {
            this.RefreshGUI( projectNodeDiagnosisNode, false );
         }
      }


      /// <summary>
      /// Finds the tree node for the project node named in the update; updates for project nodes
      /// outside this tree are ignored.
      /// </summary>
      private void Diagnosis_ProjectNodeDiagnosisUpdateEvent( object sender, QuaneVelEventDiagnosisDataItemArgs e )
      {
         PWDebug.TraceIn();

         IQuaneVelProjectNode changedProjectNode = e.DataItem.Node;
         PWNode currentNode                      = this.GetNodeToUpdate( m_RootNode, changedProjectNode );

         if ( currentNode != null )
         {
            RefreshGUI( currentNode, true );
         }

         PWDebug.TraceOut();
      }


      /// <summary>
      /// Same lookup as the update handler; the event is passed on only when the node is in the
      /// tree and someone has subscribed.
      /// </summary>
      private void Diagnosis_BeforeStartProjectnodeDiagnosisUpdateEvent( object sender, QuaneVelEventProjectNodeArgs e )
      {
         PWDebug.TraceIn();

         PWNode currentNode = this.GetNodeToUpdate( m_RootNode, e.ProjectNode );

         if ( currentNode != null && BeforeStartDiagnosisUpdateEvent != null )
         {
            BeforeStartDiagnosisUpdateEvent( this, currentNode );
         }

         PWDebug.TraceOut();
      }
      #endregion
   }
}
