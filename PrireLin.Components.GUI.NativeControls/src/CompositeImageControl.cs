using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// A control that draws an image composed of areas (pictures) placed on it, from the back area
	/// to the front one.
	/// </summary>
	[ToolboxItem(true)]
	public class CompositeImage : Control
	{
		private CompositeImageAreaCollection areas;

		public CompositeImage()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			areas = new CompositeImageAreaCollection(this);
		}

		/// <summary>Gets the areas of the image; the last one lies in front.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CompositeImageAreaCollection Areas
		{
			get { return areas; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (CompositeImageArea area in areas)
			{
				if (area.Visible && area.Rectangle.IntersectsWith(e.ClipRectangle))
					area.Paint(e);
			}
		}
	}

	/// <summary>
	/// Edits the areas of a <see cref="CompositeImage"/>; new areas are picture areas.
	/// </summary>
	internal class CompositeImageAreaCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public CompositeImageAreaCollectionEditor(Type type) : base(type) { }

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(CompositeImagePictureArea) };
		}
	}
}
