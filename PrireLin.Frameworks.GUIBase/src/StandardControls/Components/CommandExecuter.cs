using System;
using System.ComponentModel;
using System.Collections.Generic;

using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;
using Localization = BrinoLin.Infrastructure.Localization;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Components
{
    /// <summary>
    /// Adaptable Command Execution component for all kinds of Command Executing and Informing objects
    /// </summary>
    public class CommandExecuter : Component, IManagedControlContainer, IManageableControl
    {
        private IContainer components;
        private IControlManager controlManager;
        private IInteractionManager interactionManager;
        private IInformationManager informationManager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
        }

        /// <summary>
        /// One adapter for each distinct pair of data path and root provider; many command objects
        /// can share one adapter.
        /// </summary>
        private List<CommandAdapter> commandAdapters = new List<CommandAdapter>();

        /// <summary>
        /// Constructor using and IContainer parameter
        /// </summary>
        /// <param name="container"></param>
        public CommandExecuter(IContainer container)
        {
            // The designer container owns this component and disposes it with the form.
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public CommandExecuter()
        {
            InitializeComponent();
        }

        ///<inheritdoc/>
        public void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, Localization.IResourceManager resourceManager)
        {
            DbC.RequireParameterNotNull(this, controlManager);
            DbC.RequireParameterNotNull(this, interactionManager);
            DbC.RequireParameterNotNull(this, informationManager);

            this.controlManager = controlManager;
            this.interactionManager = interactionManager;
            this.informationManager = informationManager;

            // Adapters added before Initialize are registered here; later ones are registered in
            // AddCommandExecutionControl.
            foreach (CommandAdapter commandAdapter in commandAdapters)
                this.controlManager.RegisterManageableControl(commandAdapter);
        }

        ///<inheritdoc/>
        public void Release(ReleaseReason reason)
        {
            // The adapters are kept, but RemoveCommandExecutionControl requires Initialize to be
            // called again first.
            controlManager = null;
            interactionManager = null;
            informationManager = null;
        }

        /// <summary>
        /// Returns a command adapter instance number if it exists in this class
        /// </summary>
        /// <param name="commandObject">The command object looked for</param>
        /// <returns>null if this command doesn't exist, the adapter if it does</returns>
        public CommandAdapter this[object commandObject]
        {
            // Linear search; the first adapter holding the object is returned, or null if none
            // does.
            get
            {
                foreach (CommandAdapter commandAdapter in commandAdapters)
                {
                    if (commandAdapter.Contains(commandObject))
                        return commandAdapter;
                }

                return null;
            }
        }



        /// <overloads>This class can add command execution controls to the Component</overloads>
        /// <summary>
        /// Adds a new Command Execution control (Menu Item, Button, ...) to the component
        /// </summary>
        /// <param name="commandObject">The command object of the control</param>
        /// <param name="dataPath">The dataPath to which the command refers</param>
        public void AddCommandExecutionControl(object commandObject, DataPath dataPath)
        {
            AddCommandExecutionControl(commandObject, dataPath, null, null, null);
        }

        /// <summary>
        /// Adds a new Command Execution control (Menu Item, Button, ...) to the component
        /// It furthermore takes a delegate used as a return stream for state changes
        /// </summary>
        /// <param name="commandObject">The command object of the control</param>
        /// <param name="dataPath">The dataPath to which the command refers</param>
        /// <param name="stateChangedDelegate">A delegate used for command state changes</param>
        public void AddCommandExecutionControl(object commandObject, DataPath dataPath, CommandStateChangedDelegate stateChangedDelegate)
        {
            AddCommandExecutionControl(commandObject, dataPath, null, stateChangedDelegate, null);
        }

        /// <summary>
        /// Adds a new Command Execution control (Menu Item, Button, ...) to the component
        /// </summary>
        /// <param name="commandObject">The command object of the control</param>
        /// <param name="dataPath">The dataPath to which the command refers</param>
        /// <param name="stateChangedDelegate">A delegate used for command state changes</param>
        /// <param name="rootPathProvider">A {@see IDataPathProvider} used to substitute @dataPathRoot</param>
        public void AddCommandExecutionControl(object commandObject, DataPath dataPath, IDataPathProvider rootPathProvider, CommandStateChangedDelegate stateChangedDelegate)
        {
            AddCommandExecutionControl(commandObject, dataPath, rootPathProvider, stateChangedDelegate, null);
        }

        /// <summary>
        /// Adds a new command execution control which shares the same data path and
        /// the same delegates
        /// </summary>
        /// <param name="commandObject">The command Object.</param>
        /// <param name="dataPath">The data path.</param>
        /// <param name="stateChangedDelegate">A call back delegate informing about state changes</param>
        /// <param name="propertiesChangedDelegate">A callback delegate informing about property changes</param>
        public void AddCommandExecutionControl(object commandObject, DataPath dataPath, CommandStateChangedDelegate stateChangedDelegate, CommandPropertyChangedDelegate propertiesChangedDelegate)
        {
            AddCommandExecutionControl(commandObject, dataPath, null, stateChangedDelegate, propertiesChangedDelegate);
        }

        /// <summary>
        /// Adds a new command execution control which shares the same data path and
        /// the same delegates
        /// </summary>
        /// <param name="commandObject">The command Object.</param>
        /// <param name="dataPath">The relative data path.</param>
        /// <param name="rootPathProvider">An {@see IDataPathProvider} for additional resolving</param>
        /// <param name="stateChangedDelegate">A call back delegate informing about state changes</param>
        /// <param name="propertiesChangedDelegate">A callback delegate informing about property changes</param>
        public void AddCommandExecutionControl(object commandObject, DataPath dataPath, IDataPathProvider rootPathProvider, CommandStateChangedDelegate stateChangedDelegate, CommandPropertyChangedDelegate propertiesChangedDelegate)
        {
            CommandAdapter newCommandAdapter = null;
            foreach (CommandAdapter commandAdapter in commandAdapters)
            {
                // Adapters are shared only when both the path and the same provider instance
                // match; a different provider gives a separate adapter.
                if (commandAdapter.DataPath.Equals(dataPath) && commandAdapter.RootPathProvider == rootPathProvider )
                {
                    newCommandAdapter = commandAdapter;
                    break;
                }
            }

            if (newCommandAdapter != null)
            {
                // Joins an existing adapter, which is already registered if a manager is set.
                newCommandAdapter.Add(commandObject, stateChangedDelegate, propertiesChangedDelegate);
            }
            else
            {
                newCommandAdapter = new CommandAdapter(dataPath, rootPathProvider);
                // Both presets are set to None before the adapter is registered.
                newCommandAdapter.DataStatePreset = DataStatePreset.None;
                newCommandAdapter.DataSourcePreset = DataSourcePreset.None;
                this.commandAdapters.Add(newCommandAdapter);
                newCommandAdapter.Add(commandObject, stateChangedDelegate, propertiesChangedDelegate);

                // Without a manager yet, registration is left to Initialize.
                if (this.controlManager != null)
                    this.controlManager.RegisterManageableControl(newCommandAdapter);
            }
        }


        /// <summary>
        /// Removes a control from this execution container
        /// </summary>
        /// <param name="commandObject">The command object to remove</param>
        /// <returns></returns>
        public bool RemoveCommandExecutionControl(object commandObject)
        {
            DbC.RequireMemberNotNull(this, this.controlManager); // must be initialized

            CommandAdapter commandAdapter = this[commandObject];
            if (commandAdapter != null)
            {
                commandAdapter.Remove(commandObject);

                // The adapter is unregistered and dropped only when its last command object is
                // removed.
                if (commandAdapter.Count == 0)
                {
                    this.controlManager.UnregisterManageableControl(commandAdapter);
                    this.commandAdapters.Remove(commandAdapter);
                }

                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Executes a command on a registered control
        /// </summary>
        /// <param name="commandObject">The command's control</param>
        /// <param name="commandParameters">The commmand's array of parameters</param>
        /// <returns></returns>
        public bool ExecuteControlCommand(object commandObject, params string[] commandParameters)
        {
            return ExecuteControlCommand(commandObject, null, commandParameters);
        }

        /// <summary>
        /// Executes a control command
        /// </summary>
        /// <param name="commandObject">The calling command object</param>
        /// <param name="e">Necessary to use as Event Handler</param>
        public void ExecuteControlCommand(object commandObject, EventArgs e)
        {
            // Has the event handler signature so it can be hooked to Click; the EventArgs are not
            // used and the result is dropped.
            ExecuteControlCommand(commandObject, null, new string[0]);
        }

        /// <summary>
        /// Executes a command on a registered control.
        /// Allows a delegate function to be called after successful execution
        /// </summary>
        /// <param name="commandObject">The command's control</param>
        /// <param name="commandFinishedDelegate">The delegate being called after execution of the command</param>
        /// <param name="commandParameters">The commmand's array of parameters</param>
        /// <returns></returns>
        public bool ExecuteControlCommand(object commandObject, CommandExecutionFinishedDelegate commandFinishedDelegate, params string[] commandParameters)
        {
            CommandAdapter commandAdapter = this[commandObject];
            if (commandAdapter != null)
            {
                return commandAdapter.ExecuteCommand(commandFinishedDelegate, commandParameters);
            }
            else
            {
                // An object that was never added returns false and does not throw.
                return false;
            }
        }

    }
}
