/*
 * Provides a status label that grows to fit longer text, keeps the wider size for a delay and then
 * shrinks back in small steps. GetPreferredSize records the natural size, holds the current width
 * when the text gets shorter and starts the timer. Each timer tick stores a one-shot animationSize
 * and asks the parent to lay out again. That relayout calls GetPreferredSize, which returns and
 * clears the stored size. The timer is created in InitializeComponent, owned by the components
 * container and disposed along with it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Timer=System.Windows.Forms.Timer;   // .... because it is in System.Threading as well

namespace PrireLin.Components.GUI.NativeControls
{
	public class AnimatedToolStripStatusLabel : ToolStripStatusLabel
	{	 
        [DefaultValue(5000)]
        public int ShrinkDelay
        {
            get { return shrinkDelay; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("ShrinkDelay", "Must be greater or equal 0");
                }
                shrinkDelay = value;
            }
        }

        [DefaultValue(10)]
        public int ShrinkInterval
        {
            get { return shrinkInterval; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("ShrinkInterval", "Must be greater or equal 0");
                }
                shrinkInterval = value;
            }
        }

        [DefaultValue(1)]
        public int ShrinkStep
        {
            get { return shrinkStep; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("ShrinkStep", "Must be greater or equal 0");
                }
                shrinkStep = value;
            }
        }

        private int shrinkDelay = 5000;
        private int shrinkInterval = 10;
        private int shrinkStep = 1;

        /// <summary>
        /// Natural preferred size from the last layout that had no pending animation frame; the
        /// shrinking stops at this width.
        /// </summary>
        private Size currentAutoSize = Size.Empty;
        /// <summary>
        /// One-shot size for the next GetPreferredSize call; Size.Empty when no animation frame is
        /// pending.
        /// </summary>
        private Size animationSize = Size.Empty;

        private Timer timer;

        /// <summary>
        /// Owns the timer, so disposing the container in Dispose also disposes the timer.
        /// </summary>
        private System.ComponentModel.Container components = null;

		#region Constructors

        public AnimatedToolStripStatusLabel()
		{ 
			InitializeComponent();
		}

        public AnimatedToolStripStatusLabel(Image image)
            : base(image)
		{ 
			InitializeComponent();
		}

        public AnimatedToolStripStatusLabel(string text)
            : base(text)
		{ 
			InitializeComponent();
		}

        public AnimatedToolStripStatusLabel(string text, Image image)
            : base(text, image)
		{ 
			InitializeComponent();
		}

        public AnimatedToolStripStatusLabel(String text, Image image, EventHandler onClick)
            : base(text, image, onClick)
		{ 
			InitializeComponent();
		}

        public AnimatedToolStripStatusLabel(String text, Image image, EventHandler onClick, String name)
            : base(text, image, onClick, name)
		{ 
			InitializeComponent();
		}
		#endregion

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer = new Timer(this.components);
			this.timer.Tick += new EventHandler(timer_Tick);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		public override System.Drawing.Size GetPreferredSize(Size constrainingSize)
		{
			Size result;

			if (this.animationSize.IsEmpty)
			{
				result = base.GetPreferredSize(constrainingSize);
				this.currentAutoSize = result;
				// The reported width never drops below the current width, so shorter text leaves
				// the label wide until the timer shrinks it.
				if (result.Width < this.Bounds.Width)
				{
					result.Width = this.Bounds.Width;
				}
			}
			else
			{
				result = this.animationSize;
				this.animationSize = Size.Empty;
			}

			// The timer is started only when stopped, so repeated layouts do not restart the
			// delay. A ShrinkDelay of 0 never starts the timer, and the label keeps its widened
			// width. Once the width is back at the natural size, the timer stops.
			if (result.Width > this.currentAutoSize.Width && this.shrinkDelay > 0)
			{
				if (!this.timer.Enabled)
				{
					this.timer.Interval = this.shrinkDelay;
					this.timer.Start();
				}
			}
			else
			{
				this.timer.Stop();
			}

			return result;

		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// The first tick after the delay switches the timer to the faster step interval.
			if (this.timer.Interval == this.shrinkDelay && this.shrinkStep > 0 && this.shrinkInterval > 0)
			{
				this.timer.Interval = this.shrinkInterval;
				//continue
			}

			Rectangle bounds = this.Bounds;
			if (bounds.Width > this.currentAutoSize.Width)
			{
				// Example: natural width 80, current 120, step 1, interval 10. After 5000 ms one
				// pixel is removed every 10 ms, reaching 80 after 40 ticks. A step or interval of
				// 0 snaps to the natural size in one tick.
				if (this.shrinkStep > 0 && shrinkInterval > 0)
				{
					this.animationSize = new Size(Math.Max(this.currentAutoSize.Width, this.Bounds.Width - shrinkStep), this.currentAutoSize.Height);
				}
				else
				{
					this.animationSize = this.currentAutoSize;
				}
				// Relies on Parent being set. This relayout is what applies animationSize through
				// GetPreferredSize.
				this.Parent.PerformLayout();
			}
		}
			
	}
}
