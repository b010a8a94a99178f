/*
 * Gives components read-only access to shared application state: session, license, user
 * capabilities, connection, dataset state, summarized data state and DTM functions. Each of these
 * comes with a matching change event.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Infrastructure.Localization;
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.ShellControls;
    using PrireLin.DataTypes;
    using PrireLin.Infrastructure;
    using PrireLin.Infrastructure.PersistentSettings;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    public interface IInformationManager
    {
        /// <summary>
        /// Apply and Revert use CancelEventHandler, so a handler can set Cancel to true on the
        /// CancelEventArgs to veto the step.
        /// </summary>
        event CancelEventHandler Apply;
        event CancelEventHandler Revert;

        event SessionStateChangedEventHandler SessionStateChanged;
        event LicenseStateChangedEventHandler LicenseStateChanged;
        event UserCapabilitiesChangedEventHandler UserCapabilitiesChanged;
        event ConnectionStateChangedEventHandler ConnectionStateChanged;
        event InstanceDataSetStateChangedEventHandler InstanceDataSetStateChanged;
        event DataStateChangedEventHandler SummarizedDataStateChanged;
        event DtmFunctionChangedEventHandler DtmFunctionChanged;

        event EventHandler InitializationCompleted;

        DtmFunction GetDtmFunction(string internalName);

        bool ShowIconsForDynamicParameters { get; }

        InputMode InputMode { get; }

        DataState SummarizedDataState { get; }
        /// <summary>
        /// ApplicationType, InputMode and ShowIconsForDynamicParameters have no change event here,
        /// so readers get only the value at call time.
        /// </summary>
        ApplicationType ApplicationType { get; }

        ConnectionState ConnectionState { get; }

        LicenseState LicenseState { get; }
        InstanceDataSetState InstanceDataSetState { get; }
        SessionState SessionState { get; }

        /// <summary>
        /// Module and user attributes are untyped Hashtables, so callers cast keys and values
        /// themselves; ObservedAttributes is keyed by int with CoDIAValue values.
        /// </summary>
        Hashtable ModuleAttributes { get; }
        Hashtable UserAttributes { get; }

        IDictionary<int, CoDIAValue> ObservedAttributes { get; }

        EUserCapabilities UserCapabilities { get; }

        PersistentSettingsStorageBase DtmFamilySettings { get; }

        string[] GuiOpenArgs { get; }

        DtmFunction[] DtmFunctions { get; }

        string ExecutionEnvironment { get; }
        string TechnicalExecutionEnvironment { get; }
    }
}
