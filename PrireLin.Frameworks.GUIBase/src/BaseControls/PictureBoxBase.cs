/*
 * Shows a single read-only picture inside a parameter control, lays it out by the alignment and
 * size mode held in a CodiaPictureboxOptions object, and exposes it to MSAA. The constructor
 * builds the inner AdvancedPictureBox, creates the options around it and wires three links: option
 * changes trigger a relayout, the picture joins the tooltip client, and creating the picture's
 * accessibility store registers a provider. Subclasses change the shown image through SetImage,
 * which can raise the control's value-changed event. The custom layout engine positions the
 * picture, and GetPreferredSizeCore asks that same engine for the picture's size.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Specialized;
using BrinoLin.Infrastructure;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;
using System.Windows.Forms.Layout;
using PrireLin.Components.GUI.NativeControls.Classes;
using PrireLin.Components.GUI.NativeControls.Design;
using PrireLin.Components.GUI.ShellControls;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
	#region Classdoc
	/// <summary>
	///		<para>Preconfigured standard base class for GUIBase parameter controls
	///		representing pictures.</para>
	///	</summary>
	///	<remarks>
	///		<para>This is a preconfigured standard base class for GUIBase parameter
	///		controls that represent pictures. It derives from ParameterControlBase.
	///		It must not be used as is for a control. It is best always to derive
	///		from this control first before deriving another explicit control type.</para>
	///		<para>This control instantiates a label that is accessible via the control's
	///		<see cref="ParameterControlBase.Label" /> Property.</para>
	///	</remarks>
	#endregion
	[ToolboxItem(false)]
	public class PictureBoxBase : ParameterControlBase
	{
		#region MSAA Implementation
		/// <summary>
		/// Adapter handed to the picture's accessibility store; each call forwards to the owning
		/// control's virtual MSAA methods, so subclasses customise accessibility by overriding
		/// those methods rather than this class.
		/// </summary>
		private class PictureValueAccessibleObjectProvider : ICustomAccessibleObjectProvider
		{
			private PictureBoxBase owner;

			public PictureValueAccessibleObjectProvider(PictureBoxBase owner)
			{
				this.owner = owner;
			}


			#region ICustomAccessibleObjectProvider Members
			public void GetAccessibleObjects(StringCollection objectIdentifiers)
			{
				this.owner.GetPictureValueAccessibleObjects(objectIdentifiers);
			}

			public object GetAccessibleObject(String objectIdentifier)
			{
				return this.owner.GetPictureValueAccessibleObject(objectIdentifier);
			}
			#endregion
		}


		/// <summary>
		/// Identifiers under which the picture's data type and value are published;
		/// GetPictureValueAccessibleObject compares incoming identifiers against these same
		/// constants.
		/// </summary>
		protected const string MsaaPictureDataTypeIdentifier = "DataType";
		protected const string MsaaPictureValueIdentifier = "DataValue";
		#endregion

		#region Fields and components
		/// <summary>
		/// Inner picture control; it is the edit control, the layout target and the source of Image
		/// and ImageChanged.
		/// </summary>
		private AdvancedPictureBox pictureValue;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Layout Engine Implementation
		/// <summary>
		/// Created lazily by the LayoutEngine getter and reused for every layout pass.
		/// </summary>
		private PictureBoxLayoutEngine layoutEngine = null;

		/// <summary>
		/// Places the single picture child; the parent's own size is left to GetPreferredSizeCore,
		/// which calls GetPreferredSize below.
		/// </summary>
		private class PictureBoxLayoutEngine : LayoutEngine
		{
			/// <summary>
			/// Without options it returns the proposed client size unchanged; in AutoSize mode it
			/// asks the picture for its preferred size, otherwise the picture keeps its current
			/// size.
			/// </summary>
			public Size GetPreferredSize(PictureBoxBase container, Size clientSize)
			{
				if(container.pictureboxOptions == null)
				{
					return clientSize;
				}

				if(container.pictureboxOptions.SizeMode == PictureBoxSizeMode.AutoSize)
				{
					return container.pictureValue.GetPreferredSize(clientSize);
				}
				else
				{
					return container.pictureValue.Size;
				}
			}

			/// <summary>
			/// InitializeComponent calls PerformLayout before the constructor assigns
			/// pictureboxOptions, so the null check here lets that first pass end without moving
			/// the picture.
			/// </summary>
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{
				PictureBoxBase pictureBoxBase = container as PictureBoxBase;
				AdvancedPictureBox pictureBox = pictureBoxBase.pictureValue;
				Rectangle clientRect = pictureBoxBase.DisplayRectangle;

				if(pictureBoxBase.pictureboxOptions == null)
				{
					return false;
				}

				// In AutoSize mode the picture is measured against SizeUtils.MaxSize, so its width
				// is not limited by the client area; only the height is clamped in the SetBounds
				// calls below.
				Size expectedSize = pictureBoxBase.pictureboxOptions.SizeMode == PictureBoxSizeMode.AutoSize
					                 ? pictureBox.GetPreferredSize(SizeUtils.MaxSize)
									 : pictureBox.Size;
	            
								// Layout subControls
				switch(pictureBoxBase.pictureboxOptions.Alignment)
				{
					case HorizontalAlignment.Left:
						pictureBox.SetBounds(clientRect.Left, clientRect.Top,
									  expectedSize.Width, Math.Min(clientRect.Height, expectedSize.Height));
						break;

					// The picture is centred in the client width: Left 4, Width 100 and a picture
					// 20 wide give x = (100 - 20) / 2 + 4 = 44.
					case HorizontalAlignment.Center:
									pictureBox.SetBounds((clientRect.Width - expectedSize.Width) / 2 + clientRect.Left, clientRect.Top,
									  expectedSize.Width, Math.Min(clientRect.Height, expectedSize.Height));
						break;

					// Right-aligned: Left 4, Width 100 and a picture 20 wide give x = 100 - 20 + 4
					// = 84.
					case HorizontalAlignment.Right:
					   pictureBox.SetBounds(clientRect.Width - expectedSize.Width + clientRect.Left,
									 clientRect.Top, expectedSize.Width,
									 Math.Min(clientRect.Height, expectedSize.Height));
						break;
				}

				// The return value tells WinForms whether the parent should lay out again, which
				// matters only when this control sizes itself.
				return pictureBoxBase.AutoSize;
			}


		}

		/// <summary>
		/// Replaces the default engine so that every layout pass for this control goes through
		/// PictureBoxLayoutEngine.
		/// </summary>
		public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine
		{
			get
			{
				if(this.layoutEngine == null)
				{
					this.layoutEngine = new PictureBoxLayoutEngine();
				}
				return this.layoutEngine;
			}
		}
		#endregion

		#region Basic initialization
		/// <summary>
		///		Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		///		Designerunterstützung - Ändern Sie mit diesem Codeeditor nicht den
		///		Inhalt der Methode InitializeComponent.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureValue = new PrireLin.Components.GUI.NativeControls.AdvancedPictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();

			// 
			// tooltipProxy
			// 
			this.tooltipProxy.SetAdvancedTooltipClientDetected(this.pictureValue, true);

			// 
			// pictureValue
			// 
			this.pictureValue.Location = new System.Drawing.Point(0, 0);
			this.pictureValue.Name = "pictureValue";
			this.pictureValue.Size = new System.Drawing.Size(16, 16);
			this.pictureValue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureValue.TabIndex = 2;
			this.pictureValue.TabStop = false;
			this.Controls.Add(pictureValue);

			// 
			// PictureBoxBase
			// 
			this.Name = "PictureBoxBase";
			((System.ComponentModel.ISupportInitialize)(this.pictureValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion


		#region Constructors
		/// <summary>
		/// The order matters: the picture must exist before the options object wraps it, and the
		/// options must exist before their change event can be hooked.
		/// </summary>
		public PictureBoxBase()
		{
			InitializeComponent();
			this.TabStop = false;
			this.pictureboxOptions = new CodiaPictureboxOptions(this.pictureValue);
			this.pictureboxOptions.PropertiesChanged += new System.ComponentModel.PropertyChangedEventHandler(this.PictureboxOptions_PropertiesChanged);

			// Lets the picture's Tooltip, set in SetImage, be shown by the control's tooltip
			// support.
			this.tooltipControlClient.AddTooltipControl(this.pictureValue);

			// The store is created later by the picture itself, so the MSAA provider is registered
			// from this event rather than here.
			this.pictureValue.AccessibilityStoreCreated += new EventHandler(PictureValue_AccessibilityStoreCreated);
		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// Options that wrap the inner picture; null only while InitializeComponent runs.
		/// </summary>
		private CodiaPictureboxOptions pictureboxOptions;
		[Category("Codia Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CodiaPictureboxOptions PictureboxOptions
		{
			get
			{
				return this.pictureboxOptions;
			}
		}


		/// <summary>
		/// Subscribers are attached straight to the inner picture, so they fire for every image
		/// assignment, including ResetControl.
		/// </summary>
		public event EventHandler ImageChanged
		{
			add
			{
				this.pictureValue.ImageChanged += value;
			}
			remove
			{
				this.pictureValue.ImageChanged -= value;
			}
		}


		public Image Image
		{
			get
			{
				return this.pictureValue.Image;
			}
		}


		/// <summary>
		/// The default of false matches the value the constructor sets.
		/// </summary>
		[DefaultValue(false)]
		public bool TabStop
		{
			get
			{
				return base.TabStop;
			}

			set
			{
				base.TabStop = value;
			}
		}


		#endregion

		#region Methods
		#region Generated methods
		/// <summary>
		/// In design mode an empty picture gets a dark background so that it stays visible on the
		/// design surface.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);	

			if(pictureValue.Image == null && DesignMode)
			{
				pictureValue.BackColor = SystemColors.ControlDark;
			}
		}
		#endregion

		#region Base methods
		protected override Control GetEditControl()
		{
			return this.pictureValue;
		}


		/// <summary>
		/// The picture is never edited by the user, so the base class treats this control as
		/// read-only.
		/// </summary>
		protected override ParameterControlType GetEditControlType()
		{
			return ParameterControlType.ReadOnly;
		}


		/// <summary>
		/// Sets the image directly instead of through SetImage, so no value-changed event is raised
		/// and the background colour is left as it was.
		/// </summary>
		protected override void ResetControl()
		{
			this.pictureValue.Image = null;
		}

		/// <summary>
		/// The readOnly flag is ignored because the control is always read-only.
		/// </summary>
		protected override void ControlStateChanged(bool enabled, bool readOnly)
		{
			this.pictureValue.Enabled = enabled;
		}


		/// <summary>
		/// A picture has no content to validate, so both flags are always true.
		/// </summary>
		protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
		{
			isValid = true;
			isDataTypeCompliant = true;
		}

		/// <summary>
		/// Same as the three-argument overload with raiseValueChangedEvent set to true.
		/// </summary>
		protected void SetImage(Image image, string tooltip = null)
		{
			this.SetImage(image, true, tooltip);
		}


		/// <summary>
		/// Images are compared by reference; passing the current image again changes nothing,
		/// including the tooltip, and raises no event.
		/// </summary>
		protected void SetImage(Image image, bool raiseValueChangedEvent, string tooltip = null)
		{
			// If the image has changed
			if(image != this.pictureValue.Image)
			{
				// Set new image
				this.pictureValue.Image = image;
				// The tooltip is replaced together with the image, so a null tooltip clears the
				// previous one.
				this.pictureValue.Tooltip = tooltip;

				// Show / hide image
				if(this.pictureValue.Image == null && DesignMode)
				{
					// The dark fill marks an empty picture only in design mode; Color.Empty
					// otherwise lets the picture use its default background.
					this.pictureValue.BackColor = SystemColors.ControlDark;
				}
				else
				{
					this.pictureValue.BackColor = Color.Empty;
				}

				if(raiseValueChangedEvent)
				{
					this.OnControlValueChanged(this, EventArgs.Empty);
				}
			}
		}


		/// <summary>
		/// The cast relies on LayoutEngine returning a PictureBoxLayoutEngine; an override of
		/// LayoutEngine that returns another type would make it null.
		/// </summary>
		protected override Size GetPreferredSizeCore(Size proposedSize, Size ncSize, Size virtualControlsPreferredSize)
		{
			Size availableSize = AutoSizeHelper.GetAutoSizeBounds(this, proposedSize, ncSize);

			Size expectedSize = (this.LayoutEngine as PictureBoxLayoutEngine).GetPreferredSize(this, availableSize);

			// The picture's size is combined with the size the virtual controls need before
			// non-client space is added back.
			expectedSize = SizeUtils.Union(expectedSize, virtualControlsPreferredSize);

			return AutoSizeHelper.CalculatedSize2PreferredSize(this, expectedSize, ncSize);
		}
		#endregion

		#region Retrieving property changed events
		/// <summary>
		/// Relayouts only the picture, passing the changed property name, so alignment or size-mode
		/// changes take effect at once.
		/// </summary>
		private void PictureboxOptions_PropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.PerformLayout(this.pictureValue, e.PropertyName);
		}
		#endregion

		#region MSAA methods
		/// <summary>
		/// Publishes the two identifiers; overrides should keep the list in step with
		/// GetPictureValueAccessibleObject.
		/// </summary>
		protected virtual void GetPictureValueAccessibleObjects(StringCollection objectIdentifiers)
		{
			// to be overriden by subclasses for use of SDM dimension names and data type names
			objectIdentifiers.Add(PictureBoxBase.MsaaPictureDataTypeIdentifier);
			objectIdentifiers.Add(PictureBoxBase.MsaaPictureValueIdentifier);
		}


		/// <summary>
		/// Returns an empty string for either known identifier and null for any other.
		/// </summary>
		protected virtual object GetPictureValueAccessibleObject(String objectIdentifier)
		{
			// to be overriden by subclasses for use of SDM dimension names and data type names
			if(objectIdentifier == PictureBoxBase.MsaaPictureDataTypeIdentifier)
			{
				return String.Empty;
			}
			else if(objectIdentifier == PictureBoxBase.MsaaPictureValueIdentifier)
			{
				return String.Empty;
			}
			else
			{
				return null;
			}
		}


		private void PictureValue_AccessibilityStoreCreated(object sender, EventArgs e)
		{
			this.pictureValue.AccessibilityStoreCreated += new EventHandler(PictureValue_AccessibilityStoreCreated);
			// Each store-created event adds a new provider bound to this control to the store that
			// was just created.
			this.pictureValue.AccessibilityStore.AddCustomAccessibleObjectProvider(new PictureValueAccessibleObjectProvider(this));
		}
		#endregion
		#endregion
	}
}
