// Stand-in for the FDT container runtime (OEMFDTContainer): the runtime frame, its factory, the user
// information, progress and the common enums. The runtime frame does the container's bookkeeping:
// it reads its configuration, keeps the frame's environment and log listener, hands out the DTM
// catalogue and the frame projects (DTM instances with their persistence).
using System;
using System.Collections.Generic;
using System.Xml;

namespace OEMFDTContainer.Runtime
{
    /// <summary>Role of the user working with the DTMs.</summary>
    public enum UserRoleEnum
    {
        Operator,
        Maintenance,
        Specialist,
        Planning,
        Administrator,
        Test,
        Installer,
        Quanevel
    }

    /// <summary>Operation phase of the plant.</summary>
    public enum OperationPhaseEnum
    {
        Undefined,
        Engineering,
        Commissioning,
        Operation
    }

    /// <summary>Read or read/write access to catalogue and project.</summary>
    public enum DataAccessModeEnum
    {
        Read,
        ReadWrite
    }

    /// <summary>FDT versions of a DTM, comparable by their order.</summary>
    public enum FDTVersion
    {
        Unknown = 0,
        FdtVersion1 = 1,
        FdtVersion2 = 2,
        FdtVersion3 = 3
    }

    /// <summary>The user that works with the runtime.</summary>
    public class UserInformation
    {
        public string UserName { get; set; }
        public UserRoleEnum UserRole { get; set; }
        public OperationPhaseEnum OperationPhase { get; set; }
    }

    /// <summary>Progress of a long runtime operation.</summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int percent, string message)
        {
            this.Percent = percent;
            this.Message = message;
        }

        public int Percent { get; private set; }
        public string Message { get; private set; }
    }

    public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);

    /// <summary>Events of the runtime frame.</summary>
    public class RuntimeFrameEvents
    {
        public event ProgressEventHandler Progress;

        internal void OnProgress(object sender, int percent, string message)
        {
            this.Progress?.Invoke(sender, new ProgressEventArgs(percent, message));
        }
    }

    /// <summary>The runtime frame: the entry point of the container.</summary>
    public interface IRuntimeFrame
    {
        RuntimeFrameEvents Events { get; }
        IRuntimeFactory RuntimeFactory { get; }
        void Start(IEnvironment environment, UserInformation user, ILogEventListener logListener);
        IDTMCatalog GetDTMCatalog(DataAccessModeEnum mode, IEnvironment environment);
        IFrameProject CreateProject(string projectName, IEnvironment environment, ILogEventListener logListener);
        IFrameProject OpenProject(string projectName, IEnvironment environment, DataAccessModeEnum mode, out UserInformation[] users, ILogEventListener logListener);
        void DisposeRequest(bool force);
    }

    /// <summary>Creates the runtime frame from its configuration (the RuntimeFrame.dll.config XML).</summary>
    public class RuntimeFrameReflectionFactory
    {
        public IRuntimeFrame CreateRuntimeFrame(string configuration)
        {
            var config = new XmlDocument();
            try
            {
                config.LoadXml(configuration);
            }
            catch (XmlException ex)
            {
                throw new Exceptions.RuntimeFrameException("Invalid runtime frame configuration", ex.Message, ex);
            }
            return new RuntimeFrame(config);
        }
    }

    /// <summary>The runtime frame of this stand-in.</summary>
    internal class RuntimeFrame : IRuntimeFrameFdt1
    {
        private readonly List<Guid> m_PrivateInterfaces = new List<Guid>();

        /// <summary>Registers an interface that FDT 1.2 DTMs may hand to the frame privately.</summary>
        public void RegisterPrivateInterface(Guid interfaceId)
        {
            lock (m_PrivateInterfaces)
            {
                if (!m_PrivateInterfaces.Contains(interfaceId))
                {
                    m_PrivateInterfaces.Add(interfaceId);
                }
            }
        }

        private readonly Dictionary<string, string> m_Settings = new Dictionary<string, string>();
        private readonly RuntimeFrameEvents m_Events = new RuntimeFrameEvents();
        private readonly RuntimeFactory m_Factory;
        private IEnvironment m_Environment;
        private ILogEventListener m_Log;
        private bool m_Started;

        internal RuntimeFrame(XmlDocument config)
        {
            foreach (XmlElement add in config.SelectNodes("/configuration/appSettings/settings/add"))
            {
                m_Settings[add.GetAttribute("key")] = add.GetAttribute("value");
            }
            m_Factory = new RuntimeFactory(this);
        }

        internal UserInformation User { get; private set; }

        internal IEnvironment Environment => m_Environment;

        /// <summary>The FDT versions the configuration enables ("EnabledFdtVersions", e.g. "1,2,3").</summary>
        internal ICollection<int> EnabledFdtVersions
        {
            get
            {
                var result = new List<int>();
                string value;
                if (!m_Settings.TryGetValue("EnabledFdtVersions", out value) || string.IsNullOrEmpty(value))
                {
                    value = "1";
                }
                foreach (string part in value.Split(','))
                {
                    int v;
                    if (int.TryParse(part.Trim(), out v))
                    {
                        result.Add(v);
                    }
                }
                return result;
            }
        }

        internal void Log(LogEventTypeEnum type, string dtmId, string message)
        {
            m_Log?.LogEvent(new LogEvent { Source = "RuntimeFrame", Type = type, DtmId = dtmId, Message = message });
        }

        internal void CheckStarted()
        {
            if (!m_Started)
            {
                throw new Exceptions.RuntimeFrameException("The runtime frame is not started");
            }
        }

        public RuntimeFrameEvents Events => m_Events;

        public IRuntimeFactory RuntimeFactory => m_Factory;

        public void Start(IEnvironment environment, UserInformation user, ILogEventListener logListener)
        {
            if (m_Started)
            {
                throw new Exceptions.RuntimeFrameException("The runtime frame is already started");
            }
            FieldbusSegments.StartDeviceFile();
            m_Environment = environment;
            this.User = user;
            m_Log = logListener;
            m_Started = true;
            m_Events.OnProgress(this, 100, "Runtime frame started");
            Log(LogEventTypeEnum.Info, null, "Runtime frame started for user " + user?.UserName);
        }

        public IDTMCatalog GetDTMCatalog(DataAccessModeEnum mode, IEnvironment environment)
        {
            CheckStarted();
            return new DTMCatalog(this, mode, environment ?? m_Environment);
        }

        public IFrameProject CreateProject(string projectName, IEnvironment environment, ILogEventListener logListener)
        {
            CheckStarted();
            return new FrameProject(this, projectName, environment ?? m_Environment, DataAccessModeEnum.ReadWrite, false);
        }

        public IFrameProject OpenProject(string projectName, IEnvironment environment, DataAccessModeEnum mode, out UserInformation[] users, ILogEventListener logListener)
        {
            CheckStarted();
            users = new[] { this.User };
            return new FrameProject(this, projectName, environment ?? m_Environment, mode, true);
        }

        public void DisposeRequest(bool force)
        {
            m_Started = false;
            m_Environment = null;
            m_Log = null;
        }
    }
}
