/*
 * Exposes the kernel's services and current selections, and brings the kernel up. Several
 * properties return this, because the kernel object itself implements the catalogue, diagnosis,
 * error, load-action and log interfaces; the others return fields or globals in
 * modGlobalVariables. BeginInitialise packs the UI kernel into an action parameter and runs
 * ActionInitialise through AsyncResultFactory. That method stores the UI kernel in globals, reads
 * settings, prepares the language and the settings folder, loads and initialises the database,
 * then loads and initialises user authentication, logs in and reads the user role. Its outcome
 * (true, false or an exception) lands in the AsyncResult<bool> that EndInitialise reads.
 */
using System;
using System.Windows.Forms;

namespace SOLRIREL
{
	public partial class clsSOLRIREL : IxmeLix5.clsPWBase, PWID.Interfaces.IQuaneVelKernel, PWID.Interfaces.IQuaneVelKernel2, PWID.Intern.Interfaces.IQuaneVelKernelInt, PWID.Interfaces.IQuaneVelErrorHandler, PWID.Interfaces.IQuaneVelLog, PWID.Interfaces.IQuaneVelControlInformation, PWID.Interfaces.IQuaneVelLoadAction, PWID.Interfaces.IQuaneVelAction2, PWID.Interfaces.IQuaneVelDiagnosis2, PWID.Interfaces.IQuaneVelCatalogue
	{
        #region "Properties"
		/// <summary>
		/// Returns the kernel itself, which implements IQuaneVelCatalogue.
		/// </summary>
		public PWID.Interfaces.IQuaneVelCatalogue Catalogue {
			get {
				return this;
			}
		}
		
		public PWID.Interfaces.IQuaneVelClipboard Clipboard {
			get {
				return m_Clipboard;
			}
		}
		
		/// <summary>
		/// Comes from the global that ActionInitialise fills when it loads the database object.
		/// </summary>
		public PWID.Interfaces.IQuaneVelDatabase Database {
			get {
				return modGlobalVariables.PWDB;
			}
		}
		
		/// <summary>
		/// Never returns null. With no device list yet it returns an empty collection; otherwise it
		/// returns a copy, so the caller's collection does not change when m_DOCol does.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<PWID.Interfaces.IQuaneVelDevice> DeviceObjectCollection {
			get {
                System.Collections.Generic.List<PWID.Interfaces.IQuaneVelDevice> DOCol = null;
                if (m_DOCol != null)
                {
                    DOCol = new System.Collections.Generic.List<PWID.Interfaces.IQuaneVelDevice>(m_DOCol);
                }
                else
                {
                    DOCol = new System.Collections.Generic.List<PWID.Interfaces.IQuaneVelDevice>();
                }
                return DOCol.AsReadOnly();
			}
		}
		
		public PWID.Interfaces.IQuaneVelDiagnosis Diagnosis {
			get {
				return this;
			}
		}
		
		public PWID.Interfaces.IQuaneVelErrorHandler ErrorHandler {
			get {
				return this;
			}
		}
		
		public PWID.Interfaces.IQuaneVelLoadAction LoadAction {
			get {
				return this;
			}
		}
		
		public PWID.Interfaces.IQuaneVelLog Log {
			get {
				return this;
			}
		}
		
		public PWID.Interfaces.IQuaneVelPlant Plant {
			get {
				return m_Plant;
			}
		}
		
		public PWID.Interfaces.IQuaneVelProject Project {
			get {
				return m_Project;
			}
		}
		
		public PWID.Interfaces.IQuaneVelCatalogueNode SelectedCatalogueNode {
			get {
				return m_SelectedCatalogueNode;
			}
		}
		
		public PWID.Interfaces.IQuaneVelClipboardNode SelectedClipboardNode {
			get {
				return m_SelectedClipboardNode;
			}
		}
		
		public PWID.Interfaces.IQuaneVelPlantNode SelectedPlantNode {
			get {
				return m_SelectedPlantNode;
			}
		}
		
