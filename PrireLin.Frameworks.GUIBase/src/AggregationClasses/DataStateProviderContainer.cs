/*
 * Keeps an IDataStateProvider parent informed of the IDataStateProvider controls beneath an
 * observed control. Enabling walks the observed control's tree and registers each provider reached
 * directly or through nested ContainerControl or Panel children. It also hooks ControlAdded and
 * ControlRemoved on the observed control, so later additions and removals are followed;
 * ObserveSubControls hooks those events on nested containers as well. Both setters unregister with
 * the old settings before storing the new value, then register again.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.AggregationClasses
{
    public class DataStateProviderContainer
    {
        private IDataStateProvider parentControl;
        private Control observedControl;

        private bool enabled;
        private bool observeSubControls;

        /// <summary>
        /// Uses the parent itself as the observed control; the cast throws InvalidCastException
        /// when the parent is not a Control.
        /// </summary>
        public DataStateProviderContainer(IDataStateProvider parentControl)
            : this(parentControl, (Control)parentControl, true)
        {
        }

        public DataStateProviderContainer(IDataStateProvider parentControl, Control observedControl)
            : this(parentControl, observedControl, true)
        {
        }

        public DataStateProviderContainer(IDataStateProvider parentControl, Control observedControl, bool enabled)
        {
            DbC.RequireParameterNotNull(this, parentControl);
            DbC.RequireParameterNotNull(this, observedControl);

            this.parentControl = parentControl;
            this.observedControl = observedControl;
            // This goes through the setter, so with enabled true the tree is walked here, while
            // observeSubControls is still false and nested containers get no handlers yet.
            this.Enabled = enabled;
        }

        public bool Enabled
        {
            get { return enabled; }

            set
            {
                if (value != enabled)
                {
                    if (enabled)
                    {
                        UnregisterSubControls(observedControl, true, observeSubControls, true);
                    }
                    enabled = value;
                    if (enabled)
                    {
                        RegisterSubControls(observedControl, true, observeSubControls, true);
                    }
                }
            }
        }

        [DefaultValue(false)]
        public bool ObserveSubControls
        {
            get { return observeSubControls; }
            set
            {
                if (value != observeSubControls)
                {
                    if (enabled)
                    {
                        if (observeSubControls)
                        {
                            // Passing false for the provider flag touches only the nested
                            // containers' handlers; provider registrations and the base-level
                            // handlers stay in place.
                            UnregisterSubControls(observedControl, false, observeSubControls, true);
                        }
                    }
                    observeSubControls = value;
                    if (enabled)
                    {
                        if (observeSubControls)
                        {
                            RegisterSubControls(observedControl, false, observeSubControls, true);
                        }
                    }
                }
            }
        }

        private void ObservedControl_ControlAdded(object sender, ControlEventArgs e)
        {
            if (Enabled)
            {
                // An added provider is registered, and an added container is scanned; the
                // container's own events are hooked only when ObserveSubControls is on.
                RegisterSubControls(e.Control, true, observeSubControls, false);
            }
        }

        private void ObservedControl_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (Enabled)
            {
                UnregisterSubControls(e.Control, true, observeSubControls, false);
            }
        }

        /// <summary>
        /// baseLevel marks the observed control itself, which is never registered as a provider and
        /// gets handlers only when registerStateProvider is set, while nested containers get them
        /// only when registerControlEvents is set. Example: enabling with ObserveSubControls false
        /// hooks only the observed control, yet still registers the providers inside nested panels.
        /// </summary>
        private void RegisterSubControls(Control ctrl, bool registerStateProvider, bool registerControlEvents, bool baseLevel)
        {
            if (!baseLevel && registerStateProvider && (ctrl is IDataStateProvider))
            {
                // Override setting for containes, and register art current level.

                parentControl.RegisterStateProvider(ctrl as IDataStateProvider);
            }
            else if (baseLevel || ctrl is ContainerControl || ctrl is Panel)
            {
                if (baseLevel && registerStateProvider || !baseLevel && registerControlEvents)
                {
                    ctrl.ControlAdded += ObservedControl_ControlAdded;
                    ctrl.ControlRemoved += ObservedControl_ControlRemoved;
                }
                // A provider's children are never walked, so recursion stops at providers and at
                // controls that are not containers or panels.
                foreach (Control subCtrl in ctrl.Controls)
                {
                    RegisterSubControls(subCtrl, registerStateProvider, registerControlEvents, false);
                }
            }
        }

        /// <summary>
        /// Follows the same flag rules as RegisterSubControls, so it must be called with the flags
        /// used at registration to remove exactly the handlers that were added.
        /// </summary>
        private void UnregisterSubControls(Control ctrl, bool unregisterStateProvider, bool unregisterControlEvents, bool baseLevel)
        {
            if (!baseLevel && unregisterStateProvider && (ctrl is IDataStateProvider))
            {
                // Override settings for Containers.

                parentControl.UnregisterStateProvider(ctrl as IDataStateProvider);
            }
            else if (baseLevel || ctrl is ContainerControl || ctrl is Panel)
            {
                if (baseLevel && unregisterStateProvider || !baseLevel && unregisterControlEvents)
                {
                    ctrl.ControlAdded -= ObservedControl_ControlAdded;
                    ctrl.ControlRemoved -= ObservedControl_ControlRemoved;
                }
                foreach (Control subCtrl in ctrl.Controls)
                {
                    UnregisterSubControls(subCtrl, unregisterStateProvider, unregisterControlEvents, false);
                }
            }
        }
    }
}
