/*
 * Models a command as a data object whose CommandValue moves between Ready, Active, Start and the
 * result states FinishedOK, Canceled and Failure. In CommandDataObject, SetVariantValue checks
 * each requested transition. It stores an Active request as Start and then raises
 * ExecuteCommandEvent, so the handler runs while the command is in Start and reports its outcome
 * through the Execution methods. Once converted to a session object outside session storage, the
 * object skips these checks and stores values directly. DeviceCommandDataObject passes device
 * values through its filter into the same SetVariantValue logic, and CommandExecutionEventArgs
 * carries the command and its arguments to handlers.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
    #region CommandDataObjectBase

    /// <summary>
    /// The read-only properties below all cast VariantValue to CommandValue and read the contained
    /// Command. They therefore assume the stored value is a CommandValue; any other value type
    /// makes the cast yield null and the access throw.
    /// </summary>
    public abstract class CommandDataObjectBase : PrireLin.Frameworks.DataObjects.Framework.SimpleDataObjectBase
    {
        protected CommandDataObjectBase()
        {
        }
        /// <summary>
        /// Writes _value directly instead of assigning VariantValue, so no SetVariantValue override
        /// is consulted during construction.
        /// </summary>
        protected CommandDataObjectBase(Command value)
        {
            _value = new CommandValue(value);
        }

        public void StartCommand()
        {
            VariantValue = new CommandValue(new Command(ECommandState.Active));
        }

        /// <summary>
        /// The arguments travel with the Active request and reach ExecuteCommandEvent handlers
        /// through CommandExecutionEventArgs.
        /// </summary>
        public void StartCommand(params string[] arguments)
        {
            VariantValue = new CommandValue(new Command(ECommandState.Active, arguments));
        }
        public override void SessionOnlyObjectReset()
        {
            // Do *not* delegate, stay with null value here
        }
        public override bool IsCommandDataObject
        {
            get
            {
                return true;
            }
        }

        public Command Value
        {
            get
            {
                return (VariantValue as DataTypes.CommandValue).Value;
            }
        }

        public ECommandState State
        {
            get
            {
                return (Value).State;
            }
        }

        public string Argument
        {
            get
            {
                return (Value).Argument;
            }
        }

        public string[] Arguments
        {
            get
            {
                return (Value).Arguments;
            }
        }

        public bool IsReady
        {
            get
            {
                return (Value).IsReady;
            }
        }
    }
    #endregion CommandDataObjectBase

    #region CommandDataObject

    public class CommandDataObject : CommandDataObjectBase
    {
        /// <summary>
        /// Creates a further instance from this prototype through the base. If the new object
        /// already carries handlers in _ExecuteCommandEvent, they are dropped and the object is
        /// reinitialised, so it starts with no subscribers.
        /// </summary>
        internal override PrireLin.Frameworks.DataObjects.Framework.IDataObjectManagement CreateNewInstance()
        {
            CommandDataObject obj = (CommandDataObject)base.CreateNewInstance();
            if (obj._ExecuteCommandEvent != null)
            {
                // workaround for .net interlocked flaw, we must call default ctor in this case
                // this works because we KNOW that there will not even be one subscription added yet.  
                // Other implementation tricks might be possible, but eventually become a real performance impact when calling
                // CreateNewInstance repeatedly (typically for handle offline arrays)
                // Another workaround might be to delegate counting of delegates to a auxilliary subordinate delegate
                obj._ExecuteCommandEvent = null;
                // ConstructorInfo.Invoke with a target runs the runtime type's public
                // parameterless constructor on the existing object, which resets _value to the
                // default CommandValue. Every derived type therefore needs such a constructor,
                // since GetConstructor returns null otherwise.
                obj.GetType().GetConstructor(Type.EmptyTypes).Invoke(obj, new object[0]);
            }
            return obj;
        }

        /// <summary>
        /// Backing delegate for ExecuteCommandEvent; SetVariantValue invokes it directly when an
        /// Active request arrives.
        /// </summary>
        private event EventHandler<CommandExecutionEventArgs> _ExecuteCommandEvent;

        public event EventHandler<CommandExecutionEventArgs> ExecuteCommandEvent
        {
            add
            {
                // Subscribing is flagged by assertion once ConvertToSessionObject has set
                // _sessionObject, because SetVariantValue then stores values without ever raising
                // the event.
                DbC.Assert(this, !_sessionObject,
                    "Tried to subscribe to ExecuteCommandEvent, on a command that is only passed through to device model. Event will never be called.");
                _ExecuteCommandEvent += value;
            }
            remove
            {
                _ExecuteCommandEvent -= value;
            }
        }
        public CommandDataObject()
        {
            _value = PrireLin.DataTypes.CommandValue.DefaultInstance;
        }
        public CommandDataObject(PrireLin.DataTypes.Command value)
            : base(value)
        {
        }

        public override PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
        {
            get
            { 
                return GetStaticTemplate;
            }
        }

        public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return CommandDataObjectStaticTemplate.Instance();
            }
        }

        private class CommandDataObjectStaticTemplate
            : PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate
        {
            static CommandDataObjectStaticTemplate _instance;

            private CommandDataObjectStaticTemplate()
            {
                Parent = Framework.DataObjectBase.GetStaticTemplate;
                Name = "CommandDataObjectStaticTemplate";

                // The template's Default is a command in Ready, the state from which an Active
                // request is accepted.
                AddAttribute("Default", new CommandDataObject(new PrireLin.DataTypes.Command(ECommandState.Ready)));
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                if (_instance == null) _instance = new CommandDataObjectStaticTemplate();
                return _instance;
            }
        }

        bool _sessionObject;

        public override void ConvertToSessionObject()
        {
            base.ConvertToSessionObject();

            // Only objects whose storage target is not the session become pass-through session
            // objects; all others keep the state rules in SetVariantValue.
            if (!StorageTargetIsSession)
            {
                BypassSessionManagement = true;
                _sessionObject = true;
            }
        }

        public override void PrototypeCreationFinished()
        {
            base.PrototypeCreationFinished();
            FreezeBeforeWrite = false;
        }

        /// <summary>
        /// Opens one extra path: a direct request for Start from Ready or a result state. Such a
        /// request is stored through the else branch and raises no event.
        /// </summary>
        public bool AllowDirectActiveTransition { get; set; }

        /// <summary>
        /// Outside session mode, every stored value also has SessionModified added to the flags to
        /// reset.
        /// </summary>
        protected internal override void SetVariantValue(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
        {

            if (_sessionObject)
            {
                // normal operation as a session object
                base.SetVariantValue(value, flagsToSet, flagsToReset | EDataObjectFlags.SessionModified);
                return;
            }



            CommandValue cv = value as CommandValue;
            // A value whose state is None is dropped: nothing is stored and no check runs.
            if (cv.Value.State != ECommandState.None)
            {
                // we are currently working on a call

                var current = State;
                // Allowed moves: anything to Ready, from Ready or a result to Active, from
                // Start to a result, to the same state, and, with AllowDirectActiveTransition,
                // from Ready or a result to Start.
                bool isFreezeRunTreeCall = cv.State == ECommandState.Ready;
                // Example: current Failure with request Active passes here. Current Start with
                // request Active matches no branch and is not the same state, so it is reported as
                // invalid.
                if (cv.State == ECommandState.Active)
                {
                    isFreezeRunTreeCall |= current == ECommandState.Ready;
                    isFreezeRunTreeCall |= current == ECommandState.Failure;
                    isFreezeRunTreeCall |= current == ECommandState.FinishedOK;
                    isFreezeRunTreeCall |= current == ECommandState.Canceled;
                }
                else if (current == ECommandState.Start)
                {
                    isFreezeRunTreeCall |= cv.State == ECommandState.Failure;
                    isFreezeRunTreeCall |= cv.State == ECommandState.FinishedOK;
                    isFreezeRunTreeCall |= cv.State == ECommandState.Canceled;
                }
                else if (cv.State == ECommandState.Start && AllowDirectActiveTransition)
                {
                    isFreezeRunTreeCall |= current == ECommandState.Ready;
                    isFreezeRunTreeCall |= current == ECommandState.Failure;
                    isFreezeRunTreeCall |= current == ECommandState.FinishedOK;
                    isFreezeRunTreeCall |= current == ECommandState.Canceled;
                }

                // Writing the current state again is accepted on every path, for example Canceled
                // over Canceled or Start over Start.
                isFreezeRunTreeCall |= current == cv.State; 
                if (!isFreezeRunTreeCall)
                    DbC.Fail(this,
                        "Invalid command state transition: " + current + " -> " + cv.State + " on " + this.InstanceName());
                if (cv.State == ECommandState.Active)
                {

                    // Active is never stored: the value becomes Start with the same arguments
                    // before the handler runs, so the handler sees Start and must later set a
                    // result state.
                    base.SetVariantValue(
                        new PrireLin.DataTypes.CommandValue(ECommandState.Start, cv.Arguments), flagsToSet,
                    flagsToReset | EDataObjectFlags.SessionModified);

                    DbC.Assert(this, _ExecuteCommandEvent != null, "Command fired but noone cared");
                    // Start is stored before the handler runs, so a handler can report its result
                    // at once: Start to a result state is an allowed move. Handlers get the Active
                    // request's arguments, the same array now held by the Start value.
                    _ExecuteCommandEvent(this, new CommandExecutionEventArgs(this, cv.Arguments));
                    return;
                }
                else
                {
                    // state transition to result state or back to 'Ready'
                    base.SetVariantValue(
                        value, flagsToSet,
                    flagsToReset | EDataObjectFlags.SessionModified);
                }
            }
        }

        /// <summary>
        /// The messages become the command's arguments. Outside session mode this is accepted from
        /// Start or from FinishedOK itself; called while Ready, it is reported as the invalid
        /// transition Ready -&gt; FinishedOK.
        /// </summary>
        public virtual void ExecutionFinishedWithSuccess(params string[] resultMessages)
        {
            VariantValue = new PrireLin.DataTypes.CommandValue(ECommandState.FinishedOK, resultMessages);
        }

        public virtual void ExecutionCanceled(params string[] resultMessages)
        {
            VariantValue = new PrireLin.DataTypes.CommandValue(ECommandState.Canceled, resultMessages);
        }

        public virtual void ExecutionFinishedWithError(params string[] resultMessages)
        {
            VariantValue = new PrireLin.DataTypes.CommandValue(ECommandState.Failure, resultMessages);
        }

    }
    #endregion CommandDataObject

    #region CommandExecutionEventArgs

    /// <summary>
    /// Arguments references the array passed in, which SetVariantValue takes from the Active
    /// request without copying it.
    /// </summary>
    public class CommandExecutionEventArgs : EventArgs
    {
        public readonly string[] Arguments;
        public readonly CommandDataObject Command;
        
        public CommandExecutionEventArgs(CommandDataObject command, string[] arguments)
        {
            Command = command;
            Arguments = arguments;
        }

        public string Argument
        {
            get
            {
                // Returns the first argument, or null when the array is null or empty.
                if(Arguments != null && Arguments.Length > 0)
                    return Arguments[0];
                return null;
            }
        }
    }
    #endregion CommandExecutionEventArgs

    #region DeviceCommandDataObject

    /// <summary>
    /// Values arriving through DeviceValue pass the device filter and then the same SetVariantValue
    /// logic as local writes.
    /// </summary>
    public class DeviceCommandDataObject : CommandDataObject
    {
        public DeviceCommandDataObject()
        {
        }

        public DeviceCommandDataObject(PrireLin.DataTypes.Command value)
            : base(value)
        {
        }

        public override CoDIAValue DeviceValue
        {
            get
            {
                return DeviceFilter.Reverse(VariantValue);
            }

            set
            {
                CommandValue cv = DeviceFilter.Forward(value) as CommandValue;

                DbC.Assert(this, cv != null,
                           "Device value is not a CommandValue - did you forget to write a device filter?");

                // A FinishedOK report from the device is ignored while the command is Ready or
                // already FinishedOK. Ready to FinishedOK would fail the transition check, and a
                // repeated FinishedOK is skipped as well.
                if(State == ECommandState.Ready || State == ECommandState.FinishedOK)
                    if(cv.State == ECommandState.FinishedOK)
                        return;
                // Each accepted device value clears NotSourceSynchronized; outside session mode
                // SetVariantValue also clears SessionModified.
                SetVariantValue(cv, EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
            }
        }
    }

    #endregion DeviceCommandDataObject
}
