using System;
using System.Collections.Generic;

using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase.AggregationClasses;

using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
    /// <summary>
    /// Binds command objects (menu items, tool buttons, wizard actions) to a command parameter of the device
    /// model. It observes the command's value and attributes, tells the command objects when they are to be
    /// shown and enabled (enabled only while the command is ready), passes label, unit and help changes on,
    /// and executes the command by writing an Execute value with the arguments. When the command turns ready
    /// again, the completion handler given to ExecuteCommand is called once with the result.
    /// </summary>
    public class CommandAdapter : DataTypeAdapterBase
    {
        private static readonly object Event_CommandStateChanged = new object();

        private class CommandObjectEntry
        {
            public object CommandObject;
            public CommandStateChangedDelegate StateChanged;
            public CommandPropertyChangedDelegate PropertyChanged;
        }

        private readonly List<CommandObjectEntry> commandObjects = new List<CommandObjectEntry>();

        private CommandValue currentValue = new CommandValue(ECommandState.Ready, new string[0]);

        private CommandExecutionFinishedDelegate commandFinished;

        private bool visible;
        private bool enabled;
        private bool readOnly;

        public CommandAdapter(DataPath dataPath)
            : this(dataPath, null)
        {
        }

        public CommandAdapter(DataPath dataPath, IDataPathProvider rootPathProvider)
            : base()
        {
            this.ControlType = ParameterControlType.UserChangeable;
            this.ValidationEnabled = false;
            this.RootPathProvider = rootPathProvider;
            this.DataPath = dataPath;
            this.DataPathValid = true;
        }

        /// <summary>
        /// Raised when the command's visibility or executability changes.
        /// </summary>
        public event CommandStateChangedEventHandler CommandStateChanged
        {
            add { Events.AddHandler(Event_CommandStateChanged, value); }
            remove { Events.RemoveHandler(Event_CommandStateChanged, value); }
        }

        /// <summary>
        /// True when the command is to be shown.
        /// </summary>
        public bool IsVisible
        {
            get { return this.visible; }
        }

        /// <summary>
        /// True when the command can be executed now: enabled, writable and ready.
        /// </summary>
        public bool IsEnabled
        {
            get { return this.enabled && !this.readOnly && this.currentValue.IsReady; }
        }

        /// <summary>The command's current state (the address management GUI, 005, reads it).</summary>
        public ECommandState CommandState { get { return this.currentValue.State; } }

        /// <summary>
        /// The number of command objects bound to this command.
        /// </summary>
        public int Count
        {
            get { return this.commandObjects.Count; }
        }

        public void Add(object commandObject, CommandStateChangedDelegate stateChangedDelegate, CommandPropertyChangedDelegate propertiesChangedDelegate)
        {
            CommandObjectEntry entry = new CommandObjectEntry();
            entry.CommandObject = commandObject;
            entry.StateChanged = stateChangedDelegate;
            entry.PropertyChanged = propertiesChangedDelegate;
            this.commandObjects.Add(entry);

            if (stateChangedDelegate != null)
            {
                stateChangedDelegate(commandObject, this.IsVisible, this.IsEnabled);
            }
        }

        public void Remove(object commandObject)
        {
            this.commandObjects.RemoveAll(delegate(CommandObjectEntry entry) { return entry.CommandObject == commandObject; });
        }

        public bool Contains(object commandObject)
        {
            return this.commandObjects.Exists(delegate(CommandObjectEntry entry) { return entry.CommandObject == commandObject; });
        }

        /// <summary>
        /// Executes the command with the given arguments.
        /// </summary>
        /// <returns>False when the command is not bound to an initialized value or is not ready.</returns>
        public bool ExecuteCommand(params string[] commandParameters)
        {
            return this.ExecuteCommand(null, commandParameters);
        }

        /// <summary>
        /// Executes the command with the given arguments; commandFinishedDelegate is called when the
        /// command has finished.
        /// </summary>
        /// <returns>False when the command is not bound to an initialized value or is not ready.</returns>
        public bool ExecuteCommand(CommandExecutionFinishedDelegate commandFinishedDelegate, params string[] commandParameters)
        {
            if (this.dataManager == null || !this.parameterState.IsInitialized || !this.currentValue.IsReady)
            {
                return false;
            }

            this.commandFinished = commandFinishedDelegate;
            this.currentValue = new CommandValue(ECommandState.Execute, commandParameters ?? new string[0]);
            this.dataManager.Write(0, this.parameterObserver[(int)BaseSubscriptionID.Value].DataPath, this.currentValue, null);
            this.RaiseCommandStateChanged();
            return true;
        }

        /// <summary>
        /// Drops the completion handler of a running command, so its completion is not reported.
        /// </summary>
        public void ResetCommandCompleteHandler()
        {
            this.commandFinished = null;
        }

        protected override CoDIAValue GetCurrentValue()
        {
            return (CoDIAValue)this.currentValue.Clone();
        }

        protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;

            if (updateEvent.ClientReference == (int)BaseSubscriptionID.Value)
            {
                bool wasReady = this.currentValue.IsReady;
                CommandValue newValue = updateEvent.Value as CommandValue;
                if (newValue != null)
                {
                    this.currentValue = newValue;
                }
                this.RaiseCommandStateChanged();

                if (this.currentValue.IsReady && !wasReady && this.commandFinished != null)
                {
                    CommandExecutionFinishedDelegate finished = this.commandFinished;
                    this.commandFinished = null;
                    finished(this.currentValue.State, this.currentValue.Arguments);
                }
                return true;
            }

            // The attributes (label, unit, help) go to the command objects as they are; the base class
            // takes them as well, so they are not consumed here.
            LocalizedStringValue text = updateEvent.Value as LocalizedStringValue;
            if (text != null && updateEvent.ClientReference >= (int)BaseSubscriptionID.Label && updateEvent.ClientReference <= (int)BaseSubscriptionID.OutOfRangeText)
            {
                foreach (CommandObjectEntry entry in this.commandObjects.ToArray())
                {
                    if (entry.PropertyChanged != null)
                    {
                        entry.PropertyChanged(entry.CommandObject, (BaseSubscriptionID)updateEvent.ClientReference, text);
                    }
                }
            }
            return false;
        }

        protected override void OnStateChanged(bool visible, bool enabled, bool readOnly)
        {
            this.visible = visible;
            this.enabled = enabled;
            this.readOnly = readOnly;
            base.OnStateChanged(visible, enabled, readOnly);
            this.RaiseCommandStateChanged();
        }

        protected override void OnReseted()
        {
            this.currentValue = new CommandValue(ECommandState.Ready, new string[0]);
            base.OnReseted();
        }

        private void RaiseCommandStateChanged()
        {
            bool isVisible = this.IsVisible;
            bool isEnabled = this.IsEnabled;

            foreach (CommandObjectEntry entry in this.commandObjects.ToArray())
            {
                if (entry.StateChanged != null)
                {
                    entry.StateChanged(entry.CommandObject, isVisible, isEnabled);
                }
            }

            CommandStateChangedEventHandler handler = Events[Event_CommandStateChanged] as CommandStateChangedEventHandler;
            if (handler != null)
            {
                handler(this, new CommandStateChangedEventArgs(this.currentValue.State, isVisible, isEnabled));
            }
        }
    }
}
