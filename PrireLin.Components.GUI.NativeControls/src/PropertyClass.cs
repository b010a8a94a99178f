/*
 * Wraps WinForms controls and some custom controls in option objects whose properties forward to
 * the wrapped control, so a property grid can edit them as expandable nested rows. Construction
 * stores the control and then calls the virtual InitializeDefaultValues. Each override calls its
 * base first and then records its own values, so the control's state at that moment becomes the
 * default. Every setter skips an unchanged value; otherwise it writes the control and raises
 * PropertiesChanged with the property name. Paired ResetX and ShouldSerializeX methods restore the
 * snapshot or report a difference from it. LabelOptions keeps its values in its own fields instead
 * of in a control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls
{
 /// <summary>
 /// Hauptfunktionalitäten aller LabelPropertie Klassen
 /// </summary>
 [TypeConverter(typeof(PropertyClass.PropertyClassConverter))]
 public class PropertyClass
 {
  /// <summary>
  /// Event, welches ein Property als geändert markiert
  /// </summary>
  private PropertyChangedEventHandler propertiesChanged;
  /// <summary>
  /// Browsable(false) keeps the event out of the property grid. The custom accessors only add and
  /// remove handlers on the private delegate that OnPropertiesChanged invokes.
  /// </summary>
  [Browsable(false)]
  public event PropertyChangedEventHandler PropertiesChanged
  {
   add { propertiesChanged += value; }
   remove { propertiesChanged -= value; }
  }
  /// <summary>
  /// Setters in the derived classes call this after a value has actually changed. It passes this
  /// object as sender and does nothing when no handler is attached.
  /// </summary>
  protected virtual void OnPropertiesChanged(PropertyChangedEventArgs e)
  {
   if (propertiesChanged == null) return;
   propertiesChanged(this, e);
  }

  /// <summary>
  /// Empty at this level. Derived overrides snapshot the current values as defaults, and each one
  /// calls its base first so the whole chain of snapshots is taken. Calling it again later makes
  /// the values current at that time the new defaults for Reset and ShouldSerialize.
  /// </summary>
  public virtual void InitializeDefaultValues()
  {

  }

  /// <summary>
  /// erbt von <exdoc cref="ExpandableObjectConverter"/>, wenn der Destinations-Typ<br />
  /// <exdoc cref="String"/> entspricht und es sich um ein Objekt vom Typ<br />
  /// <exdoc cref="PropertyClass"/> handelt erfolgt eine leere Textausgabe
  /// </summary>
  internal class PropertyClassConverter : ExpandableObjectConverter
  {
   /// <summary>
   /// For a PropertyClass value converted to string, the collapsed row of a nested options object
   /// shows no text. The expandable behaviour of the base converter still lists its properties. Any
   /// other value or destination type goes to the base converter.
   /// </summary>
   public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
   {
    if (destinationType == typeof(string) && value is PropertyClass)
     return "";
    return base.ConvertTo(context, culture, value, destinationType);
   }
  }
 }

 /// <summary>
 /// Klasse, für alle Controls, die auf <exdoc cref="System.Windows.Forms.Control" /> basieren <br />
 /// Nicht für VirtualControls verwenden
 /// </summary>
 public class ControlPropertyClass : PropertyClass
 {
  /// <summary>
  /// Must be set before InitializeDefaultValues runs, because the typed accessors in derived
  /// classes cast this field when they take their snapshots.
  /// </summary>
  protected Control assignedControl;
  private System.Drawing.Size defaultSize;

  /// <summary>
  /// InitializeDefaultValues is virtual, so this call runs the most derived override before any
  /// derived constructor body. Those overrides may rely only on the stored control and on fields
  /// initialized in their declarations.
  /// </summary>
  public ControlPropertyClass(Control assignedControl)
  {
   this.assignedControl = assignedControl;

   InitializeDefaultValues();
  }


  public virtual System.Drawing.Size Size
  {
   get { return assignedControl.Size; }
   set
   {
    // Size compares by width and height. An equal value causes neither a write to the control nor
    // a change event.
    if (value.Equals(assignedControl.Size))
     return;

    assignedControl.Size = value;

    // Raised only after the control holds the new size, so a handler that reads Size sees the new
    // value.
    OnPropertiesChanged(new PropertyChangedEventArgs("Size"));
   }
  }
  /// <summary>
  /// Paired by name with ShouldSerializeSize under the component-model naming convention. The reset
  /// goes through the setter, so PropertiesChanged is raised as for any other change.
  /// </summary>
  private void ResetSize()
  {
   this.Size = defaultSize;
  }

  private bool ShouldSerializeSize()
  {
   // True only while the size differs from the snapshot, so an unchanged size is left out of
   // serialized output.
   return !this.Size.Equals(defaultSize);
  }


  public override void InitializeDefaultValues()
  {
   // Records the control's size at the time of the call, which is normally during construction.
   this.defaultSize = this.assignedControl.Size;
  }
 }

 /// <summary>
 /// Klasse, für alle Controls, die auf <exdoc cref="VirtualControls^VirtualControl" /> basieren <br />
 /// Nicht für Controls verwenden, die auf <exdoc cref="System.Windows.Forms.Control" /> basieren
 /// </summary>
 public class VirtControlPropertyClass : PropertyClass
 {
  protected VirtualControls.VirtualControl assignedControl;
  private System.Drawing.Size defaultSize;

  /// <summary>
  /// Follows the same order as ControlPropertyClass, for a VirtualControl: store the control first,
  /// then let the virtual InitializeDefaultValues snapshot its size.
  /// </summary>
  public VirtControlPropertyClass(VirtualControls.VirtualControl assignedControl)
  {
   this.assignedControl = assignedControl;

   InitializeDefaultValues();
  }


  public virtual System.Drawing.Size Size
  {
   get { return assignedControl.Size; }
   set
   {
    if (value.Equals(assignedControl.Size))
     return;

    assignedControl.Size = value;

    OnPropertiesChanged(new PropertyChangedEventArgs("Size"));
   }
  }
  private void ResetSize()
  {
   this.Size = defaultSize;
  }

  private bool ShouldSerializeSize()
  {
   return !this.Size.Equals(defaultSize);
  }


  public override void InitializeDefaultValues()
  {
   this.defaultSize = this.assignedControl.Size;
  }
 }

 /// <summary>
 /// Vereinheitlichende Basisklasse fuer Labels
 /// </summary>
 public class LabelOptions : PropertyClass
 {
  /// <summary>
  /// Unlike the control wrappers, this class stores each value in its own field instead of
  /// forwarding it to a control. Each value has a matching default field that Reset and
  /// ShouldSerialize use.
  /// </summary>
  protected System.Drawing.FontStyle fontStyle;
  protected System.Drawing.FontStyle defaultFontStyle;
  protected HorizontalAlignment alignment;
  protected HorizontalAlignment defaultAlignment;
  protected string text = "";
  protected string defaultText = "";
  protected bool visible = true;
  protected bool defaultVisible = true;

  /// <summary>
  /// Leaves the defaults at their field initializers: empty text, visible, and the zero values of
  /// FontStyle and HorizontalAlignment, which are Regular and Left.
  /// </summary>
  public LabelOptions()
  {
  }

  /// <summary>
  /// Das gewünschte Control muss nur diese Properties als Property Browsable Properties anbieten
  /// </summary>
  public LabelOptions(System.Drawing.FontStyle defaultFontStyle, HorizontalAlignment defaultAlignment, string defaultText, bool defaultVisible) :
   this()
  {
   // The current values are set first and then copied into the default fields, so a freshly built
   // object reports nothing to serialize.
   this.fontStyle = defaultFontStyle;
   this.alignment = defaultAlignment;
   this.text = defaultText;
   this.visible = defaultVisible;

   // Uses the private copy rather than the virtual InitializeDefaultValues, so no derived override
   // runs from this constructor.
   InitializeDefaultValuesPrivate();
  }

  public override void InitializeDefaultValues()
  {
   base.InitializeDefaultValues();
   // Lets a caller make the current values the defaults after construction, using the same copy
   // the constructor performs.
   InitializeDefaultValuesPrivate();
  }

  private void InitializeDefaultValuesPrivate()
  {
   this.defaultFontStyle = fontStyle;
   this.defaultAlignment = alignment;
   this.defaultText = text;
   this.defaultVisible = visible;
  }

  [Editor(typeof(Design.FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
  public virtual System.Drawing.FontStyle FontStyle
  {
   get { return fontStyle; }
   set
   {
    // Compares with the stored field rather than with a control. An unchanged value raises no
    // event.
    if (value != fontStyle)
    {
     fontStyle = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("FontStyle"));
    }
   }
  }
  private void ResetFontStyle()
  {
   this.FontStyle = defaultFontStyle;
  }

  private bool ShouldSerializeFontStyle()
  {
   return !(this.FontStyle == defaultFontStyle);
  }


  public virtual HorizontalAlignment Alignment
  {
   get { return alignment; }
   set
   {
    if (value != alignment)
    {
     alignment = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("Alignment"));
    }
   }
  }
  private void ResetAlignment()
  {
   this.Alignment = defaultAlignment;
  }

  private bool ShouldSerializeAlignment()
  {
   return !(this.Alignment == defaultAlignment);
  }


  public virtual string Text
  {
   get { return text; }
   set
   {
    // Strings compare by value. Null is accepted and differs from the empty default, so
    // ShouldSerializeText then returns true.
    if (value != text)
    {
     text = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("Text"));
    }
   }
  }
  private void ResetText()
  {
   this.Text = defaultText;
  }

  private bool ShouldSerializeText()
  {
   return this.Text != defaultText;
  }


  public virtual bool Visible
  {
   get { return visible; }
   set
   {
    if (value != visible)
    {
     visible = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("Visible"));
    }
   }
  }
  private void ResetVisible()
  {
   this.Visible = defaultVisible;
  }

  private bool ShouldSerializeVisible()
  {
   return !(this.Visible == defaultVisible);
  }
 }

 /// <summary>
 /// Control-Properties fuer Eingabefelder
 /// </summary>
 public class TextboxOptions : ControlPropertyClass
 {
  /*Alignment*/
  private HorizontalAlignment defaultTextAlign;
  /*MultiLine*/
  private bool defaultMultiLine;
  /*Scrollbars*/
  private ScrollBars defaultScrollbars;
  /*Borderstyle*/
  private BorderStyle defaultBorderStyle;
  /*CharacterCasing*/
  private CharacterCasing defaultCharacterCasing;

  /// <summary>
  /// Konstruktor für die Übergabe als Parameter
  /// </summary>
  public TextboxOptions(TextBox assignedTextBox) :
   base(assignedTextBox)
  {
  }

  /// <summary>
  /// Casts the stored control back to TextBox for the properties below. The constructor accepts
  /// only a TextBox, so the cast matches what was stored.
  /// </summary>
  protected TextBox AssignedTextBox
  {
   get { return assignedControl as TextBox; }
  }

  /*
   ***** Alignment ************************************************************
  */
  public virtual HorizontalAlignment TextAlign
  {
   // Reads and writes go straight to the text box, so the control holds the state and this wrapper
   // keeps only the defaults.
   get { return AssignedTextBox.TextAlign; }
   set
   {
    if (value != AssignedTextBox.TextAlign)
    {
     AssignedTextBox.TextAlign = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("TextAlign"));
    }
   }
  }
  private void ResetTextAlign()
  {
   this.TextAlign = defaultTextAlign;
  }

  private bool ShouldSerializeTextAlign()
  {
   return !(TextAlign == defaultTextAlign);
  }


  /*
   ***** Multiline ************************************************************
  */
  [RefreshProperties(RefreshProperties.All)]
  public virtual bool MultiLine
  {
   get { return AssignedTextBox.Multiline; }
   set
   {
    if (value != AssignedTextBox.Multiline)
    {
     // Multiline and AcceptsReturn switch together, so a multiline box takes Enter as a new line
     // and a single-line box does not. A reset through this setter restores both.
     // RefreshProperties.All makes the grid re-read every property after this change.
     AssignedTextBox.Multiline = value;
     AssignedTextBox.AcceptsReturn = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("MultiLine"));
    }
   }
  }
  private void ResetMultiLine()
  {
   this.MultiLine = defaultMultiLine;
  }

  private bool ShouldSerializeMultiLine()
  {
   // Compares only Multiline. AcceptsReturn has no default of its own and follows MultiLine
   // whenever this setter is used.
   return !(MultiLine == defaultMultiLine);
  }


  /*
   ***** Scrollbars ************************************************************
  */
  public virtual ScrollBars Scrollbars
  {
   get { return AssignedTextBox.ScrollBars; }
   set
   {
    if (value != AssignedTextBox.ScrollBars)
    {
     AssignedTextBox.ScrollBars = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("Scrollbars"));
    }
   }
  }

  private void ResetScrollbars()
  {
   this.Scrollbars = defaultScrollbars;
  }

  private bool ShouldSerializeScrollbars()
  {
   return !(this.Scrollbars == defaultScrollbars);
  }


  /*
   ***** BorderStyle ************************************************************
  */
  public virtual BorderStyle BorderStyle
  {
   get { return AssignedTextBox.BorderStyle; }
   set
   {
    if (value != AssignedTextBox.BorderStyle)
    {
     AssignedTextBox.BorderStyle = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("BorderStyle"));
    }
   }
  }
  private void ResetBorderStyle()
  {
   this.BorderStyle = defaultBorderStyle;
  }

  private bool ShouldSerializeBorderStyle()
  {
   return !(this.BorderStyle == defaultBorderStyle);
  }


  /*
   ***** CharacterCasing ************************************************************
  */
  public virtual CharacterCasing CharacterCasing
  {
   get { return AssignedTextBox.CharacterCasing; }
   set
   {
    if (value != AssignedTextBox.CharacterCasing)
    {
     AssignedTextBox.CharacterCasing = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("CharacterCasing"));
    }
   }
  }
  private void ResetCharacterCasing()
  {
   this.CharacterCasing = defaultCharacterCasing;
  }

  private bool ShouldSerializeCharacterCasing()
  {
   return !(this.CharacterCasing == defaultCharacterCasing);
  }

  /// <summary>
  /// Standartwerte speichern
  /// </summary>
  public override void InitializeDefaultValues()
  {
   base.InitializeDefaultValues();
   // Runs after the base call, so Size and these values come from the same moment, which is
   // construction when the base constructor triggers it.
   defaultTextAlign = AssignedTextBox.TextAlign;
   defaultMultiLine = AssignedTextBox.Multiline;
   defaultScrollbars = AssignedTextBox.ScrollBars;
   defaultBorderStyle = AssignedTextBox.BorderStyle;
   defaultCharacterCasing = AssignedTextBox.CharacterCasing;
  }
 }

 /// <summary>
 /// Control-Properties Fuer Picturebox
 /// </summary>
 public class PictureboxOptions : ControlPropertyClass
 {
  /*SizeMode*/
  PictureBoxSizeMode defaultSizeMode;

  public PictureboxOptions(PictureBox assignedPictureBox) :
   base(assignedPictureBox)
  {
  }

  protected PictureBox AssignedPictureBox
  {
   get { return assignedControl as PictureBox; }
  }

  /*
   ***** SizeMode ************************************************************
  */
  public virtual PictureBoxSizeMode SizeMode
  {
   // Uses the same forwarding pattern as the text box wrapper, with SizeMode as the only added
   // property.
   get { return AssignedPictureBox.SizeMode; }
   set
   {
    if (value != AssignedPictureBox.SizeMode)
    {
     AssignedPictureBox.SizeMode = value;
     OnPropertiesChanged(new PropertyChangedEventArgs("SizeMode"));
    }
   }
  }
  protected void ResetSizeMode()
  {
   this.SizeMode = defaultSizeMode;
  }

  protected bool ShouldSerializeSizeMode()
  {
   return !(SizeMode == defaultSizeMode);
  }

  public override void InitializeDefaultValues()
  {
   base.InitializeDefaultValues();
   defaultSizeMode = AssignedPictureBox.SizeMode;
  }
 }

 /// <summary>
 /// Control-Properties für Picturebox auf Basis von VirtuellControl
 /// </summary>
 public class VirtPictureboxOptions : VirtControlPropertyClass
 {
  /*SizeMode*/
  PictureBoxSizeMode defaultSizeMode;

  /// <summary>
  /// Counterpart of PictureboxOptions for a VirtualPictureBox. SizeMode is handled the same way, on
  /// top of VirtControlPropertyClass.
  /// </summary>
  public VirtPictureboxOptions(VirtualControls.VirtualPictureBox assignedPictureBox) :
   base(assignedPictureBox)
  {
  }

  protected VirtualControls.VirtualPictureBox AssignedPictureBox
  {
   get { return assignedControl as VirtualControls.VirtualPictureBox; }
  }

  /*
   ***** SizeMode ************************************************************
  */
  public virtual PictureBoxSizeMode SizeMode
  {
   get { return AssignedPictureBox.SizeMode; }
   set
   {
    if (value != AssignedPictureBox.SizeMode)
    {
     AssignedPictureBox.SizeMode = value;
     OnPropertiesChanged(new PropertyChangedEventArgs("SizeMode"));
    }
   }
  }
  protected void ResetSizeMode()
  {
   this.SizeMode = defaultSizeMode;
  }

  protected bool ShouldSerializeSizeMode()
  {
   return !(SizeMode == defaultSizeMode);
  }

  public override void InitializeDefaultValues()
  {
   base.InitializeDefaultValues();
   defaultSizeMode = AssignedPictureBox.SizeMode;
  }
 }


 /// <summary>
 /// Control-Properties fuer Schaltflächen
 /// </summary>
 public class ButtonBaseOptions : ControlPropertyClass
 {
  /// <summary>
  /// InitializeDefaultValues fills these below. Derived classes keep separate default fields of
  /// their own.
  /// </summary>
  private ContentAlignment defaultTextAlign;
  private FlatStyle defaultFlatStyle;
  private bool defaultAutoSize;

  public ButtonBaseOptions(ButtonBase assignedButton) :
   base(assignedButton)
  {
  }

  protected ButtonBase AssignedButton
  {
   // The as cast yields null when the stored control is not a ButtonBase. The constructor takes a
   // ButtonBase, so the properties here rely on the cast succeeding.
   get { return assignedControl as ButtonBase; }
  }
  /*
   ***** TextAlign ************************************************************
  */
  public virtual ContentAlignment TextAlign
  {
   get { return AssignedButton.TextAlign; }
   set
   {
    if (value != AssignedButton.TextAlign)
    {
     AssignedButton.TextAlign = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("TextAlign"));
    }
   }
  }
  private void ResetTextAlign()
  {
   this.TextAlign = defaultTextAlign;
  }

  private bool ShouldSerializeTextAlign()
  {
   return !(TextAlign == defaultTextAlign);
  }


  /*
   ***** FlatStyle ************************************************************
  */
  public virtual FlatStyle FlatStyle
  {
   get { return AssignedButton.FlatStyle; }
   set
   {
    if (value != AssignedButton.FlatStyle)
    {
     AssignedButton.FlatStyle = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("FlatStyle"));
    }
   }
  }
  private void ResetFlatStyle()
  {
   this.FlatStyle = defaultFlatStyle;
  }

  private bool ShouldSerializeFlatStyle()
  {
   return !(FlatStyle == defaultFlatStyle);
  }


  /*
   ***** AutoSize ************************************************************
  */
  public virtual bool AutoSize
  {
   get { return AssignedButton.AutoSize; }
   set
   {
    if (value != AssignedButton.AutoSize)
    {
     AssignedButton.AutoSize = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("AutoSize"));
    }
   }
  }
  private void ResetAutoSize()
  {
   this.AutoSize = defaultAutoSize;
  }

  private bool ShouldSerializeAutoSize()
  {
   return !(AutoSize == defaultAutoSize);
  }

  /// <summary>
  /// Standartwerte speichern
  /// </summary>
  public override void InitializeDefaultValues()
  {
   // Runs before the snapshots of derived classes, because their overrides call this method first.
   base.InitializeDefaultValues();
   defaultTextAlign = AssignedButton.TextAlign;
   defaultFlatStyle = AssignedButton.FlatStyle;
   defaultAutoSize = AssignedButton.AutoSize;
  }
 }
 /// <summary>
 /// Control-Properties fuer Schaltflächen
 /// </summary>
 public class AdvancedButtonOptions : ButtonBaseOptions
 {
  /*AutoSizeDirection*/
  private AutoSizeDirection defaultAutoSizeDirection;
  /*AutoSizeMode*/
  private AutoSizeMode defaultAutoSizeMode;
  /*MultiLine*/
  private bool defaultMultiLine;

  /// <summary>
  /// The snapshot chain for this class runs in this order: ControlPropertyClass stores Size,
  /// ButtonBaseOptions stores TextAlign, FlatStyle and AutoSize, and then this class stores
  /// MultiLine, AutoSizeMode and AutoSizeDirection.
  /// </summary>
  public AdvancedButtonOptions(AdvancedButton assignedButton) :
   base(assignedButton)
  {
  }

  /// <summary>
  /// Hides the inherited AssignedButton with one typed as AdvancedButton. Members of this class use
  /// this accessor, while the inherited TextAlign, FlatStyle and AutoSize keep the ButtonBase one.
  /// Both read the same stored control.
  /// </summary>
  protected AdvancedButton AssignedButton
  {
   get { return assignedControl as AdvancedButton; }
  }

  /*
   ***** AutoSizeMode ************************************************************
  */
  [RefreshProperties(RefreshProperties.All)]
  public virtual AutoSizeMode AutoSizeMode
  {
   get { return AssignedButton.AutoSizeMode; }
   set
   {
    // RefreshProperties.All here and on AutoSizeDirection makes the grid re-read all properties
    // after either one changes, so values that the control adjusts in response are shown anew.
    if (value != AssignedButton.AutoSizeMode)
    {
     AssignedButton.AutoSizeMode = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("AutoSizeMode"));
    }
   }
  }
  private void ResetAutoSizeMode()
  {
   this.AutoSizeMode = defaultAutoSizeMode;
  }

  private bool ShouldSerializeAutoSizeMode()
  {
   return !(AutoSizeMode == defaultAutoSizeMode);
  }


  /*
   ***** AutoSizeDirection ************************************************************
  */
  [RefreshProperties(RefreshProperties.All)]
  public virtual AutoSizeDirection AutoSizeDirection
  {
   get { return AssignedButton.AutoSizeDirection; }
   set
   {
    if (value != AssignedButton.AutoSizeDirection)
    {
     AssignedButton.AutoSizeDirection = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("AutoSizeDirection"));
    }
   }
  }
  private void ResetAutoSizeDirection()
  {
   this.AutoSizeDirection = defaultAutoSizeDirection;
  }


  private bool ShouldSerializeAutoSizeDirection()
  {
   return !(AutoSizeDirection == defaultAutoSizeDirection);
  }


  /*
   ***** MultiLine ************************************************************
  */
  public virtual bool MultiLine
  {
   get { return AssignedButton.MultiLine; }
   set
   {
    if (value != AssignedButton.MultiLine)
    {
     AssignedButton.MultiLine = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("MultiLine"));
    }
   }
  }
  private void ResetMultiLine()
  {
   this.MultiLine = defaultMultiLine;
  }

  private bool ShouldSerializeMultiLine()
  {
   return !(MultiLine == defaultMultiLine);
  }

  /// <summary>
  /// Standartwerte speichern
  /// </summary>
  public override void InitializeDefaultValues()
  {
   base.InitializeDefaultValues();
   // Runs after the base snapshot. These default fields are private to this class and separate
   // from any in the base.
   defaultMultiLine = AssignedButton.MultiLine;
   defaultAutoSizeMode = AssignedButton.AutoSizeMode;
   defaultAutoSizeDirection = AssignedButton.AutoSizeDirection;
  }
 }


 /// <summary>
 /// Control-Properties fuer Optionsfelder
 /// </summary>
 public class AdvancedCheckBoxOptions : ButtonBaseOptions
 {
  /*AutoSizeDirection*/
  private AutoSizeDirection defaultAutoSizeDirection;
  /*AutoSizeMode*/
  private AutoSizeMode defaultAutoSizeMode;
  /*MultiLine*/
  private bool defaultMultiLine;
  /*Appearance*/
  private Appearance defaultAppearance;
  /*TextAlign*/
  private ContentAlignment defaultTextAlign;
  /*History*/
  private bool isDefaultAligned;

  /// <summary>
  /// Besides the defaults it shares with other classes, this class keeps its own defaultTextAlign
  /// and isDefaultAligned. The flag records whether the starting alignment was the natural one for
  /// the starting appearance: MiddleCenter for Appearance.Button, MiddleLeft otherwise.
  /// </summary>
  public AdvancedCheckBoxOptions(AdvancedCheckBox assignedCheckBox) :
   base(assignedCheckBox)
  {
  }

  protected AdvancedCheckBox AssignedCheckBox
  {
   get { return assignedControl as AdvancedCheckBox; }
  }

  /*
   ***** AutoSizeMode ************************************************************
  */
  [RefreshProperties(RefreshProperties.All)]
  public virtual AutoSizeMode AutoSizeMode
  {
   get { return AssignedCheckBox.AutoSizeMode; }
   set
   {
    if (value != AssignedCheckBox.AutoSizeMode)
    {
     AssignedCheckBox.AutoSizeMode = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("AutoSizeMode"));
    }
   }
  }
  private void ResetAutoSizeMode()
  {
   this.AutoSizeMode = defaultAutoSizeMode;
  }

  private bool ShouldSerializeAutoSizeMode()
  {
   return !(AutoSizeMode == defaultAutoSizeMode);
  }


  /*
   ***** AutoSizeDirection ************************************************************
  */
  [RefreshProperties(RefreshProperties.All)]
  public virtual AutoSizeDirection AutoSizeDirection
  {
   get { return AssignedCheckBox.AutoSizeDirection; }
   set
   {
    if (value != AssignedCheckBox.AutoSizeDirection)
    {
     AssignedCheckBox.AutoSizeDirection = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("AutoSizeDirection"));
    }
   }
  }
  private void ResetAutoSizeDirection()
  {
   this.AutoSizeDirection = defaultAutoSizeDirection;
  }


  private bool ShouldSerializeAutoSizeDirection()
  {
   return !(AutoSizeDirection == defaultAutoSizeDirection);
  }


  /*
   ***** MultiLine ************************************************************
  */
  public virtual bool MultiLine
  {
   get { return AssignedCheckBox.MultiLine; }
   set
   {
    if (value != AssignedCheckBox.MultiLine)
    {
     AssignedCheckBox.MultiLine = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("MultiLine"));
    }
   }
  }
  private void ResetMultiLine()
  {
   this.MultiLine = defaultMultiLine;
  }

  private bool ShouldSerializeMultiLine()
  {
   return !(MultiLine == defaultMultiLine);
  }


  /*
   ***** Appearance ************************************************************
  */
  public virtual Appearance Appearance
  {
   get { return AssignedCheckBox.Appearance; }
   set
   {
    if (value != AssignedCheckBox.Appearance)
    {
     AssignedCheckBox.Appearance = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("Appearance"));
    }
   }
  }
  private void ResetAppearance()
  {
   this.Appearance = defaultAppearance;
  }


  private bool ShouldSerializeAppearance()
  {
   return !(Appearance == defaultAppearance);
  }


  /*
   ***** TextAlign ************************************************************
  */
  public override ContentAlignment TextAlign
  {
   // Passes straight through to the base property. The methods below give TextAlign in this class
   // a default that depends on the appearance, instead of the fixed snapshot.
   get { return base.TextAlign; }
   set { base.TextAlign = value; }
  }
  private bool ShouldSerializeTextAlign()
  {
   if (!isDefaultAligned)
   {
    // When the starting alignment was not the natural one, the snapshot serves as the fixed
    // default, as in the base class.
    if (TextAlign != defaultTextAlign)
     return true;
   }
   else
   {
    // Otherwise the default follows the current Appearance. For example, a box that started as a
    // normal check box with MiddleLeft and was switched to Button with MiddleCenter reports
    // nothing to serialize. MiddleLeft on that button would be serialized.
    if (Appearance == Appearance.Button ? TextAlign != ContentAlignment.MiddleCenter : TextAlign != ContentAlignment.MiddleLeft)
     return true;
   }
   return false;
  }

  /// <summary>
  /// Follows the same rule as ShouldSerializeTextAlign. A reset after an Appearance change
  /// therefore lands on the alignment that suits the new appearance, unless the start was not
  /// naturally aligned.
  /// </summary>
  private void ResetTextAlign()
  {
   //On re-set value in Designer- OR Designer-Loading (if Appearance not initialized or changed wrong)
   if (!isDefaultAligned)
    this.TextAlign = defaultTextAlign;
   else if (Appearance == Appearance.Button)
    this.TextAlign = ContentAlignment.MiddleCenter;
   else
    this.TextAlign = ContentAlignment.MiddleLeft;
  }

  /// <summary>
  /// Standartwerte speichern
  /// </summary>
  public override void InitializeDefaultValues()
  {
   base.InitializeDefaultValues();
   defaultAutoSizeMode = AssignedCheckBox.AutoSizeMode;
   defaultAutoSizeDirection = AssignedCheckBox.AutoSizeDirection;
   defaultMultiLine = AssignedCheckBox.MultiLine;
   defaultAppearance = AssignedCheckBox.Appearance;
   defaultTextAlign = AssignedCheckBox.TextAlign;

   // Example: Normal with MiddleLeft gives true, and so does Button with MiddleCenter. Normal with
   // TopLeft gives false, and TopLeft then stays the fixed default for TextAlign.
   if ((defaultAppearance == Appearance.Button ? defaultTextAlign == ContentAlignment.MiddleCenter : defaultTextAlign == ContentAlignment.MiddleLeft))
    isDefaultAligned = true;
   else
    isDefaultAligned = false;
  }
 }

 /// <summary>
 /// Control-Properties fuer Comboboxen
 /// </summary>
 public class ComboboxOptions : ControlPropertyClass
 {
  /*DropDownStyle*/
  private ComboBoxStyle defaultDropDownStyle;
  /*MaxDropDownItems*/
  private int defaultMaxDropDownItems;

  public ComboboxOptions(ComboBox assignedCombobox) :
   base(assignedCombobox)
  {
  }

  protected ComboBox AssignedCombobox
  {
   get { return assignedControl as ComboBox; }
  }

  /*
   ***** DropDownStyle ************************************************************
  */
  public virtual ComboBoxStyle DropDownStyle
  {
   // Same forwarding pattern as the other wrappers: the combo box holds the value and only the
   // snapshot lives here.
   get { return AssignedCombobox.DropDownStyle; }
   set
   {
    if (value != AssignedCombobox.DropDownStyle)
    {
     AssignedCombobox.DropDownStyle = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("DropDownStyle"));
    }
   }
  }
  private void ResetDropDownStyle()
  {
   this.DropDownStyle = defaultDropDownStyle;
  }

  private bool ShouldSerializeDropDownStyle()
  {
   return !(DropDownStyle == defaultDropDownStyle);
  }


  /*
   ***** MaxDropDownItems ************************************************************
  */
  public virtual int MaxDropDownItems
  {
   get { return AssignedCombobox.MaxDropDownItems; }
   set
   {
    if (value != AssignedCombobox.MaxDropDownItems)
    {
     AssignedCombobox.MaxDropDownItems = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("MaxDropDownItems"));
    }
   }
  }
  private void ResetMaxDropDownItems()
  {
   this.MaxDropDownItems = defaultMaxDropDownItems;
  }

  private bool ShouldSerializeMaxDropDownItems()
  {
   return !(MaxDropDownItems == defaultMaxDropDownItems);
  }

  public virtual int DropDownWidth
  {
   // Has no snapshot of its own. Its default is the combo box's Width, read afresh each time Reset
   // or ShouldSerialize runs.
   get { return AssignedCombobox.DropDownWidth; }
   set
   {
    if (value != AssignedCombobox.DropDownWidth)
    {
     AssignedCombobox.DropDownWidth = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("DropDownWidth"));
    }
   }
  }
  private void ResetDropDownWidth()
  {
   // Example: with Width 120 and DropDownWidth 200 the value is serialized, and a reset sets it to
   // 120. If Width later becomes 200, the same drop-down width is no longer serialized.
   this.DropDownWidth = AssignedCombobox.Width;
  }

  private bool ShouldSerializeDropDownWidth()
  {
   return !(DropDownWidth == AssignedCombobox.Width);
  }

  public override void InitializeDefaultValues()
  {
   // Leaves DropDownWidth out because its default comes from Width at the moment of use.
   base.InitializeDefaultValues();
   defaultDropDownStyle = AssignedCombobox.DropDownStyle;
   defaultMaxDropDownItems = AssignedCombobox.MaxDropDownItems;
  }
 }


 /// <summary>
 /// Control-Properties fuer erweiterte Labels
 /// </summary>
 public class AdvancedLabelOptions : ControlPropertyClass
 {
  /*MultiLine*/
  private bool defaultMultiLine;

  /*Ellipsis*/
  private AdvancedLabelEllipsis defaultEllipsis;

  /// <summary>
  /// Shows the label's ForceSingleLine flag inverted as MultiLine, alongside its Ellipsis setting.
  /// </summary>
  public AdvancedLabelOptions(AdvancedLabel assignedAdvancedLabel) :
   base(assignedAdvancedLabel)
  {
  }

  protected AdvancedLabel AssignedAdvancedLabel
  {
   get { return assignedControl as AdvancedLabel; }
  }

  /*
   ***** MultiLine ************************************************************
  */
  public virtual bool MultiLine
  {
   get { return !AssignedAdvancedLabel.ForceSingleLine; }
   set
   {
    // MultiLine is the negation of ForceSingleLine, so a value equal to ForceSingleLine means a
    // real change. With ForceSingleLine true, MultiLine reads false; setting it to true stores
    // ForceSingleLine false and raises the event, while setting it to false does nothing.
    if (value == AssignedAdvancedLabel.ForceSingleLine)
    {
     AssignedAdvancedLabel.ForceSingleLine = !value;

     OnPropertiesChanged(new PropertyChangedEventArgs("MultiLine"));
    }
   }
  }
  private void ResetMultiLine()
  {
   this.MultiLine = defaultMultiLine;
  }

  private bool ShouldSerializeMultiLine()
  {
   return !(MultiLine == defaultMultiLine);
  }


  /*
   ***** Ellipsis ************************************************************
  */
  public virtual AdvancedLabelEllipsis Ellipsis
  {
   get { return AssignedAdvancedLabel.Ellipsis; }
   set
   {
    if (value != AssignedAdvancedLabel.Ellipsis)
    {
     AssignedAdvancedLabel.Ellipsis = value;

     OnPropertiesChanged(new PropertyChangedEventArgs("Ellipsis"));
    }
   }
  }
  private void ResetEllipsis()
  {
   this.Ellipsis = defaultEllipsis;
  }

  private bool ShouldSerializeEllipsis()
  {
   return !(Ellipsis == defaultEllipsis);
  }

  /// <summary>
  /// Standartwerte speichern
  /// </summary>
  public override void InitializeDefaultValues()
  {
   base.InitializeDefaultValues();
   // Stored in the same inverted form the getter returns, so ShouldSerializeMultiLine compares the
   // two in the same terms.
   defaultMultiLine = !AssignedAdvancedLabel.ForceSingleLine;
   defaultEllipsis = AssignedAdvancedLabel.Ellipsis;
  }
 }


}
