using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;

using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;


namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
	/// <summary>
	/// Description of EnumerationAdapterListEntry.
	/// </summary>
	public class EnumerationAdapterListEntry : IListAdapterEntry
	{
		// These variables are copied from the EnumerationListEntry,
		// to prevent loads of type casts, and improve speed of consumers
		// accessing the entry.
		int value;
		/// <summary>
		/// Resource identifiers only; the localized text is resolved lazily in the getters.
		/// </summary>
		LocalizedString label;
		LocalizedString help;
		LocalizedImage image;
		String subImageIdentifier;
		Boolean visible;
		Boolean selectable;
		
		// This variable links the static resource manager instance.
		// It will be used to resolve the label-, help- and image attributes
		// from the Localization identifiers.
		IResourceManager resourceManager;
		
		// These variables cache the generated string/image after resolving it once.
		// This is done to increase speed, and decrease memory consumption.
		String realLabel;
		/// <summary>
		/// A null result from the resource manager is not cached, so the lookup is repeated on each
		/// access.
		/// </summary>
		String realHelp;
		Image realImage;
		
		
		
		
		
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		internal EnumerationAdapterListEntry(EnumerationListEntry entry, IResourceManager resourceManager, String subImageIdentifier)
		{
			this.resourceManager = resourceManager;
			
			// Init public attributes.
			this.visible = entry.Visible;
			this.selectable = entry.Selectable;
			
			
			// Init data attributes.
			this.value = entry.Value.Value;
			// Label is required: the source entry's Label is dereferenced without a null check,
			// unlike Help and Image.
			this.label = entry.Label.Value;
			if (entry.Help != null)
			{
				this.help = entry.Help.Value;
			}
			if (entry.Image != null)
			{
				this.image = entry.Image.Value;
				// The identifier is kept only for entries that have an image; for the rest it
				// stays null until the adapter sets it.
				this.subImageIdentifier = subImageIdentifier;
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Provides a localized label for this list entry.
		/// </summary>
		public String Label
		{
			get
			{
				if (realLabel == null)
				{
					if (label != null)
					{
						realLabel = this.resourceManager.GetString(label);
					}
				}
				return realLabel;
			}
		}
		
		
		/// <summary>
		/// Provides a localized help text for this list entry.
		/// </summary>
		public String Help
		{
			get
			{
				if (realHelp == null)
				{
					if (help != null)
					{
						realHelp = this.resourceManager.GetString(help);
					}
				}
				return realHelp;
			}
		}
		
		
		/// <summary>
		/// Provides a localized image for this list entry.
		/// </summary>
		public Image Image
		{
			get
			{
				if (realImage == null)
				{
					if (image != null)
					{
						// An empty identifier is treated like null and falls back to the default
						// image.
						if (String.IsNullOrEmpty(subImageIdentifier) == false)
						{
							realImage = this.resourceManager.GetImage(image, subImageIdentifier);
						}
						else
						{
							realImage = this.resourceManager.GetImage(image);
						}
					}
				}
				return realImage;
			}
		}
		
		
		/// <summary>
		/// Returns true, if the image of this list entry was already resolved.
		/// </summary>
		public Boolean IsImageResolved
		{
			get { return (this.realImage != null); }
		}
		
		
		/// <summary>
		/// Sets the sub image identifier, to resolve the list entries image object
		/// to another image. This method clears the cached image, but doesn't resolve
		/// it, yet.
		/// </summary>
		internal string SubImageIdentifier
		{
			get { return this.subImageIdentifier; }
			set
			{
				this.subImageIdentifier = value;
				// Only the image cache is dropped; the next Image access resolves it again with
				// the new identifier.
				this.realImage = null;
			}
		}
		

		
		/// <summary>
		/// Indicates whether this entry should be visible.
		/// </summary>
		public Boolean Visible
		{
			get { return this.visible; }
			// Internal so that only the adapter can force the entry of the current value visible.
			internal set { this.visible = value; }
		}

		
		/// <summary>
		/// Indicates whether this entry can be selected by the field.
		/// </summary>
		public Boolean Selectable
		{
			get { return this.selectable; }
			internal set { this.selectable = value; }
		}

		
		/// <summary>
		/// Provides the value for this list entry.
		/// </summary>
		public Int32 Value
		{
			get { return this.value; }
		}
		
		
		
		
		
		/// <summary>
		/// Fakes ListAdapterEntryValue method of the list adapter interface. We are allowed to return
		/// also our Int32 value here, since our adapter requires to support it value in the Value property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object ListAdapterEntryValue
		{
			// Boxed Int32, matching the exact type check in EnumerationAdapter.ListValue.
			get { return this.Value; }
		}
		

		/// <summary>
		/// Fakes ListAdapterEntrySelectable method of the list adapter interface. We only need
		/// to return the default value stored in this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Boolean ListAdapterEntrySelectable
		{
			get { return this.Selectable; }
		}
		

		/// <summary>
		/// Fakes ListAdapterEntryLabel method of the list adapter interface. We only need
		/// to return the default value stored in this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public String ListAdapterEntryLabel
		{
			get { return this.Label; }
		}
	}
}
