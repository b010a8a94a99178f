/*
 * A Windows Forms label that draws its own text on top of a native static window. It uses GDI+
 * string drawing or GDI TextRenderer, depending on the UseCompatibleTextRendering setting.
 * Property setters store the alignment, ellipsis, single-line, border and mnemonic options; a
 * change then repaints, asks the parent to redo layout when AutoSize is on, or recreates the
 * window handle so CreateParams can apply new window styles. CreateTextFormatFlags and
 * CreateStringFormat turn the same options into each engine's format, which painting,
 * preferred-size measurement, trim detection and line-height measurement all use. Mouse input is
 * passed on to an optional remote mouse client, tooltip events are raised only when a tooltip or
 * trimmed text exists, and accessibility data is created on first use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using Ex = PrireLin.Components.GUI.NativeControls.Classes;

using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using PrireLin.Components.GUI.NativeControls.Design;
namespace PrireLin.Components.GUI.NativeControls
{    
    /// <summary>
    /// The toolbox shows this control with the standard Label icon, the designer is
    /// ControlAutoSizeDesigner, and Text is the property selected first in the property grid.
    /// </summary>
    [
    ToolboxItem( true ),
    Designer( typeof( ControlAutoSizeDesigner ) ),
    DefaultProperty( "Text" ),
    ToolboxBitmap( typeof( System.Windows.Forms.Label ) ),
    ]
    public class AdvancedLabel : ControlEx, IAccessibilityStoreControl, ITooltipClient, IAutoSizeControl
    {
        #region Constructor/Destructor

        /// <summary>
        /// Sets up a self-painted, non-focusable label that sizes itself to its content by default.
        /// </summary>
        public AdvancedLabel( )
        {
            // UserPaint means OnPaint draws all text itself. DoubleBuffer avoids flicker, and
            // transparent back colors are allowed so the disabled-state painting can look through
            // to an ancestor's color.
            SetStyle( ControlStyles.UserPaint | 
                ControlStyles.SupportsTransparentBackColor | 
                ControlStyles.DoubleBuffer, true );
            // A label never takes focus by itself; ProcessMnemonic passes focus on to the next
            // control instead.
            SetStyle( ControlStyles.Selectable, false );  
            // Alignment and wrapping depend on the client size, so any resize repaints the whole
            // label rather than only the newly exposed area.
            SetStyle( ControlStyles.ResizeRedraw, true );  

            TabStop = false;

            // GrowAndShrink matches the DefaultValue declared on AutoSizeMode, so the designer
            // does not write it out unless changed.
            SetAutoSizeMode( AutoSizeMode.GrowAndShrink );
        }

        protected override void Dispose( bool disposing )
        {
            // The only thing the components container ever holds is the copy context menu created
            // by CopyContextMenuEnabled. It stays null until that menu is first needed.
            if( disposing && (components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Native Rendering and Parentig

        /// <summary>
        /// Builds the native window as a STATIC control whose border and prefix handling come from
        /// window styles. Because of this, BorderStyle, Fixed3dBorderStyle and UseMnemonic must
        /// call RecreateHandle for a change to take effect.
        /// </summary>
        protected override CreateParams CreateParams
        {
            [ System.Security.Permissions.SecurityPermission( System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode ) ]
            get 
            {
                CreateParams parent = base.CreateParams;
                parent.ClassName = "STATIC";
                parent.Style |= 0x0000000D; // SS_OWNERDRAW
                // remove WS_EX_RIGHT
                parent.ExStyle &= ~0x00001000;
                // FixedSingle adds a plain border. Fixed3D uses the sunken static style for the
                // Thin variant and a client edge otherwise. None adds no border style.
                switch( BorderStyle )
                {
                    case BorderStyle.FixedSingle:
                        parent.Style |= NativeMethods.WS_BORDER;
                        break;
                    case BorderStyle.Fixed3D:
                        if( fixed3dBorderStyle == AdvancedLabel3DBorderStyle.Thin )
                        {
                            parent.Style |= NativeMethods.SS_SUNKEN;
                        }
                        else
                        {
                            parent.ExStyle |= 0x00000200; // WS_EX_CLIENTEDGE
                        }
                        break;
                }
                // With mnemonics off, the native static control also treats '&' as a literal
                // character, which agrees with NoPrefix in the text format flags.
                if( !UseMnemonic )
                {
                    parent.Style |= NativeMethods.SS_NOPREFIX;
                }

                return parent; 
            }
        }

        /// <summary>
        /// Answers hit tests directly from the label's bounds in its parent, so the pointer counts
        /// as over the label wherever it falls inside those bounds; every other message gets
        /// default handling.
        /// </summary>
        [ System.Security.Permissions.SecurityPermission( System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode ) ]
        protected override void WndProc( ref Message m )
        {
            // Fix bug: AdvancedLabel does not trigger MouseEnter/Leave events when on top of forms/panels
            if( m.Msg == NativeMethods.WM_NCHITTEST && this.Parent != null )
            {
                // Convert screen coordinate to Parent container coordinate
                Point pt = Parent.PointToClient( new Point( unchecked( (int)m.LParam.ToInt64() ) ) );
                // Bounds are in parent coordinates. For example, with the parent client origin at
                // screen (100,200) and Bounds (10,10,50,20), a cursor at screen (130,215) maps to
                // (30,15), which is inside. A cursor at (170,215) maps to (70,15), which is
                // outside.
                if( this.Bounds.Contains( pt ) )
                {
                    m.Result = (IntPtr)1; // HTCLIENT
                    return;
                }
                // A point outside the bounds is reported as hitting nothing, so the message is not
                // treated as over this window.
                m.Result = (IntPtr)NativeMethods.HTNOWHERE;
                return;
            }
            base.WndProc( ref m );
        }
        
        #endregion

        #region Event Declarations

        /// <summary>
        /// Each static object is a key into the Events list. Its identity alone selects the handler
        /// list, so the keys must stay unique and never be reassigned.
        /// </summary>
        static readonly object EVENT_TooltipMouseEnter = new object( );
        static readonly object EVENT_TooltipMouseLeave = new object( );
        static readonly object EVENT_TooltipHelpRequested = new object( );

        static readonly object EVENT_TextAlignChanged = new object( );
        static readonly object EVENT_ForceSingleLineChanged = new object( );
        static readonly object EVENT_EllipsisChanged = new object( );
        static readonly object EVENT_BorderStyleChanged = new object( );
        /// <summary>
        /// Custom events kept in the Events list instead of delegate fields, so a label with no
        /// subscribers uses no per-instance storage for them.
        /// </summary>
        public event EventHandler TextAlignChanged
        {
            add{ Events.AddHandler( EVENT_TextAlignChanged, value ); }
            remove{ Events.RemoveHandler( EVENT_TextAlignChanged, value ); }
        }
        public event EventHandler BorderStyleChanged
        {
            add{ Events.AddHandler( EVENT_BorderStyleChanged, value ); }
            remove{ Events.RemoveHandler( EVENT_BorderStyleChanged, value ); }
        }
        public event EventHandler ForceSingleLineChanged
        {
            add{ Events.AddHandler( EVENT_ForceSingleLineChanged, value ); }
            remove{ Events.RemoveHandler( EVENT_ForceSingleLineChanged, value ); }
        }
        public event EventHandler EllipsisChanged
        {
            add{ Events.AddHandler( EVENT_EllipsisChanged, value ); }
            remove{ Events.RemoveHandler( EVENT_EllipsisChanged, value ); }
        }
        
        /// <summary>
        /// Hides base events that make no sense for a label from the designer and IntelliSense.
        /// Subscriptions still go to the base event, so code that attaches a handler keeps working.
        /// </summary>
        [ EditorBrowsable( EditorBrowsableState.Never ), Browsable( false ) ]
        new
        public event EventHandler BackgroundImageChanged
        {
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }
        
        [ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
        new
        public event EventHandler ImeModeChanged
        {
            add { base.ImeModeChanged += value; }
            remove { base.ImeModeChanged -= value; }
        }

        [ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
        new
        public event KeyEventHandler KeyDown
        {
            add { base.KeyDown += value; }
            remove { base.KeyDown -= value; }
        }

        [ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
        new
        public event KeyPressEventHandler KeyPress
        {
            add { base.KeyPress += value; }
            remove { base.KeyPress -= value; }
        }

        [ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
        new
        public event KeyEventHandler KeyUp
        {
            add { base.KeyUp += value; }
            remove { base.KeyUp -= value; }
        }
        
        [ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
        new
        public event EventHandler TabStopChanged
        {
            add { base.TabStopChanged += value; }
            remove { base.TabStopChanged -= value; }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether the control is automatically resized to display its
        /// entire contents.
        /// </summary>
        /// <value></value>
        /// <returns>true if the control adjusts its width and height automatically; otherwise, false. The default is false.</returns>
        /// <PermissionSet>
        /// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="*AllFiles*" PathDiscovery="*AllFiles*"/>
        /// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode"/>
        ///     <IPermission class="System.Diagnostics.PerformanceCounterPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
        /// </PermissionSet>
        [ 
        Browsable( true ),
        DefaultValue( false ),
        EditorBrowsable( EditorBrowsableState.Always ),
        RefreshProperties( RefreshProperties.All ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
        ]
        public override bool AutoSize 
        {
            // Overridden only for its attributes: it appears in the designer and refreshes the
            // whole property grid when changed. Storage and behavior stay in the base class.
            get{ return base.AutoSize; }
            set{ base.AutoSize = value; }
        }
        [ 
        Category( "Layout" ),
        DefaultValue( typeof( AutoSizeMode ), "GrowAndShrink" )
        ]
        public virtual AutoSizeMode AutoSizeMode 
        {
            // Makes Control's protected auto-size mode public. The parent is asked to relayout
            // only when AutoSize is on, since otherwise the mode has no effect on size.
            get{ return GetAutoSizeMode(); }
            set 
            {
                if( value != GetAutoSizeMode() )
                {
                    SetAutoSizeMode( value );
                    if( AutoSize && Parent != null )
                    {
                        Parent.PerformLayout( this, "AutoSize" );
                    }
                }
            }
        }

        #region AutoSizeDirection

        /// <summary>
        /// Backing value for AutoSizeDirection. This class only stores it and triggers relayout
        /// when it changes.
        /// </summary>
        AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;
        [ 
        Category( "Layout" ),
        DefaultValue( AutoSizeDirection.Both )
        ]
        public AutoSizeDirection AutoSizeDirection
        {
            get{ return autoSizeDirection; }
            set
            {
                if( value != autoSizeDirection )
                {
                    autoSizeDirection = value;
                    if( AutoSize && Parent != null )
                    {
                        Parent.PerformLayout( this, "AutoSize" );
                    }
                }
            }
        }

        #endregion

        #region Text

        [ Editor( typeof( System.ComponentModel.Design.MultilineStringEditor ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
        public override string Text 
        {
            get { return base.Text; }
            set
            {
                // Null becomes the empty string, so the base property and the later comparison
                // always see a string.
                if( value == null )
                {
                    value = string.Empty;
                }
                // Assigning the same text again is skipped, so TextChanged, with its relayout and
                // repaint in OnTextChanged, fires only on a real change.
                if( value != Text )
                {
                    base.Text = value;
                }
            }
        }
        /// <summary>
        /// Text as passed to TextRenderer. The GDI+ paths use Text directly.
        /// </summary>
        string DisplayText
        {
            get
            {
                // On Windows with a major version below 6, trailing carriage returns and line
                // feeds are cut before measuring or drawing, so "Name\r\n" becomes "Name". On
                // version 6 and later the text is used unchanged.
                if( Environment.OSVersion.Version.Major < 6 )
                {
                    char[] removeChars = new char[] { '\r', '\n' };
                    return this.Text.TrimEnd( removeChars );
                }
                else
                {
                    return Text;
                }
            }
        }

        #endregion

        #region Ellipsis

        AdvancedLabelEllipsis ellipsis = AdvancedLabelEllipsis.None;
        [ 
        Category( "Behavior" ),
        DefaultValue( AdvancedLabelEllipsis.None )
        ]
        public AdvancedLabelEllipsis Ellipsis
        {
            get{ return ellipsis; }
            set 
            { 
                // Ellipsis only affects drawing, because measurement always builds formats with
                // setEllipsis false. OnEllipsisChanged therefore repaints and does not relayout.
                if( value != ellipsis )
                {
                    ellipsis = value; 
                    OnEllipsisChanged( EventArgs.Empty );
                }
            }
        }

        #endregion

        #region ForceSingleLine

        bool forceSingleLine = false;
        [ 
        Category( "Behavior" ),
        DefaultValue( false ),
        RefreshProperties( RefreshProperties.All )
        ]
        public bool ForceSingleLine
        {
            get{ return forceSingleLine; }
            set 
            { 
                // OnForceSingleLineChanged both relayouts and repaints, because single-line mode
                // changes the measured height.
                if( value != forceSingleLine )
                {
                    forceSingleLine = value; 
                    OnForceSingleLineChanged( EventArgs.Empty );
                }
            }
        }

        #endregion

        #region TextAlign

        ContentAlignment textAlign = ContentAlignment.TopLeft;
        [ 
        Category( "Appearance" ),
        DefaultValue( ContentAlignment.TopLeft )
        ]
        public virtual ContentAlignment TextAlign
        {
            get { return textAlign; }
            set 
            {
                // Only defined single values are accepted; for example, (ContentAlignment)3
                // throws. This keeps at most one row mask and one column mask matching in the
                // format builders.
                if( !Enum.IsDefined( typeof( ContentAlignment ), value ) )
                {
                    throw new InvalidEnumArgumentException( "value", (int) value, typeof( ContentAlignment ) );
                }
                if( textAlign != value )
                {
                    textAlign = value; 
                    OnTextAlignChanged( EventArgs.Empty );
                }
            }
        }

        #endregion

        #region KeepOneLineOnAutoSize

        bool keepOneLineOnAutoSize = false;
        [ 
        Category( "Behavior" ),
        DefaultValue( false )
        ]
        public bool KeepOneLineOnAutoSize
        {
            get{ return keepOneLineOnAutoSize; }
            set 
            { 
                if( value != keepOneLineOnAutoSize )
                {
                    keepOneLineOnAutoSize = value; 
                    // The option only changes how empty text is measured in GetPreferredSize, so
                    // relayout is needed only while Text is empty.
                    if(
                        AutoSize && 
                        String.IsNullOrEmpty( Text ) &&
                        Parent != null
                        )
                    {
                        Parent.PerformLayout( this, "AutoSize" );
                    }
                }
            }
        }

        #endregion

        #region UseCompatibleTextRendering

        BooleanSetting useCompatibleTextRendering = BooleanSetting.Auto;
        /// <summary>
        /// Gets or sets whether this control should use the old TextRenderer.MeasureString GDI+ text rendering engine or the new one
        /// </summary>
        /// <remarks>This is mainly a work around for the GDI+/ClearType BUG!</remarks>
        [
        Category( "Behavior" ),
        DefaultValue( BooleanSetting.Auto )
        ]
        public BooleanSetting UseCompatibleTextRendering
        {
            get{ return useCompatibleTextRendering; }
            set
            {
                // Switching engines changes both measurement and drawing, so the label relayouts
                // when AutoSize is on and repaints in every case.
                if( value != useCompatibleTextRendering )
                {
                    useCompatibleTextRendering = value;
                    if( AutoSize && Parent != null )
                    {
                        Parent.PerformLayout( this, "UseCompatibleTextRendering" );
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets whether this control should use the old TextRenderer.MeasureString GDI+ text rendering engine or the new one
        /// </summary>
        /// <remarks>This is mainly a work around for the GDI+/ClearType BUG!</remarks>
        protected bool UseCompatibleTextRendering_
        {
            get 
            {
                // Resolves the three-way setting to a flag that every measuring and painting path
                // checks. Auto defers to the environment-wide default, while True and False force
                // GDI+ or TextRenderer.
                if( useCompatibleTextRendering == BooleanSetting.Auto )
                {
                    return DotNetEnvironment.UseCompatibleTextRenderingDefault;
                }
                else if( useCompatibleTextRendering == BooleanSetting.True )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region BorderStyle, Fixed3dBorderStyle

        BorderStyle borderStyle = BorderStyle.None;
        [ 
        Category( "Appearance" ),
        DefaultValue( BorderStyle.None )
        ]
        public virtual BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set 
            {
                // Rejects undefined border values before they reach the style switch in
                // CreateParams.
                if( !Enum.IsDefined( typeof( BorderStyle ), value ) )
                {
                    throw new InvalidEnumArgumentException( "value", (int) value, typeof( BorderStyle ) );
                }
                if( value != borderStyle )
                {
                    // OnBorderStyleChanged recreates the handle because the border is a window
                    // style.
                    borderStyle = value; 
                    OnBorderStyleChanged( EventArgs.Empty );
                }
            }
        }
        AdvancedLabel3DBorderStyle fixed3dBorderStyle = AdvancedLabel3DBorderStyle.Default;
        [ 
        Category( "Appearance" ),
        DefaultValue( AdvancedLabel3DBorderStyle.Default )
        ]
        public AdvancedLabel3DBorderStyle Fixed3dBorderStyle
        {
            get{ return fixed3dBorderStyle; }
            set
            { 
                // Not range-checked. It only affects styles when BorderStyle is Fixed3D, but any
                // change still recreates the handle.
                if( value != fixed3dBorderStyle )
                {
                    fixed3dBorderStyle = value; 
                    OnBorderStyleChanged( EventArgs.Empty );
                }
            }
        }
        #endregion

        #region UseMnemonic

        bool useMnemonic = true;
        [ 
        Category( "Appearance" ),
        DefaultValue( true )
        ]
        public bool UseMnemonic
        {
            get{ return useMnemonic; }
            set 
            { 
                if( value != useMnemonic )
                {
                    useMnemonic = value; 
                    // The prefix style is fixed when the window is created, so the handle is
                    // rebuilt. The format builders read UseMnemonic again on each measure and
                    // paint.
                    RecreateHandle();
                }
            }
        }

        #endregion

        #region CopyContextMenuEnabled & ContextMenu
        /// <summary>
        /// Container that owns the copy menu so that Dispose releases it along with the label.
        /// </summary>
        IContainer components = null;
        ContextMenuStrip contextMenu = null;
        bool copyContextMenuEnabled = false;
        [ 
        Category( "Behavior" ),
        DefaultValue( false )
        ]
        public bool CopyContextMenuEnabled
        {
            get{ return copyContextMenuEnabled; }
            set 
            { 
                if( value != copyContextMenuEnabled )
                {
                    copyContextMenuEnabled = value;
                    copyContextMenuEnabled = value; 
                    // The menu is built once, the first time it is enabled, and reused after that.
                    // Disabling only detaches it from ContextMenuStrip and keeps it for later.
                    if( copyContextMenuEnabled )
                    {
                        if( contextMenu == null )
                        {
                            if( components == null )
                            {
                                components = new Container();
                            }
                            contextMenu = new ContextMenuStrip( components );
                            contextMenu.Items.Add( "Copy to clipboard", null, delegate( object sender, EventArgs e )
                            {
                                // Copies the label's current Text when the item is clicked.
                                // Nothing is copied when the text is empty.
                                if( !String.IsNullOrEmpty( Text ) )
                                {
                                    Clipboard.SetText( Text );
                                }
                            } );
                        }
                        ContextMenuStrip = contextMenu;
                    }
                    else
                    {
                        ContextMenuStrip = null;
                    }
                }
            }
        }
        #endregion

        #region Tooltip

        /// <summary>
        /// Explicit tooltip text. When it is set, GetTooltip shows it in preference to the trimmed
        /// label text.
        /// </summary>
        string tooltip = null;
        [ DefaultValue( null ) ]
        public string Tooltip
        {
            get{ return tooltip; }
            set{ tooltip = value; }
        }

        bool showTooltipOnEllipsis = true;
        [ DefaultValue( true ) ]
        public bool ShowTooltipOnEllipsis
        {
            get{ return showTooltipOnEllipsis; }
            set{ showTooltipOnEllipsis = value; }
        }

        /// <summary>
        /// True when a non-empty explicit tooltip exists or the non-empty text no longer fits. It
        /// gates the tooltip enter, leave and help events.
        /// </summary>
        bool TooltipRequired
        {
            get
            {
                // IsTextTrimmed measures text, so each evaluation costs a measurement.
                return
                    (tooltip != null && tooltip.Length > 0) ||
                    (Text != null && Text.Length > 0 && IsTextTrimmed());
            }
        }

        #endregion

        #region FocusControl

        /// <summary>
        /// A related control, usually the one the label describes, whose focus also makes the label
        /// draw its focus rectangle.
        /// </summary>
        Control focusControl = null;
        [ 
        Category( "Behavior" ),
        DefaultValue( null )
        ]
        public Control FocusControl
        {
            get{ return focusControl; }
            set
            {
                if( value != focusControl )
                {
                    // The handlers are detached from the old control before switching. Otherwise
                    // the old control would keep repainting this label and keep it reachable
                    // through its delegates.
                    if( focusControl != null )
                    {
                        focusControl.GotFocus -= new EventHandler( FocusControl_GotFocus );
                        focusControl.LostFocus -= new EventHandler( FocusControl_LostFocus );
                    }

                    focusControl = value;

                    if( focusControl != null )
                    {
                        focusControl.GotFocus += new EventHandler( FocusControl_GotFocus );
                        focusControl.LostFocus += new EventHandler( FocusControl_LostFocus );
                    }
                }
            }
        }

        #endregion

        #region MouseControl

        IRemoteMouseClient mouseControl = null;
        [ 
        Category( "Behavior" ),
        DefaultValue( null )
        ]
        public IRemoteMouseClient MouseControl
        {
            get{ return mouseControl; }
            set
            {
                if( value != mouseControl )
                {
                    mouseControl = value;
                    // Double-click handling follows what the client asks for. Setting the client
                    // to null leaves the style as it was.
                    if( mouseControl != null )
                    {
                        SetStyle( ControlStyles.StandardDoubleClick, mouseControl.WantDoubleClick );
                    }
                }
            }
        }

        /// <summary>
        /// When set, a click or mouse press moves focus to the mouse client, provided that client
        /// is a Control.
        /// </summary>
        bool focusMouseControlOnClick = false;
        [ 
        Category( "Behavior" ),
        DefaultValue( false )
        ]
        public bool FocusMouseControlOnClick
        {
            get{ return focusMouseControlOnClick; }
            set{ focusMouseControlOnClick = value; }
        }

        #endregion

        #region Overrides

        protected override Size DefaultSize
        {
            get
            {
                // Initial size of a new label before any layout or explicit size.
                return new Size( 100, 23 );
            }
        }

        protected override Padding DefaultPadding
        {
            get
            {
                // Default padding reserves 3 pixels at the bottom. The content rectangle excludes
                // this space for both drawing and trim detection.
                return new Padding( 0, 0, 0, 3 );
            }
        }
        
        protected override ImeMode DefaultImeMode
        {
            // A label takes no text input, so the input method editor is off by default.
            get{ return ImeMode.Disable; }
        }        

        // We don't want them on the designer.
        [ 
        Browsable( false ), 
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
        ]
        public override Image BackgroundImage
        {
            get{ return base.BackgroundImage; }
            set{ base.BackgroundImage = value; }
        }
        
        // We don't want them on the designer.
        [ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
        public new ImeMode ImeMode
        {
            get{ return base.ImeMode; }
            set{ base.ImeMode = value; }
        }
        
        // We don't want them on the designer.
        [ 
        Browsable( false ), 
        EditorBrowsable( EditorBrowsableState.Never ),
        DefaultValue( false )
        ]
        public new bool TabStop
        {
            // Default false matches the value set in the constructor.
            get{ return base.TabStop; }
            set{ base.TabStop = value; }
        }
        
        // We don't want them on the designer.
        [ 
        Browsable( false ), 
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        DefaultValue( null )
        ]
        public new string AccessibleName
        {
            get
            {
                return base.AccessibleName;
            }
            set
            {
                base.AccessibleName = value;
            }
        }
        
        // We don't want them on the designer.
        [ 
        Browsable( false ), 
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        DefaultValue( AccessibleRole.Default )
        ]
        public new AccessibleRole AccessibleRole
        {
            get
            {
                return base.AccessibleRole;
            }
            set
            {
                base.AccessibleRole = value;
            }
        }
        
        
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Lets subclasses give a different font for drawing than for measuring.
        /// </summary>
        protected enum FontUsage
        {
            Display,
            Measurement,
        }
        /// <summary>
        /// The base version returns Font for both uses. Overrides affect GetPreferredSize, OnPaint
        /// and GetLinesHeight, but not IsTextTrimmed, which uses Font directly.
        /// </summary>
        protected virtual Font GetFont( FontUsage usage )
        {
            return Font;
        }
        protected virtual Color GetColor()
        {
            // Disabled text uses the system gray. OnPaint pairs it with a lighter copy offset by
            // one pixel.
            if( Enabled )
            {
                return ForeColor;
            }
            else
            {
                return SystemColors.GrayText;
            }
        }

        protected virtual Size ClientSizeToContentSize( Size clientSize )
        {
            // Removes total horizontal and vertical padding. With the default padding, a 100x23
            // client becomes 100x20. A client smaller than the padding gives negative sizes.
            clientSize -= this.Padding.Size;
            return clientSize;
        }
        protected virtual Rectangle ClientRectToContentRect( Rectangle clientRect )
        {
            // Moves the origin by the left and top padding and shrinks by the total padding. With
            // default padding, (0,0,100,23) becomes (0,0,100,20).
            return new Rectangle( 
                new Point( clientRect.Left + this.Padding.Left, clientRect.Top + this.Padding.Top ),
                ClientSizeToContentSize( clientRect.Size )
                );
        }
        
        /// <summary>
        /// Turns an outer size into the text area. It removes the non-client frame that
        /// SizeFromClientSize reports for the current styles, then 2 more pixels each way for the
        /// Thin 3D border, then the padding.
        /// </summary>
        protected virtual Size SizeToContentSize( Size bounds )
        {
            // SizeFromClientSize of an empty size yields just the frame thickness, so subtracting
            // it leaves the client size.
            bounds -= SizeFromClientSize( Size.Empty );
            if( borderStyle == BorderStyle.Fixed3D )
            {
                if( fixed3dBorderStyle == AdvancedLabel3DBorderStyle.Thin )
                {
                    bounds -= new Size( 2, 2 );
                }
            }

            return ClientSizeToContentSize( bounds );
        }
        
        
        #region TextFormatFlags/StringFormat creation
        
        /// <summary>
        /// Builds TextRenderer flags from the current options. setEllipsis adds trimming for
        /// drawing, and setSingleLine lets ForceSingleLine apply. Measurement for trim detection
        /// passes false for both, so the text always wraps there.
        /// </summary>
        TextFormatFlags CreateTextFormatFlags( bool setEllipsis, bool setSingleLine )
        {
            // The masks group the nine alignments by column and by row. Since TextAlign is always
            // a single defined value, at most one test per axis matches.
            const ContentAlignment anyRight = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
            const ContentAlignment anyCenter =  ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
            const ContentAlignment anyBottom =  ContentAlignment.BottomRight | ContentAlignment.BottomCenter | ContentAlignment.BottomLeft;
            const ContentAlignment anyMiddle = ContentAlignment.MiddleRight | ContentAlignment.MiddleCenter | ContentAlignment.MiddleLeft;

            TextFormatFlags flags = TextFormatFlags.TextBoxControl;

            if( ( TextAlign & anyRight ) != 0 )
            {
                flags |= TextFormatFlags.Right;
            }
            else if( ( TextAlign & anyCenter ) != 0 )
            {
                flags |= TextFormatFlags.HorizontalCenter;
            }
            else
            {
                // Left - default 
            }

            if( ( TextAlign & anyBottom ) != 0 )
            {
                flags |= TextFormatFlags.Bottom;
            }
            else if( ( TextAlign & anyMiddle ) != 0 )
            {
                flags |= TextFormatFlags.VerticalCenter;
            }
            else
            {
                // Top - default 
            }
            if( RightToLeft == RightToLeft.Yes )
            {
                flags |= TextFormatFlags.RightToLeft;
            }

            // NoPrefix shows '&' literally. HidePrefix still treats '&' as a mnemonic marker but
            // hides the underline while keyboard cues are off.
            if( !UseMnemonic )
            {
                flags |= TextFormatFlags.NoPrefix;
            }
            else if( !ShowKeyboardCues )
            {
                flags |= TextFormatFlags.HidePrefix;
            }

            // Example: MiddleRight with ForceSingleLine, setSingleLine true, mnemonics on and cues
            // hidden, and Character ellipsis gives TextBoxControl, Right, VerticalCenter,
            // HidePrefix, SingleLine and EndEllipsis.
            if( ForceSingleLine && setSingleLine )
            {
                flags |= TextFormatFlags.SingleLine;
            }
            else
            {
                flags |= TextFormatFlags.WordBreak;
            }
            
            if( setEllipsis )
            {
                // Ellipsis None adds no trimming flag.
                switch( ellipsis )
                {
                    case AdvancedLabelEllipsis.Character :
                        flags |= TextFormatFlags.EndEllipsis;
                        break;
                    case AdvancedLabelEllipsis.Word :
                        flags |= TextFormatFlags.WordEllipsis;
                        break;
                    case AdvancedLabelEllipsis.Path :
                        flags |= TextFormatFlags.PathEllipsis;
                        break;
                }
            }

            return flags;
        }
        /// <summary>
        /// GDI+ counterpart of CreateTextFormatFlags. It returns a new StringFormat that the caller
        /// must dispose; each caller in this class does so with using.
        /// </summary>
        StringFormat CreateStringFormat( bool setEllipsis, bool setSingleLine )
        {
            const ContentAlignment anyRight = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
            const ContentAlignment anyCenter =  ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
            const ContentAlignment anyBottom =  ContentAlignment.BottomRight | ContentAlignment.BottomCenter | ContentAlignment.BottomLeft;
            const ContentAlignment anyMiddle = ContentAlignment.MiddleRight | ContentAlignment.MiddleCenter | ContentAlignment.MiddleLeft;
                                    
            StringFormat format = new StringFormat();

            if( ( TextAlign & anyRight ) != 0 )
            {
                format.Alignment = StringAlignment.Far;
            }
            else if( ( TextAlign & anyCenter ) != 0 )
            {
                format.Alignment = StringAlignment.Center;
            }
            else
            {
                format.Alignment = StringAlignment.Near;
            }

            if( ( TextAlign & anyBottom ) != 0 )
            {
                format.LineAlignment = StringAlignment.Far;
            }
            else if( ( TextAlign & anyMiddle ) != 0 )
            {
                format.LineAlignment = StringAlignment.Center;
            }
            else
            {
                format.LineAlignment = StringAlignment.Near;
            }
            
            if( RightToLeft == RightToLeft.Yes )
            {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }

            // The three hotkey modes match the TextRenderer choice: literal '&', underline shown,
            // or underline hidden.
            if( !UseMnemonic )
            {
                format.HotkeyPrefix = HotkeyPrefix.None;
            }
            else if( ShowKeyboardCues )
            {
                format.HotkeyPrefix = HotkeyPrefix.Show;
            }
            else
            {
                format.HotkeyPrefix = HotkeyPrefix.Hide;
            }

            // Trailing spaces are counted while auto-sizing, so text ending in spaces gets a wider
            // preferred size.
            if( AutoSize )
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            }

            // For layout and drawing, ForceSingleLine stops wrapping. Otherwise LineLimit keeps
            // GDI+ from showing a partly visible last line. With setSingleLine false, neither flag
            // is set.
            if( setSingleLine )
            {
                if( ForceSingleLine )
                {
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                }
                else
                {
                    format.FormatFlags |= StringFormatFlags.LineLimit;
                }
            }

            if( setEllipsis )
            {
                switch( ellipsis )
                {
                    case AdvancedLabelEllipsis.Character :
                        format.Trimming = StringTrimming.EllipsisCharacter;
                        break;
                    case AdvancedLabelEllipsis.Word :
                        format.Trimming = StringTrimming.EllipsisWord;
                        break;
                    case AdvancedLabelEllipsis.Path :
                        format.Trimming = StringTrimming.EllipsisPath;
                        break;
                }
            }
            return format;
        }
        #endregion

        /// <summary>
        /// Reports whether the text, wrapped at the current content width, needs more height than
        /// is available. Overflow is found by height only. For example, with a 100x20 content area,
        /// text that wraps to two 15-pixel lines needs 30, so the result is true.
        /// </summary>
        public virtual bool IsTextTrimmed()
        {
            Size szNow = ClientSizeToContentSize( this.ClientSize );
            if( UseCompatibleTextRendering_ )
            {
                using( StringFormat format = CreateStringFormat( false, false ) )
                {
                    // Measures through the shared MeasurementGrahics graphics object, so no window
                    // device context is needed.
                    SizeF szF = Ex.MeasurementGrahics.Graphics.MeasureString( Text, Font, szNow.Width, format );
                    return ( szF.Height > szNow.Height );
                }
            }
            else
            {
                // Unlimited height lets TextRenderer report the full wrapped height for
                // comparison.
                Size sz = new Size( szNow.Width, int.MaxValue );
                sz = TextRenderer.MeasureText( DisplayText, Font, sz, CreateTextFormatFlags( false, false ) );
                return ( sz.Height > szNow.Height );
            }
        }

        /// <summary>
        /// Computes the auto-size result. It reduces the proposed width to the text area, measures
        /// the text there, and adds the frame and padding back.
        /// </summary>
        public override System.Drawing.Size GetPreferredSize( System.Drawing.Size proposedSize )
        {
            int proposedWidth = AutoSizeHelper.GetAutoSizeBounds( this, proposedSize ).Width;
            // Converting an empty outer size gives the negative of frame plus padding. For
            // example, a 2x2 frame with default padding gives (-2,-5).
            Size sizeScrollBars = this.SizeToContentSize( Size.Empty );
            // Adding the negative chrome turns the outer width into the text width. In the same
            // example, a proposed width of 200 becomes 198.
            proposedWidth += sizeScrollBars.Width;
            // A width of zero or less after removing chrome is treated as no width limit.
            if( proposedWidth <= 0 )
            {
                proposedWidth = int.MaxValue;
            }

            Size preferredSize;
            if( UseCompatibleTextRendering_ )
            {
                using( StringFormat format = CreateStringFormat( false, true ) )
                {
                    SizeF fsz;
                    // For an empty label kept one line high, a sample line sets the height and the
                    // width is zeroed. The label keeps its line height but takes no width.
                    if( keepOneLineOnAutoSize && String.IsNullOrEmpty( Text ) )
                    {
                        fsz = Ex.MeasurementGrahics.Graphics.MeasureString( LineHeightMeasurementString, GetFont( FontUsage.Measurement ), int.MaxValue, format );
                        fsz.Width = 0;
                    }
                    else
                    {
                        fsz = Ex.MeasurementGrahics.Graphics.MeasureString( Text, GetFont( FontUsage.Measurement ), proposedWidth, format );
                    }
                    // GDI+ returns fractional sizes, which are rounded up so the text is never
                    // clipped by a pixel.
                    preferredSize = new Size( (int)Math.Ceiling( fsz.Width ), (int)Math.Ceiling( fsz.Height ) );
                }
            }
            else
            {
                if( keepOneLineOnAutoSize && String.IsNullOrEmpty( Text ) )
                {
                    preferredSize = TextRenderer.MeasureText( LineHeightMeasurementString, GetFont( FontUsage.Measurement ), Ex.SizeUtils.MaxSize, CreateTextFormatFlags( false, true ) );
                    preferredSize.Width = 0;
                }
                else
                {
                    if( proposedWidth == 0 )
                    {
                        proposedWidth = int.MaxValue;
                    }
                    preferredSize = TextRenderer.MeasureText( DisplayText, GetFont( FontUsage.Measurement ), new Size( proposedWidth, int.MaxValue ), CreateTextFormatFlags( false, true ) );
                }
            }
            // Adds frame and padding back. Continuing the example, measured text of 150x15 becomes
            // 152x20.
            preferredSize -= sizeScrollBars;
            // AutoSizeHelper makes the final adjustment of the calculated size into the preferred
            // size.
            return AutoSizeHelper.CalculatedSize2PreferredSize( this, preferredSize );
        }

        /// <summary>
        /// Draws the text in the content rectangle with the engine chosen by
        /// UseCompatibleTextRendering_, then the focus rectangle, then the base Paint event.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            Rectangle rect = ClientRectToContentRect( ClientRectangle );

            // Maps the color to the nearest one the device can show.
            Color color = e.Graphics.GetNearestColor( GetColor() );

            Rectangle lightLightOffset = Rectangle.Empty;
            Color lightLightColor = SystemColors.Window;
            // Disabled text gets an embossed look. A light copy is drawn one pixel down and right,
            // under the gray text.
            if( !Enabled )
            {
                lightLightOffset = rect;
                lightLightOffset.Offset( 1, 1 );

                Control ctl;
                // Walks up from the label to the first control whose back color is not fully
                // transparent. The light copy is derived from that color, falling back to the
                // window color if none is found.
                for( ctl = this; ctl != null && ctl.BackColor.A == 0; ctl = ctl.Parent ) {}
                if( ctl != null )
                {
                    lightLightColor = ctl.BackColor;
                }
            }

            if( UseCompatibleTextRendering_ )
            {
                using( StringFormat format = CreateStringFormat( true, true ) )
                {
                    // The light copy is drawn first so the main text overlays it.
                    if( !lightLightOffset.IsEmpty )
                    {
                        e.Graphics.DrawString( Text, GetFont( FontUsage.Display ), new SolidBrush( ControlPaint.LightLight( lightLightColor ) ), lightLightOffset, format );
                    }
                    using( Brush brush = new SolidBrush( color ) )
                    {
                        e.Graphics.DrawString( Text, GetFont( FontUsage.Display ), brush, rect, format );
                    }
                }
            }
            else
            {
                TextFormatFlags format = CreateTextFormatFlags( true, true );
                if( !lightLightOffset.IsEmpty )
                {
                    TextRenderer.DrawText( e.Graphics, DisplayText, GetFont( FontUsage.Display ), lightLightOffset, ControlPaint.LightLight( lightLightColor ), format );
                }
                TextRenderer.DrawText( e.Graphics, DisplayText, GetFont( FontUsage.Display ), rect, color, format );
            }

            // The focus rectangle appears when the label itself or its FocusControl has focus, and
            // only while focus cues are shown.
            if( ShowFocusCues )
            {
                if( Focused || (focusControl != null && focusControl.Focused ) )
                {
                    ControlPaint.DrawFocusRectangle( e.Graphics, rect );
                }
            }            

            // The base call raises Paint after the text, so Paint handlers draw over it.
            base.OnPaint( e );
        }

        /// <summary>
        /// Sample text measured as one line to get a line height for a given font.
        /// </summary>
        const string LineHeightMeasurementString = "IKdljgy";
        /// <summary>
        /// Returns the pixel height of the given number of lines in the measurement font. For
        /// example, 3 gives three copies of the sample joined by two newlines. Zero or negative
        /// gives 0.
        /// </summary>
        public int GetLinesHeight( int lines )
        {
            int height = 0;
            if( lines > 0 )
            {
                StringBuilder sb = new StringBuilder( LineHeightMeasurementString );
                lines--;
                while( lines > 0 )
                {
                    sb.Append( Environment.NewLine );
                    sb.Append( LineHeightMeasurementString );
                    lines--;
                }
                // Wrapping formats are used so each newline starts a new line. An unbounded width
                // keeps the sample from wrapping further.
                if( UseCompatibleTextRendering_ )
                {
                    using( StringFormat format = CreateStringFormat( false, false ) )
                    {
                        SizeF fsz = Ex.MeasurementGrahics.Graphics.MeasureString( sb.ToString(), GetFont( FontUsage.Measurement ), int.MaxValue, format );
                        height = (int)Math.Ceiling( fsz.Height );
                    }
                }
                else
                {
                    height = TextRenderer.MeasureText( sb.ToString(), GetFont( FontUsage.Measurement ), Ex.SizeUtils.MaxSize, CreateTextFormatFlags( false, false ) ).Height ;
                }
            }
            return height;
        }

        /// <summary>
        /// Raises TextAlignChanged, then repaints. Alignment does not change the measured size, so
        /// no relayout is needed.
        /// </summary>
        protected virtual void OnTextAlignChanged( EventArgs e )
        {
            EventHandler handler = (EventHandler)Events[ EVENT_TextAlignChanged ];
            if( handler != null)
            {
                handler( this, e );
            }
            Invalidate();
        }
        protected virtual void OnEllipsisChanged( EventArgs e )
        {
            EventHandler handler = (EventHandler)Events[ EVENT_EllipsisChanged ];
            if( handler != null)
            {
                handler( this, e );
            }
            Invalidate();
        }
        /// <summary>
        /// Raises the event, relayouts when auto-sizing because the height can change, and
        /// repaints.
        /// </summary>
        protected virtual void OnForceSingleLineChanged( EventArgs e )
        {
            EventHandler handler = (EventHandler)Events[ EVENT_ForceSingleLineChanged ];
            if( handler != null)
            {
                handler( this, e );
            }
            if(
                AutoSize &&
                Parent != null
                )
            {
                Parent.PerformLayout( this, "ForceSingleLine" );
            }
            Invalidate();
        }
        /// <summary>
        /// Raises the event, then recreates the handle so CreateParams can apply the new border
        /// styles.
        /// </summary>
        protected virtual void OnBorderStyleChanged( EventArgs e )
        {
            EventHandler handler = (EventHandler)Events[ EVENT_BorderStyleChanged ];
            if( handler != null)
            {
                handler( this, e );
            }
            RecreateHandle();
        }

        /// <summary>
        /// New text changes the preferred size and the drawing, so it triggers relayout when
        /// auto-sizing and always repaints.
        /// </summary>
        protected override void OnTextChanged( EventArgs e )
        {
            base.OnTextChanged( e );
            if( AutoSize && Parent != null )
            {
                Parent.PerformLayout( this, "Text" );
            }
            Invalidate();
        }

        /// <summary>
        /// Repaints only when focus cues are shown, since only then does focus change the drawing.
        /// </summary>
        protected override void OnGotFocus( EventArgs e )
        {
            base.OnGotFocus( e );
            if( ShowFocusCues )
            {
                Invalidate();
            }
        }

        protected override void OnLostFocus( EventArgs e )
        {
            base.OnLostFocus( e );
            if( ShowFocusCues )
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Tooltip subscribers get the help request first, and only when a tooltip is due. The base
        /// HelpRequested event is raised afterward in every case.
        /// </summary>
        protected override void OnHelpRequested( HelpEventArgs hevent )
        {
            if( TooltipRequired )
            {
                ObjectHelpEventHandler handler = ( ObjectHelpEventHandler )Events[ EVENT_TooltipHelpRequested ];
                if( handler != null)
                {
                    handler( this, ObjectEventArgs.Empty, hevent );
                }
            }
            base.OnHelpRequested( hevent );
        }

        /// <summary>
        /// The remote mouse client hears about entry before the tooltip event is raised.
        /// </summary>
        protected override void OnMouseEnter( EventArgs e )
        {
            base.OnMouseEnter( e );
            if( mouseControl != null )
            {
                mouseControl.RemoteMouseEnter( e );
            }
            if( TooltipRequired )
            {
                ObjectEventHandler handler = ( ObjectEventHandler )Events[ EVENT_TooltipMouseEnter ];
                if( handler != null)
                {
                    handler( this, ObjectEventArgs.Empty );
                }
            }
        }

        protected override void OnMouseLeave( EventArgs e )
        {
            base.OnMouseLeave( e );
            if( mouseControl != null )
            {
                mouseControl.RemoteMouseLeave( e );
            }
            if( TooltipRequired )
            {
                ObjectEventHandler handler = ( ObjectEventHandler )Events[ EVENT_TooltipMouseLeave ];
                if( handler != null)
                {
                    handler( this, ObjectEventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Focus moves to the client before it sees the click, and only when the client is a
        /// Control.
        /// </summary>
        protected override void OnMouseClick( MouseEventArgs e )
        {
            base.OnMouseClick( e );
            if( mouseControl != null )
            {
                if( focusMouseControlOnClick )
                {
                    if( mouseControl is Control )
                    {
                        ((Control)mouseControl).Focus();
                    }
                }
                mouseControl.RemoteMouseClick( e );
            }
        }

        /// <summary>
        /// Same order as the click: focus first when requested, then the mouse-down is forwarded.
        /// </summary>
        protected override void OnMouseDown( MouseEventArgs e )
        {
            base.OnMouseDown( e );
            if( mouseControl != null )
            {
                if( focusMouseControlOnClick )
                {
                    if( mouseControl is Control )
                    {
                        ((Control)mouseControl).Focus();
                    }
                }
                mouseControl.RemoteMouseDown( e );
            }
        }

        protected override void OnMouseUp( MouseEventArgs e )
        {
            base.OnMouseUp( e );
            if( mouseControl != null )
            {
                // Passes whether the release point lies inside the label, so the client can tell a
                // release over the label from one elsewhere.
                mouseControl.RemoteMouseUp( e, ClientRectangle.Contains( e.Location ) );
            }
        }

        protected override void OnMouseMove( MouseEventArgs e )
        {
            base.OnMouseMove( e );
            if( mouseControl != null )
            {
                // Also passes whether the pointer is inside the client rectangle.
                mouseControl.RemoteMouseMove( e, ClientRectangle.Contains( e.Location ) );
            }
        }

        /// <summary>
        /// Handles the label's access key by moving focus to the control after it in the parent's
        /// tab order. For example, Text "&amp;Name" responds to Alt+N.
        /// </summary>
        protected override bool ProcessMnemonic( char charCode )
        {
            bool parentFocusOk = true;
            // The mnemonic is ignored if the label or any ancestor is disabled or hidden.
            for( Control ctl = this; ctl != null; ctl = ctl.Parent )
            {
                if( !ctl.Enabled || !ctl.Visible )
                {
                    parentFocusOk = false;
                    break;
                }
            }
            if( UseMnemonic && IsMnemonic( charCode, Text ) && parentFocusOk )
            {
                Control parent = this.Parent;
                if( parent != null )
                {
                    // Moves forward from the label to the next control, looking into nested
                    // containers without wrapping around. The parent is focused only if selection
                    // succeeded but focus did not end up inside it.
                    if(
                        parent.SelectNextControl( this, true, false, true, false ) &&
                        !parent.ContainsFocus
                        )
                    {
                        parent.Focus();
                    }
                }
                // The key counts as handled whenever the mnemonic matches, even when there is no
                // parent to move focus in.
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Focus changes on FocusControl repaint the label so its focus rectangle appears or
        /// disappears.
        /// </summary>
        void FocusControl_GotFocus( object sender, EventArgs e )
        {
            if( ShowFocusCues )
            {
                Invalidate();
            }
        }

        void FocusControl_LostFocus( object sender, EventArgs e )
        {
            if( ShowFocusCues )
            {
                Invalidate();
            }
        }
        
        #endregion

        #region MSAA custom accessibility

        /// <summary>
        /// Getting the store here also creates it on first use, which sets the accessible role and
        /// name.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return AccessibilityStore.GetAccessibilityInstance( this );
        }

        MsaaFramework.AccessibilityStore accessibilityStore = null;
        public event EventHandler AccessibilityStoreCreated;

        [Browsable(false)]
        public AccessibilityStore AccessibilityStore
        {
            // Created on first access. At that point the role becomes StaticText and the name
            // becomes the Text current at that moment; later text changes do not update the name
            // here.
            get
            {
                if( accessibilityStore == null )
                {
                    AccessibleRole = AccessibleRole.StaticText;
                    AccessibleName = Text;
                    accessibilityStore = new AccessibilityStore();
                    
                    // Listeners are told once, right after creation.
                    if (this.AccessibilityStoreCreated != null)
                        this.AccessibilityStoreCreated(this, EventArgs.Empty);
                }
                return accessibilityStore;
            }
        }
        [Browsable(false)]
        public bool IsAccessibilityStoreCreated
        {
            // Lets callers check for the store without creating it.
            get
            {
                return ( accessibilityStore != null );
            }
        }
        #endregion
        
        #region ITooltipClient Members

        /// <summary>
        /// Raised from OnMouseEnter only while TooltipRequired is true.
        /// </summary>
        public event ObjectEventHandler TooltipMouseEnter
        {
            add{ Events.AddHandler( EVENT_TooltipMouseEnter, value ); }
            remove{ Events.RemoveHandler( EVENT_TooltipMouseEnter, value ); }
        }

        public event ObjectEventHandler TooltipMouseLeave
        {
            add{ Events.AddHandler( EVENT_TooltipMouseLeave, value ); }
            remove{ Events.RemoveHandler( EVENT_TooltipMouseLeave, value ); }
        }

        public event ObjectHelpEventHandler TooltipHelpRequested
        {
            add{ Events.AddHandler( EVENT_TooltipHelpRequested, value ); }
            remove{ Events.RemoveHandler( EVENT_TooltipHelpRequested, value ); }
        }

        /// <summary>
        /// Chooses the tooltip content. An explicit tooltip is the body, with the full label text
        /// as caption if the label text is trimmed. With no explicit tooltip, trimmed text alone
        /// becomes the body. If there is neither, the result is null.
        /// </summary>
        public ITooltipTemplate GetTooltip( ObjectEventArgs destObject, TooltipEvent ttEvent )
        {
            TooltipTemplate template = null;
            // Measured once here and reused by both branches.
            bool isTrimmed = ( !String.IsNullOrEmpty( Text ) && IsTextTrimmed() );
            if( tooltip != null && tooltip.Length > 0 )
            {
                template = TooltipTemplate.CreateByEvent( ttEvent, this );
                template.Text = tooltip;
                if( isTrimmed )
                {
                    template.Caption = Text;
                }
            }
            else if( isTrimmed )
            {
                template = TooltipTemplate.CreateByEvent( ttEvent, this );
                template.Text = Text;
            }
            return template;
        }

        #endregion
    }
}
