/*
 * Renders oscilloscope views into bitmaps or Graphics objects: captioned frames, a compressed
 * overview strip with a highlighted selection window, the main trace view, and footer images for
 * export. Screen geometry and time/voltage scaling come from the DisplayData given to every
 * constructor, while the theme, zoom manager, data store and analysis data come from the other
 * constructors or the properties. PaintOverview fills a transparent cached bitmap that
 * PaintOverviewSelection later draws over the selection highlight, so the overview must be
 * repainted before compositing whenever the data changes. PaintOsci builds the grid geometry
 * lazily and keeps it until ClearOsciGridLines drops it, so the cache must be cleared after any
 * scale or size change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope {
    /// <summary>
    /// Between calls it keeps only the injected collaborators, three reusable string formats and
    /// the cached grid geometry; the painting methods dereference the theme without a null check,
    /// so it must be assigned before any of them runs.
    /// </summary>
    public class PaintManager {
        #region Private Types

        /// <summary>
        /// One grid, border or axis segment in screen pixels, together with its stroke. Pattern is
        /// an integer dash pattern: it is copied to floats for a GDI+ pen when Width is above 1,
        /// and passed unchanged to ImageProcessing.PaintLine otherwise.
        /// </summary>
        struct OsciGridLine {
            public Int32 X1, Y1, X2, Y2;
            public Color Color;
            public Int32 Width;
            public Int32[] Pattern;

            public OsciGridLine(Int32 x1, Int32 y1, Int32 x2, Int32 y2, Color color, Int32 width, Int32[] pattern) {
                X1 = x1; Y1 = y1; X2 = x2; Y2 = y2;
                Color = color;
                Width = width;
                Pattern = pattern;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Supplies every color, pen, font and image used here.
        /// </summary>
        private OscilloscopeTheme osciTheme;
        /// <summary>
        /// Read only by PaintOsci, to choose between the per-sample line mode and the per-column
        /// min/max mode.
        /// </summary>
        private ZoomManager zoomManager;
        /// <summary>
        /// When this is null, or has no DisplayData, traces, trigger markers and the selection
        /// window are skipped.
        /// </summary>
        private OscilloscopeDataStore osciDataStore;
        /// <summary>
        /// When this is null, all analysis bands, labels and markers are skipped.
        /// </summary>
        private AnalysisData analysisData;
        private DisplayData displayData;

        /// <summary>
        /// Null means the grid must be rebuilt from the current DisplayData on the next PaintOsci.
        /// </summary>
        private List<OsciGridLine> osciGridLines;

        /// <summary>
        /// Right-aligned, non-wrapping format for the scale text in the top-right corner of the
        /// trace view.
        /// </summary>
        private StringFormat resolutionStringFormat;
        /// <summary>
        /// Left-aligned with an ellipsis, so labels of the higher analysis layers are cut to their
        /// section width.
        /// </summary>
        private StringFormat analysisStringFormat;
        /// <summary>
        /// Centered and untrimmed, for the per-bit labels of the bit layer.
        /// </summary>
        private StringFormat analysisBitStringFormat;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Sets only the display data and the string formats; theme, zoom manager, data store and
        /// analysis data stay null until a longer constructor or the properties provide them.
        /// </summary>
        internal PaintManager(DisplayData displayData) {
            this.displayData = displayData;

            analysisStringFormat = new StringFormat(StringFormatFlags.NoWrap);
            analysisStringFormat.Alignment = StringAlignment.Near;
            analysisStringFormat.Trimming = StringTrimming.EllipsisCharacter;

            analysisBitStringFormat = new StringFormat(StringFormatFlags.NoWrap);
            analysisBitStringFormat.Alignment = StringAlignment.Center;
            analysisBitStringFormat.Trimming = StringTrimming.None;

            resolutionStringFormat = new StringFormat(StringFormatFlags.NoWrap);
            resolutionStringFormat.Alignment = StringAlignment.Far;
            resolutionStringFormat.Trimming = StringTrimming.None;
        }

        /// <summary>
        /// Chains to the base constructor, so the string formats are always created before the
        /// theme is stored.
        /// </summary>
        internal PaintManager(DisplayData displayData, OscilloscopeTheme osciTheme) 
            : this(displayData){
            this.osciTheme = osciTheme;
        }

        /// <summary>
        /// Full setup; each overload adds its fields on top of the previous one.
        /// </summary>
        internal PaintManager(DisplayData displayData, OscilloscopeTheme osciTheme, ZoomManager zoomManager, OscilloscopeDataStore osciDataStore, AnalysisData analysisData)
            : this(displayData, osciTheme){
            this.zoomManager = zoomManager;
            this.osciDataStore = osciDataStore;
            this.analysisData = analysisData;
        }

        #endregion

        #region Public Properties

        public OscilloscopeTheme OsciTheme {
            get { return this.osciTheme; }
            set { this.osciTheme = value; }
        }

        public ZoomManager ZoomManager {
            get { return zoomManager; }
            set { zoomManager = value; }
        }

        public OscilloscopeDataStore OsciDataStore {
            get { return osciDataStore; }
            set { osciDataStore = value; }
        }

        public AnalysisData AnalysisData {
            get { return analysisData; }
            set { analysisData = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Wraps the bitmap in a temporary Graphics that is disposed after drawing.
        /// </summary>
        public void PaintFrame(Bitmap frameBitmap, Rectangle frameRect, String caption) {
            Graphics g = Graphics.FromImage(frameBitmap);
            PaintFrame(g, frameRect, caption);
            g.Dispose();
        }

        /// <summary>
        /// Draws a group-box style frame whose caption straddles the top border. The rectangle
        /// starts half a caption height down, and a background-colored box behind the caption
        /// erases the border under the text. Example: caption height 14, frame top 0 and height 100
        /// give a border from y 7 with height 100 - 7 - 1 = 92, ending on y 99, inside the
        /// rectangle.
        /// </summary>
        public void PaintFrame(Graphics graphics, Rectangle frameRect, String caption) {
            Font captionFont;
            SizeF captionSize;

            captionFont = new Font(this.osciTheme.Font, FontStyle.Bold);
            captionSize = graphics.MeasureString(caption, captionFont);

            graphics.DrawRectangle(new Pen(osciTheme.FrameBorderColor),
                               (Single)frameRect.Left,
                               (Single)frameRect.Top + captionSize.Height / 2,
                               (Single)(frameRect.Width - 1),
                               (Single)frameRect.Height - captionSize.Height / 2 - 1);
            graphics.FillRectangle(new SolidBrush(this.osciTheme.BackColor),
                                   (Single)frameRect.X + osciTheme.FrameCaptionOffset,
                                   (Single)frameRect.Y,
                                   captionSize.Width,
                                   captionSize.Height);
            graphics.DrawString(caption,
                                captionFont,
                                new SolidBrush(osciTheme.FrameTextColor),
                                (Single)frameRect.X + osciTheme.FrameCaptionOffset,
                                (Single)frameRect.Y);
        }

        /// <summary>
        /// Same wrapper as the captioned overload, without a caption.
        /// </summary>
        public void PaintFrame(Bitmap frameBitmap, Rectangle frameRect) {
            Graphics g = Graphics.FromImage(frameBitmap);
            PaintFrame(g, frameRect);
            g.Dispose();
        }

        /// <summary>
        /// Paints the theme's border-to-background gradient over the whole rectangle, then fills it
        /// inset by one pixel, so only a one-pixel gradient ring stays visible.
        /// </summary>
        public void PaintFrame(Graphics graphics, Rectangle frameRect) {
            ImageProcessing.PaintLinearGradient(graphics,frameRect, osciTheme.FrameBorderColor, osciTheme.BackColor, 0);
            frameRect.Inflate(-1,-1);
            graphics.FillRectangle(new SolidBrush(osciTheme.BackColor), frameRect);
        }

        /// <summary>
        /// Compresses the whole display record into the overview width. The loop treats raw values
        /// as 0..255, flips them with 255 - value so larger values are drawn higher, and scales
        /// them into the usable height. Trigger and fault markers are drawn on top.
        /// </summary>
        public void PaintOverview(Bitmap bufferOverviewGraph, Boolean drawTriggerMarker) {
            Graphics g = Graphics.FromImage(bufferOverviewGraph);
            // Clears to the back color at alpha 0, so the selection highlight that
            // PaintOverviewSelection draws first shows through the empty areas.
            g.Clear(Color.FromArgb(0,osciTheme.BackColor));

            if (osciDataStore != null && osciDataStore.DisplayData != null) {
                // variables
                Color lineColor = osciTheme.OverviewGraphColor;
                Color extremaColor = osciTheme.OverviewGraphExtremaColor;
                // Two-pixel margin at top and bottom. Example: overview height 40 gives h = 40 - 4
                // - 1 = 35, so raw 255 maps to y 2 and raw 0 maps to y 37.
                Int32 offset = 2;
                Int32 h = displayData.OverviewScreenHeight - 2 * offset - 1;
                Double prevTimePosition = 0;
                Double prevVoltagePosition = 255 - osciDataStore.DisplayData.IndexToValue(prevTimePosition);

                Double timePosition,
                       voltagePosition,
                       upperVoltage,
                       lowerVoltage;

                // Number of sample indices per pixel column, so the last column lands on the last
                // sample. Example: 1001 samples on 201 columns gives factor 5, and column 200 maps
                // to index 1000.
                Double factor = (Double)(osciDataStore.DisplayData.Size - 1) / (Double)(displayData.OverviewScreenWidth - 1);

                // calculate and paint values
                for (Int32 i = 1; i < displayData.OverviewScreenWidth; i++) {
                    // The clamp keeps floating-point drift in i * factor from passing the last
                    // valid index.
                    timePosition = Math.Min(i * factor, (Double)(osciDataStore.DisplayData.Size - 1));
                    voltagePosition = 255 - osciDataStore.DisplayData.IndexToValue(timePosition);

                    // Extremes inside the index span since the previous column; after the flip,
                    // the maximum has the smaller y.
                    upperVoltage = 255 - osciDataStore.DisplayData.GetMaximumValue(prevTimePosition, timePosition);
                    lowerVoltage = 255 - osciDataStore.DisplayData.GetMinimumValue(prevTimePosition, timePosition);

                    // draw minimum and maximum range as line
                    if (upperVoltage < prevVoltagePosition && upperVoltage < voltagePosition) {
                        ImageProcessing.PaintLine(bufferOverviewGraph,i,(Int32)(offset + voltagePosition / 255 * h),i, (Int32)(offset + upperVoltage / 255 * h), extremaColor, null);
                    }
                    if (lowerVoltage > prevVoltagePosition && lowerVoltage > voltagePosition) {
                        ImageProcessing.PaintLine(bufferOverviewGraph, i, (Int32)(offset + voltagePosition / 255 * h), i, (Int32)(offset + lowerVoltage / 255 * h), extremaColor, null);
                    }
                    
                    // draw actual value
                    ImageProcessing.PaintLineAA(bufferOverviewGraph, i - 1, (Int32)(offset + prevVoltagePosition / 255 * h), i, (Int32)(offset + voltagePosition / 255 * h), lineColor, 80);

                    prevTimePosition = timePosition;
                    prevVoltagePosition = voltagePosition;
                }

                // paint trigger marker
                if (drawTriggerMarker && !Double.IsNaN(osciDataStore.DisplayData.TriggerPosition) && osciDataStore.DisplayData.IsValidTime(osciDataStore.DisplayData.TriggerPosition)) {
                    // Maps time to a column by its fraction of the record length. Example: trigger
                    // at 2 ms in a 10 ms record on 201 columns gives 0.2 * 200 = 40.
                    Int32 position = (Int32)OscilloscopeCore.Round((osciDataStore.DisplayData.TriggerPosition / osciDataStore.DisplayData.TimeLength) * (displayData.OverviewScreenWidth - 1));
                    g.DrawLine(osciTheme.TriggerPen, position, 0, position, bufferOverviewGraph.Height - 1);
                }

                // analysis marker
                if (analysisData != null) {
                    // Faulty bits get a vertical error line at their start time, stopping one row
                    // above the strip's bottom row.
                    if (analysisData[AnalysisLayer.Layer1_Bits] != null) {
                        LayerAnalysisData analysisLayerData = analysisData[AnalysisLayer.Layer1_Bits];
                        for (Int32 i = 0; i < analysisLayerData.Data.Values.Length; i++) {
                            if (analysisLayerData.Data.States[i] == AnalysisOutputData.Status.Faulty) {
                                Int32 position = (Int32)OscilloscopeCore.Round(analysisLayerData.Data.StartTimes[i] / osciDataStore.DisplayData.TimeLength * (displayData.OverviewScreenWidth - 1));
                                g.DrawLine(osciTheme.AnalysisOverviewErrorPen, position, 0, position, bufferOverviewGraph.Height - 2);
                            }
                        }
                    }
                    // Faulty entries of this layer get a horizontal segment on the second-lowest
                    // row, spanning start time to start time plus section width.
                    if (analysisData[AnalysisLayer.Layer2_Short_FullTelLength] != null) {
                        LayerAnalysisData analysisLayerData = analysisData[AnalysisLayer.Layer2_Short_FullTelLength];
                        for (Int32 i = 0; i < analysisLayerData.Data.Values.Length; i++) {
                            if (analysisLayerData.Data.States[i] == AnalysisOutputData.Status.Faulty) {
                                Int32 position1 = (Int32)OscilloscopeCore.Round(analysisLayerData.Data.StartTimes[i] / osciDataStore.DisplayData.TimeLength * (displayData.OverviewScreenWidth - 1));
                                Int32 position2 = (Int32)OscilloscopeCore.Round((analysisLayerData.Data.StartTimes[i] + analysisLayerData.Data.SectionWidths[i]) / osciDataStore.DisplayData.TimeLength * (displayData.OverviewScreenWidth - 1));
                                g.DrawLine(osciTheme.AnalysisOverviewErrorPen, position1, bufferOverviewGraph.Height - 2, position2, bufferOverviewGraph.Height - 2);
                            }
                        }
                    }
                }
            }

            g.Dispose();
        }

        /// <summary>
        /// Composes the visible overview: it fills the span between LeftTime and RightTime with the
        /// selection background, draws the cached transparent overview over it, and then outlines
        /// the span.
        /// </summary>
        public void PaintOverviewSelection(Bitmap bufferOverviewGraph, Bitmap cachedOverviewGraph) {
            Graphics g = Graphics.FromImage(bufferOverviewGraph);
            g.Clear(osciTheme.BackColor);

            #region Calculate

            Double l, r;
            Int32 x = 0, w = 0;

            if (osciDataStore != null && osciDataStore.DisplayData != null) {
                l =  displayData.LeftTime / osciDataStore.DisplayData.TimeLength * (displayData.OverviewScreenWidth - 1);
                r = displayData.RightTime / osciDataStore.DisplayData.TimeLength * (displayData.OverviewScreenWidth - 1);

                // Floor on the left edge and ceiling of the width plus one include partly covered
                // pixels. Example: LeftTime 2 ms, RightTime 4 ms, 10 ms record, 201 columns give l
                // = 40 and r = 80, so x = 40 and w = 41.
                x = Convert.ToInt32(Math.Floor(l));
                w = Convert.ToInt32(Math.Ceiling(r - l)) + 1;

                // draw highlighted area
                g.FillRectangle(new SolidBrush(osciTheme.OverviewSelectionBackground), x,0,w ,displayData.OverviewScreenHeight - 1);
            }

            // Drawing the cached graph after the fill keeps the trace above the highlight; the
            // border drawn next sits on top of both.
            g.DrawImageUnscaled(cachedOverviewGraph, 0, 0);

            if (osciDataStore != null && osciDataStore.DisplayData != null) { 
                // draw border around highlighted area
                g.DrawRectangle(new Pen(osciTheme.OverviewSelectionBorder),x , 0, w, displayData.OverviewScreenHeight - 1);
                #endregion
            }

            g.Dispose();
        }

        /// <summary>
        /// Forces CalculateOsciGridLines to run on the next PaintOsci; call it after divisions,
        /// scales or screen size change.
        /// </summary>
        public void ClearOsciGridLines() {
            osciGridLines = null;
        }

        /// <summary>
        /// Builds the cached grid: symmetric division lines around the screen centers, the four
        /// border edges, and the two center axes added last so they paint over the grid.
        /// </summary>
        private void CalculateOsciGridLines() {
            osciGridLines = new List<OsciGridLine>(10);

            // Pixels per division, from time per division over time per pixel; vpd is the vertical
            // counterpart.
            Double tpd = displayData.TimePerDivision / displayData.TimePerPixel;
            Double vpd = displayData.VoltagePerDivision / displayData.VoltagePerPixel;

            Int32 x;
            Int32 y;

            // horizontal grid lines
            for (Int32 i = 1; i < displayData.VerticalDivisions / 2; i++) {
                Double offset = i * vpd;

                y = (Int32)OscilloscopeCore.Round(displayData.VerticalScreenCenter - offset);
                osciGridLines.Add(new OsciGridLine(0, y, displayData.ScreenWidth - 1, y, osciTheme.OsciGridColor, osciTheme.OsciGridWidth, osciTheme.OsciGridPattern));
                y = (Int32)OscilloscopeCore.Round(displayData.VerticalScreenCenter + offset);
                osciGridLines.Add(new OsciGridLine(0, y, displayData.ScreenWidth - 1, y, osciTheme.OsciGridColor, osciTheme.OsciGridWidth, osciTheme.OsciGridPattern));
            }

            // vertical grid lines
            for (Int32 i = 1; i < displayData.HorizontalDivisions / 2; i++) {
                Double offset = i * tpd;

                x = (Int32)OscilloscopeCore.Round(displayData.HorizontalScreenCenter - offset);
                osciGridLines.Add(new OsciGridLine(x, 0, x, displayData.ScreenHeight - 1, osciTheme.OsciGridColor, osciTheme.OsciGridWidth, osciTheme.OsciGridPattern));
                x = (Int32)OscilloscopeCore.Round(displayData.HorizontalScreenCenter + offset);
                osciGridLines.Add(new OsciGridLine(x, 0, x, displayData.ScreenHeight - 1, osciTheme.OsciGridColor, osciTheme.OsciGridWidth, osciTheme.OsciGridPattern));
            }

            // border
            osciGridLines.Add(new OsciGridLine(0, 0, displayData.ScreenWidth - 1, 0, osciTheme.OsciBorderColor, osciTheme.OsciBorderWidth, osciTheme.OsciBorderPattern));
            osciGridLines.Add(new OsciGridLine(displayData.ScreenWidth - 1, 0, displayData.ScreenWidth - 1, displayData.ScreenHeight - 1, osciTheme.OsciBorderColor, osciTheme.OsciBorderWidth, osciTheme.OsciBorderPattern));
            osciGridLines.Add(new OsciGridLine(displayData.ScreenWidth - 1, displayData.ScreenHeight - 1, 0, displayData.ScreenHeight - 1, osciTheme.OsciBorderColor, osciTheme.OsciBorderWidth, osciTheme.OsciBorderPattern));
            osciGridLines.Add(new OsciGridLine(0, displayData.ScreenHeight - 1, 0, 0, osciTheme.OsciBorderColor, osciTheme.OsciBorderWidth, osciTheme.OsciBorderPattern));

            osciGridLines.Add(new OsciGridLine((Int32)OscilloscopeCore.Round(displayData.HorizontalScreenCenter), 0, (Int32)OscilloscopeCore.Round(displayData.HorizontalScreenCenter), displayData.ScreenHeight - 1, osciTheme.OsciAxisColor, osciTheme.OsciAxisWidth, osciTheme.OsciAxisPattern));
            osciGridLines.Add(new OsciGridLine(0, (Int32)OscilloscopeCore.Round(displayData.VerticalScreenCenter), displayData.ScreenWidth - 1, (Int32)OscilloscopeCore.Round(displayData.VerticalScreenCenter), osciTheme.OsciAxisColor, osciTheme.OsciAxisWidth, osciTheme.OsciAxisPattern));
        }

        /// <summary>
        /// Paints the main view. The order is: clear, analysis background bands, grid, every trace,
        /// analysis markers, trigger markers, and the scale text, so each later layer sits on top.
        /// The analysis bitmap is only drawn when both that bitmap and the analysis data are
        /// present.
        /// </summary>
        public void PaintOsci(Bitmap bufferOsciGraph, Bitmap bufferOsciAnalysis, Boolean drawTriggerMarker) {
            Graphics g = Graphics.FromImage(bufferOsciGraph);
            g.Clear(osciTheme.BackColor);

            Graphics gAnalysis = null;
            if (bufferOsciAnalysis != null && analysisData != null) {
                gAnalysis = Graphics.FromImage(bufferOsciAnalysis);
                gAnalysis.Clear(osciTheme.BackColor);
            }

            if (gAnalysis != null) {
                PaintAnalysisBackground(bufferOsciGraph, g, bufferOsciAnalysis, gAnalysis);
            }

            // grid lines and borders
            if (osciGridLines == null) {
                CalculateOsciGridLines();
            }
            Pen p;
            Single[] oscigp;
            foreach (OsciGridLine li in osciGridLines) {
                // Wide lines use a GDI+ pen, whose dash pattern must be float values; one-pixel
                // lines go straight to the bitmap through ImageProcessing.PaintLine.
                if (li.Width > 1) {
                    p = new Pen(li.Color, li.Width);

                    if (li.Pattern != null) {
                        oscigp = new Single[li.Pattern.Length];
                        Array.Copy(li.Pattern,oscigp,li.Pattern.Length);
                        p.DashPattern = oscigp;
                    }

                    g.DrawLine(p,li.X1, li.Y1, li.X2, li.Y2);
                }
                else {
                    ImageProcessing.PaintLine(bufferOsciGraph, li.X1, li.Y1, li.X2, li.Y2, li.Color, li.Pattern);
                }
            }

            #region Paint Osci

            if (osciDataStore != null && osciDataStore.DisplayData != null) {
                Color graphColor = osciTheme.OsciGraphColor;
                Int32 graphWidth = osciTheme.OsciGraphWidth;
                Color extremaColor = osciTheme.OsciGraphExtremaColor;

                // Only the GDI+ path for wide lines needs antialiasing; thin lines use PaintLineAA
                // directly. The mode is reset after the traces so the analysis and text drawing
                // that follows is not affected.
                if (graphWidth > 1) {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                }

                IEnumerator<OscilloscopeData> dataEnumerator = osciDataStore.GetEnumerator(true);
                while (dataEnumerator.MoveNext()) {
                    OscilloscopeData data = dataEnumerator.Current;

                    #region Determine Color

                    // The display data uses the theme's graph color, the shadow entry at index 0
                    // is drawn in aquamarine, and any other enumerated data is drawn in red.
                    if (data == osciDataStore.DisplayData) {
                        graphColor = osciTheme.OsciGraphColor;
                    }
                    else if (osciDataStore.ShadowData.IndexOf(data) == 0) {
                        graphColor = Color.Aquamarine;
                    }
                    else {
                        graphColor = Color.Red;
                    }

                    #endregion

                    #region Paint

                    // At one data point per pixel or fewer, samples are joined by lines; at higher
                    // densities each screen column shows its min/max range instead.
                    if (zoomManager.DataPointsPerPixel <= 1) {
                        // paint line data
                        Double left = data.EnsureValidTime(displayData.LeftTime);
                        Double right = data.EnsureValidTime(displayData.RightTime);
                           
                        // calculations
                        Int32 displayLeftIndex = (Int32)Math.Ceiling(data.TimeToIndex(left));                      // this point must be displayed
                        Int32 displayRightIndex = (Int32)Math.Floor(data.TimeToIndex(right));                      // this point must be displayed

                        // The path starts at the value interpolated at the left edge, so the trace
                        // reaches the screen border even between samples.
                        Int32 startPointX = displayData.TimeToPoint(left);                                         // first screen point
                        Int32 startPointY = displayData.VoltageToPoint(data.TimeToVoltage(left));                  // first screen point
                        Int32 prevPointX = startPointX;                                                            // paint operation
                        Int32 prevPointY = startPointY;                                                            // paint operation
                        Int32 currentPointX;                                                                       // paint operation
                        Int32 currentPointY;                                                                       // paint operation

                        // paint fast AntiAliasing
                        for(Int32 i = displayLeftIndex;i <= displayRightIndex; i++) {
                            currentPointX = displayData.TimeToPoint(data.IndexToTime(i, true));
                            currentPointY = displayData.VoltageToPoint(data.ValueToVoltage(data.IndexToValue(i)));

                            if (graphWidth > 1) {
                                g.DrawLine(new Pen(graphColor, graphWidth), prevPointX, prevPointY, currentPointX, currentPointY);
                            }
                            else {
                                ImageProcessing.PaintLineAA(bufferOsciGraph, prevPointX, prevPointY, currentPointX, currentPointY, graphColor, 80);
                            }
                             
                            prevPointX = currentPointX;
                            prevPointY = currentPointY;
                        }
                        
                        // last point
                        if (graphWidth > 1) {
                            g.DrawLine(new Pen(graphColor, graphWidth), prevPointX, prevPointY, displayData.TimeToPoint(right), displayData.VoltageToPoint(data.TimeToVoltage(right)));
                        }
                        else {
                            ImageProcessing.PaintLineAA(bufferOsciGraph,prevPointX, prevPointY, displayData.TimeToPoint(right), displayData.VoltageToPoint(data.TimeToVoltage(right)), graphColor, 80);
                        }                    
                    }
                    else {
                        // paint max./min. data
                        Double prevTime = displayData.LeftTime;
                        Double currentTime = displayData.RightTime;
                        Int32 firstPoint = 0;
                        Int32 lastPoint = displayData.ScreenWidth;

                        if (prevTime < 0) {firstPoint = displayData.TimeToPoint(0); }
                        if (currentTime > data.TimeLength) {lastPoint = displayData.TimeToPoint(data.TimeLength); }

                        // calculations
                        Double prevPointTime = Math.Max(0, prevTime + firstPoint * displayData.TimePerPixel);
                        Double currentPointTime;

                        Int32 prevPointVoltage = displayData.VoltageToPoint(data.TimeToVoltage(prevPointTime));
                        Int32 currentPointVoltage;
                        Int32 upperPointVoltage;
                        Int32 lowerPointVoltage;
                        
                        for (Int32 i = firstPoint + 1; i < lastPoint; i++) {
                            // Each column's time is computed from LeftTime rather than by adding
                            // TimePerPixel step by step, so rounding does not build up across the
                            // width.
                            currentPointTime = prevTime + i * displayData.TimePerPixel;
                            currentPointVoltage = displayData.VoltageToPoint(data.TimeToVoltage(currentPointTime));                                
                            upperPointVoltage = displayData.VoltageToPoint(data.GetMaximumVoltage(prevPointTime, currentPointTime));
                            lowerPointVoltage = displayData.VoltageToPoint(data.GetMinimumVoltage(prevPointTime, currentPointTime));

                            // draw min/max line
                            if (upperPointVoltage < prevPointVoltage && upperPointVoltage < currentPointVoltage) {
                                if (graphWidth > 1) {
                                    g.DrawLine(new Pen(extremaColor, graphWidth), i, currentPointVoltage, i, upperPointVoltage);
                                }
                                else {
                                    ImageProcessing.PaintLine(bufferOsciGraph, i, currentPointVoltage, i, upperPointVoltage, extremaColor, null);
                                }
                            }
                            if (lowerPointVoltage > prevPointVoltage && lowerPointVoltage > currentPointVoltage) {
                                if (graphWidth > 1) {
                                    g.DrawLine(new Pen(extremaColor, graphWidth), i, currentPointVoltage, i, lowerPointVoltage);
                                }
                                else {
                                    ImageProcessing.PaintLine(bufferOsciGraph, i, currentPointVoltage, i, lowerPointVoltage, extremaColor, null);
                                }
                            }

                            // draw actual value
                            if (graphWidth > 1) {
                                g.DrawLine(new Pen(graphColor, graphWidth), i - 1, prevPointVoltage, i, currentPointVoltage);
                            }
                            else {
                                ImageProcessing.PaintLineAA(bufferOsciGraph, i - 1, prevPointVoltage, i, currentPointVoltage, graphColor, 80);
                            }

                            prevPointTime = currentPointTime;
                            prevPointVoltage = currentPointVoltage;
                        }
                    }
                    #endregion
                }

                if (graphWidth > 1) {
                    g.SmoothingMode = SmoothingMode.Default;
                }
            }
            #endregion

            // Analysis markers are painted after the traces so they stay visible over them.
            if (gAnalysis != null) {
                PaintAnalysis(bufferOsciGraph, g, bufferOsciAnalysis, gAnalysis);
            }

            #region Paint Trigger

            if (osciDataStore != null && osciDataStore.DisplayData != null) {
                // trigger marker
                if (drawTriggerMarker) {
                    if (!Double.IsNaN(osciDataStore.DisplayData.TriggerPosition) && osciDataStore.DisplayData.IsValidTime(osciDataStore.DisplayData.TriggerPosition)) {
                        // The vertical trigger line is drawn only when its column falls inside the
                        // screen; the level line below always spans the full width.
                        Int32 position = displayData.TimeToPoint(osciDataStore.DisplayData.TriggerPosition);

                        if ((position >= 0) && (position < displayData.ScreenWidth)) {
                            g.DrawLine(osciTheme.TriggerPen, position, 0, position, bufferOsciGraph.Height - 1);
                        }
                    }
                    if (!Double.IsNaN(osciDataStore.DisplayData.TriggerLevel)) {
                        g.DrawLine(osciTheme.TriggerPen, 0, displayData.VoltageToPoint(osciDataStore.DisplayData.TriggerLevel), bufferOsciGraph.Width - 1, displayData.VoltageToPoint(osciDataStore.DisplayData.TriggerLevel));
                    }
                }
            }
            #endregion

            #region Paint Info Panel

            // Two-line label, time per division over voltage per division, drawn right-aligned in
            // a rectangle inset one pixel, so it lands in the top-right corner.
            String resolutionPanelText = String.Format("{0}/div{1}{2}/div", OscilloscopeCore.GetScaledValue(displayData.TimePerDivision, "m", "s", -1), Environment.NewLine, OscilloscopeCore.GetScaledValue(displayData.VoltagePerDivision, "", "V", -1));

            // panel text
            g.DrawString(resolutionPanelText, osciTheme.Font, new SolidBrush(osciTheme.InfoPanelTextColor), new RectangleF(1, 1, displayData.ScreenWidth - 2, displayData.ScreenHeight - 2), resolutionStringFormat);

            // The analysis Graphics exists only when both the analysis bitmap and the data were
            // present at the start.
            if (gAnalysis != null) {
                gAnalysis.Dispose();
            }
            g.Dispose();
            #endregion
        }

        /// <summary>
        /// Paints the bit layer's alternating section bands on the trace and its gradient band and
        /// per-bit labels on the analysis bitmap, but only when the reference label fits into a
        /// section. PaintAnalysis applies the opposite test, so at any zoom exactly one of the two
        /// forms appears.
        /// </summary>
        private void PaintAnalysisBackground(Bitmap osciBitmap, Graphics osciGraphics, Bitmap analysisBitmap, Graphics analysisGraphics) {
            if (analysisData == null || analysisData[AnalysisLayer.Layer1_Bits] == null) { return; }

            LayerAnalysisData analysisLayerData = analysisData[AnalysisLayer.Layer1_Bits];
            if (analysisLayerData.Visible && analysisLayerData.Data.Values.Length > 0) {

                // The reference width is the third section's width when there are more than two
                // sections, and the first section's width otherwise.
                Double labelWidthAll = analysisLayerData.Data.SectionWidths[0];       // platzhalter/label-section
                if (analysisLayerData.Data.Values.Length > 2) {
                    labelWidthAll = analysisLayerData.Data.SectionWidths[2];          // platzhalter/label-section[0]
                }

                // Compares the label's pixel width with the section's pixel width. Example: 0.5 ms
                // sections at 0.01 ms per pixel span 50 px, so a 30 px label enables the bands.
                if (analysisGraphics.MeasureString(analysisLayerData.Data.ReferenceValue, osciTheme.Font).Width <= labelWidthAll / displayData.TimePerPixel) {
                    Font highlightFont = new Font(osciTheme.Font, osciTheme.Font.Style | FontStyle.Bold);

                    for (Int32 i = 0; i < analysisLayerData.Data.Values.Length; i++) {
                        // Only sections that overlap the visible time window are painted.
                        if (analysisLayerData.Data.StartTimes[i] < displayData.RightTime && analysisLayerData.Data.StartTimes[i] + analysisLayerData.Data.SectionWidths[i] > displayData.LeftTime) {
                            Rectangle r = new Rectangle(displayData.TimeToPoint(analysisLayerData.Data.StartTimes[i]), 0, (Int32)OscilloscopeCore.Round(analysisLayerData.Data.SectionWidths[i] / displayData.TimePerPixel), osciBitmap.Height);
                            SolidBrush sBack;
                            // Faulty bits get the error brush; other bits alternate between the
                            // detail background at even indices and the plain back color at odd
                            // ones.
                            if (analysisLayerData.Data.States[i] == AnalysisOutputData.Status.Faulty) {
                                sBack = osciTheme.AnalysisDetailBackgroundError;
                            }
                            else if (i % 2 == 0) {
                                sBack = osciTheme.AnalysisDetailBackground;
                            }
                            else {
                                sBack = new SolidBrush(osciTheme.BackColor);
                            }
                            osciGraphics.FillRectangle(sBack, r);
                            // The same rectangle is reused: first as the gradient from the top
                            // down to the layer's Bottom, then narrowed to the layer's Top and
                            // Height for the centered label.
                            r.Y = 0;
                            r.Height = analysisLayerData.Bottom;
                            ImageProcessing.PaintLinearGradient(analysisBitmap, r, sBack.Color, osciTheme.BackColor, 90);

                            Color textColor = osciTheme.AnalysisTextColor;
                            Font usedFont = osciTheme.Font;
                            if (analysisLayerData.Data.States[i] == AnalysisOutputData.Status.Faulty) {
                                textColor = osciTheme.AnalysisTextColorError;
                            }
                            else if (analysisLayerData.Data.States[i] == AnalysisOutputData.Status.Highlighted) {
                                usedFont = highlightFont;
                            }

                            r.Y = analysisLayerData.Top;
                            r.Height = analysisLayerData.Height;
                            analysisGraphics.DrawString(analysisLayerData.Data.Values[i], usedFont, new SolidBrush(textColor), r, analysisBitStringFormat);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Layers are visited from last to first, so lower-index layers draw over higher ones. The
        /// bit layer only gets error markers when its labels are too narrow to show; the other
        /// layers get section markers and labels.
        /// </summary>
        private void PaintAnalysis(Bitmap osciBitmap, Graphics osciGraphics, Bitmap analysisBitmap, Graphics analysisGraphics) {
            if (analysisData == null) { return; }

            Font highlightFont = new Font(osciTheme.Font, osciTheme.Font.Style | FontStyle.Bold);

            for (Int32 j = analysisData.Count - 1; j >= 0; j--) {
                LayerAnalysisData analysisLayerData = analysisData[j];
                if (analysisLayerData.Visible && analysisLayerData.Data.Values.Length > 0) {

                    if (analysisLayerData.AnalysisLayer == AnalysisLayer.Layer1_Bits) {
                        Double labelWidthAll = analysisLayerData.Data.SectionWidths[0];       // platzhalter/label-section
                        if (analysisLayerData.Data.Values.Length > 2) {
                            labelWidthAll = analysisLayerData.Data.SectionWidths[2];          // platzhalter/label-section[0]
                        }

                        // The inverse of the fit test in PaintAnalysisBackground.
                        if (analysisGraphics.MeasureString(analysisLayerData.Data.ReferenceValue, osciTheme.Font).Width > labelWidthAll / displayData.TimePerPixel) {
                            for (Int32 i = 0; i < analysisLayerData.Data.Values.Length; i++) {
                                if (analysisLayerData.Data.States[i] == AnalysisOutputData.Status.Faulty) {
                                    Int32 x = displayData.TimeToPoint(analysisLayerData.Data.StartTimes[i]);
                                    Pen p = osciTheme.AnalysisMarkerErrorPen;
                                    // The error line fades in over the top analysisData[1].Top
                                    // pixels, runs solid through the middle, and fades out over a
                                    // mirrored strip of the same height at the bottom.
                                    ImageProcessing.PaintLinearGradient(osciBitmap, new Rectangle(x, 1, 1, analysisData[1].Top), Color.FromArgb(0, p.Color), p.Color, 90);
                                    osciGraphics.DrawLine(p, x, analysisData[1].Top, x, osciBitmap.Height - analysisData[1].Top);
                                    ImageProcessing.PaintLinearGradient(osciBitmap, new Rectangle(x, osciBitmap.Height - analysisData[1].Top, 1, analysisData[1].Top), p.Color, Color.FromArgb(0, p.Color), 90);
                                }
                            }
                        }
                    }
                    else {
                        for (Int32 i = 0; i < analysisLayerData.Data.Values.Length; i++) {
                            Double width;
                            // Each section reaches the next start time; the last one reaches the
                            // later of the record end and the window's right edge, so it covers
                            // the rest of the view.
                            if (i == analysisLayerData.Data.Values.Length - 1) {
                                width = Math.Max(osciDataStore.DisplayData.TimeLength, displayData.RightTime) - analysisLayerData.Data.StartTimes[i];
                            }
                            else {
                                width = analysisLayerData.Data.StartTimes[i + 1] - analysisLayerData.Data.StartTimes[i];
                            }

                            if (analysisLayerData.Data.StartTimes[i] + width > displayData.LeftTime && analysisLayerData.Data.StartTimes[i] < displayData.RightTime) {
                                // Section width in pixels; Convert.ToInt32 rounds to the nearest
                                // integer, with halves going to the even value.
                                Int32 w = Convert.ToInt32(width / displayData.TimePerPixel);
                                Int32 x = displayData.TimeToPoint(analysisLayerData.Data.StartTimes[i]);

                                Pen pLine = osciTheme.AnalysisMarkerPen;
                                Color colorText = osciTheme.AnalysisTextColor;
                                Font usedFont = osciTheme.Font;

                                if (analysisLayerData.Data.States[i] == AnalysisOutputData.Status.Faulty) {
                                    pLine = osciTheme.AnalysisMarkerErrorPen;
                                    colorText = osciTheme.AnalysisTextColorError;
                                }
                                else if (analysisLayerData.Data.States[i] == AnalysisOutputData.Status.Highlighted) {
                                    usedFont = highlightFont;
                                }

                                // Debug-layer sections get neither the full-height marker on the
                                // trace nor the tick at the top of the analysis bitmap.
                                if (analysisLayerData.AnalysisLayer != AnalysisLayer.Debug) {
                                    ImageProcessing.PaintLinearGradient(osciBitmap, new Rectangle(x, 1, 1, analysisData[1].Top), Color.FromArgb(0, pLine.Color), pLine.Color, 90);
                                    osciGraphics.DrawLine(pLine, x, analysisData[1].Top, x, osciBitmap.Height);
                                
                                    ImageProcessing.PaintLinearGradient(analysisBitmap, new Rectangle(x,0,1,analysisData.SectionMarkerHeight), pLine.Color, Color.FromArgb(0, pLine.Color), 90);
                                }

                                // Every layer gets a vertical marker fading upward inside its own
                                // band, plus an underline along its bottom row no longer than the
                                // band height or the section width.
                                ImageProcessing.PaintLinearGradient(analysisBitmap, new Rectangle(x, analysisLayerData.Top, 1, analysisLayerData.Height), pLine.Color, Color.FromArgb(0, pLine.Color), 270);
                                ImageProcessing.PaintLinearGradient(analysisBitmap, new Rectangle(x, analysisLayerData.Top + analysisLayerData.Height - 1, Math.Min(w, analysisLayerData.Height), 1), pLine.Color, Color.FromArgb(0, pLine.Color), 0);

                                // The label starts two pixels right of the marker and is clipped
                                // with an ellipsis to the section width minus five pixels, but
                                // never to less than one.
                                analysisGraphics.DrawString(analysisLayerData.Data.Values[i], usedFont, new SolidBrush(colorText), new RectangleF(x + 2, analysisLayerData.Top, Math.Max(1, w - 5), analysisLayerData.Height), analysisStringFormat);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the theme's lower-left and lower-right export images into the footer, aligned to
        /// the left and right edges. If neither image is set, nothing is drawn.
        /// </summary>
        public void PaintFooterImages(Graphics graphics, Rectangle footerRect) {
            Int32 maximumHeight = 0;
            if (osciTheme.ImageExportImageLowerLeft != null) { maximumHeight = osciTheme.ImageExportImageLowerLeft.Height; }
            if (osciTheme.ImageExportImageLowerRight != null) { maximumHeight = Math.Max(maximumHeight,osciTheme.ImageExportImageLowerRight.Height); }

            if (maximumHeight > 0) {
                // When the taller image matches the footer height exactly, both are drawn unscaled
                // and the shorter one is centered vertically.
                if (maximumHeight == footerRect.Height) { 
                    if (osciTheme.ImageExportImageLowerLeft != null) {
                        Int32 yOffset = Math.Max(0, (footerRect.Height - osciTheme.ImageExportImageLowerLeft.Height) / 2);
                        graphics.DrawImageUnscaled(osciTheme.ImageExportImageLowerLeft,footerRect.Left,footerRect.Top + yOffset);
                    }
                    if (osciTheme.ImageExportImageLowerRight != null) {
                        Int32 yOffset = Math.Max(0, (footerRect.Height - osciTheme.ImageExportImageLowerRight.Height) / 2);
                        graphics.DrawImageUnscaled(osciTheme.ImageExportImageLowerRight, footerRect.Right - osciTheme.ImageExportImageLowerRight.Width, footerRect.Top + yOffset);
                    }
                }
                else {
                    // Otherwise both images share one factor that makes the taller one fill the
                    // footer. Example: footer 30, images 60 and 40 high give factor 0.5, heights
                    // 30 and 20, and offset (30 - 20) / 2 = 5 for the second image.
                    Double factor = footerRect.Height / (Double)maximumHeight;

                    if (osciTheme.ImageExportImageLowerLeft != null) {
                        // Scaled sizes are floored, so an image never grows past the footer
                        // height.
                        Size s = new Size((Int32)Math.Floor(osciTheme.ImageExportImageLowerLeft.Width * factor), (Int32)Math.Floor(osciTheme.ImageExportImageLowerLeft.Height * factor));
                        Int32 yOffset = Math.Max(0, (footerRect.Height - s.Height) / 2);
                        graphics.DrawImage(osciTheme.ImageExportImageLowerLeft,new Rectangle(footerRect.Left,footerRect.Top + yOffset, s.Width, s.Height));
                    }
                    if (osciTheme.ImageExportImageLowerRight != null) {
                        Size s = new Size((Int32)Math.Floor(osciTheme.ImageExportImageLowerRight.Width * factor), (Int32)Math.Floor(osciTheme.ImageExportImageLowerRight.Height * factor));
                        Int32 yOffset = Math.Max(0, (footerRect.Height - s.Height) / 2);
                        graphics.DrawImage(osciTheme.ImageExportImageLowerRight, new Rectangle(footerRect.Right - s.Width, footerRect.Top + yOffset, s.Width, s.Height));
                    }
                }
            }
        }
        #endregion
    }
}
