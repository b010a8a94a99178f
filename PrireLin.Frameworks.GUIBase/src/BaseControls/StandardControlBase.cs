using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.Classes;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using PrireLin.Components.GUI.NativeControls.VirtualControls;
using PrireLin.Infrastructure.Helper;
using PrireLin.Frameworks.GUIBase;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
		/// <summary>
		/// Base class for all standard controls in the GUI framework.
		/// </summary>
		/// <remarks>
		/// This base class allows comfortable changes of the look of all standard controls.
		/// The label, the unit field or the parameter state icon can be changed by dynamically showing/hiding the related controls.
		/// </remarks>
		[ToolboxItem(false)]
		public class StandardControlBase : ContainerUserControl, IAccessibilityStoreControl, ICustomAccessibleObjectProvider, ITooltipProxy, System.ComponentModel.ISupportInitialize, IVirtualControlHost
		{
				#region constants

				/// <summary>The name of the control that is used in the AccessibilityStore.</summary>
				protected const string MsaaControlName = "ControlName";

				#endregion

				#region Fields

				/// <summary>
				/// Shared by all instances. The first constructor to run fills it in.
				/// </summary>
				private static Type _parameterStateType = null;
				/// <summary>Key of the CaptionChanged event.</summary>
				private static readonly object EventCaptionChanged = new object();
				/// <summary>Key of the UnitChanged event.</summary>
				private static readonly object EventUnitChanged = new object();
				/// <summary>Key of the HelpChanged event.</summary>
				private static readonly object EventHelpChanged = new object();
				//Required by the Windows.Forms Designer.
				private System.ComponentModel.IContainer components = null;

				/// <summary>Tooltip for the whole control.</summary>
				protected AdvancedTooltipRealProxy tooltipProxy;
				/// <summary>Client of the tooltip for the whole control.</summary>
				protected CustomControlTooltipClient tooltipControlClient;

				#region accessibility
				private AccessibilityStore accessibilityStore;
				#endregion

				/// <summary>Settings of the caption.</summary>
				private CaptionLabelOptions captionSettings;
				/// <summary>Settings of the unit.</summary>
				private StandardControlLabelOptions unitSettings;
				/// <summary>
				/// Visibility of the parameter state icon.
				/// </summary>
				private ControlVisibility parameterStateVisibility;
				/// <summary>
				/// The image shown by the parameter state icon when no specific state image is displayed.
				/// </summary>
				private Image defaultParameterStateImage;
				/// <summary>Contains the padding of the whole content rectangle.</summary>
				private Boundary padding;
				/// <summary>Contains the vertical line alignment of all controls inside.</summary>
				private VerticalAlignment lineAlignment;
				/// <summary>Core of the standard control base.</summary>
				private VirtualControlAdapter virtualControlAdapter = null;
				/// <summary>Label in the standard control that contains the caption.</summary>
				private VirtualLabel labelCaption = null;
				/// <summary>Label in the standard control that can contain a unit, extends the first label (caption).</summary>
				private VirtualLabel labelUnit = null;
				/// <summary>Control which functions as an icon that contains the current parameter state.</summary>
				private VirtualPictureBox iconParameterState = null;

				/// <summary>The current parameter state.</summary>
				private DataState parameterState = DataState.NotModified;
				/// <summary>Label that should be used by subclasses.</summary>
				private string label = "";
				/// <summary>Unit that should be used by subclasses.</summary>
				private string unit = "";
				/// <summary>The help text that should be used by subclasses.</summary>
				private string help = "";
				/// <summary>Tooltip information for tooltips that should be shown for the complete control.</summary>
				private TooltipTemplate tooltipInfo = new TooltipTemplate();
				/// <summary>Tooltip information for tooltips that should be shown for resulting errors.</summary>
				private TooltipTemplate tooltipError = new TooltipTemplate();

				/// <summary>The distance between each single component of the control.</summary>
				protected static int ComponentSpacing = 8;

				private delegate void PerformLayoutDelegate(Control affectedControl, string affectedProperty);
				protected BrinoLin.Infrastructure.Localization.IResourceManager resourceManager;
				#endregion

				#region Contructors
				public StandardControlBase()
						: base()
				{
						// The enum type is cached once in a static, shared by all instances, for
						// building accessible values in UpdateParameterStateIcon.
						if (_parameterStateType == null) _parameterStateType = parameterState.GetType();

						this.padding = new Boundary(this);

						// Layout is suspended while the settings and the three virtual children
						// are created. ResumeLayout(false) then skips an immediate layout pass.
						this.SuspendLayout();
						this.InitializeComponent();
						SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
						AutoSizeDirection = AutoSizeDirection.Vertical;
						// This must follow InitializeComponent, which creates tooltipProxy.
						this.tooltipProxy.TooltipRequested += new TooltipModificationEventHandler(tooltipProxy_TooltipRequested);

						// Default* members are virtual and called here, before any subclass
						// constructor body has run. Overrides must not rely on subclass fields set
						// in that body. Each getter returns a new instance, so every control owns
						// its own settings.
						this.captionSettings = this.DefaultLabelSettings;
						this.unitSettings = this.DefaultUnitSettings;
						this.parameterStateVisibility = this.DefaultParameterStateVisibility;
						this.lineAlignment = this.DefaultLineAlignment;
						this.captionSettings.InitializeDefaultValues();
						this.unitSettings.InitializeDefaultValues();

						// Subscribing after InitializeDefaultValues keeps the default
						// initialization away from the handlers. The handlers dereference labels
						// that do not exist until CreateCaptionLabel/CreateUnitLabel.
						this.captionSettings.PropertiesChanged += new System.ComponentModel.PropertyChangedEventHandler(this.CaptionSettings_PropertiesChanged);
						this.unitSettings.PropertiesChanged += new System.ComponentModel.PropertyChangedEventHandler(this.UnitSettings_PropertiesChanged);

						// The adapter must exist before the Create* methods, which add the
						// children to its Controls.
						this.virtualControlAdapter = new VirtualControlAdapter(this);
						this.CreateCaptionLabel();
						this.CreateUnitLabel();
						this.CreateParameterStateIcon();
						this.ResumeLayout(false);

						// The handlers are attached after all three children exist, so they never
						// meet a null label or icon.
						this.virtualControlAdapter.Layout += new VirtualControlLayoutEventHandler(virtualControlAdapter_Layout);
						this.virtualControlAdapter.RetrievePreferredSize += new VirtualControlPreferredSizeEventHandler(virtualControlAdapter_RetrievePreferredSize);

						// The error tooltip is configured once here. InitializeResourceManager
						// only adds its icon.
						this.tooltipError.ClaimFocus = false;
						this.tooltipError.Priority = 1U;
						this.tooltipError.Fading = TooltipFadingStyle.None;
						this.tooltipError.Position = TooltipPosition.RightTop;
						this.tooltipError.VisibilityTime = 0U;
				}

				#endregion Contructors

				#region Dispose

				/// <summary>
				/// Clean up any resources being used.
				/// </summary>
				protected override void Dispose(bool disposing)
				{
						// Only the designer container is disposed here. The remaining cleanup is
						// left to the base class.
						if (disposing)
						{
								if (components != null)
								{
										components.Dispose();
								}
						}
						base.Dispose(disposing);
				}

				#endregion

				#region Component Designer generated code

				/// <summary>
				/// Required method for Designer support - do not modify
				/// the contents of this method with the code editor.
				/// </summary>
				private void InitializeComponent()
				{
						this.components = new System.ComponentModel.Container();
						this.tooltipProxy = new AdvancedTooltipRealProxy(this.components);
						this.tooltipControlClient = new CustomControlTooltipClient(this.components);
						((AdvancedTooltipBase)(this.tooltipProxy)).SetAdvancedTooltipClientDetected(this.tooltipControlClient, true);
						this.tooltipControlClient.DefaultTooltipDelegate = null;
						// 
						// StandardControlBase
						// 
						this.Name = "StandardControlBase";
						this.Size = new System.Drawing.Size(552, 24);
				}

				#endregion

				#region events

				#region CaptionChanged Event
				/// <summary>
				/// The event is raised when the caption of the control changed.
				/// </summary>

				[Category("Codia Events")]
				public event EventHandler CaptionChanged
				{
						add { base.Events.AddHandler(EventCaptionChanged, value); }
						remove { base.Events.RemoveHandler(EventCaptionChanged, value); }
				}

				#endregion

				#region UnitChanged Event
				/// <summary>
				/// The event is raised when the data unit of the control changed.
				/// </summary>

				[Category("Codia Events")]
				public event EventHandler UnitChanged
				{
						add { base.Events.AddHandler(EventUnitChanged, value); }
						remove { base.Events.RemoveHandler(EventUnitChanged, value); }
				}

				#endregion

				#region HelpChanged Event
				/// <summary>
				/// The event is raised when the help of the control changed.
				/// </summary>

				[Category("Codia Events")]
				public event EventHandler HelpChanged
				{
						add { base.Events.AddHandler(EventHelpChanged, value); }
						remove { base.Events.RemoveHandler(EventHelpChanged, value); }
				}

				#endregion

				#endregion

				#region appearance

				#region LabelSettings

				/// <summary>
				/// Gets the caption label settings (e.g. visibility, activities of the label).
				/// </summary>
				[Category("Codia Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
						public CaptionLabelOptions LabelSettings
						{
								get { return this.captionSettings; }
						}

				/// <summary>
				/// Gets the default settings for the caption label.
				/// </summary>
						protected virtual CaptionLabelOptions DefaultLabelSettings
						{
								get
								{
										return new CaptionLabelOptions(
												LabelText.Automatic,
																	"",	// has no meaning, because the property is in automatic mode
																	FontStyle.Regular,
												HorizontalAlignment.Left,
												true,	// Visible
																	150,	// Width
												true // ShowColon
												);
								}
						}
				#endregion LabelSettings

				#region UnitSettings

				/// <summary>
				/// Gets the unit label settings (e.g. visibility, activities of the label).
				/// </summary>
				[Category("Codia Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
						public StandardControlLabelOptions UnitSettings
						{
								get { return this.unitSettings; }
						}

				/// <summary>
				/// Gets the default settings for the unit label.
				/// </summary>
						protected virtual StandardControlLabelOptions DefaultUnitSettings
						{
								get
								{
										return new StandardControlLabelOptions(
												LabelText.Automatic,
												"",	// has no meaning, because the property is in automatic mode
												FontStyle.Regular,
												HorizontalAlignment.Left,
												false,	// Visible
												50// Width
												);
								}
						}

				#endregion UnitSettings

				#region ParameterStateVisibility

				/// <summary>
				/// Gets or sets the visibility of the parameter state icon.
				/// </summary>
				[Category("Codia Appearance")]
						public virtual ControlVisibility ParameterStateVisibility
						{
								get { return this.parameterStateVisibility; }

								set
								{
										// A change between two non-Visible values leaves the
										// icon's visibility as it is. UpdatePadding still reserves
										// icon space for every value except Hidden, so layout is
										// forced to apply the new reservation.
										if (value != this.parameterStateVisibility)
										{
												this.parameterStateVisibility = value;
												this.UpdateParameterStateIcon();
												bool visible = (this.parameterStateVisibility == ControlVisibility.Visible);
												if (this.iconParameterState.IsVisible() != visible)
												{
														this.iconParameterState.Visible = visible;
												}
												else
												{
														this.PerformLayout();
												}
										}
								}
						}

				protected bool ShouldSerializeParameterStateVisibility()
				{
						// The value is serialized only when it differs from the possibly
						// overridden default.
						return !(this.parameterStateVisibility == this.DefaultParameterStateVisibility);
				}
				protected void ResetParameterStateVisibility()
				{
						this.ParameterStateVisibility = this.DefaultParameterStateVisibility;
				}

				/// <summary>
				/// Gets the default value of the <see cref="ParameterStateVisibility"/> property.
				/// </summary>
				[Browsable(false)]
						protected virtual ControlVisibility DefaultParameterStateVisibility
						{
								get { return ControlVisibility.Visible; }
						}

				[DefaultValue(null), Category("Codia Appearance")]
						public Image DefaultParameterStateImage
						{
								get { return this.defaultParameterStateImage; }

								set
								{
										// Images are compared by reference, so reassigning the
										// same instance does nothing.
										if (value != this.defaultParameterStateImage)
										{
												this.defaultParameterStateImage = value;
												this.UpdateParameterStateIcon();
										}
								}
						}

				#endregion ParameterStateVisibility

				#region LineAlignment

				/// <summary>
				/// Gets the default value of the <see cref="LineAlignment"/> property.
				/// </summary>
				[Browsable(false)]
						protected virtual VerticalAlignment DefaultLineAlignment
						{
								get { return VerticalAlignment.Center; }
						}

				#endregion LineAlignment

				#region Padding

				[Category("Layout"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
						public Boundary Padding
						{
								get { return this.padding; }

								set
								{
										if (value != this.padding)
										{
												this.padding = value;
												// Owner is set so that the new Boundary refers to
												// this control.
												this.padding.Owner = this;

												base.PerformLayout(this, "Padding");
										}
								}
						}

				private bool ShouldSerializePadding()
				{
						return !this.padding.IsEmpty;
				}

				private void ResetPadding()
				{
						this.Padding = new Boundary(this, -1, -1, -1, -1);
				}

				#endregion Padding

				#region LineAlignment

				/// <summary>
				/// Gets or sets the line alignment of all controls inside the control.
				/// </summary>
				[Category("Codia Appearance")]
						public VerticalAlignment LineAlignment
						{
								get { return this.lineAlignment; }

								set
								{
										if (value != this.lineAlignment)
										{
												this.lineAlignment = value;

												this.virtualControlAdapter.PerformLayout("LineAlignment");
										}
								}
						}

				private void ResetLineAlignment()
				{
						this.LineAlignment = this.DefaultLineAlignment;
				}

				private bool ShouldSerializeLineAlignment()
				{
						// The value is serialized only when it differs from DefaultLineAlignment.
						return !(lineAlignment == this.DefaultLineAlignment);
				}

				#endregion LineAlignment

				#endregion appearance

				#region content

				#region LabelFocusControl

				/// <summary>
				/// Gets or sets the control onto which the caption label should focus if the label is hovered by the user.
				/// </summary>
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
						protected Control LabelFocusControl
						{
								get { return this.labelCaption.FocusControl; }

								set
								{
										if (value != this.labelCaption.FocusControl)
										{
												this.labelCaption.FocusControl = value;
										}
								}
						}
				#endregion LabelFocusControl

				/// <summary>
				/// Gets or sets the caption.
				/// That value is used unless no other caption was defined manually.
				/// </summary>
				[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						protected string Label
						{
								get { return this.label; }

								set
								{
										// Null is stored as empty, so comparisons and the caption
										// never see null.
										if (value == null)
										{
												value = string.Empty;
										}

										if (value != this.label)
										{
												this.label = value;

												// In FixedText mode the value is only stored. It
												// reaches the label when the settings switch back to
												// Automatic.
												if (this.captionSettings.Text == LabelText.Automatic)
												{
														this.CaptionInternal = value;
												}
										}
								}
						}

				/// <summary>
				/// Gets or sets the data unit.
				/// That value is used unless no other caption was defined manually.
				/// </summary>
				[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						protected string Unit
						{
								get { return this.unit; }

								set
								{
										// Null is stored as empty. The unit label is updated only
										// in Automatic mode.
										if (value == null) value = "";

										if (value != this.unit)
										{
												this.unit = value;

												if (this.unitSettings.Text == LabelText.Automatic)
												{
														this.UnitInternal = value;
												}
										}
								}
						}

				/// <summary>
				/// Gets or sets the help string. This string is used by a tooltip.
				/// </summary>
				[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						public string Help
						{
								get { return this.help; }

								set
								{
										// Null is stored as empty. The info tooltip text always
										// mirrors Help, and HelpChanged fires only on an actual
										// change.
										if (value == null) value = "";

										if (value != this.help)
										{
												this.help = value;
												this.tooltipInfo.Text = this.help;

												EventHandler eventHandler = (EventHandler)base.Events[EventHelpChanged];
												if (eventHandler != null)
												{
														eventHandler(this, EventArgs.Empty);
												}
										}
								}
						}

				/// <summary>
				/// Gets the unit label.
				/// </summary>
				[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected
						VirtualLabel LabelUnit
						{
								get { return this.labelUnit; }
						}

				/// <summary>
				/// Gets or sets the caption internally.
				/// </summary>
				[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						protected string CaptionInternal
						{
								get { return labelCaption.Text; }

								set
								{
										// Colon handling: with ShowColon, "Length" becomes
										// "Length:". Without it, "Length:" becomes "Length". Only
										// one trailing colon is removed, so "Ratio::" becomes
										// "Ratio:". Null or empty text gets no colon.
										if (!string.IsNullOrEmpty(value))
										{
												if (value.EndsWith(":"))
												{
														// if the string ends with ":" but we don't want to show ":" then remove it
														if (!this.captionSettings.ShowColon)
														{
																value = value.Substring(0, value.Length - 1);
														}
												}
												else
												{
														// if the string doesn't end with ":" but we want to show it then append the ":"
														if (this.captionSettings.ShowColon)
														{
																value = value + ":";
														}
												}
										}

										// CaptionChanged fires only when the normalized text
										// differs from the displayed text.
										if (value != labelCaption.Text)
										{
												labelCaption.Text = value;

												EventHandler eventHandler = (EventHandler)base.Events[EventCaptionChanged];
												if (eventHandler != null)
												{
														eventHandler(this, EventArgs.Empty);
												}
										}
								}
						}

				/// <summary>
				/// Gets or sets the unit.
				/// </summary>
				[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						protected string UnitInternal
						{
								get { return labelUnit.Text; }

								set
								{
										// Unlike CaptionInternal, this applies no null
										// normalization and no colon handling.
										if (value != labelUnit.Text)
										{
												labelUnit.Text = value;

												EventHandler eventHandler = (EventHandler)base.Events[EventUnitChanged];
												if (eventHandler != null)
												{
														eventHandler(this, EventArgs.Empty);
												}
										}
								}
						}

				/// <summary>
				/// Gets or sets the parameter state image.
				/// </summary>
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
						protected DataState ParameterStateImage
						{
								get { return this.parameterState; }
								set
								{
										if (value != this.parameterState)
										{
												this.parameterState = value;
												this.UpdateParameterStateIcon();
										}
								}
						}

				/// <summary>
				/// Determines the <see cref="Caption"/> text currently displayed.
				/// </summary>
				[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						public string Caption
						{
								get
								{
										return this.labelCaption.Text;
								}
						}

				#endregion content

				#region Layout

				/// <summary>
				/// This default matches the AutoSizeDirection set in the constructor.
				/// </summary>
				[DefaultValue(AutoSizeDirection.Vertical), Category("Layout")]
						public override AutoSizeDirection AutoSizeDirection
						{
								get
								{
										return base.AutoSizeDirection;
								}

								set
								{
										base.AutoSizeDirection = value;
								}
						}
				[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						public override bool AutoScroll
						{
								get
								{
										return base.AutoScroll;
								}

								set
								{
										base.AutoScroll = value;
								}
						}
				[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						public Size AutoScrollMargin
						{
								get
								{
										return base.AutoScrollMargin;
								}

								set
								{
										base.AutoScrollMargin = value;
								}
						}
				[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
						public Size AutoScrollMinSize
						{
								get
								{
										return base.AutoScrollMinSize;
								}

								set
								{
										base.AutoScrollMinSize = value;
								}
						}

				#endregion Layout

				#region appearance related

				/// <summary>
				/// Handles the PropertiesChanged event of the captionSettings control.
				/// </summary>
				/// <param name="sender">The source of the event.</param>
				/// <param name="e">The PropertyChangedEventArgs instance containing the event data.</param>
				private void CaptionSettings_PropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
				{
						// The cases must match the property names raised by CaptionLabelOptions.
						// Unmatched names are ignored.
						switch (e.PropertyName)
						{
								case "Visible":
										this.labelCaption.Visible = this.captionSettings.Visible;
										break;

								case "Width":
										this.labelCaption.Width = this.captionSettings.Width;
										break;

								case "FontStyle":
										// Each label holds its own Font, derived from the
										// control's Font with the configured style.
										this.labelCaption.Font = new Font(Font, this.captionSettings.FontStyle);
										break;

								case "Alignment":
										// Only the horizontal part is configurable. The vertical
										// part is always Middle.
										switch (this.captionSettings.Alignment)
										{
												case HorizontalAlignment.Left:
														this.labelCaption.TextAlign = ContentAlignment.MiddleLeft;
														break;

												case HorizontalAlignment.Center:
														this.labelCaption.TextAlign = ContentAlignment.MiddleCenter;
														break;

												case HorizontalAlignment.Right:
														this.labelCaption.TextAlign = ContentAlignment.MiddleRight;
														break;
										}
										break;

								case "Text":
								case "FixedText":
										// For LabelText values other than FixedText and Automatic,
										// the caption is left unchanged.
										if (this.captionSettings.Text == LabelText.FixedText)
										{
												this.CaptionInternal = this.captionSettings.FixedText;
										}
										else if (this.captionSettings.Text == LabelText.Automatic)
										{
												this.CaptionInternal = this.label;
										}
										break;

								case "ShowColon":
										// Force string update through append/remove of colon
										this.CaptionInternal = this.CaptionInternal;
										break;
						}
				}

				private void UnitSettings_PropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
				{
						switch (e.PropertyName)
						{
								case "Visible":
										this.labelUnit.Visible = this.unitSettings.Visible;
										break;

								case "Width":
										this.labelUnit.Width = this.unitSettings.Width;
										break;

								case "FontStyle":
										this.labelUnit.Font = new Font(Font, this.unitSettings.FontStyle);
										break;

								case "Alignment":
										switch (this.unitSettings.Alignment)
										{
												case HorizontalAlignment.Left:
														this.labelUnit.TextAlign = ContentAlignment.MiddleLeft;
														break;

												case HorizontalAlignment.Center:
														this.labelUnit.TextAlign = ContentAlignment.MiddleCenter;
														break;

												case HorizontalAlignment.Right:
														this.labelUnit.TextAlign = ContentAlignment.MiddleRight;
														break;
										}
										break;

								// Same rule as the caption: other LabelText modes leave the unit
								// text unchanged.
								case "Text":
								case "FixedText":
										if (this.unitSettings.Text == LabelText.FixedText)
										{
												this.UnitInternal = this.unitSettings.FixedText;
										}
										else if (this.unitSettings.Text == LabelText.Automatic)
										{
												this.UnitInternal = this.unit;
										}
										break;
						}
				}

				/// <summary>
				/// Handles the FontChanged event of the control.
				/// </summary>
				/// <param name="e">The EventArgs instance containing the event data.</param>
				protected override void OnFontChanged(EventArgs e)
				{
						base.OnFontChanged(e);

						// The labels' fonts are derived from this Font, so they must be rebuilt
						// when it changes.
						this.labelCaption.Font = new Font(Font, this.captionSettings.FontStyle);
						this.labelUnit.Font = new Font(Font, this.unitSettings.FontStyle);
				}

				#endregion appearance related

				#region content changes


				/// <summary>Creates the caption label.</summary>
				private void CreateCaptionLabel()
				{
						this.labelCaption = new VirtualLabel();
						this.labelCaption.Name = "labelCaption";
						this.labelCaption.Font = new Font(Font, this.captionSettings.FontStyle);
						this.labelCaption.ForceSingleLine = true;
						this.labelCaption.Text = this.CaptionInternal;
						this.labelCaption.Ellipsis = AdvancedLabelEllipsis.Character;
						this.labelCaption.AutoSizeDirection = AutoSizeDirection.Vertical;
						this.labelCaption.AutoSize = true;
						this.labelCaption.Visible = this.captionSettings.Visible;

						switch (this.captionSettings.Alignment)
						{
								case HorizontalAlignment.Left:
										this.labelCaption.TextAlign = ContentAlignment.MiddleLeft;
										break;
								case HorizontalAlignment.Center:
										this.labelCaption.TextAlign = ContentAlignment.MiddleCenter;
										break;
								case HorizontalAlignment.Right:
										this.labelCaption.TextAlign = ContentAlignment.MiddleRight;
										break;
						}

						// Registering the label with the tooltip client routes its hover events to
						// tooltipProxy_TooltipRequested.
						this.virtualControlAdapter.Controls.Add(this.labelCaption);
						this.tooltipControlClient.AddTooltipControl(this.labelCaption);
				}
				/// <summary>Creates the unit label.</summary>
				private void CreateUnitLabel()
				{
						this.labelUnit = new VirtualLabel();
						this.labelUnit.Name = "labelUnit";
						this.labelUnit.Font = new Font(Font, this.unitSettings.FontStyle);
						this.labelUnit.ForceSingleLine = true;
						this.labelUnit.Text = this.UnitInternal;
						this.labelUnit.Ellipsis = AdvancedLabelEllipsis.Character;
						this.labelUnit.AutoSizeDirection = AutoSizeDirection.Vertical;
						this.labelUnit.AutoSize = true;
						this.labelUnit.Visible = this.unitSettings.Visible;

						switch (this.unitSettings.Alignment)
						{
								case HorizontalAlignment.Left:
										this.labelUnit.TextAlign = ContentAlignment.MiddleLeft;
										break;
								case HorizontalAlignment.Center:
										this.labelUnit.TextAlign = ContentAlignment.MiddleCenter;
										break;
								case HorizontalAlignment.Right:
										this.labelUnit.TextAlign = ContentAlignment.MiddleRight;
										break;
						}

						this.virtualControlAdapter.Controls.Add(this.labelUnit);
						this.tooltipControlClient.AddTooltipControl(this.labelUnit);
				}
				/// <summary>Creates the parameter state icon.</summary>
				private void CreateParameterStateIcon()
				{
						this.iconParameterState = new VirtualPictureBox();
						this.iconParameterState.Name = "iconParameterState";
						// The icon is fixed at 16x16. Layout and preferred-size code read this
						// Size directly.
						this.iconParameterState.Size = new Size(16, 16);
						this.iconParameterState.Visible = (this.parameterStateVisibility == ControlVisibility.Visible);

						this.virtualControlAdapter.Controls.Add(this.iconParameterState);

						// This sets the initial image and tooltip registration for the starting
						// state, NotModified.
						this.UpdateParameterStateIcon();
				}

				#endregion content changes

				#region Layout
				/// <summary>
				/// Only a height is reported: the tallest visible part, for example max(15, 16, 13)
				/// = 16. The width stays 0 and is left to the layout engine.
				/// </summary>
				private void virtualControlAdapter_RetrievePreferredSize(object sender, VirtualControlPreferredSizeEventArgs e)
				{
						int maxHeight = 0;
						Size size;

						if (this.labelCaption.IsVisible())
						{
								// The caption is measured at its fixed configured width, not at
								// the available width.
								size = this.labelCaption.GetPreferredSize(new Size(this.captionSettings.Width, int.MaxValue));
								maxHeight = Math.Max(maxHeight, size.Height);
						}
						if (this.iconParameterState.IsVisible())
						{
								size = this.iconParameterState.Size;
								maxHeight = Math.Max(maxHeight, size.Height);
						}
						if (this.labelUnit.IsVisible())
						{
								size = this.labelUnit.GetPreferredSize(new Size(this.unitSettings.Width, int.MaxValue));
								maxHeight = Math.Max(maxHeight, size.Height);
						}

						e.PreferredSize = new Size(0, maxHeight);
				}

				public override Size GetPreferredSize(Size proposedSize)
				{
						// ncSize is the non-client size plus base.Padding, which already holds the
						// room UpdatePadding reserved for caption, icon and unit.
						Size ncSize = this.SizeFromClientSize(Size.Empty) + base.Padding.Size;

						Size virtualControlsPreferredSize = virtualControlAdapter.GetPreferredSize(SizeUtils.MaxSize);

						return GetPreferredSizeCore(proposedSize, ncSize, virtualControlsPreferredSize);
				}

				/// <summary>
				/// This assumes LayoutEngine is an AdvancedLayoutEngine.
				/// </summary>
				protected virtual Size GetPreferredSizeCore(Size proposedSize, Size ncSize, Size virtualControlsPreferredSize)
				{
						//Determine control size (pass-through)
						return (this.LayoutEngine as AdvancedLayoutEngine).GetPreferredSize(
								this,
								ncSize,
								proposedSize,
								virtualControlsPreferredSize);
				}

				#endregion Layout

				#region Update - Content & Layout

				/// <summary>
				/// base.Padding is the user padding plus room for the virtual parts, which leaves
				/// DisplayRectangle to the hosted control. With defaults (caption 150, icon 16,
				/// spacing 8) Left grows by 158 + 24 = 182. A visible 50-wide unit adds 58 to
				/// Right.
				/// </summary>
				private void UpdatePadding()
				{
						Padding newPadding = this.padding.ToPadding();

						if (this.labelCaption.IsVisible())
						{
								newPadding.Left += this.captionSettings.Width + ComponentSpacing;
						}
						// The icon's room is kept whenever visibility is not Hidden, even if the
						// icon itself is not shown.
						if (this.parameterStateVisibility != ControlVisibility.Hidden)
						{
								newPadding.Left += (this.iconParameterState.Width + ComponentSpacing);
						}
						if (this.labelUnit.IsVisible())
						{
								newPadding.Right += this.unitSettings.Width + ComponentSpacing;
						}

						// The control is invalidated only when the effective padding actually
						// changes.
						if (newPadding != base.Padding)
						{
								base.Padding = newPadding;
								this.Invalidate();
						}
				}

				#region width calculation

				/// <summary>
				/// The caption sits at x 0 and the icon right after it. The unit is right-aligned
				/// to the adapter, but never starts before the caption end plus spacing.
				/// </summary>
				private void virtualControlAdapter_Layout(object sender, VirtualControlLayoutEventArgs e)
				{
						Size preferredSize;
						int xPos = 0;

						// Determine label size and position
						if (this.labelCaption.IsVisible())
						{
								preferredSize = this.labelCaption.GetPreferredSize(new Size(this.captionSettings.Width, int.MaxValue));
								int labelYOffset = 0;
								if (this.LineAlignment == VerticalAlignment.Center)
								{
										// Integer division rounds down. For example, adapter
										// height 24 and label height 15 give offset 4. A part
										// taller than the adapter gets a negative offset.
										labelYOffset = (this.virtualControlAdapter.Height - preferredSize.Height) / 2;
								}
								else if (this.LineAlignment == VerticalAlignment.Bottom)
								{
										labelYOffset = this.virtualControlAdapter.Height - preferredSize.Height;
								}
								this.labelCaption.Bounds = new Rectangle(0, labelYOffset, this.captionSettings.Width, preferredSize.Height);
								// Increase x position
								xPos = xPos + this.captionSettings.Width + ComponentSpacing;
						}

						// Determine ParameterState icon size and position
						if (this.iconParameterState.IsVisible())
						{
								preferredSize = this.iconParameterState.Size;
								int iconYOffset = 0;
								if (this.LineAlignment == VerticalAlignment.Center)
								{
										iconYOffset = (this.virtualControlAdapter.Height - preferredSize.Height) / 2;
								}
								else if (this.LineAlignment == VerticalAlignment.Bottom)
								{
										iconYOffset = this.virtualControlAdapter.Height - preferredSize.Height;
								}
								this.iconParameterState.Bounds = new Rectangle(xPos, iconYOffset, preferredSize.Width, preferredSize.Height);
						}

						// Determine Unit label size and position
						if (this.labelUnit.IsVisible())
						{
								preferredSize = this.labelUnit.GetPreferredSize(new Size(this.unitSettings.Width, int.MaxValue));
								int unitYOffset = 0;
								if (this.LineAlignment == VerticalAlignment.Center)
								{
										unitYOffset = (this.virtualControlAdapter.Height - preferredSize.Height) / 2;
								}
								else if (this.LineAlignment == VerticalAlignment.Bottom)
								{
										unitYOffset = this.virtualControlAdapter.Height - preferredSize.Height;
								}
								// For example, adapter width 400, unit width 50 and caption end
								// 158 give max(166, 350) = 350.
								xPos = Math.Max(xPos + ComponentSpacing, this.virtualControlAdapter.Width - this.unitSettings.Width);
								this.labelUnit.Bounds = new Rectangle(xPos, unitYOffset, this.unitSettings.Width, preferredSize.Height);
						}

						// Default layout is turned off because all visible children were placed
						// explicitly above.
						e.PerformDefaultLayout = false;
						e.PerformParentLayout = true;
				}

				/// <summary>
				/// Handles the Layout event of the control.
				/// </summary>
				/// <param name="e">The LayoutEventArgs instance containing the event data.</param>
				protected override void OnLayout(LayoutEventArgs e)
				{
						// UpdatePadding must run first, because the target computation subtracts
						// the current base.Padding from DisplayRectangle.
						this.UpdatePadding();

						// determine the target area
						Rectangle target = this.DisplayRectangle;
						// This undoes the reservation added by UpdatePadding, so the adapter spans
						// the whole area inside the user padding. Example: user padding 0 and
						// reserved left 182 give DisplayRectangle.X 182 and target X 182 - 182 + 0
						// = 0. Widths and heights are clamped at 0.
						target = new Rectangle(
								target.X - base.Padding.Left + this.padding.Left,
								target.Y - base.Padding.Top + this.padding.Top,
								Math.Max(0, target.Width + base.Padding.Horizontal - this.padding.Horizontal),
								Math.Max(0, target.Height + base.Padding.Vertical - this.padding.Vertical));
						this.virtualControlAdapter.Bounds = target;

						base.OnLayout(e);
				}

				#endregion width calculation

				#endregion layout

				#region Focus
				protected bool IsBaseControl(Control control)
				{
						// This is true only for controls returned by GetBaseControls, which is
						// empty unless overridden.
						return Array.IndexOf(this.GetBaseControls(), control) >= 0;
				}

				[EditorBrowsable(EditorBrowsableState.Never)]
						protected virtual Control[] GetBaseControls()
				{
						return new System.Windows.Forms.Control[0];
				}

				private void StandardControlBase_GotFocus(object sender, EventArgs e)
				{
						this.FocusInnerControl();
					}

				/// <summary>
				/// Focuses the specific control that is hosted by the container.
				/// </summary>
				protected virtual void FocusInnerControl()
				{
				}

				#endregion Focus

				#region paramter state icon

				private void UpdateParameterStateIcon()
				{
						// Only Modified-type states get their own image and tooltip. NotModified
						// and Intermediate show the default image, as does any state while the
						// icon's visibility is not Visible, and their icon tooltip is
						// unregistered.
						if (this.parameterStateVisibility != ControlVisibility.Visible || this.parameterState == DataState.NotModified ||
								this.parameterState == DataState.Intermediate)
						{
								this.iconParameterState.Image = this.defaultParameterStateImage;
										
								this.tooltipControlClient.RemoveTooltipControl(iconParameterState);
						}
						else
						{
								// The first call comes from the constructor, before
								// InitializeResourceManager, so resourceManager is null there. In
								// that case the previous image stays, but the tooltip is still
								// registered.
								if (resourceManager != null)
								{
										this.iconParameterState.Image = (Image)resourceManager.GetImage(EnumAttributeExtractor.GetEnumEntryImage(parameterState));
								}
								this.tooltipControlClient.AddTooltipControl(iconParameterState);
						}

						// The accessible value has the form "<enum type name>.<entry>", e.g.
						// "DataState.NotModified". It is refreshed on every update, whatever the
						// visibility.
						this.iconParameterState.AccessibleValue_ = _parameterStateType.Name + "." + this.parameterState.ToString();
				}

				#endregion parameter state icon

				#region resource manager

				protected virtual void InitializeResourceManager(BrinoLin.Infrastructure.Localization.IResourceManager resourceManager)
				{
						this.resourceManager = resourceManager;

						// An icon already set, for example by a subclass, is kept. resourceManager
						// must not be null here, because it is dereferenced.
						if (this.tooltipError.Icon == null)
						{
								this.tooltipError.Icon = (Image)this.resourceManager.GetImage("PrireLin.CommonImages", "IconStyle.Warning", "c80a7420-e286-4ad6-8e3e-0deadff10abc");
						}
				}
		
				#endregion resource manager

				#region MSAA

				protected override AccessibleObject CreateAccessibilityInstance()
				{
						return this.AccessibilityStore.GetAccessibilityInstance(this);
				}

				#region AccessibilityStoreCreated event
				public event EventHandler AccessibilityStoreCreated;
				#endregion AccessibilityStoreCreated event

				/// <summary>Gets the AccessibilityStore object.</summary>
				[Browsable(false)]
						public AccessibilityStore AccessibilityStore
						{
								get
								{
										// The store is created on first access, usually from
										// CreateAccessibilityInstance. It holds the adapter's
										// accessible object and this control as a custom provider.
										if (this.accessibilityStore == null)
										{
												this.accessibilityStore = new AccessibilityStore();
												this.accessibilityStore.Add(this.virtualControlAdapter.AccessibilityInstance);
												this.accessibilityStore.AddCustomAccessibleObjectProvider(this);
												// AccessibilityStoreCreated is raised only once, at
												// creation. Later subscribers can check
												// IsAccessibilityStoreCreated.
												if (!(this.AccessibilityStoreCreated == null))
														AccessibilityStoreCreated(this, EventArgs.Empty);
										}

										return this.accessibilityStore;
								}
						}

				/// <summary>Gets a value indicating if the AccessibilityStore is already created and initialized.</summary>
				/// <returns><b>True</b> if the AccessibilityStore is already created and initialized, otherwise <b>False</b>.</returns>
				[Browsable(false)]
						public bool IsAccessibilityStoreCreated
						{
								get
								{
										return !(this.accessibilityStore == null);
								}
						}

				/// <summary>Determines the object identifiers of the dynamic accesible objects stored in this class.</summary>
				/// <param name="objectIdentifiers">A collection object that should be used to store the object identifiers.</param>
				/// <returns>The modified object identifier collection.</returns>
				/// <remarks>Inherited classes should override this method to provide object identifiers for their accessible objects.
				/// Each identifier must be unique within the context of the owning class. To create an accessible object for a
				/// specific identifier, the <see cref="GetAccessibleObject"/> method is called with the specific identifier.
				/// If overriden don't forget calling the base implementation.
				/// </remarks>
				public virtual void GetAccessibleObjects(StringCollection objectIdentifiers)
				{
						// Overrides must call the base so that MsaaControlName stays listed.
						objectIdentifiers.Add(MsaaControlName);
				}

				/// <summary>Returns the object that is associated with the specified object identifier.</summary>
				/// <param name="objectIdentifier">The identifier that was used to create an object.</param>
				/// <returns>The object of interest.</returns>
				/// <remarks>Inherited classes should override this method to provide accessible objects for their provided
				/// identifiers. Actually only one accessible object can be provided: the <see cref="MsaaControlName"/>.
				/// If overriden don't forget calling the base implementation.
				/// </remarks>
				public virtual object GetAccessibleObject(string objectIdentifier)
				{
						// Unknown identifiers yield null.
						if (objectIdentifier == MsaaControlName)
								return this.Name;

						return null;
				}

				#endregion MSAA

				#region tooltips

				/// <summary>
				/// Gets the tooltip that contains information exposed via tool tips.
				/// </summary>
				protected TooltipTemplate Tooltip
				{
						get { return this.tooltipInfo; }
				}

				/// <summary>
				/// Gets the tooltip that contains information about occurred errors.
				/// </summary>
				protected TooltipTemplate TooltipError
				{
						get { return this.tooltipError; }
				}

				void tooltipProxy_TooltipRequested(object sender, TooltipModificationEventArgs e)
				{
						// For Enabled events the info template is used as it is, without the
						// caption or merging below.
						if (e.Event == TooltipEvent.Enabled)
						{
								e.Template = TooltipTemplate.CreateByEvent(e.Event, this.tooltipInfo);
								return;
						}

						NestedObjectEventArgs src = e.Source as NestedObjectEventArgs;

						// Icon hover is handled here only when a resource manager exists.
						// Otherwise it falls through to the general branch.
						if (src != null
							&& src.RepresentsObjectStack(this.tooltipControlClient, this.iconParameterState)
							&& resourceManager != null
							)
						{
								// An invalid state gets the error template with the state label as
								// caption. Other states get a plain template with the label as
								// text.
								if (parameterState == DataState.InvalidModified)
								{
										e.Template = TooltipTemplate.CreateByEvent(e.Event, TooltipError);
										e.Template.Caption = resourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(parameterState));
								}
								else
								{
										// The cast selects the CreateByEvent overload that takes a
										// Control.
										e.Template = TooltipTemplate.CreateByEvent(e.Event, (Control)null);
										e.Template.Text = resourceManager.GetString(EnumAttributeExtractor.GetEnumEntryLabel(parameterState));
								}
						}
						else
						{
								// Use own tooltip settings and extend caption by label text
								TooltipTemplate template = TooltipTemplate.CreateByEvent(e.Event, this.tooltipInfo);
								template.Caption = CaptionInternal;
								// The full unit text is offered only when the visible unit label
								// is trimmed by the ellipsis.
								if (src != null && src.RepresentsObjectStack(this.tooltipControlClient, this.labelUnit)
									&& this.labelUnit.Visible && this.labelUnit.IsTextTrimmed())
								{
										// Complete label content will be provided at tooltip to read
										template.Text = "Unit: " + this.labelUnit.Text;
								}
								else if (e.Template != null)
								{
										// Template has another origin e.g. exceptions -- add it after our Template for the source.
										if (!string.IsNullOrEmpty(e.Template.Caption))
										{
												// An incoming caption and text are appended after
												// the help text, each after a blank line. For
												// example, "Max load" plus "Out of range" gives "Max
												// load", an empty line, then "Out of range".
												if (!string.IsNullOrEmpty(template.Text))
												{
														template.Text = template.Text + Environment.NewLine + Environment.NewLine;
												}
												template.Text += e.Template.Caption;
										}
										if (!string.IsNullOrEmpty(e.Template.Text))
										{
												if (!string.IsNullOrEmpty(template.Text))
												{
														template.Text = template.Text + Environment.NewLine + Environment.NewLine;
												}
												template.Text += e.Template.Text;
										}
								}
								e.Template = template;
								// Set controls for positioning according to event origin
								if (src != null)
								{
										// The tooltip is positioned at the innermost hovered part,
										// falling back to the event source.
										e.Template.PositioningControl = src.InnermostArgs().Object as Control;
								}
								else if (e.Source != null)
								{
										e.Template.PositioningControl = e.Source.Object as Control;
								}
						}
				}

				#endregion tooltips

				#region ITooptipProxy Members

				public void InitializeTooltipProxy(ITooltipManager tooltipManager)
				{
						this.tooltipProxy.InitializeTooltipProxy(tooltipManager);
				}

				public void ReleaseTooltipProxy()
				{
						this.tooltipProxy.ReleaseTooltipProxy();
				}

				#endregion ITooptipProxy members

				#region ISupportInitialize Members

				/// <summary>
				/// BeginInit and EndInit must be paired. EndInit resumes the adapter's layout and
				/// performs it at once.
				/// </summary>
				public virtual void BeginInit()
				{
						this.virtualControlAdapter.SuspendLayout();
				}

				public virtual void EndInit()
				{
						this.virtualControlAdapter.ResumeLayout(true);
				}

				#endregion ISupportInitialize Members

				#region IVirtualControlHost Members

				VirtualControlAdapter IVirtualControlHost.VirtualControlAdapter
				{
						get { return this.virtualControlAdapter; }
				}

				#endregion IVirtualControlHost Members
		}
}
