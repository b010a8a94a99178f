using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.Xceed.Grid.CellAdapters {
	/// <summary>
	/// <para>Provides a data structure for the ButtonCellAdapter control values.</para>
	/// </summary>
	/// <seealso cref="ButtonCellAdapter"/>
	public struct ButtonCellData {
		#region Public members
		/// <summary>
		/// A default empty ButtonCellData.
		/// </summary>
		public static ButtonCellData Empty;
		
		/// <summary>
		/// The image of the button.
		/// </summary>
		public Image Image;
		
		/// <summary>
		/// The image-alignment on the button.
		/// </summary>
		public ContentAlignment ImageAlign;
		
		/// <summary>
		/// The text of the button.
		/// </summary>
		public string Text;
		
		/// <summary>
		/// The text-alignment on the button.
		/// </summary>
		public ContentAlignment TextAlign;
		
		/// <summary>
		/// The text-image-relation alignment on the button.
		/// </summary>
		public TextImageRelation TextImageRelation;
		
		/// <summary>
		/// In case this button is represented by a cell having a ButtonCellAdapter containing a IsCheckButon==True, this property might be used to pass
		/// an alternative value for the check button state, than the default.
		/// </summary>
		public bool Checked;
		
		/// <summary>
		/// An optional tooltip to be displayed, when the mouse hovers over a cell having a ButtonCellAdapter assigned.
		/// </summary>
		public string Tooltip;

		/// <summary>
		/// An optional data value.
		/// </summary>
		public object Tag;
		#endregion

		#region Constructors
		/// <summary>
		/// Empty is filled once per type load; callers get a copy of this struct, so changing a
		/// cell's copy never alters Empty.
		/// </summary>
		static ButtonCellData() {
			Empty = new ButtonCellData();
			Empty.Text = string.Empty;
			Empty.TextAlign = ContentAlignment.MiddleCenter;
			Empty.TextImageRelation = TextImageRelation.ImageBeforeText;
			Empty.ImageAlign = ContentAlignment.MiddleCenter;
			Empty.Tooltip = null;
		}
		
		/// <summary>
		/// <para>Allows creating a ButtonCellData containing text only.</para>
		/// </summary>
		/// <param name="text">The buttons text.</param>
		/// <param name="textAlign">The text-alignment of the button.</param>
		/// <param name="tooltip">The optional tooltips text.</param>
		public ButtonCellData(string text, ContentAlignment textAlign = ContentAlignment.MiddleCenter, string tooltip = null) {
			this.Image = null;
			this.ImageAlign = ContentAlignment.MiddleCenter;
			this.Text = text;
			this.TextAlign = textAlign;
			this.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.Tooltip = tooltip;
			this.Checked = false;
			this.Tag = null;
		}
		
		/// <summary>
		/// <para>Allows creating a ButtonCellData containing an image only.</para>
		/// </summary>
		/// <param name="image">The buttons image.</param>
		/// <param name="imageAlign">The image-alignment of the button image.</param>
		/// <param name="tooltip">The optional tooltips text.</param>
		public ButtonCellData(Image image, ContentAlignment imageAlign = ContentAlignment.MiddleCenter, string tooltip = null) {
			this.Image = image;
			this.ImageAlign = imageAlign;
			this.Text = string.Empty;
			this.TextAlign = ContentAlignment.MiddleCenter;
			this.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.Tooltip = tooltip;	
			this.Checked = false;
			this.Tag = null;
		}
		#endregion
		
		#region Overrides
		/// <summary>
		/// Image and Tag are compared by reference, so two equal-looking images in different
		/// instances do not make the structs equal.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null || this.GetType() != obj.GetType()) {
				return false;
			}
			ButtonCellData other = (ButtonCellData)obj;
				return ((other.Image == Image) && (other.ImageAlign == ImageAlign) && (other.Text == Text) && (other.TextAlign == TextAlign) && (other.TextImageRelation == TextImageRelation) && (other.Tooltip == Tooltip) && (other.Tag == Tag) && (other.Checked == Checked));
		}
		
		/// <summary>
		/// Values are combined with bitwise OR, so the hash only grows in set bits; equal structs
		/// still always hash equally, as Equals requires.
		/// </summary>
		public override int GetHashCode() {
			int hash = 0;
			hash |= ImageAlign.GetHashCode();
			if (Image != null)
				hash |= Image.GetHashCode();
			hash |= TextAlign.GetHashCode();
			if (Text != null)
				hash |= Text.GetHashCode();
			hash |= TextImageRelation.GetHashCode();
			if (Tooltip != null)
				hash |= Tooltip.GetHashCode();
			if (Tag != null)
				hash |= Tag.GetHashCode();
			hash |= Checked.GetHashCode();
			return hash;
		}
		#endregion
	}
}
