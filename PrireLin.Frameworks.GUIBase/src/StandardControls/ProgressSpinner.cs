using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.Classes;
using System.Windows.Forms.Layout;

using PrireLin;
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	/// <summary>
	/// This control provides animated progress forward and backward using a colleciton of icons.
	/// </summary>
	[ToolboxItem(true)]
	public class ProgressSpinner : ParameterControlBase
	{
		#region ProgressSpinnerLayoutEngine inner class
		
		private class ProgressSpinnerLayoutEngine : LayoutEngine
		{
			/// <summary>
			/// Gets the preferred size of this control
			/// </summary>
			/// <returns>A size.</returns>
			public Size GetPreferredSize(ProgressSpinner container, Size clientSize)
			{
				// Called only for its side effects; the returned control is not used here.
				container.GetEditControl();
				Size spinnerSize = container.apngPictureBox.Size;
				
				if (DotNetEnvironment.IsControlVisible(container.labelProgressMessage) == true)
				{
					// Int32.MaxValue means the width is unbounded and is passed through unchanged;
					// otherwise the label gets what is left after the spinner and spacing, never
					// below 0.
					Size messageSize = container.labelProgressMessage.GetPreferredSize(new Size(clientSize.Width == Int32.MaxValue ? Int32.MaxValue : Math.Max(0, clientSize.Width - spinnerSize.Width - ComponentSpacing), Int32.MaxValue));
					// Uses 8 as the gap while Layout uses ComponentSpacing; both must match or the
					// preferred width will differ from the arranged width.
					spinnerSize = new Size(spinnerSize.Width + 8 + messageSize.Width, Math.Max(spinnerSize.Height, messageSize.Height));
				}
				
				// done
				return spinnerSize;
			}
			
			
			/// <summary>
			/// Places the spinner and the message label within the display rectangle,
			/// aligned according to the line alignment of the control.
			/// </summary>
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{
				ProgressSpinner typedContainer = container as ProgressSpinner;
				Rectangle contentBounds = typedContainer.DisplayRectangle;
				
				// The same width rule as the preferred-size calculation, without the unbounded
				// case, because DisplayRectangle is always finite.
				Size messageSize = typedContainer.labelProgressMessage.GetPreferredSize(new Size(Math.Max(0, contentBounds.Width - typedContainer.apngPictureBox.Width - ComponentSpacing), Int32.MaxValue));
				
				int lineHeight = Math.Max(typedContainer.apngPictureBox.Height, messageSize.Height);
				int spinnerTop = 0;
				int messageTop = 0;
				if (typedContainer.LineAlignment == VerticalAlignment.Middle)
				{
					// Example: a 56px spinner beside a 16px message gives lineHeight 56, so the
					// spinner top is 0 and the message top is 20.
					spinnerTop = (lineHeight - typedContainer.apngPictureBox.Height) / 2;
					messageTop = (lineHeight - messageSize.Height) / 2;
				}
				else if (typedContainer.LineAlignment == VerticalAlignment.Bottom)
				{
					spinnerTop = lineHeight - typedContainer.apngPictureBox.Height;
					messageTop = lineHeight - messageSize.Height;
				}
				
				// Top alignment keeps both offsets at 0; every offset is relative to the top of
				// the display rectangle.
				typedContainer.apngPictureBox.Location = new Point(contentBounds.Left, spinnerTop + contentBounds.Top);
				typedContainer.labelProgressMessage.SetBounds(contentBounds.Left + typedContainer.apngPictureBox.Width + ComponentSpacing, contentBounds.Top + messageTop,
				                                              Math.Max(0, contentBounds.Width - typedContainer.apngPictureBox.Width - ComponentSpacing), messageSize.Height);

				// Asks the parent to lay out again only when AutoSize is on, because then the
				// preferred size may have changed.
				return typedContainer.AutoSize;
			}
		}
		
		
		#endregion

		#region Variables
		
		private IContainer components;
		private APNGPictureBox apngPictureBox;
		private AdvancedLabel labelProgressMessage;
		
		// This variable stores the appearance of the spinner.
		// True will show the large one, with false the small spinner
		// is shown.
		bool largeSpinner;
		
		// This variable stores the state of the spinner. True means
		// that it is visible, false means it's invisible.
		bool currentValue;

		// This variable stores a pointer to our layout engine.
		ProgressSpinnerLayoutEngine layoutEngine;
		
		// This variable stores, whether to show the progress information text
		// message label or not.
		Boolean showLabelBehindSpinner = true;
		
		
		#endregion
		
		
		#region Lifecycle

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ProgressSpinner()
		{
			InitializeComponent();
			// Spinners are display-only and are left out of tab navigation by default.
			this.TabStop = false;
			// Stays hidden until a true value arrives; see ObserverValueChanged.
			this.VisiblePreset = BooleanSetting.Default;
		}

		#region IDisposable implementation
		
		/// <summary>
		/// Releases the unmanaged resources and optionally releases the managed resources.
		/// Called whenever a instance of this class is destructed. If you have any controls
		/// which needs access to external resources (i.e. a database connection), you must
		/// implement the UnInitializeControl method and release its resources or release
		/// the connection. If you're calling the Suspend() method after the specified
		/// actions, this method will be called automatically by the destructor. If you don't
		/// call the Suspend() method, the destructor may try to access released resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#endregion

		/// <summary>
		/// Initializes the contained EdiiComponents. If you want to subclass this control,
		/// it is recommended to place your custom designed components in here.
		/// </summary>
		private void InitializeComponent()
		{
			this.apngPictureBox = new APNGPictureBox();
			this.labelProgressMessage = new AdvancedLabel();
			
			
			((ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			
			
			// +------------------------------------------------------------------------------+
			// |Setup Spinner Icon/Animation                                                  |
			// +------------------------------------------------------------------------------+
			this.apngPictureBox.Location = new System.Drawing.Point(0, 0);
			this.apngPictureBox.Name = "apngPictureBox";
			this.apngPictureBox.Size = new System.Drawing.Size(16, 16);
			
			
			// +------------------------------------------------------------------------------+
			// |Setup Spinner Message                                                         |
			// +------------------------------------------------------------------------------+
			this.labelProgressMessage.AutoSizeDirection = AutoSizeDirection.Width;
			this.labelProgressMessage.AutoSize = true;
			this.labelProgressMessage.ForceSingleLine = true;
			this.labelProgressMessage.Location = new System.Drawing.Point(32, 0);
			this.labelProgressMessage.Name = "labelProgressMessage";
			this.labelProgressMessage.Padding = new System.Windows.Forms.Padding(0);
			this.labelProgressMessage.Size = new System.Drawing.Size(0, 0);
			this.labelProgressMessage.TabIndex = 1;
			this.labelProgressMessage.Ellipsis = AdvancedLabelEllipsis.Start;
			this.Controls.Add(this.labelProgressMessage);
			
			
			
			// +------------------------------------------------------------------------------+
			// |Setup our control                                                             |
			// +------------------------------------------------------------------------------+
			this.Controls.Add(this.apngPictureBox);
			this.Name = "ProgressSpinner";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
		
		#endregion
		
		#region Public properties
		
		/// <summary>
		/// Describes, whether to show the large or small version of the spinner animation.
		/// Defaults to false.
		/// </summary>
		[Category("Appearance"),
		 DefaultValue(false)]
		public bool LargeSpinner
		{
			get { return this.largeSpinner; }
			set
			{
				if (value != this.largeSpinner)
				{
					this.largeSpinner = value;
					if (this.largeSpinner == true)
					{
						// Before initialization there is no resource manager, so only the size
						// changes here; OnInitialize loads the matching image afterwards.
						if (this.resourceManager != null)
						{
							this.apngPictureBox.Image = new APNG(new System.IO.MemoryStream((Byte[])this.resourceManager.GetObject("PrireLin.CommonImages", "Progress.SpinnerAnimation.56px", "3dab63f5-d4b2-4318-a004-2de1fc726c2b")));
						}
						// Size is set explicitly because layout reads apngPictureBox.Size rather
						// than the image size.
						this.apngPictureBox.Size = new Size(56, 56);
					}
					else
					{
						if (this.resourceManager != null)
						{
							this.apngPictureBox.Image = new APNG(new System.IO.MemoryStream((Byte[])this.resourceManager.GetObject("PrireLin.CommonImages", "Progress.SpinnerAnimation.16px", "7de53c32-08b9-4857-a050-1e8d9c0362fe")));
						}
						this.apngPictureBox.Size = new Size(16, 16);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Gets or sets whether the SpinnerMessage is shown behind the
		/// managed control. If true, then the progress information label
		/// is left of the spinner-progress indicator, if false, the label
		/// will be invisible.
		/// </summary>
		[Category("Codia Appearance"),
		 DefaultValue(true)]
		public Boolean ShowLabelBehindSpinner
		{
			get { return this.showLabelBehindSpinner; }
			set
			{
				if (value != this.showLabelBehindSpinner)
				{
					this.showLabelBehindSpinner = value;
					// Hiding the label also removes it from preferred-size calculations and stops
					// message updates.
					this.labelProgressMessage.Visible = value;
				}
			}
		}

		
		/// <summary>
		/// Gets or sets the duration, a spinner icon is shown until changing.
		/// </summary>
		[Category("Behavior"),
		 DefaultValue(1f)]
		public Single SpinnerSpeed
		{
			get { return this.apngPictureBox.AnimationSpeed; }
			set { this.apngPictureBox.AnimationSpeed = value; }
		}
		
		
		/// <summary>
		/// Gets or sets whether this control participates in tab-control navigation.
		/// </summary>
		[DefaultValue(false)]
		public new Boolean TabStop
		{
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}
		
		
		/// <summary>
		/// Gets or sets the behaviour how to hide or show this control on the user
		/// interface. This overridden property allows changing the visible state to
		/// be handled by the code, not by the parameter states.
		/// </summary>
		[Category("Codia Settings"),
		 DefaultValue(BooleanSetting.Default),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new BooleanSetting VisiblePreset
		{
			get { return base.VisiblePreset; }
			set { base.VisiblePreset = value; }
		}
		
		
		/// <summary>
		/// Returns an instance of the own layout engine.
		/// </summary>
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (this.layoutEngine == null)
				{
					this.layoutEngine = new ProgressSpinnerLayoutEngine();
				}
				return this.layoutEngine;
			}
		}
		
		#endregion
		
		#region Public methods
		
		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		/// <param name="proposedSize">
		/// The custom-sized area for a control.
		/// </param>
		/// <param name="ncSize">
		/// The size used by nonclient elements around edges of this control, or null.
		/// </param>
		/// <returns>
		/// An ordered pair of type Size representing the width and height of a rectangle.
		/// </returns>
		protected override Size GetPreferredSizeCore(Size proposedSize, Size ncSize, Size virtualControlsPreferredSize)
		{
			Size stepSizeLimit = AutoSizeHelper.GetAutoSizeBounds(this, proposedSize, ncSize);
			
			// The cast relies on LayoutEngine always returning ProgressSpinnerLayoutEngine;
			// overriding LayoutEngine in a subclass breaks this call.
			Size contentSize = (this.LayoutEngine as ProgressSpinnerLayoutEngine).GetPreferredSize(this, stepSizeLimit);
			contentSize = SizeUtils.Union(contentSize, virtualControlsPreferredSize);
			return AutoSizeHelper.CalculatedSize2PreferredSize(this, contentSize, ncSize);
		}
		
		
		#endregion

		#region Protected properties
		
		/// <summary>
		/// Returns an adequat label setting with visibility = false.
		/// </summary>
		protected override CaptionLabelOptions DefaultLabelSettings
		{
			get
			{
				CaptionLabelOptions options = base.DefaultLabelSettings;
				// The caption label is hidden by default because the spinner shows its own
				// message.
				options.Visible = false;
				return options;
			}
		}
		#endregion
		
		#region Inherited methods
		
		/// <summary>
		/// Provides the default parameter state visibility for this control.
		/// </summary>
		protected override ControlVisibility DefaultParameterStateVisibility
		{
			get { return ControlVisibility.Hidden; }
		}

		
		/// <summary>
		/// Sets the effective data state for a invisible control.
		/// </summary>
		protected override DataStatePreset DefaultDataStatePreset
		{
			get { return DataStatePreset.None; }
		}

		
		/// <summary>
		/// Gets called, when the CoDIA runtime system initializes this control.
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();
			
			// Needs resourceManager, which is only available from initialization on; it loads the
			// animation that matches the LargeSpinner value chosen earlier.
			if (this.largeSpinner == true)
			{
				this.apngPictureBox.Image = new APNG(new System.IO.MemoryStream((Byte[])this.resourceManager.GetObject("PrireLin.CommonImages", "Progress.SpinnerAnimation.56px", "82c8c55a-0371-4e7d-baf8-f284ef88f2ae")));
				this.apngPictureBox.Size = new Size(56, 56);
			}
			else
			{
				this.apngPictureBox.Image = new APNG(new System.IO.MemoryStream((Byte[])this.resourceManager.GetObject("PrireLin.CommonImages", "Progress.SpinnerAnimation.16px", "68f6b2e9-2ff2-441f-889e-731e946b452c")));
				this.apngPictureBox.Size = new Size(16, 16);
			}
		}
		
		
		/// <summary>
		/// Returns a APNGPictureBox instance.
		/// </summary>
		protected override Control GetEditControl()
		{
			return this.apngPictureBox;
		}
		
		
		/// <summary>
		/// Returns a ParameterControlType.ReadOnly instance.
		/// </summary>
		protected override ParameterControlType GetEditControlType()
		{
			return ParameterControlType.ReadOnly;
		}

		
		/// <summary>
		/// Returns the boolean-dummyvalue of our control.
		/// </summary>
		protected override CoDIAValue GetCurrentValue()
		{
			// This boolean only drives visibility; the control is read-only and never writes it
			// back.
			return new BooleanValue(this.currentValue);
		}


		/// <summary>
		/// Resets the current progress spinner, thereby hiding it.
		/// </summary>
		protected override void ResetControl()
		{
			// Reset hides the spinner again by returning to the default visibility setting.
			this.VisiblePreset = BooleanSetting.Default;
			this.currentValue = false;
		}
		
		
		/// <summary>
		/// Gets called, when new notifications have beeb recived from
		/// the DataContainer.
		/// </summary>
		protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out Boolean validationParamaterChanged)
		{
			validationParamaterChanged = false;
			switch (updateEvent.ClientReference)
			{
				case (Int32)BaseSubscriptionID.DataContainerValue:
					// Show the spinner if the received value is true,
					// otherwise hide it.
					DbC.Assert(this, updateEvent.Value is BooleanValue, "Invalid datatype! Expected 'BooleanValue'.");
					this.currentValue = (updateEvent.Value as BooleanValue).Value;
					if (this.currentValue == true)
					{
						// True forces the spinner visible; false returns to the default, where
						// DefaultParameterStateVisibility keeps it hidden.
						this.VisiblePreset = BooleanSetting.True;
					}
					else
					{
						this.VisiblePreset = BooleanSetting.Default;
					}
					break;
				
				
				case (Int32)PrireLin.ProgressBase.SubscriptionID.Message:
					// Set the message text, if the label is shown.
					if (this.showLabelBehindSpinner == true)
					{
						this.labelProgressMessage.Text = this.resourceManager.GetString((updateEvent.Value as LocalizedStringValue).Value);
					}
					break;
			}
		}

		
		/// <summary>
		/// Checks whether the current value is compliant to the data type.
		/// </summary>
		protected override void ValidateContent(out Boolean isValid, out Boolean isDataTypeCompliant)
		{
			// Any boolean is acceptable, so validation always succeeds.
			isDataTypeCompliant = true;
			isValid = true;
		}
		
		#endregion
	}
}
