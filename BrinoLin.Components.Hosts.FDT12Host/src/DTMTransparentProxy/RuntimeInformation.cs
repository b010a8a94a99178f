/*
 * Holds the runtime facts of one DTM proxy instance: host path, identity of the DTM and its GUI
 * control, frame application data, the exception handler and the proxy's lifecycle state. The
 * constructor fills the read-only fields from the given types and assembly. The FrameApplication
 * and SystemTag setters copy each new value into ExceptionsHandler, so error reports use the
 * current frame and tag. The lifecycle state changes only through SetProxyState, which checks each
 * move against the transition table in CanSetProxyState, and state errors are routed through the
 * same exception handler.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using PrireLin.Infrastructure.Helper;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    public sealed class RuntimeInformation
    {
        /*properties not changing state are public readonly fields*/
        public readonly FrameApplicationInformation FrameInfo;
        public readonly string HostPath;
        public int LanguageIdentifier;


        public readonly FDT12HostContainer ActiveFDT12Host;

        public readonly ExceptionsHandler ExceptionsHandler;
        public readonly Guid DTMProxyClassId;
        public readonly string DTMProxyProgId;
        public readonly Guid GUIProxyClassId;
        public readonly string GUIProxyProgId;

        public readonly string DTMProxyName;
        public readonly string DTMProxyVendor;
        public readonly string DTMProxyVersion;
        public readonly DateTime DTMBuildDate;
        public readonly bool BetaVersion;

        /// <summary>
        /// Starts at InstanceCreated and is written only by SetProxyState.
        /// </summary>
        private DTMProxyState _dtmProxyState;
        public readonly PrireLin.Services.Extensions.Fdt.PersistenceConversion.IPersistentDataConverter PersistenceConverter;

        private Jigfdt.Fdt100.IFdtContainer _frameApplication;
        private string _systemTag;

        public Jigfdt.Fdt100.IFdtContainer FrameApplication
        {
            get { return _frameApplication; }
            set
            {
                _frameApplication = value;
                ExceptionsHandler.FrameApplication = value;
            }
        }

        public string SystemTag
        {
            get { return _systemTag; }
            set
            {
                _systemTag = value;
                ExceptionsHandler.SystemTag = value;
            }
        }

        public DTMProxyState DTMProxyState
        {
            get { return _dtmProxyState; }
        }

        public RuntimeInformation(string hostPath, string name, string vendor, string version,
            DateTime date, Type dtmType, Type controlType, PrireLin.Services.Extensions.Fdt.PersistenceConversion.IPersistentDataConverter persistenceConverter,
            FrameApplicationInformation frameInfo, Assembly dtmAssy)
        {

            // Trailing separators are removed and exactly one is added back, so "C:\Host\\" and
            // "C:\Host" both become "C:\Host\".
            hostPath = hostPath.TrimEnd(new[] { Path.DirectorySeparatorChar });
            HostPath = hostPath + Path.DirectorySeparatorChar;

            ActiveFDT12Host = new FDT12HostContainer(this);
            // The field is set here rather than the SystemTag property, because the property also
            // writes to ExceptionsHandler, which is not created until below. The placeholder text
            // then goes into the handler's constructor.
            _systemTag = "<no system tag yet>";

            FrameInfo = frameInfo;


            ExceptionsHandler = new ExceptionsHandler(_systemTag, name, version,
                                frameInfo.ApplicationFrameName, frameInfo.RawVersion);

            _dtmProxyState = DTMProxyState.InstanceCreated;

            DTMProxyName = name;
            DTMProxyVendor = vendor;
            DTMProxyVersion = version;
            DTMBuildDate = date;
            PersistenceConverter = persistenceConverter;

            // The DTM type and the control type must each carry exactly one ProgIdAttribute, or
            // GetProgId fails its assertion.
            DTMProxyClassId = dtmType.GUID;
            DTMProxyProgId = GetProgId(dtmType);
            GUIProxyClassId = controlType.GUID;
            GUIProxyProgId = GetProgId(controlType);

            // BetaVersion stays false unless the assembly's configuration reads exactly "Beta".
            if (ReflectionHelper.GetAssemblyConfiguration(dtmAssy) == "Beta")
                BetaVersion = true;
        }

        private static string GetProgId(Type type)
        {
            // Inherited attributes are included. The assertion requires exactly one, and the value
            // of the first is returned.
            object[] atts = type.GetCustomAttributes(typeof(ProgIdAttribute), true);
            DbC.Assert(typeof(DTMTransparentProxyBase), atts.Length == 1, "ProgId not found");
            return ((ProgIdAttribute)atts[0]).Value;
        }

        [Conditional("DEBUG")]
        private static void CheckClassInterface(Type type)
        {
            object[] atts = type.GetCustomAttributes(typeof(ClassInterfaceAttribute), true);
            DbC.Assert(typeof(DTMTransparentProxyBase), atts.Length == 1, "ClassInterfaceAttribute not found on type " + type);
            DbC.Assert(typeof(DTMTransparentProxyBase), ((ClassInterfaceAttribute)atts[0]).Value == ClassInterfaceType.None, "Class interface type of DTM not set to NONE - add [ClassInterface(ClassInterfaceType.None)] to type declaration of " + type);
        }


        /// <summary>
        /// Goes through the properties so that the exception handler also loses the frame and
        /// receives the new tag. After this, a shown error finds no frame to display it.
        /// </summary>
        public void ClearEnvironmentInformation()
        {
            SystemTag = "<no system tag any more>";
            FrameApplication = null;
        }

        /// <summary>
        /// Check if state of the object can be changed to a new state
        /// </summary>
        /// <param name="newState">new requested proxy state</param>
        public bool CanSetProxyState(DTMProxyState newState)
        {
            // Transition table, where any target or origin not listed returns false. Zombie comes
            // from FDTStateNewEnabled or HostActive; FDTStateExistingCreated and
            // FDTStateNewCreated from InstanceCreated or Zombie; FDTStateNewEnabled only from
            // FDTStateNewCreated; HostActive from FDTStateNewEnabled, Zombie or
            // FDTStateExistingCreated. Example: InstanceCreated, FDTStateNewCreated,
            // FDTStateNewEnabled, HostActive, Zombie, FDTStateExistingCreated, HostActive is a
            // valid sequence, while staying in the same state or returning to InstanceCreated is
            // never allowed.
            bool res = false;
            switch (newState)
            {
                case DTMProxyState.Zombie:
                    if (DTMProxyState == DTMProxyState.FDTStateNewEnabled
                        || DTMProxyState == DTMProxyState.HostActive)
                        res = true;
                    break;
                case DTMProxyState.FDTStateExistingCreated:
                    if (DTMProxyState == DTMProxyState.InstanceCreated
                        || DTMProxyState == DTMProxyState.Zombie)
                        res = true;
                    break;
                case DTMProxyState.FDTStateNewCreated:
                    if (DTMProxyState == DTMProxyState.InstanceCreated
                        || DTMProxyState == DTMProxyState.Zombie)
                        res = true;
                    break;
                case DTMProxyState.FDTStateNewEnabled:
                    if (DTMProxyState == DTMProxyState.FDTStateNewCreated)
                        res = true;
                    break;
                case DTMProxyState.HostActive:
                    if (DTMProxyState == DTMProxyState.FDTStateNewEnabled
                        || DTMProxyState == DTMProxyState.Zombie
                        || DTMProxyState == DTMProxyState.FDTStateExistingCreated)
                        res = true;
                    break;
                default:
                    break;
            }
            return res;
        }

        /// <summary>
        /// Sets new proxy state which represents what we can do with it.
        /// It is wrapper for ChangeProxyState() with protecting behavior
        /// </summary>
        /// <param name="newState">new requested proxy state</param>
        public void SetProxyState(DTMProxyState newState)
        {
            // The precondition is the transition table in CanSetProxyState, and the field is
            // written only after DbC.Require has checked it.
            DbC.Require(this, CanSetProxyState(newState), "Invalid state is specified.");
            _dtmProxyState = newState;
        }

        internal bool CheckFDTHost(bool generateError, bool displayError, bool raiseException)
        {
            bool res = true;
            // The result is just ActiveFDT12Host.IsValid(). The three flags only control what
            // happens when it is false.
            if (!ActiveFDT12Host.IsValid())
            {
                res = false;
                if (generateError)
                {
                    // The message carries the current proxy state and the stack trace, because the
                    // handler is given this method rather than its caller.
                    Exception ex = new InvalidOperationException("The function was called at invalid state. State: " +
                                                                 DTMProxyState + ", Callstack: " + Environment.StackTrace);
                    // With raiseException true the handler throws, so the method does not return
                    // false. With generateError false, an invalid host is reported only through
                    // the return value.
                    ExceptionsHandler.ProcessExceptionHandling(MethodBase.GetCurrentMethod(), ex, displayError, raiseException);
                }
            }

            return res;
        }

        /// <summary>
        /// Shows message box with exception details
        /// </summary>
        /// <param name="method">method when error occur</param>
        /// <param name="currentState">expected state</param>
        /// <param name="newState">unsupported requested state</param>
        public void ProcessProxyStateError(MethodBase method, DTMProxyState currentState, DTMProxyState newState)
        {
            Exception ex =
                new InvalidOperationException("This call is not allowed in current state. State changing: " +
                currentState + "=>" + newState);
            // The error is always shown and logged as fatal but never rethrown, so the caller
            // continues after the report.
            ExceptionsHandler.ProcessExceptionHandling(method, ex, true, false);
        }
    }
}
