using System;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTooltip
{
    /// <summary>
    /// Represents a template for <see cref="ITooltip"/> instances
    /// </summary>
    public class TooltipTemplate : ITooltipTemplate, ICloneable
    {
        // Properties
        private TooltipType type = TooltipType.ClassicTooltip;
        /// <summary>
        /// Defaults used by every factory that builds a new instance: a classic tooltip at the
        /// mouse, a 300 pixel maximum width, and empty help link text, help file and help
        /// parameters. Caption, text and icon start as null.
        /// </summary>
        private string caption;
        private string text;
        private string helplinkText = string.Empty;
        private TooltipHelpOpenMode helpOpenMode;
        private string helpFile = string.Empty;
        private string helpOpenParams = string.Empty;
        private Image icon;
        private int maximumWidth = 300;
        private TooltipFadingStyle fading;
        private uint priority;
        private uint visibilityTime;
        private bool claimFocus;
        private Point positioningPoint;
        private Control positioningControl;
        private TooltipPosition position = TooltipPosition.Mouse;
        
        // Ambient property flags
        private bool isVisibilityTimeAmbient = true;
        /// <summary>
        /// Every value starts out marked as ambient. The factories that receive an explicit help
        /// link text, help file or help parameter clear the matching flag, so the given value is
        /// taken as it stands.
        /// </summary>
        private bool isIconAmbient = true;
        private bool isHelplinkTextAmbient = true;
        private bool isHelpFileAmbient = true;
        private bool isHelpOpenParamsAmbient = true;

        // state
        private TooltipStatus status;
        /// <summary>
        /// This field is only written by SetState, and only when the status actually changes.
        /// </summary>
        private int errorCode;
        
        // Events
        private EventHandler hide;


        #region Constructors

        /// <summary>
        /// Explicitely initializes a new instance of the <see cref="TooltipTemplate"/> class.
        /// </summary>
        public TooltipTemplate() {}

        #endregion


        /// <summary>
        /// Makes an exact copy of the tooltip template.
        /// </summary>
        /// <returns>An exact copy of the tooltip template.</returns>
        public object Clone()
        {
            // This is a shallow copy. The icon Image, the PositioningControl and the current Hide
            // subscriber list are shared with the source. Delegates are immutable, so handlers
            // added to one copy later do not reach the other. Status and ErrorCode are copied too.
            return MemberwiseClone();
        }


        #region Hide

        /// <summary>
        /// Occurs, when the tooltip controlled by this template becomes hidden.
        /// </summary>
        public event EventHandler Hide 
        {
            // Handlers are stored in the private field so that SetState can raise Hide directly.
            add { hide += value; }
            remove { hide -= value; }
        }

        #endregion


        #region Type

        /// <summary>
        /// Gets or sets the <see cref="TooltipType"/> applied to an instance created from this tooltip template.
        /// </summary>
        public TooltipType Type
        {
            get { return type; }
            set { type = value; }
        }

        #endregion

        #region PositioningControl

        /// <summary>
        /// Gets or sets the <see cref="Control"/> an instance created from this tooltip template
        /// should be relatively positioned to.
        /// </summary>
        /// <remarks>
        /// If the <see cref="Position"/> property of this tooltip template is set to <see cref="TooltipPosition.Control"/>,
        /// an instance created from this tooltip template will be positioned relative to the <see cref="Control"/> specified
        /// by the <see cref="PositioningControl"/> property, at the <see cref="Point"/> set by the <see cref="PositioningPoint"/>
        /// property.
        /// </remarks>
        /// <seealso cref="PositioningPoint"/>
        /// <seealso cref="Position"/>        
        public Control PositioningControl
        {
            get { return positioningControl; }
            set { positioningControl = value; }
        }

        #endregion

        #region PositioningPoint

        /// <summary>
        /// Gets or sets the client-point an instance created from this tooltip template should be positioned at.
        /// </summary>
        /// <remarks>
        /// If the <see cref="Position"/> property of this tooltip template is set to <see cref="TooltipPosition.Control"/>,
        /// an instance created from this tooltip template will be positioned relative to the <see cref="Control"/> specified
        /// by the <see cref="PositioningControl"/> property, at the <see cref="Point"/> set by the <see cref="PositioningPoint"/>
        /// property.
        /// </remarks>
        /// <seealso cref="PositioningControl"/>
        /// <seealso cref="PositioningPoint"/>
        /// <seealso cref="Position"/>
        public Point PositioningPoint
        {
            get { return positioningPoint; }
            set { positioningPoint = value;}
        }

        #endregion

        #region Position

        /// <summary>
        /// Gets or sets the position of an instance created from this tooltip template.
        /// </summary>
        public TooltipPosition Position
        {
            get { return position; }
            set { position = value; }
        }

        #endregion

        #region MaximumWidth

        /// <summary>
        /// Gets or sets the maximum width of an instance created from this tooltip template.
        /// </summary>
        /// <exception cref="ArgumentException">The assigned value is less than 0.</exception>
        public int MaximumWidth
        {
            get { return maximumWidth; }
            set 
            {         
                if (value < 0)
                {
                    throw new ArgumentException(@"'MaximumWidth' must be greater than or equal to zero.", "MaximumWidth");
                }

                maximumWidth = value;
            }
        }

        #endregion

        #region Caption

        /// <summary>
        /// Gets or sets the caption of an instance created from this tooltip template.
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        #endregion

        #region Text

        /// <summary>
        /// Gets or sets the text of an instance created from this tooltip template.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        #region HelplinkText

        /// <summary>
        /// Gets or sets the caption of the helplink of an instance created from this tooltip template.
        /// </summary>
        public string HelplinkText
        {
            get { return helplinkText; }
            set { helplinkText = value; }
        }

        #endregion

        #region IsHelplinkTextAmbient

        /// <summary>
        /// Gets or sets whether an instance created from this tooltip template interpretes the value set by
        /// the <see cref="HelplinkText"/> property as ambient.
        /// </summary>
        public bool IsHelplinkTextAmbient
        {
            get { return isHelplinkTextAmbient; }
            set { isHelplinkTextAmbient = value; }
        }

        #endregion

        #region HelpFile

        /// <summary>
        /// Gets or sets the URL of the file of the helplink, a help file created from this tooltip template opens with.
        /// </summary>
        public string HelpFile
        {
            get { return helpFile; }
            set { helpFile = value; }
        }

        #endregion

        #region IsHelpFileAmbient

        /// <summary>
        /// Gets or sets whether an instance created from this tooltip template interpretes the value set by
        /// the <see cref="HelpFile"/> property as ambient.
        /// </summary>
        public bool IsHelpFileAmbient
        {
            get { return isHelpFileAmbient; }
            set { isHelpFileAmbient = value; }
        }

        #endregion

        #region HelpOpenMode

        /// <summary>
        /// Gets or sets how a help file of the helplink of an instance created from this tooltip template is opened.
        /// </summary>
        public TooltipHelpOpenMode HelpOpenMode
        {
            get { return helpOpenMode; }
            set { helpOpenMode = value; }
        }

        #endregion

        #region HelpOpenParams
        
        /// <summary>
        /// Gets or sets an additional command string passed to the helpfile a helplink created from this tooltip template
        /// opens.
        /// </summary>        
        public string HelpOpenParams
        {
            get { return helpOpenParams; }
            set { helpOpenParams = value; }
        }

        #endregion

        #region IsHelpOpenParamsAmbient

        /// <summary>
        /// Gets or sets whether an instance created from this tooltip template interpretes the value set by
        /// the <see cref="HelpOpenParams"/> property as ambient.
        /// </summary>
        public bool IsHelpOpenParamsAmbient
        {
            get { return isHelpOpenParamsAmbient; }
            set { isHelpOpenParamsAmbient = value; }
        }

        #endregion

        #region Icon

        /// <summary>
        /// Gets or sets the icon of an instance created from this tooltip template.
        /// </summary>
        public Image Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        #endregion

        #region IsIconAmbient

        /// <summary>
        /// Gets or sets whether an instance created from this tooltip template interpretes the value set by
        /// the <see cref="Icon"/> property as ambient.
        /// </summary>
        public bool IsIconAmbient
        {
            get { return isIconAmbient; }
            set { isIconAmbient = value; }
        }

        #endregion

        #region Fading

        /// <summary>
        /// Gets or sets the <see cref="TooltipFadingStyle"/> an instance created from this tooltip template fades out with.
        /// </summary>
        public TooltipFadingStyle Fading
        {
            get { return fading; }
            set { fading = value; }
        }

        #endregion

        #region VisibilityTime

        /// <summary>
        /// Gets or sets the time an instance created from this tooltip template remains visible.
        /// </summary>
        public uint VisibilityTime
        {
            get { return visibilityTime; }
            set { visibilityTime = value; }
        }

        #endregion

        #region IsVisibilityTimeAmbient

        /// <summary>
        /// Gets or sets whether an instance created from this tooltip template interpretes the value set by
        /// the <see cref="VisibilityTime"/> property as ambient.
        /// </summary>
        public bool IsVisibilityTimeAmbient
        {
            get { return isVisibilityTimeAmbient; }
            set { isVisibilityTimeAmbient = value; }
        }

        #endregion

        #region ClaimFocus

        /// <summary>
        /// Gets or sets whether an instance created from this tooltip template claims focus when it is displayed.
        /// </summary>
        public bool ClaimFocus
        {
            get { return claimFocus; }
            set { claimFocus = value; }
        }

        #endregion

        #region Priority

        /// <summary>
        /// Gets or sets the priority of an instance created from this tooltip template.
        /// </summary>
        public uint Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        #endregion
        
        #region Visible

        /// <summary>
        /// Gets whether a tooltip instance created from this tooltip template is currently visible.
        /// </summary>
        public bool Visible
        {
            // Derived from Status alone; there is no separate visibility field.
            get { return (status == TooltipStatus.Visible); }
        }

        #endregion
        
        #region Status

        /// <summary>
        /// Gets the status of an instance created from this tooltip template.
        /// </summary>
        public TooltipStatus Status
        {
            get { return status; }
        }

        #endregion
        
        #region ErrorCode

        /// <summary>
        /// Gets the error code of the last error of an instance created from this tooltip template.
        /// </summary>
        public int ErrorCode
        {
            get { return errorCode; }
        }

        #endregion


        /// <summary>
        /// Changes the state of the tooltip template.
        /// </summary>
        /// <param name="status">The new <see cref="TooltipStatus"/> of the tooltip template.</param>
        /// <param name="errorCode">The error code of the last error that ocurred.</param>
        [System.ComponentModel.Browsable (false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetState (TooltipStatus status, int errorCode)
        {
            // A call that repeats the current status is ignored completely. Its errorCode is
            // dropped and Hide is not raised a second time.
            if (status != this.status)
            {
                // The old status has to be read before it is overwritten, or the transition away
                // from Visible could not be detected.
                bool wasVisible = (this.status == TooltipStatus.Visible);
                this.status = status;
                this.errorCode = errorCode;
                
                // Hide is raised for any change that leaves Visible, whatever the new status is.
                // It is never raised when a template becomes Visible.
                if ((wasVisible) && (hide != null))
                {
                    hide(this, EventArgs.Empty);
                }
            }
        }
        

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> according to the specified tooltip event.
        /// </summary>
        /// <param name="ttEvent">The tooltip event for which a <see cref="TooltipTemplate"/> shall be created.</param>
        /// <param name="tooltipControl">The control whose tooltip will the template be created for.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> which will result in an appropriate <see cref="ITooltip"/>-type after 
        /// creation depending on the specified tooltip event.</returns>
        public static TooltipTemplate CreateByEvent(TooltipEvent ttEvent, Control tooltipControl)
        {
            // return based on event source
            switch (ttEvent)
            {
                // Tooltip
                case TooltipEvent.ShowTooltip:
                    // Every template built here starts with empty text and no caption. The caller
                    // fills in the content afterwards.
                    return TooltipTemplate.CreateTooltip(string.Empty);

                // Helptip via F1
                case TooltipEvent.ContextHelpRequestedByKey:
                    // The F1 helptip is anchored to tooltipControl, and its PositioningPoint keeps
                    // its default of (0,0).
                    return TooltipTemplate.CreateF1Helptip(tooltipControl, string.Empty);

                // Helptip via MouseOver
                case TooltipEvent.ContextHelpRequestedByMouse:
                    return TooltipTemplate.CreateMouseHelptip(string.Empty);

                // Openhelpfile
                case TooltipEvent.ShowHelp:
                    // This template opens a help file, so it gets no positioning data at all.
                    return TooltipTemplate.CreateOpenHelpFileTemplate("");

                // Invalid - this is not an event of a visual tooltip
                default:
                    throw new ArgumentException(ttEvent.ToString() + " is not supported for this function!", "ttEvent");
            }
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> according to the specified tooltip event.
        /// </summary>
        /// <param name="ttEvent">The tooltip event for which a <see cref="TooltipTemplate"/> shall be created.</param>
        /// <param name="template">The tooltip template to modify.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> which will result in an appropriate <see cref="ITooltip"/>-type after 
        /// creation depending on the specified tooltip event.</returns>
        public static TooltipTemplate CreateByEvent(TooltipEvent ttEvent, TooltipTemplate template)
        {
            // return based on event source
            switch (ttEvent)
            {
                // Tooltip
                case TooltipEvent.ShowTooltip:
                    // Unlike the overload that takes a control, these branches start from a copy
                    // of the given template. Its text, caption, icon and help data all carry over.
                    return TooltipTemplate.CreateTooltip(template);

                // Helptip via F1
                case TooltipEvent.ContextHelpRequestedByKey:
                    // The F1 anchor is taken from the source template itself, so a template that
                    // already has a control keeps it.
                    return TooltipTemplate.CreateF1Helptip(template, template.PositioningControl);

                // Helptip via MouseOver
                case TooltipEvent.ContextHelpRequestedByMouse:
                    return TooltipTemplate.CreateMouseHelptip(template);

                // Openhelpfile
                case TooltipEvent.ShowHelp:
                    // Only the help file, open mode and parameters carry over. Text, caption and
                    // all other settings of the source go back to their defaults.
                    return TooltipTemplate.CreateOpenHelpFileTemplate( template.HelpFile, 
                                                                       template.HelpOpenMode,
                                                                       template.HelpOpenParams );

                // Invalid - this is not an event of a visual tooltip
                default:
                    throw new ArgumentException(ttEvent.ToString() + " is not supported for this function!", "ttEvent");
            }
        }


        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a classic tooltip.
        /// </summary>
        /// <param name="template">The tooltip template to modify.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateTooltip(TooltipTemplate template)
        {
            // The copy also carries the source's Status, ErrorCode and Hide subscribers. Only the
            // presentation fields listed below are overwritten.
            TooltipTemplate ret = (TooltipTemplate) template.MemberwiseClone();
            ret.type = TooltipType.ClassicTooltip;
            ret.position = TooltipPosition.Mouse;
            ret.fading = TooltipFadingStyle.FadeInOut;
            ret.claimFocus = false;
            
            return ret;
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a classic tooltip.
        /// </summary>
        /// <param name="text">The text of the tooltip.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateTooltip(string text)
        {
            // The object initializer writes the private fields directly. Any field not named here
            // keeps its declared default, so the ambient flags stay true and the maximum width
            // stays 300.
            return new TooltipTemplate()
            {
                text = text,
                type = TooltipType.ClassicTooltip,
                position = TooltipPosition.Mouse,
                fading = TooltipFadingStyle.FadeInOut,
                claimFocus = false
            };
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a classic tooltip.
        /// </summary>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateTooltip(string text, string caption)
        {
            // Each longer overload builds on the shorter one, so a change to the base preset
            // applies to every overload.
            TooltipTemplate ret = TooltipTemplate.CreateTooltip(text);
            ret.caption = caption;

            return ret;
        }

        /// <summary>
        /// Returns a new instance of the <see cref="TooltipTemplate"/> class which defines the look of a classic tooltip.
        /// </summary>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <param name="helplinkText">The caption of the helplink.</param>
        /// <param name="helpFile">The file the helplink opens.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateTooltip(string text, string caption, string helplinkText, string helpFile)
        {
            TooltipTemplate ret = TooltipTemplate.CreateTooltip(text, caption);
            ret.helplinkText = helplinkText;
            // An explicitly supplied help link text and help file are marked as not ambient, so
            // they are used as given, even if they are empty.
            ret.IsHelplinkTextAmbient = false;
            ret.helpFile = helpFile;
            ret.IsHelpFileAmbient = false;

            return ret;
        }

        /// <summary>
        /// Returns a new instance of the <see cref="TooltipTemplate"/> class which defines the look of a classic tooltip.
        /// </summary>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <param name="helplinkText">The caption of the helplink.</param>
        /// <param name="helpFile">The file the helplink opens.</param>
        /// <param name="helpOpenMode">Specifies the way the helplink will display the specified <paramref name="helpFile"/>.</param>
        /// <param name="helpOpenParams">Additional parameters that are passed to the <paramref name="helpFile"/> object.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateTooltip(string text, string caption, string helplinkText, string helpFile,
                                                    TooltipHelpOpenMode helpOpenMode, string helpOpenParams)
        {
            TooltipTemplate ret = TooltipTemplate.CreateTooltip(text, caption, helplinkText, helpFile);
            ret.helpOpenMode = helpOpenMode;
            ret.helpOpenParams = helpOpenParams;
            // HelpOpenMode has no ambient flag; the given mode is simply stored.
            ret.IsHelpOpenParamsAmbient = false;

            return ret;
        }


        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a window specific help.
        /// </summary>
        /// <param name="template">The tooltip template to modify.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateMouseHelptip(TooltipTemplate template)
        {
            TooltipTemplate ret = (TooltipTemplate) template.MemberwiseClone();
            ret.type = TooltipType.ClassicTooltip;
            ret.position = TooltipPosition.Mouse;
            ret.fading = TooltipFadingStyle.FadeOut;
            ret.claimFocus = true;
            // A visibility time of 0 is marked as not ambient, so this zero is the value used
            // instead of one supplied elsewhere. The same applies to the F1 helptip.
            ret.visibilityTime = 0;
            ret.isVisibilityTimeAmbient = false;

            return ret;
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a window specific help.
        /// </summary>
        /// <param name="text">The text of the tooltip.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateMouseHelptip(string text)
        {
            return new TooltipTemplate()
            {
                text = text,
                type = TooltipType.ClassicTooltip,
                position = TooltipPosition.Mouse,
                fading = TooltipFadingStyle.FadeOut,
                claimFocus = true,
                visibilityTime = 0,
                isVisibilityTimeAmbient = false
            };
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a window specific help.
        /// </summary>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateMouseHelptip(string text, string caption)
        {
            TooltipTemplate ret = TooltipTemplate.CreateMouseHelptip(text);
            ret.caption = caption;

            return ret;
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a window specific help.
        /// </summary>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <param name="helplinkText">The caption of the helplink.</param>
        /// <param name="helpFile">The file the helplink opens.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateMouseHelptip(string text, string caption, string helplinkText, string helpFile)
        {
            TooltipTemplate ret = TooltipTemplate.CreateMouseHelptip(text, caption);
            ret.helplinkText = helplinkText;
            ret.IsHelplinkTextAmbient = false;
            ret.helpFile = helpFile;
            ret.IsHelpFileAmbient = false;

            return ret;
        }

        /// <summary>
        /// Returns a new instance of the <see cref="TooltipTemplate"/> class which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a window specific help.
        /// </summary>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <param name="helplinkText">The caption of the helplink.</param>
        /// <param name="helpFile">The file the helplink opens.</param>
        /// <param name="helpOpenMode">Specifies the way the helplink will display the specified <paramref name="helpFile"/>.</param>
        /// <param name="helpOpenParams">Additional parameters that are passed to the <paramref name="helpFile"/> object.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateMouseHelptip( string text, string caption, string helplinkText,
                                                          string helpFile, TooltipHelpOpenMode helpOpenMode, string helpOpenParams)
        {
            TooltipTemplate ret = TooltipTemplate.CreateMouseHelptip(text, caption, helplinkText, helpFile);
            ret.helpOpenMode = helpOpenMode;
            ret.helpOpenParams = helpOpenParams;
            ret.isHelpOpenParamsAmbient = false;

            return ret;
        }


        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a control specific help.
        /// </summary>
        /// <param name="template">The tooltip template to modify.</param>
        /// <param name="control">
        /// The <see cref="Control"/> the helptip shall be relatively positioned to. 
        /// This control usually indicates the window that requests help information.
        /// </param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateF1Helptip(TooltipTemplate template, Control control)
        {
            TooltipTemplate ret = (TooltipTemplate) template.MemberwiseClone();
            ret.type = TooltipType.ClassicTooltip;
            ret.position = TooltipPosition.Control;
            // The control may be null. GetTemplateFromTooltipInformation passes null here.
            ret.positioningControl = control;
            ret.fading = TooltipFadingStyle.FadeOut;
            ret.claimFocus = true;
            ret.visibilityTime = 0;
            ret.isVisibilityTimeAmbient = false;

            return ret;
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a control specific help.
        /// </summary>
        /// <param name="control">
        /// The <see cref="Control"/> the helptip shall be relatively positioned to. 
        /// This control usually indicates the window that requests help information.
        /// </param>
        /// <param name="text">The text of the tooltip.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateF1Helptip(Control control, string text)
        {
            return new TooltipTemplate()
            {
                text = text,
                type = TooltipType.ClassicTooltip,
                position = TooltipPosition.Control,
                positioningControl = control,
                fading = TooltipFadingStyle.FadeOut,
                claimFocus = true,
                visibilityTime = 0,
                isVisibilityTimeAmbient = false
            };
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a control specific help.
        /// </summary>
        /// <param name="control">
        /// The <see cref="Control"/> the helptip shall be relatively positioned to. 
        /// This control usually indicates the window that requests help information.
        /// </param>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateF1Helptip(Control control, string text, string caption)
        {
            TooltipTemplate ret = TooltipTemplate.CreateF1Helptip(control, text);
            ret.caption = caption;

            return ret;
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a control specific help.
        /// </summary>
        /// <param name="control">
        /// The <see cref="Control"/> the helptip shall be relatively positioned to. 
        /// This control usually indicates the window that requests help information.
        /// </param>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <param name="helplinkText">The caption of the helplink.</param>
        /// <param name="helpFile">The file the helplink opens.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateF1Helptip(Control control, string text, string caption, string helplinkText, string helpFile)
        {
            TooltipTemplate ret = TooltipTemplate.CreateF1Helptip(control, text, caption);
            ret.helplinkText = helplinkText;
            ret.IsHelplinkTextAmbient = false;
            ret.helpFile = helpFile;
            ret.IsHelpFileAmbient = false;

            return ret;
        }

        /// <summary>
        /// Returns a new instance of the <see cref="TooltipTemplate"/> class which defines the look of a helptip, that replaces a
        /// <c>WM_HELP</c> message, for returning a control specific help.
        /// </summary>
        /// <param name="control">
        /// The <see cref="Control"/> the helptip shall be relatively positioned to. 
        /// This control usually indicates the window that requests help information.
        /// </param>
        /// <param name="text">The text of the tooltip.</param>
        /// <param name="caption">The caption of the tooltip.</param>
        /// <param name="helplinkText">The caption of the helplink.</param>
        /// <param name="helpFile">The file the helplink opens.</param>
        /// <param name="helpOpenMode">Specifies the way the helplink will display the specified <paramref name="helpFile"/>.</param>
        /// <param name="helpOpenParams">Additional parameters that are passed to the <paramref name="helpFile"/> object.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        public static TooltipTemplate CreateF1Helptip(Control control, string text, string caption, string helplinkText,
                                                      string helpFile, TooltipHelpOpenMode helpOpenMode, string helpOpenParams)
        {
            TooltipTemplate ret = TooltipTemplate.CreateF1Helptip(control, text, caption, helplinkText, helpFile);
            ret.helpOpenMode = helpOpenMode;
            ret.helpOpenParams = helpOpenParams;
            ret.IsHelpOpenParamsAmbient = false;

            return ret;
        }


        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helpfile, that shall be opened.
        /// </summary>
        /// <param name="helpFile">The file to open.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        /// <remarks>
        /// This tooltip template will result in an <see cref="ITooltip"/>-instance that opens a help file, 
        /// stated by <see cref="HelpFile"/>, using
        /// <see cref="System.Windows.Forms.Help.ShowHelp(Control, string)">Help.ShowHelp</see>.
        /// </remarks>
        public static TooltipTemplate CreateOpenHelpFileTemplate(string helpFile)
        {
            // The help link text is null here rather than empty, and it is not ambient. Both the
            // help file and its ambient flag come from the caller.
            return new TooltipTemplate()
            {
                type = TooltipType.OpenHelpFile,
                helplinkText = null,
                isHelplinkTextAmbient = false,
                helpFile = helpFile,
                isHelpFileAmbient = false
            };
        }

        /// <summary>
        /// Returns a new <see cref="TooltipTemplate"/> which defines the look of a helpfile, that shall be opened.
        /// </summary>
        /// <param name="helpFile">The file to open.</param>
        /// <param name="helpOpenMode">Specifies the way the helplink will display the specified <paramref name="helpFile"/>.</param>
        /// <param name="helpOpenParams">Additional parameters that are passed to the <paramref name="helpFile"/> object.</param>
        /// <returns>A new <see cref="TooltipTemplate"/> instance.</returns>
        /// <remarks>
        /// This tooltip template will result in an <see cref="ITooltip"/>-instance that opens a help file, 
        /// stated by <see cref="HelpFile"/>, using
        /// <see cref="System.Windows.Forms.Help.ShowHelp(Control, string)">Help.ShowHelp</see>.
        /// </remarks>
        public static TooltipTemplate CreateOpenHelpFileTemplate(string helpFile, TooltipHelpOpenMode helpOpenMode,
                                                                 string helpOpenParams)
        {
            TooltipTemplate ret = TooltipTemplate.CreateOpenHelpFileTemplate(helpFile);
            ret.helpOpenMode = helpOpenMode;
            ret.helpOpenParams = helpOpenParams;
            ret.isHelpOpenParamsAmbient = false;

            return ret;
        }


        /// <summary>
        /// Gets a new instance of the <see cref="TooltipTemplate"/> class from the specified tooltip information.
        /// </summary>
        /// <param name="ttInfo">The tooltip information data to apply to the tooltip template.</param>
        /// <param name="ttEvent">
        /// The <see cref="TooltipEvent"/> the tooltip template is created for.
        /// </param>
        /// <returns>A new instance of the <see cref="TooltipTemplate"/> class</returns>
        /// <remarks>
        /// The method creates a <see cref="TooltipTemplate"/>-object that is configured according to the data specified
        /// by the <see cref="TooltipInformation"/> instance referenced by <paramref name="ttInfo"/>.
        /// <para>
        ///   The method returns a non-<b>null</b> value if any of the following properties of the created
        ///   template is set to a non-empty value:
        ///   <list type="bullet">
        ///     <item><description><see cref="TooltipTemplate.Text"/></description></item>
        ///     <item><description><see cref="TooltipTemplate.Caption"/></description></item>
        ///     <item><description><see cref="TooltipTemplate.HelpFile"/></description></item>
        ///   </list>
        /// </para>
        /// </remarks>
        public static TooltipTemplate GetTemplateFromTooltipInformation(TooltipInformation ttInfo, TooltipEvent ttEvent)
        {
            // The template stays null for any event other than the four handled below. That null
            // is returned unchanged by the final check.
            TooltipTemplate template = null;
            if (ttEvent == TooltipEvent.ShowTooltip)
            {
                template = TooltipTemplate.CreateTooltip(ttInfo.TooltipText);
                template.Caption = ttInfo.TooltipCaption;
            }
            else if ((ttEvent == TooltipEvent.ContextHelpRequestedByKey) ||
                     (ttEvent == TooltipEvent.ContextHelpRequestedByMouse))
            {
                string text = ttInfo.HelptipText;
                string caption = ttInfo.HelptipCaption;

                // The tooltip texts are used only when both helptip fields are empty. If either
                // one is set, the helptip pair is used as it is, even with one half empty.
                if ((string.IsNullOrEmpty(text)) && (string.IsNullOrEmpty(caption)))
                {
                    text = ttInfo.TooltipText;
                    caption = ttInfo.TooltipCaption;
                }

                if (ttEvent == TooltipEvent.ContextHelpRequestedByKey)
                {
                    // The template has no positioning control yet. Whoever shows it has to supply
                    // one for TooltipPosition.Control.
                    template = TooltipTemplate.CreateF1Helptip(null, text);
                }
                else
                {
                    template = TooltipTemplate.CreateMouseHelptip(text);
                }

                // The caption is set after the factory call because the single-argument factories
                // only accept text.
                template.Caption = caption;

                // Helplink specified?
                if (ttInfo.HelptipHelplinkVisible)
                {
                    // Helplink text specified?
                    if (!string.IsNullOrEmpty(ttInfo.HelptipHelplinkText))
                    {
                        // If no helplink text is given, the template keeps its empty default and
                        // that value stays ambient.
                        template.HelplinkText = ttInfo.HelptipHelplinkText;
                        template.IsHelplinkTextAmbient = false;
                    }

                    // Helplink target help opening mode specified?
                    if (ttInfo.HelpOpenMode != TooltipHelpOpenMode.Default)
                    {
                        template.HelpOpenMode = ttInfo.HelpOpenMode;
                    }

                    // Helpfile parameter specified?
                    if (!string.IsNullOrEmpty(ttInfo.HelpOpenParameter))
                    {
                        template.HelpOpenParams = ttInfo.HelpOpenParameter;
                        template.IsHelpOpenParamsAmbient = false;
                    }
                }
                else
                {
                    // With the helplink hidden, all help values are marked non-ambient so that the
                    // template's empty defaults are used as they are.
                    template.IsHelplinkTextAmbient = false;
                    template.IsHelpFileAmbient = false;
                    template.IsHelpOpenParamsAmbient = false;
                }
            }
            else if (ttEvent == TooltipEvent.ShowHelp)
            {
                // Helpfile parameter specified?
                template = TooltipTemplate.CreateOpenHelpFileTemplate("", ttInfo.HelpOpenMode, ttInfo.HelpOpenParameter);
                // The help file name is left empty, but it is flagged as ambient after creation,
                // overriding the non-ambient flag the factory set.
                template.IsHelpFileAmbient = true;
            }

            // no template with reasonable data created?
            if ((template != null) && (string.IsNullOrEmpty(template.Text)) &&
                (string.IsNullOrEmpty(template.Caption)) &&
                (string.IsNullOrEmpty(template.HelpFile)))
            {
                // A template is discarded when Text, Caption and HelpFile are all null or empty. A
                // string made only of whitespace still counts as content.
                return null;
            }
            
            return template;
        }
    }
}
