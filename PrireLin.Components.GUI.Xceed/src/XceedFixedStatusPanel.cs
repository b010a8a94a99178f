/*
 * A status bar panel that widens at once when its content needs more room, but shrinks back only
 * after a delay and then step by step. CalculateSize records the content's natural size and keeps
 * the panel at least as wide as it already is. A Windows Forms timer waits ShrinkDelay
 * milliseconds, then ticks every ShrinkInterval milliseconds. Each tick stores a narrower
 * animationSize, which the next CalculateSize returns once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xceed.SmartUI.Controls;

namespace PrireLin.Components.GUI.Xceed {
	public class XceedFixedStatusPanel : global::Xceed.SmartUI.Controls.StatusBar.Panel {
		private Timer timer = null;
		private System.ComponentModel.Container components;
		private int shrinkDelay = 5000;
		[DefaultValue(5000)]
		public int ShrinkDelay {
			get { return shrinkDelay; }
			set {
				if (value < 0) {
					throw new ArgumentOutOfRangeException("ShrinkDelay", "Must be greater or equal 0");
				}
				shrinkDelay = value;
			}
		}
		
		private int shrinkInterval = 10;
		[DefaultValue(10)]
		public int ShrinkInterval {
			get { return shrinkInterval; }
			set {
				if (value < 0) {
					throw new ArgumentOutOfRangeException("ShrinkInterval", "Must be greater or equal 0");
				}
				shrinkInterval = value;
			}
		}
		
		private int shrinkStep = 1;
		[DefaultValue(1)]
		public int ShrinkStep {
			get { return shrinkStep; }
			set {
				if (value < 0) {
					throw new ArgumentOutOfRangeException("ShrinkStep", "Must be greater or equal 0");
				}
				shrinkStep = value;
			}
		}
		
		private Size currentAutoSize = Size.Empty;
		private Size animationSize = Size.Empty;
		
		/// <summary>
		/// Adds the panel to the given container so the container disposes it.
		/// </summary>
		public XceedFixedStatusPanel(System.ComponentModel.IContainer parent) {
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			parent.Add(this);
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public XceedFixedStatusPanel() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		public XceedFixedStatusPanel(int imageIndex) : base(imageIndex) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		public XceedFixedStatusPanel(string text) : base(text) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		public XceedFixedStatusPanel(string text, int imageIndex) : base(text, imageIndex) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
		}
		
		protected override void Dispose(bool disposing) {
			// The timer belongs to components, so disposing the container also releases the timer.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		protected override Size CalculateSize(Graphics graphics, Font font, StringFormat format) {
			Size result;
			// An empty animationSize means a normal layout pass: measure the content, but never go
			// narrower than the current bounds.
			if (animationSize.IsEmpty) {
				result = base.CalculateSize(graphics, font, format);
				currentAutoSize = result;
				if (result.Width < Bounds.Width) {
					result.Width = Bounds.Width;
				}
			}
			else {
				result = animationSize;
				// Cleared so each animation step is used for exactly one pass.
				animationSize = Size.Empty;
			}
			
			// The timer runs only while the panel is wider than its content. With ShrinkDelay 0 it
			// stays stopped, so any extra width is never given back.
			if (result.Width > currentAutoSize.Width && shrinkDelay > 0) {
				// A running timer is not restarted, so repeated layout passes do not push the
				// delay further back.
				if (!timer.Enabled) {
					timer.Interval = shrinkDelay;
					timer.Start();
				}
			}
			else {
				timer.Stop();
			}
			
			return result;
		}

		private void timer_Tick(object sender, EventArgs e) {
			// House keeping
			if (timer.Interval == shrinkDelay && shrinkStep > 0 && shrinkInterval > 0) {
				// Now, enough seconds have passed, change animation speed.
				timer.Interval = shrinkInterval;
			}
			
			// Ok, go for it.
			Rectangle bounds = Bounds;
			// Example: natural width 80, bounds 100, step 1, interval 10. After the 5000 ms delay,
			// each tick narrows the panel by 1 pixel until it reaches 80 after 20 ticks, and
			// CalculateSize then stops the timer.
			if (bounds.Width > currentAutoSize.Width) {
				if (shrinkStep > 0 && shrinkInterval > 0) {
					animationSize = new Size(Math.Max(currentAutoSize.Width, Bounds.Width - shrinkStep), currentAutoSize.Height);
				}
				else {
					// A zero step or interval skips the animation and snaps straight to the
					// natural size.
					animationSize = currentAutoSize;
				}
				
				// Requests a new size calculation so that CalculateSize returns the pending
				// animationSize.
				CalculateIdealSize();
			}
		}
	}
}
