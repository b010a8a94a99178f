/*
 * Shows a horizontal strip with a device picture on the left, a content panel in the middle and a
 * company picture on the right. A private layout engine both measures and places these three
 * children. GetPreferredSize asks the engine for the inner size and lets AutoSizeHelper add border
 * and padding. Initialize must supply the four managers before the company-picture double-click
 * can do anything; it hands them to a ManagedControlContainer, stores them and then calls
 * OnInitialize, and Release clears them again. For a user with service capabilities, that
 * double-click opens a password dialog that reappears until a recognised entry is given or three
 * wrong non-empty entries are made.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.Classes;
using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls.Support;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;

using PrireLin.DataTypes;


namespace PrireLin.Frameworks.GUIBase.BaseControls
{
	/// <summary>
	/// Base class for an identification area.
	/// </summary>
	/// <seealso cref="IdentificationWidgetBase"/>
	[ToolboxItem(false)]
	public class IdentificationAreaBase : ContainerUserControl, IManagedControlContainer, IManageableControl, ITooltipProxy
	{
		private class IdentificationAreaLayoutEngine : LayoutEngine
		{
			/// <summary>
			/// Pictures in AutoSize mode report their natural size, otherwise their current Size.
			/// The panel is offered the width left after both pictures, never less than 100; for
			/// example, a client width of 736 with two 104-wide pictures gives 528, and a width of
			/// 300 gives 92, which is raised to 100. An unbounded width (Int32.MaxValue) is passed
			/// on unchanged instead of having the picture widths subtracted from it. The result is
			/// the sum of the widths and the tallest of the three heights.
			/// </summary>
			public Size GetPreferredSize(IdentificationAreaBase container, Size clientSize)
			{
				Size prefSize2X = (container.pictureboxCompany.SizeMode == PictureBoxSizeMode.AutoSize ? container.pictureboxCompany.GetPreferredSize(SizeUtils.MaxSize) : container.pictureboxCompany.Size);
				Size prefSize1X = (container.pictureboxDevice.SizeMode == PictureBoxSizeMode.AutoSize ? container.pictureboxDevice.GetPreferredSize(SizeUtils.MaxSize) : container.pictureboxDevice.Size);
				Size panelSize = container.panelContent.GetPreferredSize(new Size(clientSize.Width == Int32.MaxValue ? Int32.MaxValue : Math.Max(100, clientSize.Width - prefSize2X.Width - prefSize1X.Width), clientSize.Height));
					
				Size size = new Size(panelSize.Width + prefSize2X.Width + prefSize1X.Width,
					                 Math.Max(Math.Max(prefSize2X.Height, prefSize1X.Height), panelSize.Height));
				return size;
			}

			/// <summary>
			/// The panel's current size is used unless it auto-sizes; in that case it is measured
			/// against the display width with unbounded height. Each child is centred vertically,
			/// and the offset is clamped at 0 so a taller child starts at the top. The return value
			/// is the control's AutoSize, which tells the parent whether to lay itself out again.
			/// </summary>
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{
				IdentificationAreaBase containerControl = container as IdentificationAreaBase;
				Rectangle rDisplay = containerControl.DisplayRectangle;

				Size prefSize1X = (containerControl.pictureboxDevice.SizeMode == PictureBoxSizeMode.AutoSize ? containerControl.pictureboxDevice.GetPreferredSize(SizeUtils.MaxSize) : containerControl.pictureboxDevice.Size);
				Size prefSize2X = (containerControl.pictureboxCompany.SizeMode == PictureBoxSizeMode.AutoSize ? containerControl.pictureboxCompany.GetPreferredSize(SizeUtils.MaxSize) : containerControl.pictureboxCompany.Size);
				Size panelSize = containerControl.panelContent.Size;
				if (containerControl.panelContent.AutoSize)
				{
					int panelMaxWidth = Math.Max(100, rDisplay.Width - prefSize2X.Width - prefSize1X.Width);
					panelSize = containerControl.panelContent.GetPreferredSize(new Size(panelMaxWidth, Int32.MaxValue));
				}

				containerControl.pictureboxDevice.Bounds           = new Rectangle(rDisplay.Left, rDisplay.Top + Math.Max(0, (rDisplay.Height - prefSize1X.Height) / 2), prefSize1X.Width, prefSize1X.Height);
				containerControl.panelContent.Bounds = new Rectangle(rDisplay.Left + prefSize1X.Width, rDisplay.Top + Math.Max(0, (rDisplay.Height - panelSize.Height) / 2), panelSize.Width, panelSize.Height);
				// The company picture is right-aligned but never moved left of the device and
				// panel widths. For example, with a display right edge of 736 and a 104-wide
				// picture it lands at 632 unless device plus panel is wider.
				containerControl.pictureboxCompany.Bounds          = new Rectangle(Math.Max(rDisplay.Right - prefSize2X.Width, prefSize1X.Width + panelSize.Width), rDisplay.Top + Math.Max(0, (rDisplay.Height - prefSize2X.Height) / 2), prefSize2X.Width, prefSize2X.Height);

				return containerControl.AutoSize;
			}
		}

		private const int DefaultPadding_ = 4;

		/// <summary>Windows Forms Designer Variable</summary>
		private System.ComponentModel.IContainer components;
		private AdvancedPictureBox pictureboxDevice;
		private AdvancedPictureBox pictureboxCompany;

		/// <summary>Gives the implementing user control the ability to implement tooltips on a per Control basis.</summary>
		/// <seealso cref="IdentificationWidgetBase"/>
		protected AdvancedTooltipProxy tooltipProxy;
		protected AdvancedPanel panelContent;
		/// <summary>
		/// Counts wrong non-empty entries in one dialog session; every double-click resets it to 0.
		/// </summary>
		private int wrongOemPasswordCount;
		/// <summary>
		/// Reference value handed to MD5Provider.IsPasswordValid when checking the entered
		/// password.
		/// </summary>
		private static readonly byte[] MD5reference = new byte[32];
		private const int DefaultContentPadding = 12;
		/// <summary>
		/// Gap between each picture and the panel, applied as padding on the picture side facing
		/// the panel.
		/// </summary>
		private int contentPadding = DefaultContentPadding;

		/// <summary>
		/// Receives the managers in Initialize and Release, so the child-control management is
		/// delegated to it.
		/// </summary>
		private ManagedControlContainer managedDataControlImpl;
		protected IControlManager controlManager;
		protected IInteractionManager interactionManager;
		protected IInformationManager informationManager;
		protected IResourceManager resourceManager;


		#region Construction and Destruction

		/// <summary>Parameterless constructor for windows forms usage.</summary>
        public IdentificationAreaBase()
		{
			managedDataControlImpl = new ManagedControlContainer(this);

			// This call is required by the Windows.Forms Designer.
            InitializeComponent();
			
			// Set after InitializeComponent, matching the DefaultValue declared on the property.
			AutoSizeDirection = AutoSizeDirection.Horizontal;
			// Must follow InitializeComponent because it writes to the picture boxes created
			// there.
			UpdateImagePadding();
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			// The components container owns tooltipProxy, so disposing it releases the proxy as
			// well.
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion Construction and Destruction

		#region Windows Forms Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureboxDevice = new AdvancedPictureBox();
			this.pictureboxCompany = new AdvancedPictureBox();
			this.panelContent = new AdvancedPanel();
			this.tooltipProxy = new AdvancedTooltipProxy(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureboxDevice)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxCompany)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureboxDevice
			// 
			this.pictureboxDevice.AccessibleRole = AccessibleRole.Graphic;
			this.pictureboxDevice.Location = new Point(0, 0);
			this.pictureboxDevice.Name = "pictureboxDevice";
			this.pictureboxDevice.Size = new Size(104, 50);
			this.pictureboxDevice.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureboxDevice.TabIndex = 0;
			this.pictureboxDevice.TabStop = false;
			// 
			// pictureboxCompany
			// 
			this.pictureboxCompany.AccessibleRole = AccessibleRole.Graphic;
			this.pictureboxCompany.Location = new Point(632, 0);
			this.pictureboxCompany.Name = "pictureboxCompany";
			this.pictureboxCompany.Size = new Size(104, 50);
			this.pictureboxCompany.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureboxCompany.TabIndex = 1;
			this.pictureboxCompany.TabStop = false;
			this.pictureboxCompany.DoubleClick += new EventHandler(this.pictureboxCompany_DoubleClick);
			// 
			// panelContent
			// 
			this.panelContent.AutoSizeDirection = AutoSizeDirection.Horizontal;
			this.panelContent.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.panelContent.Location = new Point(104, 0);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new Size(528, 50);
			this.panelContent.TabIndex = 2;
			// 
			// IdentificationAreaBase
			// 
			this.BackColor = Color.White;
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.pictureboxCompany);
			this.Controls.Add(this.pictureboxDevice);
			this.Name = "IdentificationAreaBase";
			this.Size = new Size(736, 50);
			((System.ComponentModel.ISupportInitialize)(this.pictureboxDevice)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxCompany)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Windows Forms Designer generated code

		#region Dependency Properties

		/// <summary>
		/// Gives 4 pixels on every side as the default padding.
		/// </summary>
		protected override Padding DefaultPadding
		{
			get { return new Padding(DefaultPadding_); }
		}

		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// ShouldSerializeBackColor and ResetBackColor treat White as the default, matching the
		/// colour set in InitializeComponent, so the designer writes only other colours.
		/// </summary>
		protected virtual bool ShouldSerializeBackColor()
		{
			return this.BackColor != Color.White;
		}

		public override void ResetBackColor()
		{
			this.BackColor = Color.White;
		}

		[DefaultValue(AutoSizeDirection.Horizontal)]
		[Category("Layout")]
		public override AutoSizeDirection AutoSizeDirection
		{
			get
			{
				return base.AutoSizeDirection;
			}
			set
			{
				base.AutoSizeDirection = value;
			}
		}
		
		[Category("Codia Appearance")]
		[DefaultValue(DefaultContentPadding)]
		[Browsable(true)]
		public int ContentPadding
		{
			get
			{
				return this.contentPadding;
			}
			// Negative values throw and an unchanged value does nothing. The suspend and resume
			// pair makes layout run once, after both paddings are updated.
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("ContentPadding", value, "ContentPadding has to be >= 0!");
				}

				if (value != this.contentPadding)
				{
					this.contentPadding = value;
					this.SuspendLayout();
					UpdateImagePadding();
					this.ResumeLayout(true);
				}
			}
		}

		[Category("Codia Appearance")]
		[DefaultValue(null)]
		[Browsable(true)]
		public Image DeviceImage
		{
			get
			{
				return this.pictureboxDevice.Image;
			}
			// A reference-equal image is ignored. When image presence changes, the Visible change
			// itself triggers layout; otherwise PerformLayout is called explicitly because the new
			// image may differ in size. A null image hides the picture box.
			set
			{
				if (!Object.ReferenceEquals(value, this.pictureboxDevice.Image))
				{
					this.pictureboxDevice.Image = value;
					if (this.pictureboxDevice.Visible != (this.pictureboxDevice.Image != null))
					{
						this.pictureboxDevice.Visible = (this.pictureboxDevice.Image != null);
						//do nothing; it will invalidate appropriately
					}
					else
					{
						this.PerformLayout();
					}
				}

			}
		}

		[Category("Codia Appearance")]
		[DefaultValue(null)]
		[Browsable(true)]
		public Image CompanyImage
		{
			get
			{
				return this.pictureboxCompany.Image;
			}
			// Works like DeviceImage: a change of image presence toggles Visible, and any other
			// change forces PerformLayout.
			set
			{
				if (!Object.ReferenceEquals(value, this.pictureboxCompany.Image))
				{
					this.pictureboxCompany.Image = value; 
					if (this.pictureboxCompany.Visible != (this.pictureboxCompany.Image != null))
					{
						this.pictureboxCompany.Visible = (this.pictureboxCompany.Image != null);
						//do nothing; it will invalidate appropriately
					}
					else
					{
						this.PerformLayout();
					}
				}
			}
		}

		/// <summary>
		/// These overrides only hide the scrolling and scaling properties from the designer, the
		/// editor and serialization; their values pass straight to the base.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			set
			{
				base.AutoScroll = value;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Size AutoScrollMargin
		{
			get
			{
				return base.AutoScrollMargin;
			}
			set
			{
				base.AutoScrollMargin = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Size AutoScrollMinSize
		{
			get
			{
				return base.AutoScrollMinSize;
			}
			set
			{
				base.AutoScrollMinSize = value;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AutoScaleMode AutoScaleMode
		{
			get
			{
				return base.AutoScaleMode;
			}
			set
			{
				base.AutoScaleMode = value;
			}
		}
		
		private void UpdateImagePadding()
		{
			// The device picture is padded on its right and the company picture on its left, so in
			// both cases the gap faces the panel.
			this.pictureboxDevice.Padding = new Padding(0, 0, this.contentPadding, 0);
			this.pictureboxCompany.Padding = new Padding(this.contentPadding, 0, 0, 0);	
		}
		
		#endregion Dependency Properties


		#region Layout

		#region Public Behavior

		private IdentificationAreaLayoutEngine layoutEngine = null;

		public override LayoutEngine LayoutEngine
		{
			get 
			{
				// The engine is created on first use and reused afterwards; it keeps no state of
				// its own.
				if (layoutEngine == null)
				{
					layoutEngine = new IdentificationAreaLayoutEngine();
				}

				return layoutEngine;
			}
		}
		
		public override Size GetPreferredSize(Size proposedSize)
		{
			// frameBorderSize is the non-client border plus Padding. It is removed from the
			// proposed size before measuring and added back to the result.
			Size frameBorderSize = this.SizeFromClientSize(Size.Empty) + this.Padding.Size;
			Size maxInnerSize = AutoSizeHelper.GetAutoSizeBounds(this, proposedSize, frameBorderSize);
			Size layoutSize = (this.LayoutEngine as IdentificationAreaLayoutEngine).GetPreferredSize(this, maxInnerSize);
			return AutoSizeHelper.CalculatedSize2PreferredSize(this, layoutSize, frameBorderSize);
		}

		#endregion Public Behavior

		#endregion Layout


		#region Eventhandling

		/// <summary>
		/// called after <see cref="ManagedControlContainer"/> initialization is complete</summary>
		/// <remarks><para>
		/// This <see cref="IManageableControl"/> interface implementation will call this
		/// method after all child controls have been initialized.</para><para>
		/// Override this method in your derived container class to have a defined
		/// point to initialize them or do any other initialization tasks.</para><para>
		/// Do not forget to call the overriden method using <c>base.OnInitialize();</c></para>
		/// </remarks>
		protected virtual void OnInitialize()
		{
		}

		#endregion Eventhandling

		
		#region Misc Event Handling
		
		private void pictureboxCompany_DoubleClick(object sender, EventArgs e)
		{
            // Does nothing before Initialize or after Release, when the managers are null, and for
            // users without Service capabilities.
            if (this.interactionManager != null && this.informationManager != null && 
                        this.informationManager.UserCapabilities == EUserCapabilities.Service)
			{
				OemPasswordDialog pwDlg = new OemPasswordDialog();
				// The counter restarts with each new dialog session.
				wrongOemPasswordCount = 0;
                this.interactionManager.ShowCustomDialog((CustomDialogTemplate)pwDlg, new CustomDialogClosedEventHandler(this.PasswordDialogClosed));
			}
		}

		void PasswordDialogClosed(object sender, CustomDialogClosedEventArgs e)
		{
			// Any result other than OK ends the session without reshowing the dialog.
			if (e.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				OemPasswordDialog pwDlg = e.Dialog as OemPasswordDialog;
				// The text "debug", in any letter case, starts DebugView and ends the session.
				if ((pwDlg.Password != null)&&(pwDlg.Password.ToLower() == "debug"))
				{
                    DebugView.Start(informationManager.TechnicalExecutionEnvironment);
					return;
				}
				// A non-empty password accepted by MD5Provider invokes ToggleServiceMode with no
				// arguments.
				if ((pwDlg.Password != null) &&
					(pwDlg.Password.Length > 0) &&
					(MD5Provider.IsPasswordValid(pwDlg.Password,MD5reference)))
				{
					this.interactionManager.InvokeDtmFunction("ToggleServiceMode", new string[] {});
					return;
				}
				// Empty entries are not counted but still reshow the dialog. For example, wrong,
				// empty, wrong, wrong counts 1, 1, 2, 3, and the dialog stops after the fourth
				// entry.
				if ( (pwDlg.Password != null) && (pwDlg.Password.Length > 0) )
					wrongOemPasswordCount++;

				if (wrongOemPasswordCount < 3)
				{
					// reinvoke password dialog
					(e.Dialog as OemPasswordDialog).Password = "";
                    // The same dialog instance is shown again with its password cleared, and this
                    // handler is attached again.
                    this.interactionManager.ShowCustomDialog(e.Dialog, new CustomDialogClosedEventHandler(this.PasswordDialogClosed));
				}
			}
		}

		#endregion Misc Event Handling
		
		#region Initialization and Release
		/// <summary>
		/// Initializes the IdentificationArea (gets called by the page before the control is added).
		/// </summary>
		public void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
		{
			// All four managers are checked before any state changes. OnInitialize is called last,
			// so overrides see the stored fields.
			DbC.RequireParameterNotNull(this, controlManager);
			DbC.RequireParameterNotNull(this, interactionManager);
			DbC.RequireParameterNotNull(this, informationManager);
			DbC.RequireParameterNotNull(this, resourceManager);
			
			managedDataControlImpl.Initialize(controlManager, interactionManager, informationManager, resourceManager);

			this.controlManager     = controlManager;
			this.interactionManager = interactionManager;
			this.informationManager = informationManager;
			this.resourceManager    = resourceManager;

			OnInitialize();
		}
		
		/// <summary>
		/// Releases the IdentificationArea (gets called by the page when the page gets closed).
		/// </summary>
		public void Release(ReleaseReason reason)
		{
			// Nulling the managers disables the double-click path again until the next Initialize.
			this.managedDataControlImpl.Release(reason);
			this.controlManager     = null;
			this.interactionManager = null;
			this.informationManager = null;
			this.resourceManager    = null;
		}

		#endregion Initialization and Release

		#region ITooltipProxy Member

		public void InitializeTooltipProxy(ITooltipManager tooltipManager)
		{
			// Forwards to the proxy created in InitializeComponent.
			this.tooltipProxy.InitializeTooltipProxy(tooltipManager);
		}

		public void ReleaseTooltipProxy()
		{
			this.tooltipProxy.ReleaseTooltipProxy();
		}

		#endregion
	}
}
