/*
 * A status-strip label that plays an APNG animation. Assigning AnimationImage creates an
 * APNGAnimation on first use, subscribes to its ImageChanged event and enables it. Each frame
 * change repaints the label, and the Image getter then returns the current frame instead of the
 * stored base image. Dispose releases the animation and the component container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
	/// ----------------------------------------------------
	/// <summary>
	/// A ToolStripStatusLabel for displaying APNG files.
	/// </summary>
	/// ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
	public class APNGToolStripStatusLabel : ToolStripStatusLabel
	{
		#region Fields (2)

		private APNGAnimation apngAnimation = null;
		private System.ComponentModel.Container components = null;
		#endregion Fields

		#region Properties (2)

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue((string)null)]
		public override Image Image
		{
			get
			{
				if ((apngAnimation != null) &&
				    (apngAnimation.Enabled))
				{
					// While the animation is enabled, the frame at AnimationIndex takes the place
					// of the base image, so each repaint shows the current frame.
					return apngAnimation.Animation[apngAnimation.AnimationIndex].Image;
				}
				else
				{
					return base.Image;
				}
			}
			set { base.Image = value; }
		}

		[DefaultValue((string)null)]
		public APNG AnimationImage
		{
			get
			{
				if (apngAnimation != null)
				{
					return apngAnimation.Animation;
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Acts only when the new value differs from the current animation; assigning null
				// before any animation exists does nothing.
				if (((apngAnimation == null) && (value != null)) ||
				    ((apngAnimation != null) &&
				     (value != apngAnimation.Animation)))
				{
					if (apngAnimation == null)
					{
						this.apngAnimation = new APNGAnimation();
						// The handler is attached once, when the animation object is created, so
						// later assignments add no duplicate handlers.
						this.apngAnimation.ImageChanged += new EventHandler(apngAnimation_ImageChanged);
					}
					else
					{
						this.apngAnimation.Enabled = false;
					}
					if (value != null)
					{
						// Frame 0 becomes the base image, which the getter returns whenever the
						// animation is disabled.
						this.Image = value[0].Image;
						this.apngAnimation.Animation = value;
						this.apngAnimation.Enabled = true;
					}
					else
					{
						// The animation object is kept and left disabled, so a later assignment
						// reuses it.
						this.apngAnimation.Animation = null;
						this.Image = null;
					}
				}
			}
		}
		#endregion Properties

		#region Constructors (6)

		public APNGToolStripStatusLabel()
		{
			InitializeComponent();
		}

		public APNGToolStripStatusLabel(Image image)
			: base(image)
		{
			InitializeComponent();
		}

		public APNGToolStripStatusLabel(string text)
			: base(text)
		{
			InitializeComponent();
		}

		public APNGToolStripStatusLabel(string text, Image image)
			: base(text, image)
		{
			InitializeComponent();
		}

		public APNGToolStripStatusLabel(string text, Image image, EventHandler onClick)
			: base(text, image, onClick)
		{
			InitializeComponent();
		}

		public APNGToolStripStatusLabel(string text, Image image, EventHandler onClick, string name)
			: base(text, image, onClick, name)
		{
			InitializeComponent();
		}
		#endregion Constructors

		#region Methods (3)

		private void apngAnimation_ImageChanged(object sender, System.EventArgs e)
		{
			// Invalidating triggers a repaint, which reads the new frame through the Image getter.
			this.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (apngAnimation != null)
				{
					((IDisposable)apngAnimation).Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion Methods
	}
}