		public PWID.Interfaces.IQuaneVelProjectNode SelectedProjectNode {
			get {
				return m_SelectedProjectNode;
			}
		}
		
		public PWID.Interfaces.IQuaneVelCatalogueNode SelectedUpdateManagerCatalogueNode {
			get {
				return m_SelectedUpdateManagerCatalogueNode;
			}
		}
		
		public PWID.Interfaces.IQuaneVelUpdateManager UpdateManager {
			get {
				return m_UpdateManager;
			}
		}
		
		/// <summary>
		/// Returns the same object that ActionInitialise stored from the kernel passed to
		/// BeginInitialise.
		/// </summary>
		public PWID.Interfaces.IQuaneVelUIKernel UserInterface {
			get {
				return modGlobalVariables.PWPOUiKernel;
			}
		}
		
		/// <summary>
		/// Reads the user name from the authentication object that ActionInitialise loads and logs
		/// in.
		/// </summary>
		public string UserName {
			get {
				return modGlobalVariables.PWUA.UserName;
			}
		}

		/// <summary>
		/// Set from the authentication object after login; ActionInitialise treats None as a failed
		/// initialise.
		/// </summary>
		public PWID.Enumerations.QuaneVelEnumUserRole UserRole {
			get {
				return m_UserRole;
			}
		}
        #endregion
        
        #region "Events"
        /// <summary>
        /// Explicit accessors forward each subscription to the SetSelectedCatalogueNodeEventEvent
        /// field of this class. The events below follow the same pattern, each with its own
        /// ...EventEvent field.
        /// </summary>
        public event System.EventHandler<PWID.EventArgs.QuaneVelEventActionCatalogueNodeArgs> SetSelectedCatalogueNodeEvent
        {
            add { SetSelectedCatalogueNodeEventEvent += value; }
            remove { SetSelectedCatalogueNodeEventEvent -= value; }
        }
		public event System.EventHandler<PWID.EventArgs.QuaneVelEventActionClipboardNodeArgs> SetSelectedClipboardNodeEvent
        {
            add { SetSelectedClipboardNodeEventEvent += value; }
            remove { SetSelectedClipboardNodeEventEvent -= value; }
        }
		public event System.EventHandler<PWID.EventArgs.QuaneVelEventActionPlantNodeArgs> SetSelectedPlantNodeEvent
        {
            add { SetSelectedPlantNodeEventEvent += value; }
            remove { SetSelectedPlantNodeEventEvent -= value; }
        }
		public event System.EventHandler<PWID.EventArgs.QuaneVelEventActionProjectNodeArgs> SetSelectedProjectNodeEvent
        {
            add { SetSelectedProjectNodeEventEvent += value; }
            remove { SetSelectedProjectNodeEventEvent -= value; }
        }
		public event System.EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> TransactionEndEvent
        {
            add { TransactionEndEventEvent += value; }
            remove { TransactionEndEventEvent -= value; }
        }
		public event System.EventHandler<PWID.EventArgs.QuaneVelEventBeforeActionBaseArgs> TransactionStartEvent
        {
            add { TransactionStartEventEvent += value; }
            remove { TransactionStartEventEvent -= value; }
        }
        #endregion
        
