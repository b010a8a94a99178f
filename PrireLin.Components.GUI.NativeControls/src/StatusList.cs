using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Resources;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.Design;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// Framed list for container specialized to hold <see cref="StatusListItem"/>s. 
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(CheckBoxGroup), "CheckBoxGroup.bmp")]
	public class StatusList : FramedListBase
	{
		/// <summary>
		/// Spacing (in pixels) between an item's image and its text.
		/// </summary>
		public const int ItemImageTextSpacingPx = 5;
		/// <summary>
		/// Shared by all instances and loaded once on first construction; ShouldSerialize and Reset
		/// compare against these same instances.
		/// </summary>
		private static Bitmap[] DefaultCheckImages;

		private Bitmap checkedImage, uncheckedImage;
		private bool showUncheckedItems = true;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="StatusList"/> class.
		/// </summary>
		public StatusList()
		{
			if (DefaultCheckImages == null)
				LoadDefaultCheckImages();
			// Index 0 holds the unchecked image and index 1 the checked image, as set in
			// LoadDefaultCheckImages.
			uncheckedImage = DefaultCheckImages[0];
			checkedImage = DefaultCheckImages[1];
		}
		
		/// <summary>
		/// Gets or sets the image to show when checkbox is checked.
		/// </summary>
		[Category("Appearance")]
		public Bitmap CheckedImage
		{
			get { return checkedImage; }
			set
			{
				// Compared by reference, so assigning an equal but different Bitmap still pushes
				// it to every item.
				if(value != checkedImage)
				{
					checkedImage = value;
					// All items are updated under one suspended layout, so image size changes
					// cause one relayout.
					this.SuspendLayout();
					foreach(StatusListItem item in this.Items)
						item.SetGlobalStatusImages(uncheckedImage, checkedImage);
					this.ResumeLayout(true);
				}
			}
		}

		/// <summary>
		/// Returns value indicating whether <see cref="CheckedImage"/> should be persisted.
		/// </summary>
		/// <returns></returns>
		private bool ShouldSerializeCheckedImage()
		{
			return(checkedImage != DefaultCheckImages[1]);
		}

		/// <summary>
		/// Resets <see cref="CheckedImage"/> to it's originale state.
		/// </summary>
		private void ResetCheckedImage()
		{
			checkedImage = DefaultCheckImages[1];
		}

		/// <summary>
		/// Gets or sets the image to show when checkbox is unchecked.
		/// </summary>
		[Category("Appearance")]
		public Bitmap UncheckedImage
		{
			get { return uncheckedImage; }
			set
			{
				if(value != uncheckedImage)
				{
					uncheckedImage = value;
					this.SuspendLayout();
					foreach(StatusListItem item in this.Items)
						item.SetGlobalStatusImages(uncheckedImage, checkedImage);
					this.ResumeLayout(true);
				}
			}
		}
		
		/// <summary>
		/// Returns value indicating whether <see cref="UncheckedImage"/> should be persisted.
		/// </summary>
		/// <returns></returns>
		private bool ShouldSerializeUncheckedImage()
		{
			return(uncheckedImage != DefaultCheckImages[0]);
		}

		/// <summary>
		/// Resets <see cref="UncheckedImage"/> to it's originale state.
		/// </summary>
		private void ResetUncheckedImage()
		{
			uncheckedImage = DefaultCheckImages[0];
		}

		/// <summary>
		/// Gets or sets a value indicating whether the unchecked items are shown as well.
		/// </summary>
		[DefaultValue(true)]
		[Category("Appearance")]
		public bool ShowUncheckedItems
		{
			get { return showUncheckedItems; }
			set
			{
				if(value != showUncheckedItems)
				{
					showUncheckedItems = value;
					this.SuspendLayout();
					// With ShowUncheckedItems false only checked items stay visible; switching
					// back to true shows every item.
					foreach(StatusListItem item in this.Items)
						item.Visible = (showUncheckedItems || item.Checked);
					this.ResumeLayout(true);
				}
			}
		}
		
		/// <summary>
		/// Restores the original state of default check images.
		/// </summary>
		private void LoadDefaultCheckImages()
		{
			ResourceManager res = new ResourceManager(typeof(StatusList));
			DefaultCheckImages = new Bitmap[2];
			DefaultCheckImages[0] = (Bitmap)res.GetObject("StatusList.UncheckedImage");
			DefaultCheckImages[1] = (Bitmap)res.GetObject("StatusList.CheckedImage");
		}
		
		/// <summary>
		/// Overriden. Checks whether the item is descendant of <see cref="StatusListItem"/>.
		/// </summary>
		protected override bool ValidateAddItem(IFramedListItem addedItem)
		{
			// Any item that is not a StatusListItem, including null, fails validation and the add
			// throws.
			return addedItem as StatusListItem != null;
		}

		/// <summary>
		/// Initializes the status listitem controls.
		/// </summary>
		/// <param name="addedItem"></param>
		protected override void OnItemAdded(IFramedListItem addedItem)
		{
			base.OnItemAdded (addedItem);
			(addedItem as StatusListItem).SetGlobalStatusImages(uncheckedImage, checkedImage);
			(addedItem as StatusListItem).Visible = (showUncheckedItems || addedItem.Checked);
		}

		/// <summary>
		/// Eventually hides the unchecked item.
		/// </summary>
		protected override void OnCheckedChanged(CheckedChangedEventArgs e)
		{
			// Check whether the unchecked items are shown
			if (!showUncheckedItems)
			{
				// Hide desired item
				StatusListItem item = Items[e.ChangedItemIndex] as StatusListItem;
				// The handler fires after the checked state changes, so a newly checked item
				// appears and a newly unchecked one hides.
				item.Visible = item.Checked;
				// Needs new layout
				PerformLayout();
			}
			// Raise event
			base.OnCheckedChanged(e);
		}
	}
}
