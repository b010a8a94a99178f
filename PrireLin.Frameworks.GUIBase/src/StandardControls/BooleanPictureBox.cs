#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

using PrireLin.Frameworks.GUIBase.BaseControls;

#endregion

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	/// <summary>
	/// This control is an extension of the standard picturebox and
	/// is able to access the device model for the correct image file to use as state.
	/// </summary>
	[ToolboxBitmap(typeof(PictureBox))]
	[ToolboxItem(true)]
	public class BooleanPicturebox : PictureBoxLabeledBase
	{
		/// <summary>
		/// Client reference of the value subscription.
		/// </summary>
		private const int ValueSubscriptionReference = int.MinValue + 1;

		/// <summary>
		/// Client reference of the label subscription.
		/// </summary>
		private const int LabelSubscriptionReference = int.MinValue + 2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		/// <summary>
		/// This field defaults to false, so until the first value update the control shows the
		/// false image and reports false.
		/// </summary>
		private bool                    currentValue;

		private Image                   userTrueImage;
		private Image                   userFalseImage;

		private Image                   deviceModelTrueImage;
		private Image                   deviceModelFalseImage;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// BooleanPicturebox
			// 
			this.Name = "BooleanPicturebox";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Creates a new instance of BooleanPicturebox.
		/// </summary>
		public BooleanPicturebox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the image which is shown when false state is active.
		/// Value is optional.
		/// The user provided image is preferred over the device model provided one.
		/// </summary>
		[Category("Codia Appearance")]
		[DefaultValue(null)]
		public Image FalseImage
		{
			get
			{
				return userFalseImage;
			}
			set
			{
				userFalseImage = value;
				// Before the parameter state is initialized the stored image is only kept. It is
				// applied by the next UpdateImage call, which each value or image subscription
				// update triggers.
				if(parameterState.IsInitialized)
				{
					UpdateImage();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image which is shown when true state is active.
		/// Value is optional.
		/// The user provided image is preferred over the device model provided one.
		/// </summary>
		[Category("Codia Appearance")]
		[DefaultValue(null)]
		public Image TrueImage
		{
			get
			{
				return userTrueImage;
			}
			set
			{
				userTrueImage = value;
				if(parameterState.IsInitialized)
				{
					UpdateImage();
				}
			}
		}

		/// <summary>
		/// The default label options for the picturebox.
		/// </summary>
		protected override DynamicLabelOptions DefaultLabelOptions
		{
			get
			{
				return new DynamicLabelOptions(LabelText.FixedText,
					"",
					FontStyle.Regular,
					HorizontalAlignment.Left,
					false);
			}
		}

		#region Codia Framework methods
		/// <summary>
		/// Called whenever the subscriptions updates.
		/// </summary>
		/// <param name="updateEvent">Subscription data containing which parameter requested the update and the new value.</param>
		/// <param name="validationParamaterChanged">Indicates whether a subscription that has an impact on input value validation has changed or not.</param>
		protected override void ObserverValueChanged(SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
			validationParamaterChanged = false;
			DataContainer container = (DataContainer)updateEvent;
			switch(container.ClientReference)
			{
				case (int)SubscriptionID.BooleanTrueImage:
					DbC.Require(this, container.Value is LocalizedImageValue, "Invalid datatype for BooleanCheckbox TrueImage! Expected 'LocalizedImageValue'.");
					// The device model image is looked up through the resource manager from the
					// localized image reference. It is replaced each time the subscription reports
					// a new value, so the shown image follows the device description.
					deviceModelTrueImage = resourceManager.GetImage((container.Value as LocalizedImageValue).Value);
					UpdateImage();
					break;
				case (int)SubscriptionID.BooleanFalseImage:
					DbC.Require(this, container.Value is LocalizedImageValue, "Invalid datatype for BooleanCheckbox FalseImage! Expected 'LocalizedImageValue'.");
					deviceModelFalseImage = resourceManager.GetImage((container.Value as LocalizedImageValue).Value);
					UpdateImage();
					break;
				case ValueSubscriptionReference:
					DbC.Require(this, container.Value is BooleanValue, "Invalid datatype for BooleanCheckbox! Expected 'BooleanValue'.");
					// The new value is stored before UpdateImage runs, because UpdateImage picks
					// the image from currentValue.
					currentValue = (container.Value as BooleanValue).Value;
					UpdateImage();
					break;
				case LabelSubscriptionReference:
					// This case is the only one not guarded by DbC.Require. A value of another
					// type fails at the cast instead of at a contract check.
					SetLabel(resourceManager.GetString(((LocalizedStringValue)container.Value).Value), false, null);
					break;
			}
		}
		
		/// <summary>
		/// Calculates the correct image state the control is in
		/// and sets the correct image to show.
		/// </summary>
		private void UpdateImage()
		{
			// The user image wins over the device model image for each state separately. A user
			// true image with no user false image shows the user image for true and the device
			// model image for false. If neither source has an image for the current state,
			// SetImage receives null.
			if(currentValue == true)
			{
				if(userTrueImage != null)
				{
					SetImage(userTrueImage);
				}
				else
				{
					SetImage(deviceModelTrueImage);
				}
			}
			else
			{
				if(userFalseImage != null)
				{
					SetImage(userFalseImage);
				}
				else
				{
					SetImage(deviceModelFalseImage);
				}
			}
		}
		
		/// <summary>
		/// Registers the subscriptions for the state images.
		/// </summary>
		/// <param name="parameterObserver">Observer the subscriptions are added to.</param>
		protected override void AddObserver(Observer parameterObserver)
		{
			// The base registration runs first and the two image subscriptions are then added
			// beside it, below this control's data path under "TrueImage" and "FalseImage".
			base.AddObserver(parameterObserver);
			parameterObserver.AddSubscription((int)SubscriptionID.BooleanTrueImage, FullDataPath.Append(new DataPath("TrueImage")));
			parameterObserver.AddSubscription((int)SubscriptionID.BooleanFalseImage, FullDataPath.Append(new DataPath("FalseImage")));
		}
		
		/// <summary>
		/// Gets the current value of the control.
		/// </summary>
		/// <returns>
		/// The current value.
		/// </returns>
		protected override CoDIAValue GetCurrentValue()
		{
			// A new BooleanValue is built on every call from the last value the subscription
			// received.
			return new BooleanValue(currentValue);
		}
		#endregion

		#region GUIHelper Framework handling

		/// <summary>
		/// The image subscriptions use small positive references while the value and label
		/// subscriptions use references just above int.MinValue, so all four can share one switch
		/// in ObserverValueChanged without colliding.
		/// </summary>
		private enum SubscriptionID : int
		{
			BooleanTrueImage = 1,
			BooleanFalseImage = 2
		};

		/// <summary>
		/// Responds to the MSAA PictureValue Property get request.
		/// </summary>
		/// <param name="objectIdentifier">Object identifier to specify the value needed.</param>
		/// <returns>MSAA string value.</returns>
		protected override object GetPictureValueAccessibleObject(string objectIdentifier)
		{
			// Accessibility tools get the CLR type name "System.Boolean" as the data type. The
			// value is returned as "True" or "False" from bool.ToString, which does not depend on
			// the culture.
			if(objectIdentifier == MsaaPictureDataTypeIdentifier)
			{
				return typeof(bool).FullName;
			}

			if(objectIdentifier == MsaaPictureValueIdentifier)
			{
				return currentValue.ToString();
			}

			// Any other identifier goes to the base class.
			return base.GetPictureValueAccessibleObject(objectIdentifier);
		}
		#endregion
	}
}
