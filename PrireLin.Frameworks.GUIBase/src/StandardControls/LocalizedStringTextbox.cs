/*
 * Shows a LocalizedStringValue in a single text box and lets the ParameterControlBase base class
 * handle change, key and focus events. A value arrives through the Value setter or through an
 * observer update for the Template client reference. Either path stores it in currentValue and
 * displays the resource string that resourceManager returns for the value's key, not the value
 * itself. GetCurrentValue hands back the stored value, so typing in the box does not change it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
#region LocalizedStringTextbox
[ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
public class LocalizedStringTextbox : ParameterControlBase
{
// ****************************************************
// Class members
// ****************************************************
#region Implementation
private System.ComponentModel.IContainer components;
/// <summary>
/// Docked to the top, this is the only edit control, returned by GetEditControl.
/// </summary>
private PrireLin.Components.GUI.NativeControls.AdvancedTextBox textboxValue;

/// <summary>
/// Wraps textboxValue, so it is created in the constructor once InitializeComponent has built the
/// text box.
/// </summary>
private PrireLin.Components.GUI.NativeControls.TextboxOptions textboxOptions;

/// <summary>
/// Workaround until support of IValue is completly implemented on GUI-Framework-Level
/// </summary>
private LocalizedStringValue currentValue = null;

private void InitializeComponent()
{
this.textboxValue = new PrireLin.Components.GUI.NativeControls.AdvancedTextBox();
((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
this.SuspendLayout();
// 
// textboxValue
// 
this.textboxValue.Dock = System.Windows.Forms.DockStyle.Top;
this.textboxValue.Location = new System.Drawing.Point(0, 0);
this.textboxValue.Margin = new System.Windows.Forms.Padding(0);
this.textboxValue.Name = "textboxValue";
this.textboxValue.Size = new System.Drawing.Size(434, 20);
this.textboxValue.TabIndex = 0;
this.textboxValue.Text = "";
// 
// LocalizedStringTextbox
// 
this.Controls.Add(this.textboxValue);
this.Name = "LocalizedStringTextbox";
((System.ComponentModel.ISupportInitialize)(this)).EndInit();
this.ResumeLayout(false);
}
protected override void Dispose(bool disposing)
{
if (disposing && (components != null))
{
components.Dispose();
}
base.Dispose(disposing);
}

#endregion
#region Implementation: Constructor
/// <summary>
/// Create a new instance of this class.
/// </summary>
public LocalizedStringTextbox()
{
InitializeComponent();

// Must come after InitializeComponent, because textboxValue is still null before it runs.
this.textboxOptions = new PrireLin.Components.GUI.NativeControls.TextboxOptions(this.textboxValue);

// Routes the text box events to the base class handlers, so the base sees edits, keys and focus
// changes as if they came from this control.
this.textboxValue.TextChanged += new EventHandler(OnControlValueChanged);
this.textboxValue.KeyDown += new System.Windows.Forms.KeyEventHandler(OnControlKeyDown);
this.textboxValue.LostFocus += new EventHandler(OnControlLeave);
this.textboxValue.GotFocus += new EventHandler(OnControlEnter);

tooltipControlClient.AddTooltipControl(this.textboxValue);
}
#endregion
#region Interface: Public Properties
/// <summary>
/// Content visibility makes the designer serialize the option properties themselves, since the
/// property has no setter to assign a new object.
/// </summary>
[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
[Category("Codia Appearance")]
public TextboxOptions TextboxOptions
{
get
{
return this.textboxOptions;
}
}

/// <summary>
/// Redeclared with new only to attach the category and default-value attributes, and both accessors
/// pass straight through to the base.
/// </summary>
[Category("Codia Settings"), DefaultValue(true)]
public new bool ValidationEnabled
{
get
{
return base.ValidationEnabled;
}
set
{
base.ValidationEnabled = value;
}
}
#endregion
#region Interface: Base Implementations (Public)
public override object Value
{
set
{
// Any other type hits DbC.Fail, and base.Value is left unset.
if (value is LocalizedStringValue)
{
// Before initialization, only base.Value is updated, and currentValue and the displayed text are
// left as they were.
if (this.parameterState.IsInitialized == true)
{
// Stores a clone rather than the caller's instance.
this.currentValue = (LocalizedStringValue)(value as LocalizedStringValue).Clone();
// The displayed text is the resource string looked up with the value's key.
this.textboxValue.Text = this.resourceManager.GetString(this.currentValue.Value);
}
base.Value = value;
}
else
{
DbC.Fail(this, "Wrong datatype! 'LocalizedStringValue' expected.");
}
}
get
{
return base.Value;
}
}
#endregion
#region Implementation: Popup (Class managament)
/// <summary>
/// Returns the object to be edited.
/// </summary>
/// <returns>Editcontrol</returns>
protected override System.Windows.Forms.Control GetEditControl()
{
return this.textboxValue;
}

/// <summary>
/// Returns the type of the edit control.
/// </summary>
/// <returns>Editcontrol type</returns>
protected override ParameterControlType GetEditControlType()
{
return ParameterControlType.UserChangeable;
}

/// <summary>
/// Returns the value last stored by the Value setter or ObserverValueChanged, which is null until
/// either has run.
/// </summary>
protected override BrinoLin.BasicDataTypes.CoDIAValue GetCurrentValue()
{
return this.currentValue;
}

protected override void ResetControl()
{
// Clears only the displayed text, while currentValue is kept.
this.textboxValue.Text = string.Empty;
}
/// <summary>
/// Set the current control state
/// </summary>
protected override void ControlStateChanged(bool enabled, bool readOnly)
{
this.textboxValue.Enabled = enabled;
this.textboxValue.ReadOnly = readOnly;
}

/// <summary>
/// The value of a observer has changed -> Update the value of the observer.
/// </summary>
/// <param name="updateEvent">Event object</param>
protected override void ObserverValueChanged(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
{
validationParamaterChanged = false;
int clientReference = updateEvent.ClientReference;
// Updates for any other client reference are ignored, and validationParamaterChanged stays false.
if (clientReference != (int)TemplateProtocol.InternalClientReferences.Template)
return;
if (updateEvent.Value is LocalizedStringValue)
{
// Unlike the Value setter, the observer's instance is stored without cloning.
this.currentValue = (LocalizedStringValue)updateEvent.Value;
this.textboxValue.Text = this.resourceManager.GetString(this.currentValue.Value);
}
else
{
DbC.Fail(this, "updateEvent has a wrong DataType for this type of control!");
}
}

protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
{
// No check is made, so the content is always reported valid and type-compliant.
isDataTypeCompliant = true;
isValid = true;
}
#endregion
}
#endregion
}
