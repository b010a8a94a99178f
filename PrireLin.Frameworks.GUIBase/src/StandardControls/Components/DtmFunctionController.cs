/*
 * Ties Windows Forms controls to named DtmFunction entries and keeps their Visible and Enabled
 * state in step with an information manager. Controls are registered with a function id through
 * AddFunctionControl. Initialize stores both managers, subscribes to session state and function
 * changes, and refreshes every control. Release unsubscribes and clears the managers.
 * ExecuteFunction invokes the function of a registered control through the interaction manager,
 * but only while that function exists and is enabled.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Components
{
    public class DtmFunctionController : Component, IManagedComponent, IManageableControl
    {
        IInformationManager informationManager;
        IInteractionManager interactionManager;

        private IContainer components = null;

        /// <summary>
        /// map control->function
        /// </summary>
        Dictionary<Control, string> functionControls = new Dictionary<Control, string>();

        public DtmFunctionController()
        {
            InitializeComponent();
        }

        public DtmFunctionController(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        #region IManageableControl Members
        public void Initialize(IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
        {
            this.interactionManager = interactionManager;
            this.informationManager = informationManager;
            // Handlers are attached before the first refresh so later session and function changes
            // reach the controls.
            informationManager.SessionStateChanged += new SessionStateChangedEventHandler(InformationManager_SessionStateChanged);
            informationManager.DtmFunctionChanged += new DtmFunctionChangedEventHandler(InformationManager_DtmFunctionChanged);
            // A null id refreshes every registered control.
            UpdateFunctionControls(null);
        }

        public void Release(ReleaseReason reason)
        {
            // Unsubscribing with a newly created delegate works because delegates compare equal
            // when their target and method match.
            informationManager.SessionStateChanged -= new SessionStateChangedEventHandler(InformationManager_SessionStateChanged);
            informationManager.DtmFunctionChanged -= new DtmFunctionChangedEventHandler(InformationManager_DtmFunctionChanged);
            // With both managers cleared, UpdateFunctionControls disables controls and
            // ExecuteFunction returns false until Initialize runs again.
            interactionManager = null;
            informationManager = null;
        }
        #endregion

        void InformationManager_SessionStateChanged(object sender, SessionStateChangedEventArgs e)
        {
            UpdateFunctionControls(null);
        }

        void InformationManager_DtmFunctionChanged(object sender, DtmFunctionChangedEventArgs e)
        {
            // Only controls mapped to the changed function's InternalName are updated.
            UpdateFunctionControls(e.Function.InternalName);
        }

        void UpdateFunctionControls(string functionId)
        {
            // SessionState is a flag set: controls are live only with IsInitialized set and
            // IsDisabled clear.
            bool initialized = informationManager != null &&
                (informationManager.SessionState & SessionState.IsInitialized) != 0 &&
                (informationManager.SessionState & SessionState.IsDisabled) == 0;

            // Example: in an initialized session, with function "A" present but disabled, a
            // control for "A" is made visible and disabled; if "A" is absent it is hidden and
            // disabled. Outside an initialized session only Enabled is cleared, and Visible keeps
            // its last value.
            foreach (KeyValuePair<Control, string> functionControl in functionControls)
                if (functionId == null || functionControl.Value == functionId)
                {
                    if (initialized)
                    {
                        DtmFunction function = informationManager.GetDtmFunction(functionControl.Value);
                        functionControl.Key.Visible = function != null;
                        functionControl.Key.Enabled = function != null && function.Enabled;
                    }
                    else
                        functionControl.Key.Enabled = false;
                }
        }

        #region called from GUIControl
        public void AddFunctionControl(Control functionControl, string functionId)
        {
            DbC.RequireParameterNotNull(this, functionControl, functionId);
            // Dictionary.Add throws ArgumentException for a control that is already registered, so
            // each control maps to exactly one function.
            functionControls.Add(functionControl, functionId);
            // Brings the new control in line with the current session state at once.
            UpdateFunctionControls(functionId);
        }

        public void RemoveFunctionControl(Control functionControl)
        {
            DbC.RequireParameterNotNull(this, functionControl);
            // Removing an unregistered control does nothing, and a removed control keeps its last
            // Visible and Enabled state.
            functionControls.Remove(functionControl);
        }

        public bool ExecuteFunction(Control functionControl, params string[] functionParameters)
        {
            DbC.Require(this, functionControls.ContainsKey(functionControl), "Can not execute function for an unknown control!");

            // Stays false when the controller is not initialized or the function is missing or
            // disabled; true only once InvokeDtmFunction has been called.
            bool executed = false;
            if (interactionManager != null)
            {
                string functionId = functionControls[functionControl];
                // The function is looked up again here instead of relying on the control's Enabled
                // state.
                DtmFunction function = informationManager.GetDtmFunction(functionId);
                if (function != null && function.Enabled)
                {
                    interactionManager.InvokeDtmFunction(functionId,
                        functionParameters);
                    executed = true;
                }

            }
            return executed;
        }
        #endregion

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
            components = new Container();
        }
    }
}
