/*
 * Defines the full set of appearance settings for an oscilloscope-style control: fonts, layout
 * sizes, paddings, mouse cursors, toolbar and export bitmaps, colors, dash patterns, pens and
 * brushes. Every public setter stores the new value and raises PropertyChanged with the property's
 * name, but only when the value differs from the stored one. Ready-made themes come from static
 * factories that build on each other: DefaultTheme fills the screen look, DefaultPrintingTheme
 * starts from it and swaps in print colors, and the DPI overloads start from that and rescale
 * sizes into device units. Cursors and bitmaps come from an embedded resource set that a lazily
 * cached static ResourceManager locates inside this assembly.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using Convert = System.Convert;
using Math = System.Math;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope {
	/// <summary>
	/// A theme made with the parameterless constructor has every setting at its type default: null
	/// cursors, images, pens and patterns, Color.Empty, zero sizes. Only the custom property table
	/// starts out filled in, and it is empty. Callers wanting usable values start from one of the
	/// static factories below.
	/// </summary>
	public class OscilloscopeTheme {
		
		// Fields
		// ======
		
		private static ResourceManager	resourceManager;

		/// <summary>
		/// Backing delegate for the PropertyChanged event. It is null while no handler is attached,
		/// which is why every setter tests it before invoking.
		/// </summary>
		private PropertyChangedEventHandler	propertyChangedEventHandler;


		// Appearance Settings
		// ===================

		private Font	font;
		/// <summary>
		/// Cached copy of Font.Height. Only the Font setter writes it, so it stays 0 until a font
		/// has been assigned through that property.
		/// </summary>
		private int		fontHeight;

		// layout
		private int minimumWidth;
		private int osciGraphMinimumHeight;

		// mouse cursors
		private Cursor	cursorZoom;
		private Cursor	cursorMove;
		private Cursor	cursorMoving;
		private Cursor	cursorSelect;
		private Cursor	cursorSelecting;
		private Cursor	cursorHorzSelection;
		private Cursor	cursorHorzSelectionDrag;
		private Cursor	cursorHorzSelectionSnap;
		private Cursor	cursorVertSelection;
		private Cursor	cursorVertSelectionDrag;
		private Cursor	cursorVertSelectionSnap;

		// images
		private Bitmap	imageExportImageLowerLeft;
		private Bitmap	imageExportImageLowerRight;
		private Bitmap	imageToolbuttonAnalysis;
		private Bitmap	imageToolbuttonFrameList;
		private Bitmap	imageToolbuttonZoomIn;
		private Bitmap	imageToolbuttonZoomOut;
		private Bitmap	imageToolbuttonZoom1to1;
		private Bitmap	imageToolbuttonCursorMove;
		private Bitmap	imageToolbuttonCursorVertSelection;
		private Bitmap	imageToolbuttonCursorHorzSelection;
		private Bitmap	imageToolbuttonCursorRectSelection;
		private Bitmap	imageToolbuttonCursorGraphMarker;
		private Bitmap	imageToolbuttonShowInfoFrame;

		// colors
		private Color	backColor;
		private Color	frameBorderColor;
		private Color	frameTextColor;
		
		private Color	overviewGraphColor;	
		private Color	overviewGraphExtremaColor;
		private int		overviewGraphHeight;
		
		private Color	overviewSelectionBorder;
		private Color	overviewSelectionBackground;
		
		private Color	infoPanelTextColor;
		private Color	infoPanelTextDotColor;

		// oscilloscope
		private Color	osciBorderColor;
		/// <summary>
		/// Null in every factory-built theme. DefaultTheme sets it to null, and the DPI overload
		/// sets it to null again.
		/// </summary>
		private int[]	osciBorderPattern;	// no dotted style !
		private int		osciBorderWidth;

		private Color	osciGridColor;
		private int[]	osciGridPattern;
		private int		osciGridWidth;

		private Color	osciAxisColor;
		private int[]	osciAxisPattern;	// no dotted style !
		private int		osciAxisWidth;

		private Color	osciGraphColor;
		private int		osciGraphWidth;
		private Color	osciGraphExtremaColor;
		
		/// <summary>
		/// Neither printing factory touches the two selection patterns or replaces them, so printed
		/// themes keep the screen values set in DefaultTheme.
		/// </summary>
		private int[]	selectionPattern;
		private int[]	selectionPattern2;
		/// <summary>
		/// Pens and brushes are handed out by reference. A caller changing a pen's color or width
		/// through the getter changes it for every user of this theme, and raises no
		/// PropertyChanged.
		/// </summary>
		private Pen 	selectionPenCircle;
		private Pen		triggerPen;

		// analysis
		private Pen			analysisOverviewErrorPen;

		private Pen			analysisMarkerPen;
		private Pen			analysisMarkerErrorPen;
		private SolidBrush	analysisDetailBackground;
		private SolidBrush	analysisDetailBackgroundError;

		private Color		analysisTextColor;
		private Color		analysisTextColorError;

		// padding
		private Boundary	padding;
		
		private Boundary	infoFramePadding;
		private Boundary	overviewFramePadding;
		private Boundary	contextFramePadding;
		
		private int		frameSpacing;
		private int		frameCaptionOffset;
		/// <summary>
		/// DefaultTheme sets this to -1, while the DPI printing overload sets it to a positive
		/// value derived from the vertical resolution.
		/// </summary>
		private int		footerHeight;

		// extensible via an external xml file
		private Hashtable	customProperties = new Hashtable();
		
		
		// early binding to resource
		private static ResourceManager ResourceManager {
			// Resolves the resource set only while the cached field is still null. After one
			// successful search, every later read returns the same manager for all theme
			// instances.
			get {
				if (resourceManager == null) {
					Assembly entryAssembly = Assembly.GetExecutingAssembly();

					// Lists every embedded resource of the assembly that contains this class, and
					// then searches those names by suffix.
					string[] manifestNames = entryAssembly.GetManifestResourceNames();
			
					// embedded into the dll ?
					for (int i = 0; i < manifestNames.Length; i++) {
						// The first name ending in the suffix wins. Remove drops the last 10
						// characters, which is the length of ".resources", because ResourceManager
						// wants the base name without that extension. For example,
						// "Some.Namespace.DefaultTheme.resources" becomes
						// "Some.Namespace.DefaultTheme".
						if (manifestNames[i].EndsWith("DefaultTheme.resources")) {
							resourceManager = new ResourceManager(manifestNames[i].Remove(manifestNames[i].Length - 10, 10), entryAssembly);
							break;
						}
					}

					// When nothing matches, the field stays null, so the next read searches again
					// and throws again. Every factory reads this property, directly or through
					// DefaultTheme, so all of them fail in that case.
					if (resourceManager == null) {
						throw new InvalidOperationException("Unable to find DefaultTheme resource file inside assembly!");
					}
				}

				return resourceManager;
			}
		}
		
		
		// Appearance Settings - Properties
		// ==============================
	
		public Font Font {
			get {
				return this.font;
			}
			// The new value must not be null, because Equals is called on it. The stored font may
			// be null, as on a fresh instance; Equals then returns false and the value is stored.
			// fontHeight is refreshed before the event fires, so handlers already see the matching
			// FontHeight.
			set {
				if (!value.Equals(this.font)) {
					this.font = value;
					this.fontHeight = value.Height;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("Font"));
				}
			}
		}

		/// <summary>
		/// Read-only. It always reflects the last font passed through the Font setter, never a font
		/// written straight into the field.
		/// </summary>
		public int FontHeight {
			get {
				return this.fontHeight;
			}
		}
	
		public int MinimumWidth {
			get {
				return this.minimumWidth;
			}
			// All setters share this shape: compare, assign, then notify. The string passed in
			// PropertyChangedEventArgs must equal the property name, so renaming a property means
			// editing that literal too, or listeners filtering by name stop reacting.
			set {
				if (value != this.minimumWidth) {
					this.minimumWidth = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("MinimumWidth"));
				}
			}
		}
	
		public int OsciGraphMinimumHeight {
			get {
				return this.osciGraphMinimumHeight;
			}
			set {
				if (value != this.osciGraphMinimumHeight) {
					this.osciGraphMinimumHeight = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciGraphMinimumHeight"));
				}
			}
		}

		/// <summary>
		/// DefaultTheme uses 3 on every side; the DPI printing overload sets all four sides to 0.
		/// </summary>
		public Boundary Padding {
			get {
				return this.padding;
			}
			set {
				if (value != this.padding) {
					this.padding = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("Padding"));
				}
			}
		}
		
		/// <summary>
		/// The event fires only when the new integer differs from the stored one. Assigning -1
		/// again to a default theme raises nothing.
		/// </summary>
		public int FooterHeight {
			get {
				return this.footerHeight;
			}
			set {
				if (value != this.footerHeight) {
					this.footerHeight = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("FooterHeight"));
				}
			}
		}
		
		public Boundary InfoFramePadding {
			get {
				return this.infoFramePadding;
			}
			set {
				if (value != this.infoFramePadding) {
					this.infoFramePadding = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("InfoFramePadding"));
				}
			}
		}
		
		public Boundary OverviewFramePadding {
			get {
				return this.overviewFramePadding;
			}
			set {
				if (value != this.overviewFramePadding) {
					this.overviewFramePadding = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OverviewFramePadding"));
				}
			}
		}
	
		public Boundary ContextFramePadding {
			get {
				return this.contextFramePadding;
			}
			set {
				if (value != this.contextFramePadding) {
					this.contextFramePadding = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ContextFramePadding"));
				}
			}
		}
	
		public int FrameSpacing {
			get {
				return this.frameSpacing;
			}
			set {
				if (value != this.frameSpacing) {
					this.frameSpacing = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("FrameSpacing"));
				}
			}
		}

		public int FrameCaptionOffset {
			get {
				return this.frameCaptionOffset;
			}
			set {
				if (value != this.frameCaptionOffset) {
					this.frameCaptionOffset = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("FrameCaptionOffset"));
				}
			}
		}
	
		public int OverviewGraphHeight {
			get {
				return this.overviewGraphHeight;
			}
			set {
				if (value != this.overviewGraphHeight) {
					this.overviewGraphHeight = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OverviewGraphHeight"));
				}
			}
		}

		/// <summary>
		/// The cursor object is stored as given, not copied. The previous cursor is neither
		/// disposed nor otherwise touched by this setter.
		/// </summary>
		public Cursor CursorZoom {
			get {
				return this.cursorZoom;
			}
			set {
				if (value != this.cursorZoom) {
					this.cursorZoom = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorZoom"));
				}
			}
		}

		public Cursor CursorMove {
			get {
				return this.cursorMove;
			}
			set {
				if (value != this.cursorMove) {
					this.cursorMove = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorMove"));
				}
			}
		}
		
		/// <summary>
		/// The screen default falls back to Cursors.NoMoveHoriz when no cursor data with this name
		/// is embedded.
		/// </summary>
		public Cursor CursorMoving {
			get {
				return this.cursorMoving;
			}
			set {
				if (value != this.cursorMoving) {
					this.cursorMoving = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorMoving"));
				}
			}
		}

		public Cursor CursorSelect {
			get {
				return this.cursorSelect;
			}
			set {
				if (value != this.cursorSelect) {
					this.cursorSelect = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorSelect"));
				}
			}
		}
	
		/// <summary>
		/// The screen default falls back to whatever CursorSelect resolved to, rather than to a
		/// system cursor.
		/// </summary>
		public Cursor CursorSelecting {
			get {
				return this.cursorSelecting;
			}
			set {
				if (value != this.cursorSelecting) {
					this.cursorSelecting = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorSelecting"));
				}
			}
		}
	
		public Cursor CursorHorzSelection {
			get {
				return this.cursorHorzSelection;
			}
			set {
				if (value != this.cursorHorzSelection) {
					this.cursorHorzSelection = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorHorzSelection"));
				}
			}
		}
	
		public Cursor CursorHorzSelectionDrag {
			get {
				return this.cursorHorzSelectionDrag;
			}
			set {
				if (value != this.cursorHorzSelectionDrag) {
					this.cursorHorzSelectionDrag = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorHorzSelectionDrag"));
				}
			}
		}
	
		public Cursor CursorHorzSelectionSnap {
			get {
				return this.cursorHorzSelectionSnap;
			}
			set {
				if (value != this.cursorHorzSelectionSnap) {
					this.cursorHorzSelectionSnap = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorHorzSelectionSnap"));
				}
			}
		}

		public Cursor CursorVertSelection {
			get {
				return this.cursorVertSelection;
			}
			set {
				if (value != this.cursorVertSelection) {
					this.cursorVertSelection = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorVertSelection"));
				}
			}
		}
	
		public Cursor CursorVertSelectionDrag {
			get {
				return this.cursorVertSelectionDrag;
			}
			set {
				if (value != this.cursorVertSelectionDrag) {
					this.cursorVertSelectionDrag = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorVertSelectionDrag"));
				}
			}
		}
	
		public Cursor CursorVertSelectionSnap {
			get {
				return this.cursorVertSelectionSnap;
			}
			set {
				if (value != this.cursorVertSelectionSnap) {
					this.cursorVertSelectionSnap = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("CursorVertSelectionSnap"));
				}
			}
		}

		/// <summary>
		/// Bitmap has no equality operator, so this compares references. A different Bitmap object
		/// with identical pixels still raises the event, and the replaced bitmap is left to the
		/// caller.
		/// </summary>
		public Bitmap ImageExportImageLowerLeft {
			get {
				return this.imageExportImageLowerLeft;
			}
			set {
				if (value != this.imageExportImageLowerLeft) {
					this.imageExportImageLowerLeft = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageExportImageLowerLeft"));
				}
			}
		}

		/// <summary>
		/// DefaultPrintingTheme and the DPI overload assign this through the property rather than
		/// the field. Since those themes are still local and have no handlers, no event is
		/// observed.
		/// </summary>
		public Bitmap ImageExportImageLowerRight {
			get {
				return this.imageExportImageLowerRight;
			}
			set {
				if (value != this.imageExportImageLowerRight) {
					this.imageExportImageLowerRight = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageExportImageLowerRight"));
				}
			}
		}
		
		/// <summary>
		/// May hold null if the resource set has no bitmap under this name, because the factories
		/// load images with an as cast.
		/// </summary>
		public Bitmap ImageToolbuttonShowInfoFrame {
			get {
				return this.imageToolbuttonShowInfoFrame;
			}
			set {
				if (value != this.imageToolbuttonShowInfoFrame) {
					this.imageToolbuttonShowInfoFrame = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonShowInfoFrame"));
				}
			}
		}
		
		public Bitmap ImageToolbuttonAnalysis {
			get {
				return this.imageToolbuttonAnalysis;
			}
			set {
				if (value != this.imageToolbuttonAnalysis) {
					this.imageToolbuttonAnalysis = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonAnalysis"));
				}
			}
		}
			
		public Bitmap ImageToolbuttonFrameList {
			get {
				return this.imageToolbuttonFrameList;
			}
			set {
				if (value != this.imageToolbuttonFrameList) {
					this.imageToolbuttonFrameList = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonFrameList"));
				}
			}
		}
		
		public Bitmap ImageToolbuttonZoomIn {
			get {
				return this.imageToolbuttonZoomIn;
			}
			set {
				if (value != this.imageToolbuttonZoomIn) {
					this.imageToolbuttonZoomIn = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonZoomIn"));
				}
			}
		}
		
		public Bitmap ImageToolbuttonZoomOut {
			get {
				return this.imageToolbuttonZoomOut;
			}
			set {
				if (value != this.imageToolbuttonZoomOut) {
					this.imageToolbuttonZoomOut = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonZoomOut"));
				}
			}
		}
		
		public Bitmap ImageToolbuttonZoom1to1 {
			get {
				return this.imageToolbuttonZoom1to1;
			}
			set {
				if (value != this.imageToolbuttonZoom1to1) {
					this.imageToolbuttonZoom1to1 = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonZoom1to1"));
				}
			}
		}
			
		public Bitmap ImageToolbuttonCursorMove {
			get {
				return this.imageToolbuttonCursorMove;
			}
			set {
				if (value != this.imageToolbuttonCursorMove) {
					this.imageToolbuttonCursorMove = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonCursorMove"));
				}
			}
		}

		public Bitmap ImageToolbuttonCursorHorzSelection {
			get {
				return this.imageToolbuttonCursorHorzSelection;
			}
			set {
				if (value != this.imageToolbuttonCursorHorzSelection) {
					this.imageToolbuttonCursorHorzSelection = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonCursorHorzSelection"));
				}
			}
		}

		public Bitmap ImageToolbuttonCursorVertSelection {
			get {
				return this.imageToolbuttonCursorVertSelection;
			}
			set {
				if (value != this.imageToolbuttonCursorVertSelection) {
					this.imageToolbuttonCursorVertSelection = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonCursorVertSelection"));
				}
			}
		}

		public Bitmap ImageToolbuttonCursorRectSelection {
			get {
				return this.imageToolbuttonCursorRectSelection;
			}
			set {
				if (value != this.imageToolbuttonCursorRectSelection) {
					this.imageToolbuttonCursorRectSelection = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonCursorRectSelection"));
				}
			}
		}
		
		public Bitmap ImageToolbuttonCursorGraphMarker {
			get {
				return this.imageToolbuttonCursorGraphMarker;
			}
			set {
				if (value != this.imageToolbuttonCursorGraphMarker) {
					this.imageToolbuttonCursorGraphMarker = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("ImageToolbuttonCursorGraphMarker"));
				}
			}
		}
		
		/// <summary>
		/// Changing the background here does not recompute OsciGraphExtremaColor or
		/// OverviewGraphExtremaColor. Only the factories derive those, so callers changing colors
		/// must set the extrema colors themselves.
		/// </summary>
		public Color BackColor {
			get {
				return this.backColor;
			}
			set {
				if (value != this.backColor) {
					this.backColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("BackColor"));
				}
			}
		}

		public Color FrameBorderColor {
			get {
				return this.frameBorderColor;
			}
			set {
				if (value != this.frameBorderColor) {
					this.frameBorderColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("FrameBorderColor"));
				}
			}
		}
		
		public Color FrameTextColor {
			get {
				return this.frameTextColor;
			}
			set {
				if (value != this.frameTextColor) {
					this.frameTextColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("FrameTextColor"));
				}
			}
		}

		/// <summary>
		/// The overview extrema color is derived from this color only inside the factories; setting
		/// it here leaves the extrema color unchanged.
		/// </summary>
		public Color OverviewGraphColor {
			get {
				return this.overviewGraphColor;
			}
			set {
				if (value != this.overviewGraphColor) {
					this.overviewGraphColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OverviewGraphColor"));
				}
			}
		}
	
		public Color OverviewGraphExtremaColor {
			get {
				return this.overviewGraphExtremaColor;
			}
			set {
				if (value != this.overviewGraphExtremaColor) {
					this.overviewGraphExtremaColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OverviewGraphExtremaColor"));
				}
			}
		}
		
		public Color OverviewSelectionBorder {
			get {
				return this.overviewSelectionBorder;
			}
			set {
				if (value != this.overviewSelectionBorder) {
					this.overviewSelectionBorder = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OverviewSelectionBorder"));
				}
			}
		}
		
		public Color OverviewSelectionBackground {
			get {
				return this.overviewSelectionBackground;
			}
			set {
				if (value != this.overviewSelectionBackground) {
					this.overviewSelectionBackground = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OverviewSelectionBackground"));
				}
			}
		}
		
		public Color InfoPanelTextColor {
			get {
				return this.infoPanelTextColor;
			}
			set {
				if (value != this.infoPanelTextColor)	 {
					this.infoPanelTextColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("InfoPanelTextColor"));
				}
			}
		}
		
		public Color InfoPanelTextDotColor {
			get {
				return this.infoPanelTextDotColor;
			}
			set {
				if (value != this.infoPanelTextDotColor)	 {
					this.infoPanelTextDotColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("InfoPanelTextDotColor"));
				}
			}
		}

		public int OsciBorderWidth {
			get {
				return this.osciBorderWidth;
			}
			set {
				if (value != this.osciBorderWidth) {
					this.osciBorderWidth = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciBorderWidth"));
				}
			}
		}
	
		public Color OsciBorderColor {
			get {
				return this.osciBorderColor;
			}
			set {
				if (value != this.osciBorderColor) {
					this.osciBorderColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciBorderColor"));
				}
			}
		}

		/// <summary>
		/// Arrays are compared by reference. Assigning a new array with the same contents raises
		/// the event. Editing the stored array in place changes the pattern without any
		/// notification.
		/// </summary>
		public int[] OsciBorderPattern {
			get {
				return this.osciBorderPattern;
			}
			set {
				if (value != this.osciBorderPattern) {
					this.osciBorderPattern = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciBorderPattern"));
				}
			}
		}

		public int OsciGridWidth {
			get {
				return this.osciGridWidth;
			}
			set {
				if (value != this.osciGridWidth) {
					this.osciGridWidth = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciGridWidth"));
				}
			}
		}
	
		public Color OsciGridColor {
			get {
				return this.osciGridColor;
			}
			set {
				if (value != this.osciGridColor)	 {
					this.osciGridColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciGridColor"));
				}
			}
		}

		public int[] OsciGridPattern {
			get {
				return this.osciGridPattern;
			}
			set {
				if (value != this.osciGridPattern)	 {	// may be null !
					this.osciGridPattern = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciGridPattern"));
				}
			}
		}

		/// <summary>
		/// The DPI printing overload derives this width from the horizontal resolution, never
		/// letting it fall below 1.
		/// </summary>
		public int OsciAxisWidth {
			get {
				return this.osciAxisWidth;
			}
			set {
				if (value != this.osciAxisWidth) {
					this.osciAxisWidth = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciAxisWidth"));
				}
			}
		}

		public Color OsciAxisColor {
			get {
				return this.osciAxisColor;
			}
			set {
				if (value != this.osciAxisColor)	 {
					this.osciAxisColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciAxisColor"));
				}
			}
		}
	
		public int[] OsciAxisPattern {
			get {
				return this.osciAxisPattern;
			}
			set {
				if (value != this.osciAxisPattern) {
					this.osciAxisPattern = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciAxisPattern"));
				}
			}
		}
	
		public int OsciGraphWidth {
			get {
				return this.osciGraphWidth;
			}
			set {
				if (value != this.osciGraphWidth) {
					this.osciGraphWidth = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciGraphWidth"));
				}
			}
		}

		/// <summary>
		/// The factories derive OsciGraphExtremaColor from this color and BackColor at build time;
		/// later changes here do not carry over to it.
		/// </summary>
		public Color OsciGraphColor {
			get {
				return this.osciGraphColor;
			}
			set {
				if (value != this.osciGraphColor) {
					this.osciGraphColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciGraphColor"));
				}
			}
		}

		public Color OsciGraphExtremaColor {
			get {
				return this.osciGraphExtremaColor;
			}
			set {
				if (value != this.osciGraphExtremaColor) {
					this.osciGraphExtremaColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("OsciGraphExtremaColor"));
				}
			}
		}

		public int[] SelectionPattern {
			get {
				return this.selectionPattern;
			}
			set {
				if (value != this.selectionPattern) {
					this.selectionPattern = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("SelectionPattern"));
				}
			}
		}
	
		public int[] SelectionPattern2 {
			get {
				return this.selectionPattern2;
			}
			set {
				if (value != this.selectionPattern2)	 {
					this.selectionPattern2 = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("SelectionPattern2"));
				}
			}
		}

		public Pen SelectionPenCircle {
			get {
				return this.selectionPenCircle;
			}
			set {
				if (value != this.selectionPenCircle)	 {
					this.selectionPenCircle = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("SelectionPenCircle"));
				}
			}
		}

		/// <summary>
		/// The screen trigger pen gets square anchor caps at both ends. The pens that the printing
		/// factories assign in its place are created plain, without those caps.
		/// </summary>
		public Pen TriggerPen {
			get {
				return this.triggerPen;
			}
			set {
				if (value != this.triggerPen) {
					this.triggerPen = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("TriggerPen"));
				}
			}
		}
		
		public Pen AnalysisOverviewErrorPen {
			get {
				return this.analysisOverviewErrorPen;
			}
			set {
				if (value != this.analysisOverviewErrorPen) {
					this.analysisOverviewErrorPen = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("AnalysisOverviewErrorPen"));
				}
			}
		}
		
		public Pen AnalysisMarkerPen {
			get {
				return this.analysisMarkerPen;
			}
			set {
				if (value != this.analysisMarkerPen) {
					this.analysisMarkerPen = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("AnalysisMarkerPen"));
				}
			}
		}
	
		public Pen AnalysisMarkerErrorPen {
			get {
				return this.analysisMarkerErrorPen;
			}
			set {
				if (value != this.analysisMarkerErrorPen) {
					this.analysisMarkerErrorPen = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("AnalysisMarkerErrorPen"));
				}
			}
		}

		/// <summary>
		/// Brushes follow the same reference rule as pens: the stored instance is shared, and
		/// replacing it does not dispose the old one.
		/// </summary>
		public SolidBrush AnalysisDetailBackground {
			get {
				return this.analysisDetailBackground;
			}
			set {
				if (value != this.analysisDetailBackground) {
					this.analysisDetailBackground = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("AnalysisDetailBackground"));
				}
			}
		}
		
		public SolidBrush AnalysisDetailBackgroundError {
			get {
				return this.analysisDetailBackgroundError;
			}
			set {
				if (value != this.analysisDetailBackgroundError) {
					this.analysisDetailBackgroundError = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("AnalysisDetailBackgroundError"));
				}
			}
		}

		public Color AnalysisTextColor {
			get {
				return this.analysisTextColor;
			}
			set {
				if (value != this.analysisTextColor) {
					this.analysisTextColor = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("AnalysisTextColor"));
				}
			}
		}
	
		public Color AnalysisTextColorError {
			get {
				return this.analysisTextColorError;
			}
			set {
				if (value != this.analysisTextColorError) {
					this.analysisTextColorError = value;
					
					if (this.propertyChangedEventHandler != null)
						this.propertyChangedEventHandler(this, new PropertyChangedEventArgs("AnalysisTextColorError"));
				}
			}
		}
			
		/// <summary>
		/// Only the table reference is read-only. Callers may add or remove entries freely, and
		/// such edits raise no PropertyChanged. The factories shown here leave it empty.
		/// </summary>
		public Hashtable CustomProperties {
			get {
				return this.customProperties;
			}
		}
		

		// Appearance Settings - Events
		// ============================
		public event PropertyChangedEventHandler PropertyChanged {
			// Delegate.Combine with a null list simply yields the added handler. Adding the same
			// handler twice makes it run twice for each change.
			add {
				this.propertyChangedEventHandler = (PropertyChangedEventHandler)Delegate.Combine(this.propertyChangedEventHandler, value);
			}
			// Delegate.Remove removes the last matching occurrence and leaves the list unchanged
			// if the handler is absent. Removing the final handler sets the field back to null, so
			// the setters skip invocation.
			remove {
				this.propertyChangedEventHandler = (PropertyChangedEventHandler)Delegate.Remove(this.propertyChangedEventHandler, value);
			}
		}
		


		// Constructors
		// ============
		public OscilloscopeTheme() {
		}
		

		
		// Appearance Settings - Helper Methods
		// ===================================
	
		public static OscilloscopeTheme DefaultTheme() {
			// Most settings are written straight into fields, bypassing the setters. No handlers
			// can be attached to this fresh local instance yet, so skipping notification loses
			// nothing.
			OscilloscopeTheme	theme = new OscilloscopeTheme();

			// The font goes through the property rather than the field so that fontHeight is
			// filled in as well.
			theme.Font = new Font("Tahoma", 8.25F);
			
			// paddings
			theme.padding				= new Boundary(3, 3, 3, 3);
			
			// size & layout
			theme.minimumWidth			= 100;
			theme.osciGraphMinimumHeight = 50;
			// Unlike the other sizes, this screen default is negative. The DPI printing overload
			// is the only place here that sets a positive value.
			theme.footerHeight			= -1;
			
			// These three paddings and the spacing values are plain screen numbers. The DPI
			// overload replaces them with smaller values scaled to the device.
			theme.infoFramePadding		= new Boundary(15, 4, 5, 5);
			theme.overviewFramePadding	= new Boundary(15, 1, 5, 5);
			theme.contextFramePadding	= new Boundary(5, 5, 5, 5);
			theme.frameSpacing			= 10;
			theme.frameCaptionOffset	= 5;

			// colors
			theme.backColor				= Color.Black;
			theme.frameBorderColor		= Color.DimGray;
			theme.frameTextColor		= Color.White;
			
			theme.overviewGraphColor	= Color.Yellow;
			theme.overviewSelectionBorder = Color.White;
			theme.overviewSelectionBackground = Color.DimGray;
			theme.overviewGraphHeight	= 68;

			theme.infoPanelTextColor	= Color.White;
			theme.infoPanelTextDotColor	= Color.Gray;

			theme.osciBorderColor		= Color.Gray;
			theme.osciBorderPattern		= null;
			theme.osciBorderWidth		= 1;
	
			theme.osciGridColor			= Color.DimGray;
			theme.osciGridPattern		= new int[] { 1, 3 };
			theme.osciGridWidth			= 1;
	
			theme.osciAxisColor			= Color.DimGray;
			theme.osciAxisPattern		= null;
			theme.osciAxisWidth			= 1;
	
			theme.osciGraphWidth		= 1;
			theme.osciGraphColor		= Color.Yellow;
	
			// Each call builds new Pen and SolidBrush objects, so two themes from separate factory
			// calls never share a pen or brush.
			theme.selectionPenCircle	= new Pen(Color.White, 1);
			theme.selectionPattern		= new int[] { 5, 3 };	// ~
			theme.selectionPattern2		= new int[] { 1, 3, 4 };	// .-
	
			theme.triggerPen			= new Pen(Color.Lime, 1);
	
			// The caps are set on the pen object already stored in the field, so the theme keeps
			// this modified pen.
			theme.triggerPen.StartCap	= LineCap.SquareAnchor;
			theme.triggerPen.EndCap		= LineCap.SquareAnchor;
	
			theme.analysisMarkerPen		= new Pen(Color.White, 1);
			theme.analysisMarkerErrorPen = new Pen(Color.Red, 1);

			theme.analysisDetailBackground = new SolidBrush(Color.FromArgb(0, 46, 58));
			theme.analysisDetailBackgroundError	= new SolidBrush(Color.FromArgb(80, 0, 0));

			theme.analysisTextColor		= Color.White;
			theme.analysisTextColorError = Color.Red;

			theme.analysisOverviewErrorPen = new Pen(Color.Red, 1);
			theme.analysisOverviewErrorPen.StartCap = LineCap.SquareAnchor;
			theme.analysisOverviewErrorPen.EndCap = LineCap.SquareAnchor;

			// Moves each channel 40% of the way from the graph color toward the background,
			// rounding the offset with Convert.ToInt32. Yellow (255,255,0) on black: R and G are
			// 255 - 102 = 153, and B is 0 - 0 = 0, giving (153,153,0). This must run after both
			// backColor and osciGraphColor are final.
			theme.osciGraphExtremaColor = Color.FromArgb((theme.osciGraphColor.R - Convert.ToInt32((theme.osciGraphColor.R - theme.backColor.R) * 0.4)), (theme.osciGraphColor.G - Convert.ToInt32((theme.osciGraphColor.G - theme.backColor.G) * 0.4)), (theme.osciGraphColor.B - Convert.ToInt32((theme.osciGraphColor.B - theme.backColor.B) * 0.4)));
			// Same blend at 20% for the overview graph. Yellow on black gives 255 - 51 = 204 for R
			// and G and 0 for B, so the result is (204,204,0).
			theme.overviewGraphExtremaColor = Color.FromArgb((theme.overviewGraphColor.R - Convert.ToInt32((theme.overviewGraphColor.R - theme.backColor.R) * 0.2)), (theme.overviewGraphColor.G - Convert.ToInt32((theme.overviewGraphColor.G - theme.backColor.G) * 0.2)), (theme.overviewGraphColor.B - Convert.ToInt32((theme.overviewGraphColor.B - theme.backColor.B) * 0.2)));

			// cursors
			ResourceManager	resourceManager = OscilloscopeTheme.ResourceManager;

			// Each cursor is read from the resource set as raw bytes. A missing entry falls back
			// to the given system cursor instead of failing.
			theme.cursorZoom             = LoadCursor(resourceManager, "CursorZoom", Cursors.Default);
			theme.cursorMove             = LoadCursor(resourceManager, "CursorMove", Cursors.Default);
			theme.cursorMoving           = LoadCursor(resourceManager, "CursorMoving", Cursors.NoMoveHoriz);
			theme.cursorSelect           = LoadCursor(resourceManager, "CursorSelect", Cursors.Cross);
			// The fallback here is theme.cursorSelect, so this line has to stay after the
			// CursorSelect line, or the fallback would be null.
			theme.cursorSelecting        = LoadCursor(resourceManager, "CursorSelecting", theme.cursorSelect);
			theme.cursorHorzSelection    = LoadCursor(resourceManager, "CursorHorzSelection", Cursors.Cross);
			theme.cursorHorzSelectionDrag= LoadCursor(resourceManager, "CursorHorzSelectionDrag", Cursors.Cross);
			theme.cursorHorzSelectionSnap= LoadCursor(resourceManager, "CursorHorzSelectionSnap", Cursors.Cross);
			theme.cursorVertSelection    = LoadCursor(resourceManager, "CursorVertSelection", Cursors.Cross);
			theme.cursorVertSelectionDrag= LoadCursor(resourceManager, "CursorVertSelectionDrag", Cursors.Cross);
			theme.cursorVertSelectionSnap= LoadCursor(resourceManager, "CursorVertSelectionSnap", Cursors.Cross);

			// images
			theme.imageExportImageLowerLeft = (resourceManager.GetObject("ImageExportImageLowerLeft") as Bitmap);
			theme.imageExportImageLowerRight = (resourceManager.GetObject("ImageExportImageLowerRight") as Bitmap);

			theme.imageToolbuttonAnalysis    = (resourceManager.GetObject("ImageToolbuttonAnalysis") as Bitmap);
			theme.imageToolbuttonFrameList   = (resourceManager.GetObject("ImageToolbuttonFrameList") as Bitmap);
			theme.imageToolbuttonZoomIn      = (resourceManager.GetObject("ImageToolbuttonZoomIn") as Bitmap);
			theme.imageToolbuttonZoomOut     = (resourceManager.GetObject("ImageToolbuttonZoomOut") as Bitmap);
			theme.imageToolbuttonZoom1to1    = (resourceManager.GetObject("ImageToolbuttonZoom1to1") as Bitmap);
			theme.imageToolbuttonCursorMove  = (resourceManager.GetObject("ImageToolbuttonCursorMove") as Bitmap);
			theme.imageToolbuttonCursorVertSelection = (resourceManager.GetObject("ImageToolbuttonCursorVertSelection") as Bitmap);
			theme.imageToolbuttonCursorHorzSelection = (resourceManager.GetObject("ImageToolbuttonCursorHorzSelection") as Bitmap);
			theme.imageToolbuttonCursorRectSelection = (resourceManager.GetObject("ImageToolbuttonCursorRectSelection") as Bitmap);
			theme.imageToolbuttonCursorGraphMarker   = (resourceManager.GetObject("ImageToolbuttonCursorGraphMarker") as Bitmap);
			theme.imageToolbuttonShowInfoFrame       = (resourceManager.GetObject("ImageToolbuttonShowInfoFrame") as Bitmap);
			
			return theme;
		}
		

		/// <summary>
		/// Returns the default cursor unless the resource holds a byte array. A resource of any
		/// other type also falls back to the default cursor.
		/// </summary>
		private static Cursor LoadCursor(ResourceManager resourceManager, string resourceId, Cursor defaultCursor) {
			Cursor	cursor = defaultCursor;
			byte[]	cursorData = (resourceManager.GetObject(resourceId) as byte[]);

			if (cursorData != null) {
				// Builds a new Cursor from the bytes, so each factory call gets its own cursor
				// objects rather than shared ones.
				cursor = new Cursor(new MemoryStream(cursorData));
			}
			
			return cursor;
		}
		

		/// <summary>
		/// Starts from the full screen theme, so the font, layout sizes, paddings, cursors and
		/// toolbar images carry over unchanged. Only colors, pens, brushes and the two export
		/// images are replaced.
		/// </summary>
		public static OscilloscopeTheme DefaultPrintingTheme() {
			OscilloscopeTheme	theme = DefaultTheme();

			// colors
			theme.backColor				= Color.White;
			theme.frameBorderColor		= Color.Black;
			theme.frameTextColor		= Color.Black;
			
			theme.overviewGraphColor	= Color.MidnightBlue;
			theme.overviewSelectionBorder = Color.Black;
			theme.overviewSelectionBackground = Color.Silver;

			theme.infoPanelTextColor	= Color.Black;
			theme.infoPanelTextDotColor	= Color.DimGray;

			theme.osciBorderColor		= Color.Black;
			theme.osciGridColor			= Color.DimGray;
			theme.osciAxisColor			= Color.DimGray;
			theme.osciGraphColor		= Color.MidnightBlue;
			
			// These replacement pens are created plain. The trigger and overview-error pens
			// therefore lose the square anchor caps that DefaultTheme set on its own pens.
			theme.selectionPenCircle	= new Pen(Color.Black, 1);
	
			theme.triggerPen			= new Pen(Color.Blue, 1);
	
			theme.analysisMarkerPen		= new Pen(Color.Blue, 1);
			theme.analysisMarkerErrorPen = new Pen(Color.DarkRed, 1);
			theme.analysisDetailBackground = new SolidBrush(Color.Gainsboro);
			theme.analysisDetailBackgroundError = new SolidBrush(Color.FromArgb(255, 181, 181));
			theme.analysisTextColor		= Color.Black;
			theme.analysisTextColorError = Color.DarkRed;

			theme.analysisOverviewErrorPen = new Pen(Color.DarkRed, 1);

			
			// The extrema colors are recomputed because both the background and the graph colors
			// changed. MidnightBlue (25,25,112) on white (255,255,255): R and G are 25 - (-92) =
			// 117, and B is 112 - Convert.ToInt32(-57.2) = 112 + 57 = 169, giving (117,117,169).
			theme.osciGraphExtremaColor = Color.FromArgb((theme.osciGraphColor.R - Convert.ToInt32((theme.osciGraphColor.R - theme.backColor.R) * 0.4)), (theme.osciGraphColor.G - Convert.ToInt32((theme.osciGraphColor.G - theme.backColor.G) * 0.4)), (theme.osciGraphColor.B - Convert.ToInt32((theme.osciGraphColor.B - theme.backColor.B) * 0.4)));
			// At 20%, R and G are 25 - (-46) = 71, and B is 112 - Convert.ToInt32(-28.6) = 112 +
			// 29 = 141, giving (71,71,141).
			theme.overviewGraphExtremaColor = Color.FromArgb((theme.overviewGraphColor.R - Convert.ToInt32((theme.overviewGraphColor.R - theme.backColor.R) * 0.2)), (theme.overviewGraphColor.G - Convert.ToInt32((theme.overviewGraphColor.G - theme.backColor.G) * 0.2)), (theme.overviewGraphColor.B - Convert.ToInt32((theme.overviewGraphColor.B - theme.backColor.B) * 0.2)));

			// images
			ResourceManager	resourceManager = OscilloscopeTheme.ResourceManager;

			// The export corner images are looked up under print-specific resource names. If a
			// name is missing, the slot becomes null instead of keeping the screen image.
			theme.imageExportImageLowerLeft = (resourceManager.GetObject("ImageExportPrintImageLowerLeft") as Bitmap);
			theme.ImageExportImageLowerRight = (resourceManager.GetObject("ImageExportPrintImageLowerRight") as Bitmap);

			return theme;
		}


		/// <summary>
		/// Shorthand for the color-capable case; it forwards true as supportsColor.
		/// </summary>
		public static OscilloscopeTheme DefaultPrintingTheme(int dpiX, int dpiY) {
			return DefaultPrintingTheme(dpiX, dpiY, true);
		}
		

		/// <summary>
		/// Builds on DefaultPrintingTheme and rewrites sizes, paddings, line patterns and widths
		/// into device units for the given resolution. When supportsColor is false, it also turns
		/// the colored elements black.
		/// </summary>
		public static OscilloscopeTheme DefaultPrintingTheme(int dpiX, int dpiY, bool supportsColor) {
			OscilloscopeTheme	theme = OscilloscopeTheme.DefaultPrintingTheme();
			
			// Each resolution is divided by 25.5 to get a per-unit factor. At 300 dpi this gives
			// 300 / 25.5 ≈ 11.76, so the font size before rounding is 23.5.
			double	actualDpiX = (dpiX / 25.5);	// pixels per point
			double	actualDpiY = (dpiY / 25.5);	// pixels per point

			// adjust units to "device units"
			int		fontSize = (int)OscilloscopeCore.Round(actualDpiY * 2);

			// At 300 dpi the products before rounding are: overview 129.4, footer 117.6, spacing
			// 23.5 and caption offset 11.76. Each is rounded with OscilloscopeCore.Round and then
			// cast to int.
			int		overviewHeight	= (int)OscilloscopeCore.Round(actualDpiY * 11);
			int		footerHeight	= (int)OscilloscopeCore.Round(actualDpiY * 10);
			int		frameSpacing	= (int)OscilloscopeCore.Round(actualDpiY * 2);
			int		captionOffset	= (int)OscilloscopeCore.Round(actualDpiX * 1);

			// Keeps the family and style of the inherited Tahoma font but gives the size in
			// pixels. Going through the setter keeps FontHeight in step with the new font.
			theme.Font = new Font(theme.Font.FontFamily, fontSize, theme.Font.Style, GraphicsUnit.Pixel);

			// paddings
			theme.padding = new Boundary(0, 0, 0, 0);
			
			// size & layout
			theme.overviewGraphHeight = overviewHeight;
			// The screen value of -1 is replaced here by the scaled footer height.
			theme.footerHeight = footerHeight;

			// Small base values are set first and then passed with both axis factors to Scale. The
			// scaling therefore has to stay after these assignments.
			theme.infoFramePadding = new Boundary(3, 1, 1, 1);
			theme.overviewFramePadding = new Boundary(3, 1, 1, 1);
			theme.contextFramePadding = new Boundary(1, 1, 1, 1);
			theme.infoFramePadding.Scale(actualDpiX, actualDpiY);
			theme.overviewFramePadding.Scale(actualDpiX, actualDpiY);
			theme.contextFramePadding.Scale(actualDpiX, actualDpiY);

			theme.frameSpacing		= frameSpacing;
			theme.frameCaptionOffset= captionOffset;

			// colors
			theme.osciBorderColor		= Color.Black;
			// The border, axis and grid patterns are all null here, which overrides the { 1, 3 }
			// grid pattern inherited from DefaultTheme.
			theme.osciBorderPattern		= null;

			theme.osciAxisColor			= Color.Black;
			theme.osciAxisPattern		= null;

			theme.osciGridColor			= Color.DimGray;
			theme.osciGridPattern		= null;				// solid
			
			// In monochrome mode, only the graph colors, the trigger pen and the analysis pens and
			// texts become black. The extrema colors, the detail background brushes and the
			// selection pen keep the values DefaultPrintingTheme gave them.
			if (supportsColor == false) {
				theme.overviewGraphColor	= Color.Black;
				theme.osciGraphColor= Color.Black;
		
				theme.triggerPen	= new Pen(Color.Black, 1);
		
				theme.analysisMarkerPen			= new Pen(Color.Black, 1);
				theme.analysisMarkerErrorPen	= new Pen(Color.Black, 1);
				theme.analysisTextColor			= Color.Black;
				theme.analysisTextColorError	= Color.Black;

				theme.analysisOverviewErrorPen	= new Pen(Color.Black, 1);
			}
			

			// line widths are affected by platform/zoom scaling
			theme.osciBorderWidth	= Math.Max(1, (int)OscilloscopeCore.Round(actualDpiX * 0.1f));
			// Math.Max keeps every width at 1 or more. At 96 dpi the factor is about 3.76, so 0.1
			// × 3.76 ≈ 0.38 is lifted to 1. At 600 dpi the products are about 2.35 for the border,
			// grid and axis widths and 4.7 for the graph width.
			theme.osciGridWidth		= Math.Max(1, (int)OscilloscopeCore.Round(actualDpiX * 0.1f));
			theme.osciAxisWidth		= Math.Max(1, (int)OscilloscopeCore.Round(actualDpiX * 0.1f));
			theme.osciGraphWidth	= Math.Max(1, (int)OscilloscopeCore.Round(actualDpiX * 0.2f));

			// images
			ResourceManager	resourceManager = OscilloscopeTheme.ResourceManager;

			// These device-print image names differ from the names DefaultPrintingTheme used, so
			// both export images are replaced once more. Either may become null if its name is
			// absent.
			theme.imageExportImageLowerLeft	= (resourceManager.GetObject("ImagePrintImageLowerLeft") as Bitmap);
			theme.ImageExportImageLowerRight= (resourceManager.GetObject("ImagePrintImageLowerRight") as Bitmap);

			return theme;
		}
		
	}

}