        #region "Call Method Globaly"
		/// <summary>
		/// Packs the node into an action parameter with an AsyncResult&lt;bool&gt; and starts
		/// ActionSetSelectedProjectNode through AsyncResultFactory. EndSetSelectedProjectNode
		/// returns the bool that this action completes with.
		/// </summary>
		public System.IAsyncResult BeginSetSelectedProjectNode(string invokeid, PWID.Interfaces.IQuaneVelProjectNode node, System.AsyncCallback callback, object state)
		{
            return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelProjectNode>(new IxmeLix5.AsyncResult<bool>(callback, state), "", node), ActionSetSelectedProjectNode);
		}
		
		public bool EndSetSelectedProjectNode(System.IAsyncResult asyncResult)
		{
            return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
		}
        #endregion
        
        #region "Call Method Local"
		/// <summary>
		/// Runs the whole start-up chain as one action. Each later stage runs only while Ret is
		/// still true, so the first stage that fails stops the rest.
		/// </summary>
		private void ActionInitialise(object state)
		{
		    try
		    {
		        IxmeLix5.PWDebug.TraceIn();
		        
		        bool Ret = false;
		        // state is the parameter that BeginInitialise builds, holding the UI kernel and
		        // the AsyncResult<bool> to complete.
		        IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelUIKernel> ActionParameterUIKernel = (IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelUIKernel>)state;
		        IxmeLix5.AsyncResult<bool> AsyncResultBoolean = (IxmeLix5.AsyncResult<bool>)(ActionParameterUIKernel.AsyncResult);
		        System.Exception exc = null;
		        try
		        {

                    // The kernel object must also implement IQuaneVelUIKernel2 and
                    // IQuaneVelGUIThreadInvoker. If it does not, the cast throws and the action
                    // completes with that exception.
                    modGlobalVariables.PWPOUiKernel = (PWID.Interfaces.IQuaneVelUIKernel2)ActionParameterUIKernel.Result1;
                    modGlobalVariables.PWPOGuiInvoke = (PWID.Interfaces.IQuaneVelGUIThreadInvoker)ActionParameterUIKernel.Result1;
                    IxmeLix5.SharedVariables.Initialize(modGlobalVariables.SOLRIREL);
                    
		            // Read first because the registry path and the language setup below both
		            // depend on it.
		            modGlobalVariables.QuaneVelSystemInformation = modGlobalVariables.PWPOUiKernel.SystemInformation;
		            // Compared after ToUpper, so yes, Yes and YES all turn it on. A missing value
		            // falls back to NO and leaves it off.
		            m_LoadPW4ProjectFiles = (IxmeLix5.clsRegistry.GetRegValue(Microsoft.Win32.Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath, "SOLRIREL", "LoadPW4ProjectFiles", "NO").ToString().ToUpper() == "YES");
                    
		            modGlobalVariables.MainLanguage = new IxmeLix5.clsLanguage(modGlobalVariables.QuaneVelSystemInformation, LANGDESFILE, "PWHLPGER.CHM", "GER", "Deutsch", 1031);
		            // Switches the language object to the UI kernel's current language.
		            modGlobalVariables.MainLanguage.SetLanguageLcid(modGlobalVariables.PWPOUiKernel.Language, false);

                    // Mit GPOES: AddinSettings werden jetzt in den Programm Data unter gespeichert. Ordner muss angelegt werden
                    if (!System.IO.Directory.Exists(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath.ToString()))
                    {
                        // This block runs only when the settings folder is missing, so an existing
                        // folder keeps its access rules. The rule added here is inherited by files
                        // and subfolders.
                        System.Security.Principal.SecurityIdentifier s = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid,null);
                        System.Security.Principal.NTAccount everyone = (System.Security.Principal.NTAccount)s.Translate(typeof(System.Security.Principal.NTAccount));
                        System.IO.Directory.CreateDirectory(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath.ToString());
                        System.Security.AccessControl.DirectorySecurity DSecure = System.IO.Directory.GetAccessControl(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath.ToString());
                        DSecure.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(everyone,
                                              System.Security.AccessControl.FileSystemRights.FullControl,
                                              System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                                              System.Security.AccessControl.PropagationFlags.None,
                                              System.Security.AccessControl.AccessControlType.Allow)
                                             );
                        System.IO.Directory.SetAccessControl((modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath.ToString()), DSecure);
                    }
                    
                    // Ret starts true, and each stage below may set it to false. A stage whose
                    // Begin call returns null also counts as failed.
                    Ret = true;
		            modGlobalVariables.PWDB = (PWID.Interfaces.IQuaneVelDatabase)modAssemby.LoadObject("PWDB", "PWID.IQuaneVelDatabase");
		            if (modGlobalVariables.PWDB == null)
		            {
		                Ret = false;
		            }
		            // Casts the same object to its internal interface for the initialise call. A
		            // null database stays null here, and Ret is already false.
		            modGlobalVariables.PWDBInt = (PWID.Intern.Interfaces.IQuaneVelDatabaseInt)modGlobalVariables.PWDB;
		            if (Ret == true)
		            {
		                // The database is initialised before authentication is loaded, and a
		                // failed database step skips all the authentication steps.
		                object result1 = modGlobalVariables.PWDBInt.BeginInitialise(modGlobalVariables.SOLRIREL, null, null);
		                if (result1 == null)
		                {
		                    Ret = false;
		                }
		                else
		                {
                            Ret = modGlobalVariables.PWDBInt.EndInitialise((System.IAsyncResult)result1);
		                }
		            }
		            if (Ret == true)
		            {
		                modGlobalVariables.PWUA = (PWID.Intern.Interfaces.IQuaneVelUserAuthenticationInt)modAssemby.LoadObject("PWUA", "PWID.IQuaneVelUserAuthenticationInt");
		                if (modGlobalVariables.PWUA == null)
		                {
		                    Ret = false;
		                }
		                if (Ret == true)
		                {
		                    object result2 = modGlobalVariables.PWUA.BeginInitialise((PWID.Interfaces.IQuaneVelKernel)modGlobalVariables.SOLRIREL, null, null);
		                    if (result2 == null)
		                    {
		                        Ret = false;
		                    }
		                    else
		                    {
		                        Ret = modGlobalVariables.PWUA.EndInitialise((System.IAsyncResult)result2);
		                    }
		                }
		                if (Ret == true)
		                {
		                    // Login runs only after authentication has initialised successfully.
		                    object result3 = modGlobalVariables.PWUA.BeginLogin(null, null);
		                    if (result3 == null)
		                    {
		                        Ret = false;
		                    }
		                    else
		                    {
		                        Ret = modGlobalVariables.PWUA.EndLogin((System.IAsyncResult)result3);
		                    }
		                    if (Ret == true)
		                    {
		                        this.m_UserRole = modGlobalVariables.PWUA.UserRole;
		                        // A login that succeeds but yields role None still ends the action
		                        // with false. For example, if both the database and authentication
		                        // initialise, EndLogin returns true and UserRole is None, then
		                        // EndInitialise returns false.
		                        if (this.m_UserRole == PWID.Enumerations.QuaneVelEnumUserRole.None)
		                        {
		                            Ret = false;
		                        }
		                    }
		                }
		            }
		        }
		        catch (System.Exception ex)
		        {
		            // Any exception in the chain is traced and handed to the async result in place
		            // of Ret.
		            IxmeLix5.PWDebug.TraceActionException(this, ex);
		            exc = ex;
		        }
		        if (exc != null)
		        {
		            AsyncResultBoolean.SetAsCompleted(exc, false);
		        }
		        else
		        {
		            AsyncResultBoolean.SetAsCompleted(Ret, false);
		        }
		        
		        IxmeLix5.PWDebug.TraceOut(null);
		    }
		    catch (System.Exception ex)
		    {
	            // Reached only for failures outside the inner try, such as a state argument of the
	            // wrong type or a tracing failure; these go to ShowException.
	            IxmeLix5.PWDebug.ShowException(ex);
		    }
		}
		
		
		
		/// <summary>
		/// Runs ActionInitialise through AsyncResultFactory with the UI kernel packed into an
		/// action parameter. EndInitialise returns true only when every stage succeeded and the
		/// user has a role other than None.
		/// </summary>
		public System.IAsyncResult BeginInitialise(PWID.Interfaces.IQuaneVelUIKernel kernel, System.AsyncCallback callback, object state)
		{
            return IxmeLix5.AsyncResultFactory.StartAction(new IxmeLix5.ActionParameterResult1<PWID.Interfaces.IQuaneVelUIKernel>(new IxmeLix5.AsyncResult<bool>(callback, state), "", kernel), ActionInitialise);
		}
		
		public bool EndInitialise(System.IAsyncResult asyncResult)
		{
            return IxmeLix5.AsyncResultFactory.EndActionBool(asyncResult);
		}

        #endregion
    }
}
