/*
 * A Windows Forms user control that displays a recorded oscilloscope trace with an overview strip,
 * a main graph, an optional analysis strip, info and cursor-context label panels, a vertical
 * toolbar and a frame list that can be shown or hidden. Data enters through the DataStore
 * property, which clears the previous store and calls LoadData; AnalyzeData then builds analysis
 * layers that feed the analysis menu, the frame list and the paint manager. DisplayData holds the
 * shared view state, and its ParametersChanged and CurrentTimeChanged events drive repainting into
 * off-screen bitmaps. The panel Paint handlers only copy those bitmaps to the screen, so
 * OscilloscopeLayout must have sized them before any panel paints. Tooltips for the toolbar
 * buttons are served through ITooltipClient.
 */
#region Using directives

using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
 /// <summary>
 /// Composes the designer-built panels with the display, zoom, paint and tool managers and routes
 /// their events into repaint and layout.
 /// </summary>
 [ToolboxItem(true)]
 [ToolboxBitmap(typeof(Oscilloscope))]
 public class Oscilloscope : UserControl, ITooltipClient
 {

  #region Declarations of Members

  /// <summary>
  /// Filled container for the info, overview, cursor-context, graph and analysis panels; its client
  /// size is the area OscilloscopeLayout divides up.
  /// </summary>
  private Panel panelBorder;
  private OscilloscopeFramePanel panelOverviewFrame;
  private OscilloscopeMainPanel panelOsciGraph;
  private OscilloscopePanel panelOsciAnalysis;
  private OscilloscopePanel panelOverviewGraph;
  private ContextMenu contextMenuAnalysis;

  private Seperator separatorToolbar1;
  private ImageOfficeXpButton buttonZoomIn;
  private ImageOfficeXpButton buttonZoom1to1;
  private Seperator separatorToolbar2;
  private ImageOfficeXpButton buttonZoomOut;
  private ImageOfficeXpCheckButton buttonShowInfoFrame;
  /// <summary>
  /// Drop-down that opens contextMenuAnalysis; it stays disabled until AnalyzeData adds at least
  /// one selectable layer to that menu.
  /// </summary>
  private ImageOfficeXpDropDownButton buttonAnalysis;
  private AdvancedPanel panelToolbar;
  private OscilloscopeFramePanel panelCursorContext;
  private OscilloscopeFramePanel panelInformation;
  private MenuItem menuitemShowAll;
  private MenuItem menuitemHideAll;
  private MenuItem menuseparator;
  private ImageOfficeXpCheckButton buttonFrameList;
  private ColumnHeader columnHeaderTimeOffset;
  private ColumnHeader columnHeaderAnalysis;
  /// <summary>
  /// Lists one row per frame of the full-length Layer 2 analysis; each row's Tag holds the frame's
  /// index in the analysis arrays, not its row position.
  /// </summary>
  private ListView listviewFrames;
  private ImageList imagelistFrameIndicators;
  private Splitter splitterFrameList;
  private Panel panelFrameList;
  private Panel panelMainContainer;
  private AdvancedPanel panelFrameFilter;
  private TextBox textboxFrameFilter;

  private System.ComponentModel.IContainer components;

  private OscilloscopeTheme osciTheme;
  private OscilloscopeLocalization osciLocalization;
  /// <summary>
  /// Shared view state (current, left and right time, screen sizes, time per pixel); the zoom,
  /// paint and tool managers all receive this same instance.
  /// </summary>
  private DisplayData displayData;
  private OscilloscopeDataStore osciDataStore;
  private AnalysisData analysisData;
  private Tools.OscilloscopeToolManager toolManager;
  private ZoomManager zoomManager;
  private PaintManager paintManager;
  /// <summary>
  /// Overview trace without the selection marker, kept so the selection can be redrawn over it
  /// without re-rendering the trace.
  /// </summary>
  private Bitmap bufferOverviewGraph;
  /// <summary>
  /// Overview trace plus selection marker; this is what PanelOverviewGraph_Paint copies to the
  /// screen.
  /// </summary>
  private Bitmap bufferOverviewGraphPanel;
  /// <summary>
  /// Last rendered main graph without tool overlays, reused when only a tool selection changes.
  /// </summary>
  private Bitmap bufferOsciGraph;
  /// <summary>
  /// Main graph with tool overlays drawn on top; this is what PanelOsciGraph_Paint copies to the
  /// screen.
  /// </summary>
  private Bitmap bufferOsciGraphPanel;
  /// <summary>
  /// Analysis strip image; it is null whenever the analysis strip has zero height.
  /// </summary>
  private Bitmap bufferOsciAnalysisPanel;
  private OscilloscopeLabelCollection contextLabels;
  private OscilloscopeLabelCollection infoLabels;
  /// <summary>
  /// Tracks a mouse drag on the overview: Started between MouseDown and MouseUp, during which mouse
  /// moves set the current time.
  /// </summary>
  private SelectionState overviewSelectionState;
  #endregion

  #region Dispose

  /// <summary>
  /// Disposes the designer container only when called from Dispose(); the base class then releases
  /// the control itself.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   if (disposing && (components != null))
   {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  #endregion

  //---
  //--- Component Designer generated code
  //---

  #region Component Designer generated code
  /// <summary>
  ///  Required method for Designer support - do not modify
  ///  the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
   this.components = new System.ComponentModel.Container();
   System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Oscilloscope));
   this.panelBorder = new System.Windows.Forms.Panel();
   this.panelCursorContext = new PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeFramePanel();
   this.panelInformation = new PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeFramePanel();
   this.panelOverviewFrame = new PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeFramePanel();
   this.panelOverviewGraph = new PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopePanel();
   this.panelOsciGraph = new PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeMainPanel();
   this.panelOsciAnalysis = new PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopePanel();
   this.contextMenuAnalysis = new System.Windows.Forms.ContextMenu();
   this.menuseparator = new System.Windows.Forms.MenuItem();
   this.menuitemShowAll = new System.Windows.Forms.MenuItem();
   this.menuitemHideAll = new System.Windows.Forms.MenuItem();
   this.panelToolbar = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
   this.buttonAnalysis = new PrireLin.Components.GUI.NativeControls.ImageOfficeXpDropDownButton();
   this.buttonFrameList = new PrireLin.Components.GUI.NativeControls.ImageOfficeXpCheckButton();
   this.buttonShowInfoFrame = new PrireLin.Components.GUI.NativeControls.ImageOfficeXpCheckButton();
   this.separatorToolbar2 = new PrireLin.Components.GUI.NativeControls.Seperator();
   this.buttonZoomOut = new PrireLin.Components.GUI.NativeControls.ImageOfficeXpButton();
   this.buttonZoom1to1 = new PrireLin.Components.GUI.NativeControls.ImageOfficeXpButton();
   this.buttonZoomIn = new PrireLin.Components.GUI.NativeControls.ImageOfficeXpButton();
   this.separatorToolbar1 = new PrireLin.Components.GUI.NativeControls.Seperator();
   this.panelMainContainer = new System.Windows.Forms.Panel();
   this.splitterFrameList = new System.Windows.Forms.Splitter();
   this.panelFrameList = new System.Windows.Forms.Panel();
   this.listviewFrames = new System.Windows.Forms.ListView();
   this.columnHeaderTimeOffset = new System.Windows.Forms.ColumnHeader();
   this.columnHeaderAnalysis = new System.Windows.Forms.ColumnHeader();
   this.imagelistFrameIndicators = new System.Windows.Forms.ImageList(this.components);
   this.panelFrameFilter = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
   this.textboxFrameFilter = new System.Windows.Forms.TextBox();
   this.panelBorder.SuspendLayout();
   this.panelOverviewFrame.SuspendLayout();
   this.panelToolbar.SuspendLayout();
   this.panelMainContainer.SuspendLayout();
   this.panelFrameList.SuspendLayout();
   this.panelFrameFilter.SuspendLayout();
   this.SuspendLayout();
   // 
   // panelBorder
   // 
   this.panelBorder.BackColor = System.Drawing.Color.Black;
   this.panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
   this.panelBorder.Controls.Add(this.panelCursorContext);
   this.panelBorder.Controls.Add(this.panelInformation);
   this.panelBorder.Controls.Add(this.panelOverviewFrame);
   this.panelBorder.Controls.Add(this.panelOsciGraph);
   this.panelBorder.Controls.Add(this.panelOsciAnalysis);
   this.panelBorder.Dock = System.Windows.Forms.DockStyle.Fill;
   this.panelBorder.Location = new System.Drawing.Point(307, 0);
   this.panelBorder.Name = "panelBorder";
   this.panelBorder.Size = new System.Drawing.Size(401, 592);
   this.panelBorder.TabIndex = 2;
   this.panelBorder.SizeChanged += new System.EventHandler(this.OscilloscopeResize);
   // 
   // panelCursorContext
   // 
   this.panelCursorContext.Location = new System.Drawing.Point(3, 232);
   this.panelCursorContext.Name = "panelCursorContext";
   this.panelCursorContext.Size = new System.Drawing.Size(525, 26);
   this.panelCursorContext.TabIndex = 2;
   this.panelCursorContext.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelCursorContext_Paint);
   // 
   // panelInformation
   // 
   this.panelInformation.Location = new System.Drawing.Point(3, 3);
   this.panelInformation.Name = "panelInformation";
   this.panelInformation.Size = new System.Drawing.Size(530, 120);
   this.panelInformation.TabIndex = 0;
   this.panelInformation.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelInformation_Paint);
   this.panelInformation.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PanelInformation_MouseMove);
   this.panelInformation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanelInformation_MouseDown);
   // 
   // panelOverviewFrame
   // 
   this.panelOverviewFrame.Controls.Add(this.panelOverviewGraph);
   this.panelOverviewFrame.Location = new System.Drawing.Point(3, 132);
   this.panelOverviewFrame.Name = "panelOverviewFrame";
   this.panelOverviewFrame.Size = new System.Drawing.Size(530, 88);
   this.panelOverviewFrame.TabIndex = 1;
   this.panelOverviewFrame.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelOverviewFrame_Paint);
   // 
   // panelOverviewGraph
   // 
   this.panelOverviewGraph.Location = new System.Drawing.Point(15, 15);
   this.panelOverviewGraph.Name = "panelOverviewGraph";
   this.panelOverviewGraph.Size = new System.Drawing.Size(510, 68);
   this.panelOverviewGraph.TabIndex = 0;
   this.panelOverviewGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelOverviewGraph_Paint);
   this.panelOverviewGraph.MouseEnter += new System.EventHandler(this.PanelOverviewGraph_MouseEnter);
   this.panelOverviewGraph.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanelOverviewGraph_MouseUp);
   this.panelOverviewGraph.DoubleClick += new System.EventHandler(this.PanelOverviewGraph_DoubleClick);
   this.panelOverviewGraph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PanelOverviewGraph_MouseMove);
   this.panelOverviewGraph.MouseLeave += new System.EventHandler(this.PanelOverviewGraph_MouseLeave);
   this.panelOverviewGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanelOverviewGraph_MouseDown);
   // 
   // panelOsciGraph
   // 
   this.panelOsciGraph.Location = new System.Drawing.Point(16, 256);
   this.panelOsciGraph.Name = "panelOsciGraph";
   this.panelOsciGraph.Size = new System.Drawing.Size(500, 308);
   this.panelOsciGraph.TabIndex = 3;
   this.panelOsciGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelOsciGraph_Paint);
   // 
   // panelOsciAnalysis
   // 
   this.panelOsciAnalysis.Location = new System.Drawing.Point(24, 568);
   this.panelOsciAnalysis.Name = "panelOsciAnalysis";
   this.panelOsciAnalysis.Size = new System.Drawing.Size(500, 10);
   this.panelOsciAnalysis.TabIndex = 4;
   this.panelOsciAnalysis.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelOsciAnalysis_Paint);
   // 
   // contextMenuAnalysis
   // 
   this.contextMenuAnalysis.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuseparator,
            this.menuitemShowAll,
            this.menuitemHideAll});
   // 
   // menuseparator
   // 
   this.menuseparator.Index = 0;
   this.menuseparator.Text = "-";
   // 
   // menuitemShowAll
   // 
   this.menuitemShowAll.Index = 1;
   this.menuitemShowAll.Text = "Show All";
   this.menuitemShowAll.Click += new System.EventHandler(this.AnalysisMenuItem_Click);
   // 
   // menuitemHideAll
   // 
   this.menuitemHideAll.Index = 2;
   this.menuitemHideAll.Text = "Hide All";
   this.menuitemHideAll.Click += new System.EventHandler(this.AnalysisMenuItem_Click);
   // 
   // panelToolbar
   // 
   this.panelToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
   this.panelToolbar.AutoSize = true;
   this.panelToolbar.Controls.Add(this.buttonAnalysis);
   this.panelToolbar.Controls.Add(this.buttonFrameList);
   this.panelToolbar.Controls.Add(this.buttonShowInfoFrame);
   this.panelToolbar.Controls.Add(this.separatorToolbar2);
   this.panelToolbar.Controls.Add(this.buttonZoomOut);
   this.panelToolbar.Controls.Add(this.buttonZoom1to1);
   this.panelToolbar.Controls.Add(this.buttonZoomIn);
   this.panelToolbar.Controls.Add(this.separatorToolbar1);
   this.panelToolbar.Location = new System.Drawing.Point(2, 200);
   this.panelToolbar.MinimumSize = new System.Drawing.Size(24, 0);
   this.panelToolbar.Name = "panelToolbar";
   this.panelToolbar.Size = new System.Drawing.Size(24, 148);
   this.panelToolbar.TabIndex = 0;
   // 
   // buttonAnalysis
   // 
   this.buttonAnalysis.Dock = System.Windows.Forms.DockStyle.Top;
   this.buttonAnalysis.DropDownAlign = PrireLin.Components.GUI.NativeControls.ImageOfficeXpDropDownButton.DropDownPosition.RightTop;
   this.buttonAnalysis.DropDownMenu = this.contextMenuAnalysis;
   this.buttonAnalysis.Enabled = false;
   this.buttonAnalysis.Location = new System.Drawing.Point(0, 124);
   this.buttonAnalysis.Name = "buttonAnalysis";
   this.buttonAnalysis.Size = new System.Drawing.Size(24, 24);
   this.buttonAnalysis.TabIndex = 7;
   this.buttonAnalysis.TabStop = false;
   this.buttonAnalysis.MouseEnter += new System.EventHandler(this.Toolbutton_MouseEnter);
   this.buttonAnalysis.MouseLeave += new System.EventHandler(this.Toolbutton_MouseLeave);
   // 
   // buttonFrameList
   // 
   this.buttonFrameList.Dock = System.Windows.Forms.DockStyle.Top;
   this.buttonFrameList.Enabled = false;
   this.buttonFrameList.Location = new System.Drawing.Point(0, 100);
   this.buttonFrameList.Name = "buttonFrameList";
   this.buttonFrameList.Size = new System.Drawing.Size(24, 24);
   this.buttonFrameList.TabIndex = 6;
   this.buttonFrameList.TabStop = false;
   this.buttonFrameList.MouseEnter += new System.EventHandler(this.Toolbutton_MouseEnter);
   this.buttonFrameList.MouseLeave += new System.EventHandler(this.Toolbutton_MouseLeave);
   this.buttonFrameList.CheckedChanged += new System.EventHandler(this.ToolbarOsci_ButtonClick);
   // 
   // buttonShowInfoFrame
   // 
   this.buttonShowInfoFrame.Checked = true;
   this.buttonShowInfoFrame.Dock = System.Windows.Forms.DockStyle.Top;
   this.buttonShowInfoFrame.Location = new System.Drawing.Point(0, 76);
   this.buttonShowInfoFrame.Name = "buttonShowInfoFrame";
   this.buttonShowInfoFrame.Size = new System.Drawing.Size(24, 24);
   this.buttonShowInfoFrame.TabIndex = 5;
   this.buttonShowInfoFrame.TabStop = false;
   this.buttonShowInfoFrame.MouseEnter += new System.EventHandler(this.Toolbutton_MouseEnter);
   this.buttonShowInfoFrame.MouseLeave += new System.EventHandler(this.Toolbutton_MouseLeave);
   this.buttonShowInfoFrame.CheckedChanged += new System.EventHandler(this.ToolbarOsci_ButtonClick);
   // 
   // separatorToolbar2
   // 
   this.separatorToolbar2.Dock = System.Windows.Forms.DockStyle.Top;
   this.separatorToolbar2.Location = new System.Drawing.Point(0, 74);
   this.separatorToolbar2.Name = "separatorToolbar2";
   this.separatorToolbar2.Size = new System.Drawing.Size(24, 2);
   this.separatorToolbar2.TabIndex = 4;
   // 
   // buttonZoomOut
   // 
   this.buttonZoomOut.Dock = System.Windows.Forms.DockStyle.Top;
   this.buttonZoomOut.Location = new System.Drawing.Point(0, 50);
   this.buttonZoomOut.Name = "buttonZoomOut";
   this.buttonZoomOut.Size = new System.Drawing.Size(24, 24);
   this.buttonZoomOut.TabIndex = 3;
   this.buttonZoomOut.TabStop = false;
   this.buttonZoomOut.Click += new System.EventHandler(this.ToolbarOsci_ButtonClick);
   this.buttonZoomOut.MouseEnter += new System.EventHandler(this.Toolbutton_MouseEnter);
   this.buttonZoomOut.MouseLeave += new System.EventHandler(this.Toolbutton_MouseLeave);
   // 
   // buttonZoom1to1
   // 
   this.buttonZoom1to1.Dock = System.Windows.Forms.DockStyle.Top;
   this.buttonZoom1to1.Location = new System.Drawing.Point(0, 26);
   this.buttonZoom1to1.Name = "buttonZoom1to1";
   this.buttonZoom1to1.Size = new System.Drawing.Size(24, 24);
   this.buttonZoom1to1.TabIndex = 2;
   this.buttonZoom1to1.TabStop = false;
   this.buttonZoom1to1.Click += new System.EventHandler(this.ToolbarOsci_ButtonClick);
   this.buttonZoom1to1.MouseEnter += new System.EventHandler(this.Toolbutton_MouseEnter);
   this.buttonZoom1to1.MouseLeave += new System.EventHandler(this.Toolbutton_MouseLeave);
   // 
   // buttonZoomIn
   // 
   this.buttonZoomIn.Dock = System.Windows.Forms.DockStyle.Top;
   this.buttonZoomIn.Location = new System.Drawing.Point(0, 2);
   this.buttonZoomIn.Name = "buttonZoomIn";
   this.buttonZoomIn.Size = new System.Drawing.Size(24, 24);
   this.buttonZoomIn.TabIndex = 1;
   this.buttonZoomIn.TabStop = false;
   this.buttonZoomIn.Click += new System.EventHandler(this.ToolbarOsci_ButtonClick);
   this.buttonZoomIn.MouseEnter += new System.EventHandler(this.Toolbutton_MouseEnter);
   this.buttonZoomIn.MouseLeave += new System.EventHandler(this.Toolbutton_MouseLeave);
   // 
   // separatorToolbar1
   // 
   this.separatorToolbar1.Dock = System.Windows.Forms.DockStyle.Top;
   this.separatorToolbar1.Location = new System.Drawing.Point(0, 0);
   this.separatorToolbar1.Name = "separatorToolbar1";
   this.separatorToolbar1.Size = new System.Drawing.Size(24, 2);
   this.separatorToolbar1.TabIndex = 0;
   // 
   // panelMainContainer
   // 
   this.panelMainContainer.Anchor = ((AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
   | System.Windows.Forms.AnchorStyles.Left) 
   | System.Windows.Forms.AnchorStyles.Right)));
   this.panelMainContainer.Controls.Add(this.panelBorder);
   this.panelMainContainer.Controls.Add(this.splitterFrameList);
   this.panelMainContainer.Controls.Add(this.panelFrameList);
   this.panelMainContainer.Location = new System.Drawing.Point(28, 0);
   this.panelMainContainer.Name = "panelMainContainer";
   this.panelMainContainer.Size = new System.Drawing.Size(708, 592);
   this.panelMainContainer.TabIndex = 2;
   // 
   // splitterFrameList
   // 
   this.splitterFrameList.Location = new System.Drawing.Point(304, 0);
   this.splitterFrameList.Name = "splitterFrameList";
   this.splitterFrameList.Size = new System.Drawing.Size(3, 592);
   this.splitterFrameList.TabIndex = 1;
   this.splitterFrameList.TabStop = false;
   this.splitterFrameList.Visible = false;
   // 
   // panelFrameList
   // 
   this.panelFrameList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
   this.panelFrameList.Controls.Add(this.listviewFrames);
   this.panelFrameList.Controls.Add(this.panelFrameFilter);
   this.panelFrameList.Dock = System.Windows.Forms.DockStyle.Left;
   this.panelFrameList.Location = new System.Drawing.Point(0, 0);
   this.panelFrameList.Name = "panelFrameList";
   this.panelFrameList.Size = new System.Drawing.Size(304, 592);
   this.panelFrameList.TabIndex = 0;
   this.panelFrameList.Visible = false;
   // 
   // listviewFrames
   // 
   this.listviewFrames.BorderStyle = System.Windows.Forms.BorderStyle.None;
   this.listviewFrames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTimeOffset,
            this.columnHeaderAnalysis});
   this.listviewFrames.Dock = System.Windows.Forms.DockStyle.Fill;
   this.listviewFrames.FullRowSelect = true;
   this.listviewFrames.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
   this.listviewFrames.HideSelection = false;
   this.listviewFrames.Location = new System.Drawing.Point(0, 0);
   this.listviewFrames.MultiSelect = false;
   this.listviewFrames.Name = "listviewFrames";
   this.listviewFrames.Size = new System.Drawing.Size(300, 567);
   this.listviewFrames.SmallImageList = this.imagelistFrameIndicators;
   this.listviewFrames.TabIndex = 0;
   this.listviewFrames.View = System.Windows.Forms.View.Details;
   this.listviewFrames.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listviewFrames_KeyDown);
   this.listviewFrames.DoubleClick += new System.EventHandler(this.listviewFrames_DoubleClick);
   // 
   // columnHeaderTimeOffset
   // 
   this.columnHeaderTimeOffset.Text = "Offset (ms)";
   this.columnHeaderTimeOffset.Width = 80;
   // 
   // columnHeaderAnalysis
   // 
   this.columnHeaderAnalysis.Text = "Layer 2 Short";
   this.columnHeaderAnalysis.Width = 200;
   // 
   // imagelistFrameIndicators
   // 
   this.imagelistFrameIndicators.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
   this.imagelistFrameIndicators.ImageSize = new System.Drawing.Size(16, 16);
   this.imagelistFrameIndicators.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagelistFrameIndicators.ImageStream")));
   this.imagelistFrameIndicators.TransparentColor = System.Drawing.Color.Transparent;
   // 
   // panelFrameFilter
   // 
   this.panelFrameFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
   this.panelFrameFilter.AutoSize = true;
   this.panelFrameFilter.Controls.Add(this.textboxFrameFilter);
   this.panelFrameFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
   this.panelFrameFilter.Location = new System.Drawing.Point(0, 567);
   this.panelFrameFilter.Name = "panelFrameFilter";
   this.panelFrameFilter.Size = new System.Drawing.Size(300, 21);
   this.panelFrameFilter.TabIndex = 1;
   this.panelFrameFilter.Visible = false;
   // 
   // textboxFrameFilter
   // 
   this.textboxFrameFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
   this.textboxFrameFilter.Dock = System.Windows.Forms.DockStyle.Top;
   this.textboxFrameFilter.Location = new System.Drawing.Point(0, 0);
   this.textboxFrameFilter.Name = "textboxFrameFilter";
   this.textboxFrameFilter.Size = new System.Drawing.Size(300, 21);
   this.textboxFrameFilter.TabIndex = 0;
   this.textboxFrameFilter.Text = "";
   this.textboxFrameFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textboxFrameFilter_KeyDown);
   this.textboxFrameFilter.TextChanged += new System.EventHandler(this.textboxFrameFilter_TextChanged);
   // 
   // Oscilloscope
   // 
   this.Controls.Add(this.panelMainContainer);
   this.Controls.Add(this.panelToolbar);
   this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
   this.Name = "Oscilloscope";
   this.Size = new System.Drawing.Size(736, 592);
   this.panelBorder.ResumeLayout(false);
   this.panelOverviewFrame.ResumeLayout(false);
   this.panelToolbar.ResumeLayout(false);
   this.panelMainContainer.ResumeLayout(false);
   this.panelFrameList.ResumeLayout(false);
   this.panelFrameFilter.ResumeLayout(false);
   this.ResumeLayout(false);

  }
  #endregion

  #region Constructor

  /// <summary>
  /// Null theme or localization arguments are replaced with defaults in the four-argument
  /// constructor.
  /// </summary>
  public Oscilloscope() : this(null, null)
  {
   // no code
  }

  public Oscilloscope(OscilloscopeTheme osciTheme) : this(osciTheme, null)
  {
   // no code
  }

  public Oscilloscope(OscilloscopeLocalization osciLocalization) : this(null, osciLocalization)
  {
   // no code
  }

  /// <summary>
  /// Remembers, by menu caption, whether each analysis layer was checked when ResetAnalysis cleared
  /// the menu, so a later AnalyzeData restores the user's visibility choices.
  /// </summary>
  private Dictionary<string, bool> cachedAnalysisLayers = new Dictionary<string, bool>();

  /// <summary>
  /// The control starts disabled and is enabled only once a data store has been loaded.
  /// </summary>
  public Oscilloscope(OscilloscopeTheme osciTheme, OscilloscopeLocalization osciLocalization)
  {
   //
   // _MyOscilloscope main entrance point
   //
   // ---
   // --- Windows Form Designer support
   // ---
   components = new System.ComponentModel.Container();
   // Builds the designer panels, buttons and menu; everything below depends on these objects
   // existing.
   InitializeComponent();
   // --
   // --- User code
   // ---
   
   this.Enabled = false;

   // Clicks on the control, the toolbar buttons and the display panels move keyboard focus to the
   // graph panel through DelegateFocus.
   MouseDown += new MouseEventHandler(DelegateFocus);
   buttonZoomIn.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   buttonZoomOut.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   buttonZoom1to1.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   buttonAnalysis.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   buttonShowInfoFrame.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   panelBorder.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   panelOverviewFrame.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   panelCursorContext.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   panelOsciGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);
   panelOsciAnalysis.MouseDown += new System.Windows.Forms.MouseEventHandler(DelegateFocus);

   // The view-state events are wired before any manager is created, so every later change to
   // displayData reaches the repaint handlers.
   displayData = new DisplayData(true);
   displayData.CurrentTimeChanged += new EventHandler(OscilloscopeCurrentTimeChanged);
   displayData.ParametersChanged += new EventHandler(OscilloscopeParametersChanged);

   zoomManager = new ZoomManager(displayData);
   // The theme is not stored here; it is applied through the Theme setter further down, after the
   // tool manager and tool buttons exist, because that setter initializes the tool manager and
   // sets images on the tool buttons.
   if (osciTheme == null) osciTheme = OscilloscopeTheme.DefaultTheme();
   if (osciLocalization == null) osciLocalization = new OscilloscopeLocalization();
   this.osciLocalization = osciLocalization;
   this.osciLocalization.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OscilloscopeLocalizationChanged);
   menuitemShowAll.Text = this.osciLocalization.MenuitemShowAllAnalysisLayersText;
   menuitemHideAll.Text = this.osciLocalization.MenuitemHideAllAnalysisLayersText;
   paintManager = new PaintManager(displayData, osciTheme, zoomManager, null, null);

   // Passing null lets LayoutContextLabels create the collection; theme changes later pass the
   // existing collection back in to lay it out again.
   contextLabels = OscilloscopeCore.LayoutContextLabels(null, panelCursorContext, osciTheme, osciLocalization);
   contextLabels.RelativeLayout = true;
   infoLabels = OscilloscopeCore.LayoutInfoLabels(null, panelInformation, osciTheme, osciLocalization);
   // The description label is the one editable label; each edit is written back to the data store
   // by OscilloscopeInfoPanelNotesChanged.
   infoLabels["Description"].Editable = true;
   infoLabels["Description"].TextEdited += new EventHandler(OscilloscopeInfoPanelNotesChanged);
   infoLabels.RelativeLayout = true;

   toolManager = new Tools.OscilloscopeToolManager();
   toolManager.Add(new Tools.HandGrabber());
   toolManager.Add(new Tools.HorizontalMeasurement());
   toolManager.Add(new Tools.VerticalMeasurement());
   toolManager.Add(new Tools.RectangleMeasurement());
   toolManager.Add(new Tools.MarkerTool());
   toolManager.GenericTool = new Tools.GenericTool();
   // Docked-top controls added later are docked first and end up higher, so adding tools in
   // reverse order puts tool 0 at the very top, above the designer's first separator, with the
   // others below it in manager order. An entry that is the generic tool gets no button.
   for (int t = toolManager.Count - 1; t >= 0; t--)
   {
    if (toolManager[t] != toolManager.GenericTool)
    {
     ImageOfficeXpCheckButton tb = new ImageOfficeXpCheckButton();
     tb.Height = panelToolbar.Width;
     // The tool object in Tag is how ToolbarOsci_ButtonClick, OscilloscopeThemeChanged and
     // GetTooltip recognize a tool button.
     tb.Tag = toolManager[t];
     tb.Dock = System.Windows.Forms.DockStyle.Top;
     // Only the first tool's button starts checked, matching CurrentTool = toolManager[0] at the
     // end of the constructor.
     tb.Checked = (t == 0);
     tb.GroupId = 1;
     tb.TabStop = false;
     tb.UncheckOnClick = false;
     tb.RaiseCheckedEventOnUncheck = false;
     tb.CheckedChanged += new EventHandler(ToolbarOsci_ButtonClick);
     tb.MouseEnter += new EventHandler(Toolbutton_MouseEnter);
     tb.MouseLeave += new EventHandler(Toolbutton_MouseLeave);
     panelToolbar.Controls.Add(tb);
    }
   }

   infoLabels.Invalidated += new InvalidateEventHandler(OscilloscopeInfoPanelInvalidated);
   contextLabels.Invalidated += new InvalidateEventHandler(OscilloscopeContextPanelInvalidated);

   // Applying the theme calls toolManager.Initialize and OscilloscopeThemeChanged, which runs the
   // first layout and creates the off-screen bitmaps.
   Theme = osciTheme;

   // The current tool is set last, after its selection and cursor handlers are attached.
   toolManager.SelectionChanged += new EventHandler(OscilloscopeSelectionChanged);
   toolManager.CursorChanged += new CursorEventHandler(OscilloscopeCursorChanged);
   toolManager.CurrentTool = toolManager[0];
  }
  #endregion

  #region Properties
  /// <summary>
  /// The control reports no default margin when placed in a layout container.
  /// </summary>
  protected override Padding DefaultMargin
  {
   get { return Padding.Empty; }
  }

  [Browsable(false)]
  public PrireLin.Components.GUI.NativeControls.Oscilloscope.DisplayData DisplayData
  {
   get { return displayData; }
  }

  [Browsable(false)]
  public PrireLin.Components.GUI.NativeControls.Oscilloscope.ZoomManager ZoomManager
  {
   get { return zoomManager; }
  }

  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public OscilloscopeDataStore DataStore
  {
   get { return osciDataStore; }
   // Assigning the store that is already set does nothing. Assigning a different store first
   // resets the old one, then loads the new one; assigning null only resets, which leaves the
   // control disabled.
   set
   {
    if (value != osciDataStore)
    {
      if (osciDataStore != null) Reset();
      osciDataStore = value;
      if (osciDataStore != null) LoadData();
    }
   }
  }

  [Browsable(false)]
  public AnalysisData AnalysisData
  {
   get { return analysisData; }
  }

  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeTheme Theme
  {
   get { return osciTheme; }
   // Null selects the default theme. The change handler is moved from the old theme to the new
   // one, and the tool manager is reinitialized with the new theme.
   set
   {
    if (value == null) value = OscilloscopeTheme.DefaultTheme();
    if (value != osciTheme)
    {
     if (osciTheme != null) osciTheme.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OscilloscopeThemeChanged);
     osciTheme = value;
     osciTheme.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OscilloscopeThemeChanged);
     toolManager.Initialize(osciTheme, osciLocalization, displayData, zoomManager, panelOsciGraph, contextLabels["CursorContextScope"]);

     // Called directly with null arguments to restyle and relayout at once; that handler reads
     // neither argument.
     OscilloscopeThemeChanged(this, null);
    }
   }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public OscilloscopeLocalization Localization
  {
   get { return osciLocalization; }
   // Null selects a new default localization, and the change handler moves to the new instance
   // like the theme setter does.
   set
   {
    if (value == null) value = new OscilloscopeLocalization();
    if (value != osciLocalization)
    {
     if (osciLocalization != null) osciLocalization.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OscilloscopeLocalizationChanged);
     osciLocalization = value;
     osciLocalization.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OscilloscopeLocalizationChanged);
     toolManager.Initialize(osciTheme, osciLocalization, displayData, zoomManager, panelOsciGraph, contextLabels["CursorContextScope"]);

     // A null property name makes OscilloscopeLocalizationChanged refresh every label, caption and
     // menu text.
     OscilloscopeLocalizationChanged(this, new System.ComponentModel.PropertyChangedEventArgs(null));
    }
   }
  }
  #endregion

  #region Methods

  /// <summary>
  /// ResetAnalysis runs first, so the analysis strip height is recomputed with no analysis data
  /// before the layout runs. The store's events are detached so the old store no longer drives this
  /// control.
  /// </summary>
  public void Reset()
  {
   ResetAnalysis();
   panelOsciAnalysis.Height = OscilloscopeCore.LayoutAnalysis(analysisData, osciTheme);
   if (osciDataStore != null)
   {
    osciDataStore.DataChanged -= new EventHandler<OscilloscopeDataStore.DataChangedEventArgs>(OscilloscopeDataChanged);
    osciDataStore.DisplayData.PropertiesChanged -= new System.ComponentModel.PropertyChangedEventHandler(OscilloscopePropertiesChanged);
    osciDataStore = null;
   }
   zoomManager.OsciDataStore = null;
   paintManager.OsciDataStore = null;
   toolManager.Reset();
   OscilloscopeLayout();
   infoLabels.Reset();
   contextLabels.Reset();
   this.Enabled = false;
  }

  /// <summary>
  /// Does nothing when there is no analysis. The loop runs backwards so RemoveAt does not shift
  /// items not yet visited. Only items with a Tag (the layer entries) are cached; afterwards the
  /// menu holds only the separator and the two fixed items.
  /// </summary>
  private void ResetAnalysis()
  {
   if (analysisData != null)
   {
    analysisData.LayerVisibilityChanged -= new ObjectEventHandler(AnalysisData_LayerVisibilityChanged);
    buttonAnalysis.Enabled = false;
    buttonFrameList.Enabled = false;
    cachedAnalysisLayers.Clear();
    for (int i = contextMenuAnalysis.MenuItems.Count - 1; i >= 0; i--)
    {
     if (contextMenuAnalysis.MenuItems[i].Tag != null)
     {
      // store old checked flag
      cachedAnalysisLayers.Add(contextMenuAnalysis.MenuItems[i].Text, contextMenuAnalysis.MenuItems[i].Checked);

      contextMenuAnalysis.MenuItems.RemoveAt(i);
     }
    }
    contextMenuAnalysis.MenuItems.Clear();
    contextMenuAnalysis.MenuItems.AddRange(new MenuItem[] { menuseparator, menuitemShowAll, menuitemHideAll });
    listviewFrames.Items.Clear();
    textboxFrameFilter.Text = "";
    paintManager.AnalysisData = null;
    analysisData = null;
   }
  }

  /// <summary>
  /// Called only with a non-null store. When the data is raw, no separate display data has been
  /// set, and LoadRawDataOnly is not set, a clone filled with Analyser.RealAverage of the raw
  /// samples becomes the display data.
  /// </summary>
  private void LoadData()
  {
   if ((osciDataStore.Data.DataFilterState == DataFilterState.Raw) && (!osciDataStore.DisplayDataSet) && (!OscilloscopeCore.IsSet(RuntimeSettings.LoadRawDataOnly)))
   {
    // suggest running average data...
    OscilloscopeData clone = osciDataStore.Data.Clone() as OscilloscopeData;
    clone.SetData(Analysis.Analyser.RealAverage(osciDataStore.Data.Data));
    osciDataStore.DisplayData = clone;
   }
   // With ShowRawData set and separate display data present, the store is asked to create its
   // shadow data.
   if (OscilloscopeCore.IsSet(RuntimeSettings.ShowRawData) && (osciDataStore.DisplayDataSet))
   {
    // create shadow data if neccessary
    osciDataStore.CreateShadowData();
   }

   osciDataStore.DataChanged += new EventHandler<OscilloscopeDataStore.DataChangedEventArgs>(OscilloscopeDataChanged);
   osciDataStore.DisplayData.PropertiesChanged += new System.ComponentModel.PropertyChangedEventHandler(OscilloscopePropertiesChanged);
   OscilloscopeCore.LoadInfoLabels(infoLabels, osciDataStore);
   paintManager.OsciDataStore = osciDataStore;
   // Events are suspended while the store is attached, the vertical autoscale runs and the view is
   // set to 1:1, so these changes reach the repaint handlers together when events resume rather
   // than one by one.
   displayData.SuspendEvents();
   zoomManager.OsciDataStore = osciDataStore;
   zoomManager.PerformVerticalAutoscaling();
   toolManager.Set(osciDataStore);
   zoomManager.Zoom1to1();
   displayData.ResumeEvents(true);
   this.Enabled = true;
  }

  /// <summary>
  /// Does nothing without a data store. Any earlier analysis is reset first, which caches its menu
  /// check states. If parsing fails, analysisData stays null and the analysis and frame-list
  /// buttons end up disabled.
  /// </summary>
  public void AnalyzeData()
  {
   // perform analysis only if data has been set.   
   if (osciDataStore != null)
   {
    if (analysisData != null) ResetAnalysis();   
    // Counts the layer entries added to the analysis menu; it decides whether the analysis button
    // is enabled.
    int c = 0;
    Analysis.Analyser oAnalyser = new Analysis.Analyser(osciDataStore);
    if (oAnalyser.ParsingSuccessful)
    {
     analysisData = new AnalysisData();
     analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer1_Bits, "Layer 1 Bit Level", oAnalyser.GetL1Bits(), true));
     analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer1_Sections, "Layer 1 Sections", oAnalyser.GetL1Sections(), true));
     analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer2_Short, "Layer 2 Short", oAnalyser.GetL2ShortData(), true));
     analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer2, "Layer 2", oAnalyser.GetL2Data(), false));
     analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer1_Physical, "Layer 1 Physical Measurements", oAnalyser.GetPhysicalLayer(), true));
     analysisData.Add(new LayerAnalysisData(AnalysisLayer.Layer2_Short_FullTelLength, "Layer 2 Overview", oAnalyser.GetL2ShortDataWithFullLength(), true));
     foreach (AnalysisOutputData outputData in oAnalyser.GetDebugData()) analysisData.Add(new LayerAnalysisData(AnalysisLayer.Debug, null, outputData, false));
     // The full-length Layer 2 layer is hidden and left out of the menu; it supplies the frame
     // list and the overview hover text.
     analysisData[AnalysisLayer.Layer2_Short_FullTelLength].Selectable = false;
     analysisData[AnalysisLayer.Layer2_Short_FullTelLength].Visible = false;

     // Walking the layers backwards and inserting each entry at index 0 leaves the menu in layer
     // order above the separator. Tag holds the layer index that the click and visibility handlers
     // use to find the layer.
     for (int layerItem = analysisData.Count - 1; layerItem >= 0; layerItem--)
     {
      if (analysisData[layerItem].Selectable)
      {
       MenuItem mi = new MenuItem();
       mi.Text = analysisData[layerItem].Caption;
       mi.Tag = layerItem;               
       mi.Checked = analysisData[layerItem].Visible;
       // A cached check state from the previous analysis overrides the layer's default visibility
       // and is also written back to the layer.
       if (cachedAnalysisLayers.ContainsKey(mi.Text))
       {
        mi.Checked = cachedAnalysisLayers[mi.Text];
        analysisData[layerItem].Visible = mi.Checked;
       }
       mi.Click += new EventHandler(AnalysisMenuItem_Click);
       contextMenuAnalysis.MenuItems.Add(0, mi);
       c += 1;
      }
     }

     UpdateFrameList();
     paintManager.AnalysisData = analysisData;
     analysisData.LayerVisibilityChanged += new ObjectEventHandler(AnalysisData_LayerVisibilityChanged);
    }
    buttonAnalysis.Enabled = (c > 0);
    buttonFrameList.Enabled = (listviewFrames.Items.Count > 0);
    OscilloscopeAnalysisOptionsChanged();
   }
  }

  public void LoadTestSinus()
  {
   DataStore = new OscilloscopeDataStore(OscilloscopeData.LoadTestSinus());
  }

  /// <summary>
  /// A non-positive DPI cap means the printer's own resolution is used. Only one page is ever
  /// produced.
  /// </summary>
  public void Print(System.Drawing.Printing.PrintPageEventArgs e, OscilloscopeElement osciElements, int maxDpiX, int maxDpiY)
  {
   if (maxDpiX <= 0) maxDpiX = (int)e.Graphics.DpiX;
   if (maxDpiY <= 0) maxDpiY = (int)e.Graphics.DpiY;
   PrinterBounds pb = new PrinterBounds(e);

   Size imgSize;
   // MarginBounds is in hundredths of an inch, so width / 100 * dpi gives pixels at the capped
   // resolution; for example, 650 hundredths at a cap of 300 dpi gives 1950 pixels. The image is
   // then scaled into MarginBounds.
   if ((e.Graphics.DpiX > maxDpiX) || (e.Graphics.DpiY > maxDpiY))
   {
    Rectangle mb = pb.MarginBounds;
    imgSize = new Size((int)Math.Floor(mb.Width / 100f * maxDpiX), (int)Math.Floor(pb.MarginBounds.Height / 100f * maxDpiY));
   }
   else
   {
    imgSize = pb.MarginBoundsPx.Size;
   }
   Bitmap img = CreateImage(imgSize, osciElements, OscilloscopeTheme.DefaultPrintingTheme(maxDpiX, maxDpiY, e.PageSettings.PrinterSettings.SupportsColor));
   e.Graphics.DrawImage(img, pb.MarginBounds);
   e.HasMorePages = false;
  }

  /// <summary>
  /// An empty size means the current size of the display area, and a null theme means the current
  /// theme. Rendering is delegated to OscilloscopeCore with all of the control's current state.
  /// </summary>
  public Bitmap CreateImage(Size imageSize, PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeElement osciElements, PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeTheme imageTheme)
  {
   if (imageSize.IsEmpty) imageSize = panelBorder.ClientSize;
   if (imageTheme == null) imageTheme = osciTheme;
   return OscilloscopeCore.CreateImageCached(imageSize, osciElements, imageTheme, osciLocalization, displayData, zoomManager, osciDataStore, analysisData, infoLabels, toolManager, contextLabels);
  }

  /// <summary>
  /// The second argument keeps the image on the clipboard after the application exits; the local
  /// bitmap is disposed once it has been handed over.
  /// </summary>
  public void CopyToClipboard(Size imageSize, PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeElement osciElements, PrireLin.Components.GUI.NativeControls.Oscilloscope.OscilloscopeTheme imageTheme)
  {
   Bitmap imgCopy = CreateImage(imageSize, osciElements, imageTheme);
   Clipboard.SetDataObject(imgCopy, true);
   imgCopy.Dispose();
  }

  #endregion

  #region Event Handlers
  /// <summary>
  /// The property-name suffix picks what to refresh: "...Label" updates the info captions,
  /// "...Caption" updates the overview caption and invalidates the frames, "...Text" updates the
  /// menu texts. A null or empty name refreshes all three. For example,
  /// MenuitemShowAllAnalysisLayersText ends in "Text" and touches only the menu.
  /// </summary>
  private void OscilloscopeLocalizationChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
  {
   if (e.PropertyName == null || e.PropertyName.Length == 0 || e.PropertyName.EndsWith("Label"))
   {
    // Suspending the label layout applies all caption changes with a single relayout.
    infoLabels.SuspendLayout();
    infoLabels["RecordDate"].Caption = osciLocalization.InfoPanelRecordDateLabel;
    infoLabels["RecordLength"].Caption = osciLocalization.InfoPanelRecordLengthLabel;
    infoLabels["SamplingRate"].Caption = osciLocalization.InfoPanelSamplingRateLabel;
    infoLabels["TriggerPoint"].Caption = osciLocalization.InfoPanelTriggerPointLabel;
    infoLabels["TriggerEvent"].Caption = osciLocalization.InfoPanelTriggerEventLabel;
    infoLabels["Description"].Caption = osciLocalization.InfoPanelNotesLabel;
    infoLabels["Description"].EmptyText = osciLocalization.InfoPanelNotesEmptyText;
    infoLabels.ResumeLayout();
   }
   if (e.PropertyName == null || e.PropertyName.Length == 0 || e.PropertyName.EndsWith("Caption"))
   {
    contextLabels["CursorContextOverview"].Caption = osciLocalization.OverviewPanelCaption;
    // Invalidating before the window handle exists has no effect, so that step is skipped until
    // then.
    if (IsHandleCreated)
    {
     panelOverviewFrame.Invalidate();
     panelInformation.Invalidate();
    }
   }
   if (e.PropertyName == null || e.PropertyName.Length == 0 || e.PropertyName.EndsWith("Text"))
   {
    menuitemShowAll.Text = osciLocalization.MenuitemShowAllAnalysisLayersText;
    menuitemHideAll.Text = osciLocalization.MenuitemHideAllAnalysisLayersText;
   }
  }

  /// <summary>
  /// Reads neither argument, which lets the theme setter call it directly. It restyles the buttons,
  /// labels and panel heights and then runs a full layout, which reallocates any bitmap buffers
  /// whose size changed.
  /// </summary>
  private void OscilloscopeThemeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
  {
   buttonZoomIn.Image = osciTheme.ImageToolbuttonZoomIn;
   buttonZoom1to1.Image = osciTheme.ImageToolbuttonZoom1to1;
   buttonZoomOut.Image = osciTheme.ImageToolbuttonZoomOut;
   buttonShowInfoFrame.Image = osciTheme.ImageToolbuttonShowInfoFrame;
   buttonAnalysis.Image = osciTheme.ImageToolbuttonAnalysis;
   buttonFrameList.Image = osciTheme.ImageToolbuttonFrameList;
   // Tool buttons are found by the IOscilloscopeTool in their Tag and take their images from the
   // tool, not from the theme.
   foreach (System.Windows.Forms.Control ctrl in panelToolbar.Controls)
   {
    if (ctrl.Tag is Tools.IOscilloscopeTool) (ctrl as ImageOfficeXpButton).Image = (ctrl.Tag as Tools.IOscilloscopeTool).ToolbarImage;
   }
   panelOverviewGraph.Cursor = osciTheme.CursorZoom;
   OscilloscopeCore.LayoutInfoLabels(infoLabels, panelInformation, osciTheme, osciLocalization);
   OscilloscopeCore.LayoutContextLabels(contextLabels, panelCursorContext, osciTheme, osciLocalization);
   panelOverviewGraph.Height = osciTheme.OverviewGraphHeight;
   panelOsciAnalysis.Height = OscilloscopeCore.LayoutAnalysis(analysisData, osciTheme);
   OscilloscopeLayout();
  }

  /// <summary>
  /// Runs when the display area changes size. The toolbar is centred vertically; for example, a
  /// height of 592 with a 148-pixel toolbar gives Top = 222. Math.Max keeps the toolbar at the top
  /// when the control is shorter than the toolbar.
  /// </summary>
  private void OscilloscopeResize(object sender, System.EventArgs e)
  {
   displayData.SetOscilloscopeSize(panelBorder.ClientSize);
   OscilloscopeLayout();
   panelToolbar.Top = Math.Max(0, (this.Height - panelToolbar.Height) / 2);
  }

  #region OscilloscopeParameters...
  /// <summary>
  /// The set of visible layers decides the analysis strip height, so the whole layout is redone
  /// after any change to it.
  /// </summary>
  private void OscilloscopeAnalysisOptionsChanged()
  {
   panelOsciAnalysis.Height = OscilloscopeCore.LayoutAnalysis(analysisData, osciTheme);
   OscilloscopeLayout();
  }

  /// <summary>
  /// The info frame is registered only while its button is checked, and the analysis strip only
  /// while it has height, so hidden parts get no space in OscilloscopeCore.PerformLayout.
  /// </summary>
  private void OscilloscopeLayout()
  {
   LayoutElements le = new LayoutElements();
   le.Add(LayoutElement.Oscilloscope, new VirtualLayoutElement(new Rectangle(Point.Empty, panelBorder.ClientSize)));
   if (buttonShowInfoFrame.Checked)
   {
    le.Add(LayoutElement.InfoFrame, panelInformation);
    le.Add(LayoutElement.InfoFrameContent, infoLabels);
   }
   le.Add(LayoutElement.OverviewFrame, panelOverviewFrame);
   le.Add(LayoutElement.OverviewFrameContent, panelOverviewGraph);
   le.Add(LayoutElement.ContextFrame, panelCursorContext);
   le.Add(LayoutElement.ContextFrameContent, contextLabels);
   le.Add(LayoutElement.Graph, panelOsciGraph);
   if (panelOsciAnalysis.Height > 0) le.Add(LayoutElement.Analysis, panelOsciAnalysis);
   OscilloscopeCore.PerformLayout(le, osciTheme);

   // Each buffer is recreated only when its panel's size has changed, and the old bitmap is
   // disposed first. The overview base buffer keeps an alpha channel; the composed buffers are
   // 24-bit.
   if (bufferOverviewGraph == null || bufferOverviewGraph.Size != panelOverviewGraph.Size)
   {
    if (bufferOverviewGraph != null) bufferOverviewGraph.Dispose();
    bufferOverviewGraph = new Bitmap(panelOverviewGraph.Width, panelOverviewGraph.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
   }
   if (bufferOverviewGraphPanel == null || bufferOverviewGraphPanel.Size != panelOverviewGraph.Size)
   {
    if (bufferOverviewGraphPanel != null) bufferOverviewGraphPanel.Dispose();
    bufferOverviewGraphPanel = new Bitmap(panelOverviewGraph.Width, panelOverviewGraph.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
   }
   if (bufferOsciGraphPanel == null || bufferOsciGraphPanel.Size != panelOsciGraph.Size)
   {
    if (bufferOsciGraphPanel != null) bufferOsciGraphPanel.Dispose();
    bufferOsciGraphPanel = new Bitmap(panelOsciGraph.Width, panelOsciGraph.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
   }
   if (bufferOsciGraph == null || bufferOsciGraph.Size != panelOsciGraph.Size)
   {
    if (bufferOsciGraph != null) bufferOsciGraph.Dispose();
    bufferOsciGraph = new Bitmap(panelOsciGraph.Width, panelOsciGraph.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
   }
   // When the analysis strip has zero height, its buffer is set to null and no new one is created.
   if (bufferOsciAnalysisPanel == null || bufferOsciAnalysisPanel.Size != panelOsciAnalysis.Size)
   {
    if (bufferOsciAnalysisPanel != null)
    {
     bufferOsciAnalysisPanel.Dispose();
     bufferOsciAnalysisPanel = null;
    }
    if (panelOsciAnalysis.Height > 0)
    {
     bufferOsciAnalysisPanel = new Bitmap(panelOsciAnalysis.Width, panelOsciAnalysis.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
    }
   }

   // Buffers are resized before the new panel sizes are passed to displayData, so any repaint
   // those calls trigger draws into bitmaps of the right size.
   displayData.SetOverviewScreenSize(panelOverviewGraph.Size);
   displayData.SetScreenSize(panelOsciGraph.Size);

   if (IsHandleCreated)
   {
    if (le.Contains(LayoutElement.InfoFrameContent)) panelInformation.Refresh();
    panelCursorContext.Refresh();
    panelOverviewFrame.Refresh();
   }
  }

  /// <summary>
  /// Runs after zoom or view-parameter changes. It updates the zoom button states, clears the paint
  /// manager's grid-line cache and repaints the overview base.
  /// </summary>
  private void OscilloscopeParametersChanged(object sender, System.EventArgs e)
  {
   buttonZoomIn.Enabled = zoomManager.CanZoomIn;
   buttonZoomOut.Enabled = zoomManager.CanZoomOut;

   paintManager.ClearOsciGridLines();
   paintManager.PaintOverview(bufferOverviewGraph, true);
   // The main graph is repainted through CurrentTimeChanged once the current time has been clamped
   // to the store's valid range; with no store, that handler is called directly.
   if (osciDataStore != null)
   {
    displayData.CurrentTime = osciDataStore.DisplayData.EnsureValidTime(displayData.CurrentTime);
   }
   else
   {
    OscilloscopeCurrentTimeChanged(sender, e);
   }
  }


  /// <summary>
  /// The repaint pipeline runs in order: compose the overview selection over the overview base,
  /// render the graph and analysis strip, copy the graph into the panel buffer, then draw the tool
  /// overlays on top. The panels are refreshed at once and the frame-list markers are updated.
  /// </summary>
  private void OscilloscopeCurrentTimeChanged(object sender, System.EventArgs e)
  {
   paintManager.PaintOverviewSelection(bufferOverviewGraphPanel, bufferOverviewGraph);
   paintManager.PaintOsci(bufferOsciGraph, bufferOsciAnalysisPanel, true);
   using (Graphics gOsciGraphPanel = Graphics.FromImage(bufferOsciGraphPanel))
   {
    gOsciGraphPanel.DrawImageUnscaled(bufferOsciGraph, 0, 0);
    toolManager.Paint(bufferOsciGraphPanel, gOsciGraphPanel);
   }

   if (IsHandleCreated)
   {
    panelOsciGraph.Refresh();
    panelOverviewGraph.Refresh();
    if (panelOsciAnalysis.Height > 0) panelOsciAnalysis.Refresh();
    UpdateFrameListStatus(false);
   }
  }
  #endregion

  private void OscilloscopePropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
  {
   OscilloscopeCore.LoadInfoLabels(infoLabels, osciDataStore);
  }

  #region OscilloscopeData...

  /// <summary>
  /// When an analysis exists, changed data triggers a full reanalysis. Otherwise the overview is
  /// repainted and the current time re-clamped, which repaints the graph.
  /// </summary>
  private void OscilloscopeDataChanged(object sender, System.EventArgs e)
  {
   OscilloscopeCore.LoadInfoLabels(infoLabels, osciDataStore);
   if (analysisData != null)
   {
    AnalyzeData();
   }
   else
   {
    paintManager.PaintOverview(bufferOverviewGraph, true);
    displayData.CurrentTime = osciDataStore.DisplayData.EnsureValidTime(displayData.CurrentTime);
   }
  }
  #endregion

  /// <summary>
  /// Only the tool overlays change here, so the last rendered graph in bufferOsciGraph is reused
  /// and just the overlay step runs again.
  /// </summary>
  private void OscilloscopeSelectionChanged(object sender, System.EventArgs e)
  {
   using (Graphics gOsciGraphPanel = Graphics.FromImage(bufferOsciGraphPanel))
   {
    gOsciGraphPanel.DrawImageUnscaled(bufferOsciGraph, 0, 0);
    toolManager.Paint(bufferOsciGraphPanel, gOsciGraphPanel);
   }

   if (IsHandleCreated)
   {
    panelOsciGraph.Refresh();
   }
  }

  private void OscilloscopeCursorChanged(object sender, CursorEventArgs e)
  {
   panelOsciGraph.Cursor = e.Cursor;
  }

  /// <summary>
  /// Forwards the label collection's dirty rectangle to its host panel; Update paints it at once
  /// instead of waiting for the message queue.
  /// </summary>
  private void OscilloscopeContextPanelInvalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
  {
   if (IsHandleCreated)
   {
    panelCursorContext.Invalidate(e.InvalidRect);
    panelCursorContext.Update();
   }
  }

  private void OscilloscopeInfoPanelInvalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
  {
   if (IsHandleCreated)
   {
    panelInformation.Invalidate(e.InvalidRect);
    panelInformation.Update();
   }
  }

  private void OscilloscopeInfoPanelNotesChanged(object sender, System.EventArgs e)
  {
   osciDataStore.Description = infoLabels["Description"].Text;
  }

  /// <summary>
  /// Re-syncs every layer menu check from the layer's visibility, including after Show All and Hide
  /// All, and then recomputes the analysis strip layout.
  /// </summary>
  private void AnalysisData_LayerVisibilityChanged(object sender, ObjectEventArgs e)
  {
   for (int i = 0; i < contextMenuAnalysis.MenuItems.Count; i++)
   {
    if (contextMenuAnalysis.MenuItems[i].Tag != null)
    {
     contextMenuAnalysis.MenuItems[i].Checked = analysisData[(int)contextMenuAnalysis.MenuItems[i].Tag].Visible;
    }
   }
   OscilloscopeAnalysisOptionsChanged();
  }

  /// <summary>
  /// Rebuilds the list from the full-length Layer 2 frames. The selected frame is remembered by its
  /// frame index in Tag and selected again only if it is still listed after filtering.
  /// </summary>
  private void UpdateFrameList()
  {
   listviewFrames.SuspendLayout();
   int lfLayer = -1;
   if (listviewFrames.SelectedItems.Count > 0)
   {
    lfLayer = (int)listviewFrames.SelectedItems[0].Tag;
   }
   listviewFrames.Items.Clear();

   ListViewItem lfLayerItem = null;
   if (analysisData != null && analysisData[AnalysisLayer.Layer2_Short_FullTelLength] != null)
   {
    LayerAnalysisData l = analysisData[AnalysisLayer.Layer2_Short_FullTelLength];
    if (l.Data != null && l.Data.Values.Length > 0)
    {
     AnalysisOutputData o = analysisData[AnalysisLayer.Layer2_Short_FullTelLength].Data;
     // The filter is a case-insensitive substring match, and it applies only while the filter box
     // is visible and not empty.
     bool filter = textboxFrameFilter.Visible && textboxFrameFilter.Text.Length > 0;
     string fT = textboxFrameFilter.Text.ToLower();
     // The integer part of the record length sets the number of leading zeros so the offset column
     // lines up. For example, a TimeLength of 250 gives "250", three digits, the format
     // {0:000.000}, and a start time of 12.5 becomes "012.500".
     string lsZeros = new string('0', osciDataStore.DisplayData.TimeLength.ToString("#").Length);
     string lfTimeformat = string.Format("{{0:{0}.000}}", lsZeros);
     for (int i = 0; i < o.Values.Length; i++)
     {
      if (!filter || (o.Values[i].ToLower().IndexOf(fT) >= 0))
      {
       ListViewItem lvi = new ListViewItem(new string[] { string.Format(lfTimeformat, o.StartTimes[i]), o.Values[i] });
       lvi.Tag = i;
       listviewFrames.Items.Add(lvi);
       if (i == lfLayer) lfLayerItem = lvi;
      }
     }
    }
   }
   if (lfLayerItem != null)
   {
    lfLayerItem.Selected = true;
    lfLayerItem.EnsureVisible();
   }
   listviewFrames.ResumeLayout();
   UpdateFrameListStatus(false);
  }

  /// <summary>
  /// Runs only while the frame list is shown and has rows. Image 2 marks frames that overlap the
  /// visible time range, image 0 the frame just before that range, and image 1 the frame just after
  /// it. The scan expects rows in ascending start time.
  /// </summary>
  private void UpdateFrameListStatus(bool scrollToVisibleFrames)
  {
   if (buttonFrameList.Checked && listviewFrames.Items.Count > 0)
   {
    for (int i = 0; i < listviewFrames.Items.Count; i++)
    {
     listviewFrames.Items[i].ImageIndex = -1;
    }
    AnalysisOutputData aod = analysisData[AnalysisLayer.Layer2_Short_FullTelLength].Data;
    int firstVisible = -1;
    int lastVisible = -1;
    int bufferIndex;

    // Example: frames start at 0, 10, 20 and 30 with width 5, and the view runs from 12 to 22. Row
    // 1 is the first overlap and row 3 breaks the run, so rows 1 and 2 get image 2, row 0 gets
    // image 0 and row 3 gets image 1.
    for (int i = 0; i < listviewFrames.Items.Count; i++)
    {
     bufferIndex = (int)listviewFrames.Items[i].Tag;
     if (aod.StartTimes[bufferIndex] + aod.SectionWidths[bufferIndex] > displayData.LeftTime && aod.StartTimes[bufferIndex] < displayData.RightTime)
     {
      if (firstVisible < 0) firstVisible = i;
     }
     else
     {
      if (firstVisible >= 0)
      {
       lastVisible = i - 1;
       break;
      }
      else if (aod.StartTimes[bufferIndex] > displayData.RightTime)
      {
       lastVisible = i;
       break;
      }
     }
    }
    bool middleVisible = firstVisible >= 0;
    // Nothing overlaps and no frame starts after the view, so only the last row is marked: image
    // 0, or image 1 when it is the only row.
    if (firstVisible < 0 && lastVisible < 0)
    {
     firstVisible = listviewFrames.Items.Count - 1;
     lastVisible = firstVisible;
    }
    else if (firstVisible < 0)
    {
     firstVisible = Math.Max(0, lastVisible - 1);
    }
    else if (lastVisible < 0)
    {
     lastVisible = listviewFrames.Items.Count - 1;
    }

    if (middleVisible)
    {
     for (int i = firstVisible; i <= lastVisible; i++)
     {
      listviewFrames.Items[i].ImageIndex = 2;
     }
     if (firstVisible > 0) listviewFrames.Items[firstVisible - 1].ImageIndex = 0;
     if (lastVisible < listviewFrames.Items.Count - 1) listviewFrames.Items[lastVisible + 1].ImageIndex = 1;
    }
    else if (firstVisible == lastVisible)
    {
     if (lastVisible == 0)
     {
      listviewFrames.Items[lastVisible].ImageIndex = 1;
     }
     else
     {
      listviewFrames.Items[firstVisible].ImageIndex = 0;
     }
    }
    else
    {
     listviewFrames.Items[firstVisible].ImageIndex = 0;
     listviewFrames.Items[lastVisible].ImageIndex = 1;
    }
    if (scrollToVisibleFrames) listviewFrames.EnsureVisible(firstVisible);
    listviewFrames.Invalidate();
   }
  }

  #region InfoPanel & Frames...
  /// <summary>
  /// The frame border is repainted only when the clip area reaches beyond the labels, so label-only
  /// invalidations skip redrawing the frame.
  /// </summary>
  private void PanelInformation_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
  {
   if (!infoLabels.Bounds.Contains(e.ClipRectangle)) paintManager.PaintFrame(e.Graphics, panelInformation.ClientRectangle, osciLocalization.InfoPanelCaption);
   infoLabels.Paint(e);
  }

  private void PanelCursorContext_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
  {
   if (!contextLabels.Bounds.Contains(e.ClipRectangle)) paintManager.PaintFrame(e.Graphics, panelCursorContext.ClientRectangle);
   contextLabels.Paint(e);
  }

  private void PanelOverviewFrame_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
  {
   paintManager.PaintFrame(e.Graphics, panelOverviewFrame.ClientRectangle, osciLocalization.OverviewPanelCaption);
  }

  /// <summary>
  /// The graph panels only copy their prepared buffers; all rendering happens in the change
  /// handlers.
  /// </summary>
  private void PanelOverviewGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
  {
   e.Graphics.DrawImageUnscaled(bufferOverviewGraphPanel, 0, 0);
  }

  private void PanelOsciGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
  {
   e.Graphics.DrawImageUnscaled(bufferOsciGraphPanel, 0, 0);
  }

  private void PanelOsciAnalysis_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
  {
   e.Graphics.DrawImageUnscaled(bufferOsciAnalysisPanel, 0, 0);
  }
  #endregion

  #region Toolbar & Analysis...
  /// <summary>
  /// A single handler for every toolbar button, chosen by sender. Tool buttons fall through to the
  /// last branch and are identified by the tool object in their Tag.
  /// </summary>
  private void ToolbarOsci_ButtonClick(object sender, System.EventArgs e)
  {
   if (sender == buttonZoomIn)
   {
    zoomManager.ZoomIn();
   }
   else if (sender == buttonZoomOut)
   {
    zoomManager.ZoomOut();
   }
   else if (sender == buttonZoom1to1)
   {
    zoomManager.Zoom1to1();
   }
   else if (sender == buttonShowInfoFrame)
   {
    panelInformation.Visible = buttonShowInfoFrame.Checked;
    OscilloscopeLayout();
   }
   else if (sender == buttonFrameList)
   {
    // The splitter and the list are toggled together inside one suspended layout so the container
    // lays out once. When the list is shown, its markers are refreshed, it scrolls to the visible
    // frames and takes focus.
    panelMainContainer.SuspendLayout();
    splitterFrameList.Visible = buttonFrameList.Checked;
    panelFrameList.Visible = buttonFrameList.Checked;
    panelMainContainer.ResumeLayout(true);
    if (buttonFrameList.Checked)
    {
     UpdateFrameListStatus(true);
     listviewFrames.Focus();
    }
   }
   else if ((sender as Control).Tag != null)
   {
    toolManager.CurrentTool = (Tools.IOscilloscopeTool)(sender as Control).Tag;
   }
  }

  /// <summary>
  /// A layer entry sets its layer to the opposite of its current check. The check mark itself
  /// changes only when AnalysisData_LayerVisibilityChanged re-syncs the menu.
  /// </summary>
  private void AnalysisMenuItem_Click(object sender, System.EventArgs e)
  {
   if (sender == menuitemShowAll)
   {
    analysisData.ShowAll();
   }
   else if (sender == menuitemHideAll)
   {
    analysisData.HideAll();
   }
   else
   {
    MenuItem oMenuItem = sender as MenuItem;
    if (oMenuItem != null && oMenuItem.Tag != null)
    {
     analysisData[(int)oMenuItem.Tag].Visible = !oMenuItem.Checked;
    }
   }
  }

  /// <summary>
  /// Moves the view to the selected frame and keeps the current time's offset from the left edge,
  /// minus ten pixels. For example, with LeftTime 100, CurrentTime 150, 0.5 per pixel and a frame
  /// start of 400, the new time is 400 + 50 - 5 = 445.
  /// </summary>
  private void listviewFrames_DoubleClick(object sender, System.EventArgs e)
  {
   if (listviewFrames.SelectedIndices.Count > 0)
   {
    int index = (int)listviewFrames.SelectedItems[0].Tag;
    displayData.CurrentTime = analysisData[AnalysisLayer.Layer2_Short_FullTelLength].Data.StartTimes[index] + (displayData.CurrentTime - displayData.LeftTime - 10 * displayData.TimePerPixel);
   }
  }

  /// <summary>
  /// Enter or Space acts like a double-click. Ctrl+F toggles the filter box; because the filter
  /// counts only while the box is visible, the list is rebuilt when the box hides, and also when it
  /// reappears with text in it.
  /// </summary>
  private void listviewFrames_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
  {
   if (e.KeyData == Keys.Return || e.KeyData == Keys.Space)
   {
    listviewFrames_DoubleClick(sender, e);
   }
   else if (e.KeyData == (Keys.Control | Keys.F))
   {
    panelFrameFilter.Visible = !panelFrameFilter.Visible;
    if (textboxFrameFilter.Visible)
    {
     if (textboxFrameFilter.Text.Length > 0)
     {
      UpdateFrameList();
     }
     textboxFrameFilter.Focus();
    }
    else
    {
     UpdateFrameList();
    }
   }
  }

  private void textboxFrameFilter_TextChanged(object sender, System.EventArgs e)
  {
   UpdateFrameList();
  }

  /// <summary>
  /// Escape hides the filter, rebuilds the unfiltered list and returns focus to the list.
  /// </summary>
  private void textboxFrameFilter_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
  {
   if (e.KeyData == Keys.Escape)
   {
    panelFrameFilter.Visible = false;
    UpdateFrameList();
    listviewFrames.Focus();
   }
  }
  #endregion

  #region Graph...
  /// <summary>
  /// The labels handle the click first (for example, editing the description); only a click they do
  /// not use moves focus to the graph.
  /// </summary>
  private void PanelInformation_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
  {
   if (!infoLabels.MouseDown(e)) DelegateFocus(this, null);
  }

  private void PanelInformation_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
  {
   infoLabels.MouseMove(e);
  }

  /// <summary>
  /// Starts a drag, stores X in the panel's Tag for the double-click handler, and runs the move
  /// handler at once so a single click jumps to that time.
  /// </summary>
  private void PanelOverviewGraph_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
  {
   overviewSelectionState = SelectionState.Started;
   panelOverviewGraph.Tag = e.X;
   PanelOverviewGraph_MouseMove(this, new MouseEventArgs(MouseButtons.Left, 1, e.X, e.Y, 0));
   DelegateFocus(this, null);
  }

  private void PanelOverviewGraph_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
  {
   // Maps pixel X to time across the full record, with the last pixel at the end. For example, in
   // a 501-pixel overview, X = 250 gives TimeLength * 250 / 500, the middle.
   double t = osciDataStore.DisplayData.TimeLength * ((double)e.X / (displayData.OverviewScreenWidth - 1));
   if (analysisData != null)
   {
    LayerAnalysisData layerData = analysisData[AnalysisLayer.Layer2_Short_FullTelLength];
    if (layerData != null)
    {
     int objectAtPosition = -1;
     for (int i = 0; i < layerData.Data.Values.Length; i++)
     {
      if (t >= layerData.Data.StartTimes[i] && t <= layerData.Data.StartTimes[i] + layerData.Data.SectionWidths[i])
      {
       objectAtPosition = i;
       break;
      }
     }
     if (objectAtPosition == -1)
     {
      contextLabels["CursorContextOverview"].Text = string.Empty;
     }
     else
     {
      contextLabels.SuspendLayout();
      // Faulty frames use the theme's error text colour in the hover label.
      if (layerData.Data.States[objectAtPosition] == AnalysisOutputData.Status.Faulty)
      {
       contextLabels["CursorContextOverview"].TextColor = osciTheme.AnalysisTextColorError;
      }
      else
      {
       contextLabels["CursorContextOverview"].TextColor = osciTheme.AnalysisTextColor;
      }
      contextLabels["CursorContextOverview"].Text = layerData.Data.Values[objectAtPosition];
      contextLabels.ResumeLayout();
     }
    }
   }
   if (overviewSelectionState == SelectionState.Started)
   {
    displayData.CurrentTime = osciDataStore.DisplayData.EnsureValidTime(t);
   }
  }

  private void PanelOverviewGraph_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
  {
   overviewSelectionState = SelectionState.Stopped;
  }

  /// <summary>
  /// DoubleClick has no coordinates, so the X stored in Tag by MouseDown is used. The view then
  /// zooms to the first frame that contains that time.
  /// </summary>
  private void PanelOverviewGraph_DoubleClick(object sender, System.EventArgs e)
  {
   if (analysisData != null)
   {
    LayerAnalysisData layerData = analysisData[AnalysisLayer.Layer2_Short_FullTelLength];
    if (layerData != null)
    {
     double t = osciDataStore.DisplayData.TimeLength * (Convert.ToDouble(panelOverviewGraph.Tag) / (displayData.OverviewScreenWidth - 1));
     for (int i = 0; i < layerData.Data.Values.Length; i++)
     {
      if (t >= layerData.Data.StartTimes[i] && t <= layerData.Data.StartTimes[i] + layerData.Data.SectionWidths[i])
      {
       MoveAndZoom(layerData, i);
        return;
      }
     }
    }
   }
  }

  /// <summary>
  /// Entering the overview swaps the scope's cursor readout for the overview's frame readout;
  /// leaving swaps it back.
  /// </summary>
  private void PanelOverviewGraph_MouseEnter(object sender, System.EventArgs e)
  {
   contextLabels.SuspendLayout();
   contextLabels["CursorContextScope"].Visible = false;
   contextLabels["CursorContextOverview"].Visible = true;
   contextLabels.ResumeLayout();
  }

  private void PanelOverviewGraph_MouseLeave(object sender, System.EventArgs e)
  {
   contextLabels.SuspendLayout();
   contextLabels["CursorContextOverview"].Visible = false;
   contextLabels["CursorContextScope"].Visible = true;
   contextLabels.ResumeLayout();
  }

  /// <summary>
  /// Centres the frame and chooses a time per division so the frame plus 5% spans every division.
  /// For example, a 20 ms frame with 10 divisions gives 2.1 ms per division, a 21 ms view.
  /// </summary>
  private void MoveAndZoom(LayerAnalysisData layerAnalysisData, int index)
  {
   MoveAndZoom(layerAnalysisData.Data.StartTimes[index] + layerAnalysisData.Data.SectionWidths[index] / 2, layerAnalysisData.Data.SectionWidths[index] * 1.05 / displayData.HorizontalDivisions);
  }

  private void MoveAndZoom(double time, double timePerDivision)
  {
   // Events are suspended so the move and the zoom cause a single repaint when they resume.
   displayData.SuspendEvents();
   displayData.CurrentTime = time;
   zoomManager.Zoom(timePerDivision);
   displayData.ResumeEvents(true);
  }

  /// <summary>
  /// Uninitialized is the state before the first mouse press on the overview.
  /// </summary>
  enum SelectionState
  {
   Uninitialized = 0,
   Started,
   Stopped
  }
  #endregion

  private void DelegateFocus(object sender, System.Windows.Forms.MouseEventArgs e)
  {
   if (!panelOsciGraph.Focused)
   {
    panelOsciGraph.Focus();
   }
  }

  #region Tooltip...
  /// <summary>
  /// Keys for the component's event list, which stores the tooltip handlers added through the
  /// custom event accessors below.
  /// </summary>
  private static readonly object EVENT_TooltipMouseEnter = new object();
  private static readonly object EVENT_TooltipMouseLeave = new object();
  private static readonly object EVENT_TooltipHelpRequested = new object();

  /// <summary>
  /// Raises TooltipMouseEnter with the hovered button as the event object, for the tooltip host to
  /// act on.
  /// </summary>
  private void Toolbutton_MouseEnter(object sender, System.EventArgs e)
  {
   ObjectEventHandler handler = Events[EVENT_TooltipMouseEnter] as ObjectEventHandler;
   if (handler != null) handler(this, new ObjectEventArgs(sender));
  }

  private void Toolbutton_MouseLeave(object sender, System.EventArgs e)
  {
   ObjectEventHandler handler = Events[EVENT_TooltipMouseLeave] as ObjectEventHandler;
   if (handler != null) handler(this, new ObjectEventArgs(sender));
  }

  #region Events...
  public event ObjectEventHandler TooltipMouseEnter
  {
   add { Events.AddHandler(EVENT_TooltipMouseEnter, value); }
   remove { Events.RemoveHandler(EVENT_TooltipMouseEnter, value); }
  }
  public event ObjectEventHandler TooltipMouseLeave
  {
   add { Events.AddHandler(EVENT_TooltipMouseLeave, value); }
   remove { Events.RemoveHandler(EVENT_TooltipMouseLeave, value); }
  }
  public event ObjectHelpEventHandler TooltipHelpRequested
  {
   add { Events.AddHandler(EVENT_TooltipHelpRequested, value); }
   remove { Events.RemoveHandler(EVENT_TooltipHelpRequested, value); }
  }
  #endregion

  /// <summary>
  /// Tool buttons take their text from the tool in Tag, and the fixed buttons from the
  /// localization. Any other object, or a tagged button whose Tag is not a tool, gets null.
  /// </summary>
  public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
  {
   ITooltipTemplate tt = null;
   ImageOfficeXpButton ctrl = null;
   if (destObject != null)
   {
    ctrl = destObject.Object as ImageOfficeXpButton;
   }
   if (ctrl != null)
   {
    if (ctrl.Tag != null)
    {
     Tools.IOscilloscopeTool oTool = ctrl.Tag as Tools.IOscilloscopeTool;
     if (oTool != null)
     {
      tt = TooltipTemplate.CreateByEvent(ttEvent, ctrl);
      tt.Text = oTool.ToolbarTooltip;
     }
    }
    else
    {
     string strTooltip = null;
     if (ctrl == buttonAnalysis)
     {
      strTooltip = osciLocalization.ToolbuttonAnalysisTooltip;
     }
     else if (ctrl == buttonFrameList)
     {
      strTooltip = osciLocalization.ToolbuttonFrameListTooltip;
     }
     else if (ctrl == buttonShowInfoFrame)
     {
      strTooltip = osciLocalization.ToolbuttonInfoVisibilityTooltip;
     }
     else if (ctrl == buttonZoomIn)
     {
      strTooltip = osciLocalization.ToolbuttonZoomInTooltip;
     }
     else if (ctrl == buttonZoomOut)
     {
      strTooltip = osciLocalization.ToolbuttonZoomOutTooltip;
     }
     else if (ctrl == buttonZoom1to1)
     {
      strTooltip = osciLocalization.ToolbuttonZoom1to1Tooltip;
     }
     if (strTooltip != null)
     {
      tt = TooltipTemplate.CreateByEvent(ttEvent, ctrl);
      tt.Text = strTooltip;
     }
    }
   }
   return tt;
  }
  #endregion

  #endregion

 }

}
