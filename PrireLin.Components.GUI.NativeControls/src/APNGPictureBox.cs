/*
 * Shows an animated PNG as a Windows Forms control. A timer moves through the frames, and its
 * interval is each frame's delay divided by a speed factor. StartAnimation stops the timer, loads
 * the loop limit from the image (or 3 in the designer), resets the loop count and restarts; the
 * property setters, Reset, OnEnabledChanged and EndInit all go through it. AnimationTimer_Tick
 * moves to the next frame. At the end of a pass it wraps, stops on the last frame once the loops
 * are used up, or jumps to a pending FadeOut frame and disables the control. OnPaint draws the
 * current frame placed by SizeMode, grayed when disabled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls {

  /// <summary>
  /// ISupportInitialize lets designer code wrap its property assignments, so the timer starts once
  /// in EndInit and not after each setter.
  /// </summary>
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(PictureBox))]
  public class APNGPictureBox : PrireLin.Components.GUI.NativeControls.BaseControls.ControlEx, ISupportInitialize {

    /// <summary>
    /// Multiplier on playback rate; at 1.0 each frame shows for its stored delay.
    /// </summary>
    public const float AnimationSpeedDefault = 1.0f;

    /// <summary>
    /// Names the two ends of the frame list for Reset and FadeOut: First maps to index 0, Last to
    /// Count - 1.
    /// </summary>
    public enum APNGFrame {
      First = 0,
      Last = 1
    }

    /// <summary>
    /// Owns the timer, so disposing the container in Dispose also disposes the timer.
    /// </summary>
    private IContainer components;

    private Timer animationTimer;

    private float animationSpeed = AnimationSpeedDefault;
    /// <summary>
    /// Frame drawn by OnPaint and whose delay sets the next interval; it must stay within
    /// 0..Count-1.
    /// </summary>
    private int   animationIndex;
    /// <summary>
    /// -1 means no fade-out is pending; any other value is the frame the tick jumps to at the end
    /// of the current pass before disabling the control.
    /// </summary>
    private int   fadeOutIndex   = -1;
    /// <summary>
    /// loopCount counts passes, starting at 1 for the pass in progress; loopLimit 0 means loop
    /// without end.
    /// </summary>
    private int   loopCount      = 0;
    private int   loopLimit      = 0;
    /// <summary>
    /// True between BeginInit and EndInit; StartAnimation then prepares the interval but leaves the
    /// timer stopped.
    /// </summary>
    private bool  initializing   = false;
    private APNG  apngImage      = null;
    private BorderStyle              borderStyle;
    private PictureBoxSizeMode       sizeMode    = PictureBoxSizeMode.Normal;

    private bool  grayscalePictureWhenDisabled = true;

    public APNGPictureBox()
      : base() {
      SetStyle(ControlStyles.Opaque,                  false);
      // Double buffering keeps the repaint on every tick from flickering.
      SetStyle(ControlStyles.DoubleBuffer,            true);
      SetStyle(ControlStyles.Selectable,              false);
      SetStyle(ControlStyles.SupportsTransparentBackColor,  true);

      this.TabStop = false;

      this.components = new Container();
      
      this.animationTimer = new Timer(this.components);
      this.animationTimer.Enabled = false;
      this.animationTimer.Tick += new System.EventHandler(this.AnimationTimer_Tick);
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    [Category("Appearance")]
    [DefaultValue(APNGPictureBox.AnimationSpeedDefault)]
    public float AnimationSpeed {
      get {
        return this.animationSpeed;
      }
      set {
        // Values outside 0.01..100 throw, e.g. 0.005; 2.0 halves every frame delay.
        if (value < 0.01 || value > 100.0) {
          throw new System.ArgumentException("Speed factor has to be between 0.01 nd 100!", "Speed");
        }
        if (value != this.animationSpeed) {
          this.animationSpeed = value;
          // Restarts at the current frame so the new interval takes effect at once; this also
          // resets the loop count to 1.
          this.StartAnimation(this.animationIndex, false);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(null)]
    public APNG Image {
      get {
        return this.apngImage;
      }
      set {
        if (value != this.apngImage) {
          this.apngImage = value;
          if (this.apngImage != null) {
            // Update size
            if (this.sizeMode == PictureBoxSizeMode.AutoSize) {
              // AutoSize makes the control the image size plus the non-client border thickness.
              this.Size = new Size(this.apngImage.Width  + (base.Width - base.ClientRectangle.Width), 
                                   this.apngImage.Height + (base.Width - base.ClientRectangle.Width));
            }
          }
          // A new image always stops the timer; if the image is not null, playback restarts at
          // frame 0.
          this.StartAnimation();
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(BorderStyle.None)]
    public BorderStyle BorderStyle {
      get {
        return this.borderStyle;
      }
      set {
        if (value != this.borderStyle) {
          this.borderStyle = value;
          // The border is applied through CreateParams only when the window is created, so the
          // handle must be rebuilt.
          RecreateHandle();
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(PictureBoxSizeMode.Normal)]
    [RefreshProperties(RefreshProperties.All)]
    public PictureBoxSizeMode SizeMode {
      get {
        return this.sizeMode;
      }
      set {
        if (value != this.sizeMode) {
          this.sizeMode = value;

          // Update size
          if (this.sizeMode == PictureBoxSizeMode.AutoSize && this.apngImage != null) {
            this.Size = new Size(this.apngImage.Width  + (base.Width - base.ClientRectangle.Width), 
                                 this.apngImage.Height + (base.Width - base.ClientRectangle.Width));
            // Setting Size raises OnResize, which invalidates for every mode but Normal, so no
            // separate Invalidate is needed here.
            return;
          }
          Invalidate();
        }
      }
    }

    [DefaultValue(true)]
    [Category("Appearance")]
    public bool GrayscalePictureWhenDisabled {
      get {
        return this.grayscalePictureWhenDisabled;
      }
      set {
        if (value != this.grayscalePictureWhenDisabled) {
          grayscalePictureWhenDisabled = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// These overrides keep base behaviour but hide properties that mean nothing for a picture from
    /// the property grid, IntelliSense and designer serialization.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text {
      get {
        return base.Text;
      }
      set {
        base.Text = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font {
      get {
        return base.Font;
      }
      set {
        base.Font = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor {
      get {
        return base.ForeColor;
      }
      set {
        base.ForeColor = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override RightToLeft RightToLeft {
      get {
        return base.RightToLeft;
      }
      set {
        base.RightToLeft = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new int TabIndex {
      get {
        return base.TabIndex;
      }
      set {
        base.TabIndex = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool TabStop {
      get {
        return base.TabStop;
      }
      set {
        base.TabStop = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ImeMode ImeMode {
      get {
        return base.ImeMode;
      }
      set {
        base.ImeMode = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool AllowDrop {
      get {
        return base.AllowDrop;
      }
      set {
        base.AllowDrop = value;
      }
    }

    protected override CreateParams CreateParams {
      get {
        CreateParams createParams = base.CreateParams;
        // FixedSingle adds a window style bit and Fixed3D an extended style bit; None adds
        // nothing.
        switch (this.borderStyle) {
          case BorderStyle.FixedSingle:
            createParams.Style |= 8388608;
            break;
          case BorderStyle.Fixed3D:
            createParams.ExStyle |= 512;
            break;
        }
        return createParams;
      }
    }

    protected override void OnPaint(PaintEventArgs e) {
      if (this.apngImage != null) {
        Rectangle targetRect = new Rectangle(0, 0, 0, 0);
        // Bitmap of the frame the timer last moved to.
        Bitmap img = this.apngImage[this.animationIndex].Image;

        switch (this.sizeMode) {
          case PictureBoxSizeMode.Normal:
          case PictureBoxSizeMode.AutoSize:
            targetRect = new Rectangle(0, 0, img.Width, img.Height);
            break;
          case PictureBoxSizeMode.CenterImage:
            Size sz = this.ClientSize;
            // Example: a 100x80 client area and a 60x40 frame give (20,20); a frame larger than
            // the client area gets negative offsets and is clipped on both sides.
            targetRect = new Rectangle((sz.Width - img.Width) / 2, (this.ClientSize.Height - img.Height) / 2, img.Width, img.Height);
            break;
          case PictureBoxSizeMode.StretchImage:
            targetRect = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            break;
          case PictureBoxSizeMode.Zoom:
            Size sz1 = this.ClientSize;
            float ratio_x = (float)sz1.Width / (float)img.Width;
            Size sz2 = this.ClientSize;
            float ratio_y = (float)sz2.Height / (float)img.Height;
            // The smaller ratio decides which side fills the client area. Example: client 200x100,
            // image 100x100 gives ratio_x 2 and ratio_y 1, so the rectangle is 100x100 with X =
            // (200-100)/2 = 50.
            if (ratio_y < ratio_x) {
              targetRect = new Rectangle(0, 0, (int)(this.Image.Width * ratio_y), this.ClientSize.Height);
              Size cs = this.ClientSize;
              targetRect.X = (cs.Width - targetRect.Width) / 2;
            }
            else {
              targetRect = new Rectangle(0, 0, this.ClientSize.Width, (int)(this.Image.Height * ratio_x));
              targetRect.Y = (this.ClientSize.Height - targetRect.Height) / 2;
            }
            break;
        }

        if (!this.Enabled && this.grayscalePictureWhenDisabled) {
          // A grayed copy is made on each paint while disabled; the frame itself is left
          // unchanged.
          img = ImageProcessing.ConvertToDisabledR(img);
        }
        e.Graphics.DrawImage(img, targetRect);
      }
      // The Paint event fires after the frame is drawn, so handlers draw on top of it.
      base.OnPaint(e);
    }

    protected override void OnResize(System.EventArgs e) {
      base.OnResize(e);
      // In Normal mode the frame is pinned at the top-left corner, so a resize needs no repaint.
      if (this.sizeMode != PictureBoxSizeMode.Normal) {
        Invalidate();
      }
    }

    private void AnimationTimer_Tick(object sender, System.EventArgs e) {
      animationIndex++;
      
      // The timer is stopped before its Interval changes and is restarted below only if playback
      // goes on.
      this.animationTimer.Stop();
      // Reached when the index has just passed the last frame.
      if (animationIndex == this.apngImage.Count) {
        if (this.fadeOutIndex >= 0) {
          animationIndex = this.fadeOutIndex;

          // Disabling the control runs OnEnabledChanged, which clears fadeOutIndex, stops the
          // timer and repaints the fade-out frame.
          this.Enabled = false;
          return;
        } else {
          // Trace with loopLimit 2: after pass 1, 1<2 wraps to frame 0 and loopCount becomes 2;
          // after pass 2 it stays on the last frame and loopCount becomes 3. In the designer
          // (limit 3) it always wraps, so after pass 3 it rests on frame 0 with loopCount 4.
          if ((this.loopCount < this.loopLimit || this.loopLimit == 0 || this.DesignMode)) {
            animationIndex = 0;
          } else {
            animationIndex = this.apngImage.Count - 1;
          }
          if (this.loopLimit > 0) {
            loopCount++;
          }
        }
      }

      // Once loopCount is past a non-zero limit, the timer is not restarted and the shown frame
      // stays.
      if (Enabled && (this.loopCount <= this.loopLimit || this.loopLimit == 0)) {
        // Max(1, …) keeps the interval positive: a delay of 100 at speed 4 gives 25, and a delay
        // of 0 gives 1.
        this.animationTimer.Interval = System.Math.Max(1, (int)(this.apngImage[this.animationIndex].FrameDelay / this.animationSpeed));
        this.animationTimer.Start();
      }

      // The repaint also runs on the last tick, so the frame where playback stopped is drawn.
      Invalidate();
    }

    public void Reset() {
      this.Reset(APNGFrame.First);
    }

    public void Reset(APNGFrame resetTo) {
      switch (resetTo) {
        case APNGFrame.First:
          this.Reset(0);
          break;
        case APNGFrame.Last:
          this.Reset(this.apngImage.Count - 1);
          break;
      }
    }

    public void Reset(int frameIndex) {
      // Requires Image to be set, since the frame count comes from it.
      if (frameIndex < 0 || frameIndex >= this.apngImage.Count) {
        throw new System.ArgumentOutOfRangeException("frameIndex");
      }
      // Forcing a repaint shows the chosen frame even when the timer is not started (disabled or
      // initializing).
      this.StartAnimation(frameIndex, true);
    }

    public void FadeOut() {
      FadeOut(APNGPictureBox.APNGFrame.Last);
    }

    /// <summary>
    /// Only records the target frame, and only while enabled; the tick acts on it at the end of the
    /// current pass.
    /// </summary>
    public void FadeOut(APNGFrame fadeOutTo) {
      if (Enabled) {
        switch (fadeOutTo) {
          case APNGFrame.First:
            this.fadeOutIndex = 0;
            break;
          case APNGFrame.Last:
            this.fadeOutIndex = this.apngImage.Count - 1;
            break;
        }
      }
    }

    protected override void OnEnabledChanged(System.EventArgs e) {
      base.OnEnabledChanged(e);
      if (Enabled) {
        // Resumes at the current frame with the loop count reset to 1.
        this.StartAnimation(this.animationIndex, false);
      }
      else {
        // Clears any pending fade-out, so enabling the control again plays normally.
        fadeOutIndex = -1;
        this.animationTimer.Stop();
        Invalidate();
      }
    }

    private void StartAnimation() {
      StartAnimation(0, false);
    }

    private void StartAnimation(int animationIndex, bool forceInvalidate) {
      this.animationTimer.Stop();

      if (this.apngImage != null) {
        // The designer is limited to three passes; at run time the image's loop count applies,
        // where 0 means endless.
        if (this.DesignMode) {
          this.loopLimit = 3;
        } else {
          this.loopLimit = apngImage.LoopCount;
        }
        // 1 counts the pass that is starting now.
        this.loopCount = 1;
        this.animationIndex = animationIndex;
        this.animationTimer.Interval = System.Math.Max(1, (int)(this.apngImage[this.animationIndex].FrameDelay / this.animationSpeed));
        // While disabled or initializing, the interval is set but the timer stays stopped.
        if (Enabled && !this.initializing) {
          this.animationTimer.Start();
          Invalidate();
          return;
        }
      }
      // Covers a null image or a stopped timer, where the branch above did not repaint.
      if (forceInvalidate) {
        Invalidate();
      }
    }

    public void BeginInit() {
      this.initializing = true;
    }

    public void EndInit() {
      this.initializing = false;
      // Outside the designer, restarts at frame 0 now that initializing is false, since setters
      // run during init left the timer stopped.
      if (!this.DesignMode) {
        this.StartAnimation();
      }
    }

  }
}
