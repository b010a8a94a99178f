using System;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Interface for controls that support ParameterLink initializing and updating.
    /// For more information about ParameterLink see <see cref="PrireLin.Frameworks.GUIBase.ParameterLink">ParameterLink</see>
    /// </summary>
    public interface IParameterControl
    {
        /// <summary>
        /// This event is fired whenever the control value is changed by the user.
        /// </summary>
        [Category("Codia Events")]
        event EventHandler ValueChanged;
        /// <summary>
        /// Fired when the control value is set to the ParameterLink value.
        /// </summary>
        [Category("Codia Events")]
        event EventHandler ValueUpdated;
        /// <summary>
        /// This event is fired by ParameterLink.Reset() to indicate, that the linked parameter was reset.
        /// In this case ParameterLink.Reset() sets the control value back to the value of the parameter. The event can be used
        /// to do additional stuff, because the control value was set by the reset method and not by the user.
        /// </summary>
        [Category("Codia Events")]
        event EventHandler ParameterReseted;
        /// <summary>
        /// This event is used by ParameterLink.UpdateParameterStates() to indicate that the linked parameter's state has changed.
        /// </summary>
        [Category("Codia Events")]
        event ParameterStateChangedEventHandler ParameterStateChanged;
        /// <summary>
        /// When the value property is set, the control changes its value to the value of the parameter. The ParameterType property
        /// is negotiated to the registered ParameterLink.
        /// When ParameterType is Integer, the value of the control is set to ((IntegerParameter)ParameterLink.Parameter).Value.
        /// ParameterLink.Parameter is the parameter that is linked to the control and registered with ParameterLink.productParameter.
        /// When the value is changed by the user it is written back.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        object Value { get; set; }
        /// <summary>
        /// If this property is true the control changes its visible-property to the value of the parameter.
        /// The value of this property may be overwritten by VisiblePreset.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool ParameterVisible { get; }
        /// <summary>
        /// If this property is true the control changes its enabled-property to the value of the parameter. The value of this property may be overwritten by EnabledPreset.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool ParameterEnabled { get; }

        /// <summary>
        /// If this property is true the control changes its readonly-property to the value of the parameter.
        /// If ReadOnly is true, the control value can only be banned to the control but nor written back.
        /// The default value of this property is DefaultReadonly. ReadOnlyPreset overwrites this default value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        bool ParameterReadOnly { get; }

        /// <summary>
        /// If this property is not None it defines the value of the control's visibility.
        /// If this property is None the value of the control's visibility is negotiated with ParameterVisible.
        /// </summary>
        [Category("Codia Settings")]
        [DefaultValue(BooleanSetting.Inactive)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        BooleanSetting ActivatedPreset { get; set; }
        /// <summary>
        /// This property restricts ParameterVisible. If it is false, the control's visibility is false,
        /// otherwise the control's visibility property is negotiated with ParameterVisible.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BooleanSetting.Inactive)]
        [Category("Codia Settings")]
        BooleanSetting VisiblePreset { get; set; }
        /// <summary>
        /// This property restricts ParameterEnabled. If it is false, the control's enabled property is set to false,
        /// otherwise the control's visibiitliy property is negotiated with ParameterEnabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BooleanSetting.Inactive)]
        [Category("Codia Settings")]
        BooleanSetting EnabledPreset { get; set; }
        /// <summary>
        /// This property restricts ParameterReadOnly. If it is false, the readonly property is set to false,
        /// otherwise the readonly property is negotiated with ParameterReadonly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Codia Settings")]
        [DefaultValue(BooleanSetting.Inactive)]
        BooleanSetting ReadOnlyPreset { get; set; }
        /// <summary>
        /// This property is only for controls displaying variables (parameters with a data path selected via ParameterLink.DataPath).
        /// If this property is true, ParameterVisible, ParameterEnabled and Value are displayed by using Icons in the background of the control.
        /// </summary>
        [DefaultValue(true)]
        [Category("Codia Settings")]
        bool ShowIconForDynamicParameters { get; set; }
        /// <summary>
        /// If this property is true the value of linked virtual device parameters is changed when the control value is changed.
        /// And the value changes when the virtual device parameter is changed.
        /// </summary>
        [Category("Codia Settings")]
        [DefaultValue(false)]
        bool VirtualDeviceParameter { get; set; }
    }

}
