/*
 * Implements the FDT IDtmActiveXControl interface as an abstract, COM-visible WinForms control
 * that hosts a DTM's user interface inside a frame application. The constructor sets up logging,
 * logging of unhandled exceptions, an assembly resolver rooted at this assembly's folder, frame
 * detection and GUI thread registration. Init asks the DTM proxy which control to show, loads that
 * type, and on the GUI thread creates it, registers it with the DTM and docks it to fill this
 * control. PrepareToRelease asks the DTM to close the module and keeps the embedded control.
 * ReleaseControl then disposes that control, the resolver and this control, and Dispose logs any
 * out-of-order FDT calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security.Permissions;
using PrireLin.Infrastructure.Exceptions;
using PrireLin.Infrastructure.Helper;
using PrireLin.Infrastructure.Threading;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AssemblyUtils;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public abstract class GUITransparentProxy : ModalDialogSafeInvokableControl, Jigfdt.Fdt100.IDtmActiveXControl
    {
        /// <summary>
        /// DTM proxy stored by Init and cleared when Init fails or on disposing; while set, its
        /// type is also the logger type used by LogEnter and LogExit.
        /// </summary>
        private DTMTransparentProxyBase _dtm;
        private string _invokeId;
        private AssemblyResolver        _assemblyResolver;
        /// <summary>
        /// Embedded control saved by a successful PrepareToRelease; ReleaseControl does nothing
        /// while this is null.
        /// </summary>
        private Control _controlForRelease;
        /// <summary>
        /// Set once the control has been added; from then on log lines and ToString include it.
        /// </summary>
        private string _controlName;
        /// <summary>
        /// Set only when CloseControlModule succeeds; Dispose logs a sequence error if it is still
        /// false.
        /// </summary>
        private bool _prepareToReleaseCalled;
        /// <summary>
        /// Set by ReleaseControl when there is a control to release; Dispose checks it the same
        /// way.
        /// </summary>
        private bool _onApplicationClosedCalled;
        private readonly FrameApplicationInformation _frameInfo;

        protected GUITransparentProxy()
        {
            // Folder of this assembly, used both for the log configuration file and as the
            // resolver's first search path.
            string currentPath = System.IO.Path.GetDirectoryName(typeof(GUITransparentProxy).Assembly.Location);

            // Logging is initialized only if no earlier instance in the process has already done
            // it.
            if (!Log.IsInitialized())
                Log.Initialize(System.IO.Path.Combine(currentPath, "log4netConfig.xml"));

            LogEnter("Constructor");

            //catch at least unhandled exceptions of our code
            UnhandledExceptionLogger.Initialize();

            _assemblyResolver = new AssemblyResolver(new string[] { currentPath });

            _frameInfo = new FrameApplicationInformation();

            // Passes true to the registration when the frame reports that it uses different GUI
            // threads.
            if (_frameInfo.HasDifferentGUIThreads)
                GuiThreadInformation.RegisterGuiThread(true);
            else
                GuiThreadInformation.RegisterGuiThread();

            Log.Info(this, "Constructor. Detected application host: " +
                _frameInfo.ApplicationFrameName +
                "; technical: " + _frameInfo.TechnicalFrameName +
                "; Version: " + _frameInfo.RawVersion +
                "; Environment: " + Environment.Version);
            InitializeComponent();

            LogExit("Constructor", null);
        }

        //we cannot alter the behavior of Dispose (and if we try it, it is called at the wrong time)
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Only the disposing path checks the call order and drops the DTM reference; a
                // finalizer call goes straight to the base class.
                if(disposing)
                {
                    LogEnter("Dispose");

                    if(!_prepareToReleaseCalled)
                    {
                        Log.Error(this, "FDT sequence error: Dispose was called without prior IDtmActiveXControl.PrepareToRelease()");
                        Log.Error(this, new System.Diagnostics.StackTrace(true).ToString());
                    }

                    if(!_onApplicationClosedCalled)
                    {
                        Log.Error(this, "FDT sequence error: Dispose was called before IDtmEvents.OnApplicationClosed() call to frame");
                        Log.Error(this, new System.Diagnostics.StackTrace(true).ToString());
                    }

                    LogExit("Dispose", null);
                    _dtm = null;
                }
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Warn(this, "Exception while disposing control", e);
                ExceptionHelper.PreserveFullStackTrace(e);
                throw;
            }
        }

        /// <summary>
        /// Default 800x600 size only; the embedded control later fills whatever size the frame
        /// gives.
        /// </summary>
        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "GUITransparentProxy";
            this.Size = new System.Drawing.Size(800, 600);
        }

        #region IDtmActiveXControl Members

        /// <summary>
        /// Returns false if the DTM is of the wrong type, gives no control information, or its
        /// control type cannot be loaded or opened; when the open is queued to the GUI thread,
        /// returns true before its outcome is known.
        /// </summary>
        bool Jigfdt.Fdt100.IDtmActiveXControl.Init(string invokeId, string functionCall, Jigfdt.Fdt100.IDtm dtm)
        {
            bool retVal = false;

            //dtm is always a TransparentProxy, since we are called from a different maschine.
            //  the TransparentProxy can only be cast to known interfaces, and the DTM does only
            //  implement Jigfdt.Fdt100.IDtm, so we have to keep a reference to the proxy ourselves.
            _dtm = dtm as DTMTransparentProxyBase;
            _invokeId = invokeId;

            // The invoke id is already stored at this point, but Init fails without entry logging.
            if(_dtm == null)
            {
                Log.Error(this, "DTMBusinessObject does not inherit from DTMTransparentProxyBase: " + dtm);
                return retVal;
            }

            LogEnter("IDtmActiveXControl.Init", _invokeId, functionCall);

            string url = null;
            // The DTM's search paths must be added before the control assembly is loaded below.
            _assemblyResolver.AppendSearchPath(_dtm.GetSearchPaths());
            // Only for a remote DTM: a TCP channel is set up, RemoteObjectActivator is registered
            // once, and the channel's first URI becomes the port name passed to
            // CreateControlModule; for a local DTM it stays null.
            if(RemotingServices.IsTransparentProxy(_dtm))
            {
                TcpChannel channel = FdtRemotingChannel.InitializeFdtRemoting();

                if(!RemotingConfiguration.IsActivationAllowed(typeof(RemoteObjectActivator)))
                    RemotingConfiguration.RegisterActivatedServiceType(typeof(RemoteObjectActivator));

                url = (channel.ChannelData as ChannelDataStore).ChannelUris[0];
            }

            object[] arguments = _dtm.InitializeControlModule(_invokeId, functionCall);

            if(arguments == null)
            {
                Log.Error(this, "Unable to get control information for function call: " + functionCall);
                LogExit("IDtmActiveXControl.Init", retVal);
                return retVal;
            }

            // The DTM's answer is read positionally: [0] is the control module handle, [1] the
            // assembly name, [2] the type name.
            int    handle   = (int)arguments[0];
            string assembly = arguments[1] as string;
            string typeName = arguments[2] as string;

            Type type;
            try
            {
                // A load failure is shown through the DTM's DisplayErrorMessage; if the type is
                // not found, GetType returns null and creation fails later in
                // OpenControlGuiThreadRequiredPart.
                Assembly controlAssembly = _assemblyResolver.TryLoadAssembly(assembly, false);
                type = controlAssembly.GetType(typeName);

            }
            catch (Exception e)
            {
                _dtm.DisplayErrorMessage(e);
                LogExit("IDtmActiveXControl.Init", retVal);
                return retVal;
            }

            // On the queued path a later failure only shows an error; it neither changes the
            // returned true nor clears _dtm.
            if (InvokeRequired)
            {
                CustomBeginInvoke(new OpenControlHandler(OpenControlGuiThreadRequiredPart), new object[] { functionCall, handle, url, type });
                retVal = true;
            }
            else
            {
                retVal = OpenControlGuiThreadRequiredPart(functionCall, handle, url, type);
            }

            LogExit("IDtmActiveXControl.Init", retVal);

            // Clearing the DTM makes a later PrepareToRelease skip CloseControlModule.
            if(retVal == false)
                _dtm = null;

            return retVal;
        }

        private delegate bool OpenControlHandler(string functionCall, int controlModuleHandle, string portName, Type controlType);

        bool Jigfdt.Fdt100.IDtmActiveXControl.PrepareToRelease()
        {
            LogEnter("IDtmActiveXControl.PrepareToRelease");

            // This default is returned when there is no DTM or no embedded control to close.
            bool retVal = DefaultReturnValues.IDtmActiveXControl.PrepareToRelease.AcceptedRequest;
            IProxyControlManagement proxyBase = _dtm;
            if (proxyBase != null && Controls.Count > 0)
            {
                //We need to dispose the Controls[0] by hand, since we do not have
                // access to any other information, so save the control object
                Control control = Controls[0];
                // If closing fails, the control stays in Controls, nothing is saved for release
                // and false is returned.
                if (proxyBase.CloseControlModule(_invokeId, this))
                {
                    _controlForRelease = control;
                    _prepareToReleaseCalled = true;
                    retVal = true;
                }
                else
                {
                    Log.Error(this, "Unable to close embedded control.");
                    retVal = false;
                }
            }
            LogExit("IDtmActiveXControl.PrepareToRelease", retVal);
            return retVal;
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Steps run in a fixed order: create the instance, force its handle, register it with the
        /// DTM, then add, name, dock and show it. An exception at any step is shown by the DTM and
        /// yields false, so a failure before Controls.Add leaves nothing embedded.
        /// </summary>
        private bool OpenControlGuiThreadRequiredPart(string functionCall, int controlModuleHandle, string portName, Type controlType)
        {
            Log.Info(this, "OpenControlGuiThreadRequiredPart");

            bool retVal = true;
            try
            {
                Control control = Activator.CreateInstance(controlType) as Control;
                DbC.Assert(this, control != null, "Unable to instantiate control");
                // The handle is created before CreateControlModule, so the DTM receives a control
                // whose handle already exists.
                control.CreateControl();
                DbC.Assert(this, control.IsHandleCreated, "Unable to create control handle");

                bool result = _dtm.CreateControlModule(controlModuleHandle, _invokeId, control, functionCall, portName);
                DbC.Assert(this, result, "Unable to create control module: Control: " + control + "; PortName: " + portName + "; FunctionCall: " + functionCall);

                // NOTE: for docking in Vis, the embedded control does not have to be added to parent's Controls collection
                this.Controls.Add(control);
                _controlName = control.ToString();

                // NOTE: for docking in Vis, the embedded control must not have Dock==DockStyle.Fill
                control.Dock = DockStyle.Fill;

                // NOTE: the control must be visible at this point. However, when Vis is building, visibility is unknown
                // We may set the control visible to true here assuming that Vis will ignore this property anyway
                control.Visible = true;

            }
            catch (Exception e)
            {
                _dtm.DisplayErrorMessage(e);
                retVal = false;
            }
            Log.Info(this, "Exit OpenControlGuiThreadRequiredPart");
            return retVal;
        }

        private delegate void ReleaseControlHandler();

        /// <summary>
        /// Frees resources in order: detach children, dispose the saved control (optionally
        /// clearing its fields by reflection), dispose the resolver, dispose this control, drop the
        /// lease sponsor, then run two collections with finalizers in between so objects freed by
        /// finalizers are reclaimed too.
        /// </summary>
        private void InternalReleaseControl()
        {
            Log.Info(this, "InternalReleaseControl");

            Controls.Clear();

            if (_controlForRelease != null)
            {
                _controlForRelease.Dispose();
                if (_frameInfo.ClearControlMembersOnDispose == true)
                    ReflectionHelper.ClearAllPublicAndPrivateFields(_controlForRelease);

                _controlForRelease = null;
            }

            if (_assemblyResolver != null)
            {
                _assemblyResolver.Dispose();
                _assemblyResolver = null;
            }

            // ReleaseControl has already set _onApplicationClosedCalled, so this Dispose only
            // reports a missing PrepareToRelease.
            Dispose();
            RemoteObjectLifetimeSponsor.UnregisterSponsor(this);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            Log.Info(this, "Exit InternalReleaseControl");
        }

        [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
        public override object InitializeLifetimeService()
        {
            // The remoting lease is handed to a sponsor so this object stays reachable remotely;
            // InternalReleaseControl unregisters it.
            object lease = base.InitializeLifetimeService();
            RemoteObjectLifetimeSponsor.RegisterSponsor(lease as ILease);
            return lease;
        }

        public void ReleaseControl()
        {
            if (_controlForRelease != null)
            {
                _onApplicationClosedCalled = true;
                // The release must run on the embedded control's thread, so it is queued there
                // when needed.
                if (_controlForRelease.InvokeRequired)
                {
                    CustomBeginInvoke(new ReleaseControlHandler(InternalReleaseControl), (object[])null);
                }
                else
                {
                    InternalReleaseControl();
                }
            }
        }

        /// <summary>
        /// For the technical frames "ABB800xA" and "ABBComposer" the base class's CustomBeginInvoke
        /// is used; every other frame gets plain Control.BeginInvoke.
        /// </summary>
        public override void CustomBeginInvoke(Delegate aDelegate, object[] args)
        {
            if (_frameInfo.TechnicalFrameName == "ABB800xA" ||
                _frameInfo.TechnicalFrameName == "ABBComposer")
            {
                base.CustomBeginInvoke(aDelegate, args);
            }
            else
            {
                base.BeginInvoke(aDelegate, args);
            }
        }

        /// <summary>
        /// Once a control is open, the result is the base string followed by the control name in
        /// parentheses.
        /// </summary>
        public override string ToString()
        {
            if (_controlName != null)
                return base.ToString() + " (" + _controlName + ")";
            return base.ToString();
        }

        #endregion

        #region logging helper
        /// <summary>
        /// Builds a debug line only when debug logging is on for the chosen type; arguments are
        /// formatted by DTMTransparentProxyBase.PrepareArguments, and the prefix holds control name
        /// and invoke id once a control exists.
        /// </summary>
        private void LogEnter(string message, params object[] args)
        {
            Type type;
            if (_dtm != null)
                type = _dtm.GetType();
            else
                type = this.GetType();

            if (Log.IsEnabledFor.Debug(type))
            {
                if (_controlName != null)
                {
                    Log.Debug(type, "Begin incoming call [" + _controlName + " (" + _invokeId + ")] " + message + ": " + DTMTransparentProxyBase.PrepareArguments(args), null);
                }
                else
                {
                    Log.Debug(type, "Begin incoming call [GUITransparentProxy] " + message + ": " + DTMTransparentProxyBase.PrepareArguments(args), null);
                }
            }
        }

        /// <summary>
        /// Same prefix rules as LogEnter; the single return value is wrapped in a one-element array
        /// for formatting.
        /// </summary>
        private void LogExit(string message, object retval)
        {
            Type type;
            if (_dtm != null)
                type = _dtm.GetType();
            else
                type = this.GetType();

            if (Log.IsEnabledFor.Debug(type))
            {
                if (_controlName != null)
                {
                    Log.Debug(type, "End   incoming call [" + _controlName + " (" + _invokeId + ")] " + message + ": " + DTMTransparentProxyBase.PrepareArguments(new object[] { retval }), null);
                }
                else
                {
                    Log.Debug(type, "End   incoming call [GUITransparentProxy] " + message + ": " + DTMTransparentProxyBase.PrepareArguments(new object[] { retval }), null);
                }
            }
        }
        #endregion
    }
}
