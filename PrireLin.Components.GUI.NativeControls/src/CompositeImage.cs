using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// PrireLin <see cref="CompositeImageAreaCollection"/> supports the current design-time environment, 
	/// so that the user can easily manage a collection of <see cref="CompositeImageArea"/> objects.
	/// </summary>
	[Editor(typeof(CompositeImageAreaCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class CompositeImageAreaCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// The control every contained area is attached to. Insert, set, remove and clear keep each
		/// area's Owner pointing at it, or at null once the area leaves.
		/// </summary>
		private CompositeImage owner;

		internal CompositeImageAreaCollection(CompositeImage owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets or sets the <see cref="CompositeImageArea"/> at the specified index.
		/// </summary>
		public virtual CompositeImageArea this[int index]
		{
			get
			{
				return (CompositeImageArea)List[index];
			}

			set
			{
				// Going through List with a valid index raises OnSetComplete, which moves
				// ownership from the old item to the new one.
				if(index < 0 || index >= List.Count)
					throw new ArgumentOutOfRangeException("index", index, "Index is out of range!");

				List[index] = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="CompositeImageArea"/> with the specified identifier.
		/// </summary>
		public virtual CompositeImageArea this[string identifier]
		{
			get
			{
				// The first match wins if identifiers repeat. A null identifier matches an area
				// whose identifier is also null.
				for(int i = 0; i < List.Count; i++)
					if((List[i] as CompositeImageArea).Identifier == identifier)
						return (CompositeImageArea)List[i];

				return null;
			}

			set
			{
				for(int i = 0; i < List.Count; i++)
				{
					if((List[i] as CompositeImageArea).Identifier == identifier)
					{
						// Routed through the integer indexer so the replacement runs the same
						// ownership and repaint steps.
						this[i] = value;
						return;
					}
				}

				// The setter never adds. An unknown identifier throws instead of appending.
				throw new ArgumentOutOfRangeException("identifier", identifier, "No item with the specified identifier contained in collection!");
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Collection is fixed sized.
		/// </summary>
		public virtual bool IsFixed
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Collection can be modified.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the index of the specified <see cref="CompositeImageArea"/> if contained, otherwise -1.
		/// </summary>
		public virtual int IndexOf(CompositeImageArea item)
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Adds a <see cref="CompositeImageArea"/> to the Collection.
		/// </summary>
		/// <returns>The index of the newly added CompositeImageArea within the collection.</returns>
		public virtual int Add(CompositeImageArea item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Removes the specified <see cref="CompositeImageArea"/> from the Collection.
		/// </summary>
		public virtual void Remove(CompositeImageArea item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Copies the whole collection to the specified destination array at the given index.
		/// </summary>
		public virtual void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Inserts the given <see cref="CompositeImageAreaCollection"/> at the end of the current collection.
		/// </summary>
		/// <param name="collection">An <see cref="CompositeImageAreaCollection"/> containing the items to add.</param>
		public virtual void AddRange(CompositeImageAreaCollection collection)
		{
			// InnerList bypasses the CollectionBase insert hooks, so ownership and repainting are
			// done by hand below for the whole batch, with a single invalidate.
			InnerList.AddRange(collection);

			for(int i = 0; i < collection.Count; i++)
				collection[i].Owner = owner;

			owner.Invalidate();
		}

		/// <summary>
		/// Inserts the given array of <see cref="CompositeImageArea"/> at the end of the current collection.
		/// </summary>
		/// <param name="collection">An array of <see cref="CompositeImageArea"/> containing the items to add.</param>
		public virtual void AddRange(CompositeImageArea[] collection)
		{
			InnerList.AddRange(collection);

			for(int i = 0; i < collection.Length; i++)
				collection[i].Owner = owner;

			owner.Invalidate();
		}

		/// <summary>
		/// Determines whether a given <see cref="CompositeImageArea"/> is in the Collection.
		/// </summary>
		public virtual bool Contains(CompositeImageArea item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Inserts an element into the Collection at the specified index.
		/// </summary>
		public virtual void Insert(int index, CompositeImageArea item)
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// Moves a <see cref="CompositeImageArea"/> to the end of the collection.
		/// </summary>
		/// <param name="item">The <see cref="CompositeImageArea"/> to be moved.</param>
		public virtual void MoveToFront(CompositeImageArea item)
		{
			// The last item, or an item not in the collection (index -1), is left untouched.
			int idx = IndexOf(item);

			if( idx >= 0 && idx < Count - 1 )
			{
				// RemoveAt clears the area's Owner, and Add sets it again through
				// OnInsertComplete, so the area stays owned once the move is done.
				RemoveAt(idx);
				Add(item);
			}
		}

		/// <summary>
		/// Moves a <see cref="CompositeImageArea"/> to the back of the collection.
		/// </summary>
		/// <param name="item">The <see cref="CompositeImageArea"/> to be moved.</param>
		public virtual void MoveToBack(CompositeImageArea item)
		{
			int idx = IndexOf(item);

			// Index 0 is already at the back, and -1 means not contained. Both are no-ops.
			if( idx > 0 )
			{
				RemoveAt(idx);
				Insert(0, item);
			}
		}

		#region Overrides of CollectionBase

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the Collection.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			(value as CompositeImageArea).Owner = owner;
			owner.Invalidate();
		}

		/// <summary>
		/// Performs additional custom processes after removing an element from the Collection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			(value as CompositeImageArea).Owner = null;
			owner.Invalidate();
		}

		/// <summary>
		/// Performs additional custom processes after setting a value in the Collection.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			(oldValue as CompositeImageArea).Owner = null;
			(newValue as CompositeImageArea).Owner = owner;
			owner.Invalidate();
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the CollectionBase instance.
		/// </summary>
		protected override void OnClear()
		{
			// Owners are released here, before the base clears the list, because the items are no
			// longer reachable afterwards.
			for(int i = 0; i < Count; i++)
				this[i].Owner = null;

			base.OnClear ();
		}

		/// <summary>
		/// Performs additional custom processes after clearing the contents of the CollectionBase instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			// Invalidates the whole control once, after clearing, instead of once per item.
			owner.Invalidate();
		}

		#endregion
	}

	/// <summary>
	/// Defines a basic drawable area.
	/// </summary>
	[DesignTimeVisible(false)]
	public abstract class CompositeImageArea: System.ComponentModel.Component
	{
		/// <summary>
		/// The default width of a <see cref="CompositeImageArea"/> object.
		/// </summary>
		protected const int DefaultWidth = 16;
		/// <summary>
		/// The default height of a <see cref="CompositeImageArea"/> object.
		/// </summary>
		protected const int DefaultHeight = 16;
    
		private CompositeImage owner;
		private string identifier;
		private int x, y;
		/// <summary>
		/// A new area starts at 16 by 16. ShouldSerializeSize compares against these same defaults.
		/// </summary>
		private int width = DefaultWidth , height = DefaultHeight;
		private bool visible = true;

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="CompositeImageArea"/> instance.
		/// </summary>
		protected CompositeImageArea()
		{
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImageArea"/> instance.
		/// </summary>
		/// <param name="identifier">A user-defined name for the <see cref="CompositeImageArea"/> object so that it
		/// may be easliy found within the <see cref="CompositeImageAreaCollection"/> object.</param>
		protected CompositeImageArea(string identifier)
		{
			this.identifier = identifier;
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImageArea"/> instance.
		/// </summary>
		/// <param name="x">The horizontal location of the object.</param>
		/// <param name="y">The vertical location of the object.</param>
		/// <param name="width">The width of the object.</param>
		/// <param name="height">The heigth of the object.</param>
		protected CompositeImageArea(int x, int y, int width, int height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImageArea"/> instance.
		/// </summary>
		/// <param name="identifier">A user-defined name for the <see cref="CompositeImageArea"/> object so that it
		/// may be easliy found within the <see cref="CompositeImageAreaCollection"/> object.</param>
		/// <param name="x">The horizontal location of the object.</param>
		/// <param name="y">The vertical location of the object.</param>
		/// <param name="width">The width of the object.</param>
		/// <param name="height">The heigth of the object.</param>
		protected CompositeImageArea(string identifier, int x, int y, int width, int height) :
			this(x, y, width, height)
		{
			this.identifier = identifier;
		}

		#endregion


		#region Properties

		/// <summary>
		/// Gets/Sets the <see cref="CompositeImage"/> that contains this instance of the <see cref="CompositeImageArea"/>.
		/// </summary>
		[Browsable(false) , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal CompositeImage Owner
		{
			get { return owner; }
			set { owner =value; }
		}

		/// <summary>
		/// Gets/Sets the identifier of the <see cref="CompositeImageArea"/>. Use it to easily find the area within the <see cref="CompositeImageAreaCollection"/>.
		/// </summary>
		[DefaultValue(null)]
		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}

		/// <summary>
		/// Gets/Sets whether the <see cref="CompositeImageArea"/> should be visible.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get{ return visible; }
			set
			{
				if(value != visible)
				{
					visible = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the x position of the <see cref="CompositeImageArea"/>.
		/// </summary>
		/// <remarks>Intended for experts only. You can not change the location of a <see cref="CompositeImageArea"/> 
		/// on the <see cref="CompositeImage"/> directly! Use <see cref="CompositeImage.ShowAll"/> instead.</remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int X
		{
			get { return x; }
			set
			{
				if(value != x)
				{
					x = value;
					// Moving an area must repaint both its old and new positions. Invalidating the
					// whole owner covers both.
					InvalidateFull();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the y position of the <see cref="CompositeImageArea"/>.
		/// </summary>
		/// <remarks>Intended for experts only. You can not change the location of a <see cref="CompositeImageArea"/> 
		/// on the <see cref="CompositeImage"/> directly! Use <see cref="CompositeImage.ShowAll"/> instead.</remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Y
		{
			get{ return y; }
			set
			{
				if(value != y)
				{
					y = value;
					InvalidateFull();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the width of the <see cref="CompositeImageArea"/>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int Width
		{
			get { return width; }
			set
			{
				// Zero is allowed. A zero-width area is valid and paints nothing of its own size.
				if(value < 0)
					throw new ArgumentOutOfRangeException("Width", value, "Value has to be greater or equal to 0");

				if(value != width)
				{
					int oldWidth = width;
					width = value;
					// Covers the wider of the old and new widths so a shrink repaints the
					// uncovered strip. For example, going from 30 to 10 invalidates 30 pixels.
					Invalidate(new Rectangle(x, y, Math.Max(width, oldWidth), height));
				}
			}
		}

		/// <summary>
		/// Gets/Sets the height of the <see cref="CompositeImageArea"/>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int Height
		{
			get { return height; }
			set
			{
				if(value < 0)
					throw new ArgumentOutOfRangeException("Height", value, "Value has to be greater or equal to 0");

				if(value != height)
				{
					int oldHeight = height;
					height = value;
					// Covers the taller of the old and new heights so a shrink repaints the
					// uncovered strip.
					Invalidate(new Rectangle(x, y, width, Math.Max(height, oldHeight)));
				}
			}
		}

		/// <summary>
		/// Gets/Sets the location of the <see cref="CompositeImageArea"/>.
		/// </summary>
		/// <remarks>Intended for experts only. You can not change the location of a <see cref="CompositeImageArea"/> 
		/// on the <see cref="CompositeImage"/> directly! Use <see cref="CompositeImage.ShowAll"/> instead.</remarks>
		public Point Location
		{
			get { return new Point(x, y); }
			set
			{
				if(value.X != x || value.Y != y)
				{
					x = value.X;
					y = value.Y;
					InvalidateFull();
				}
			}
		}

		/// <summary>
		/// Found by name by the designer serializer. Location is written only when it differs from
		/// (0, 0).
		/// </summary>
		private bool ShouldSerializeLocation()
		{
			return x != 0 || y != 0;
		}

		private void ResetLocation()
		{
			Location = new Point(0, 0);
		}

		/// <summary>
		/// Gets/Sets the size of the <see cref="CompositeImageArea"/>.
		/// </summary>
		public virtual Size Size
		{
			get { return new Size(width, height); }
			set
			{
				if(value.Width < 0 || value.Height < 0)
					throw new ArgumentOutOfRangeException("Size", value, "Value has to be greater or equal to 0");
			
				if(value.Width != width || value.Height != height)
				{
					int oldWidth = width, oldHeight = height;
					width = value.Width;
					height = value.Height;
					// The union of the old and new extents in each dimension. For example, going
					// from 30×10 to 10×20 invalidates 30×20 at the current location.
					Invalidate(new Rectangle(x, y, Math.Max(width, oldWidth), Math.Max(height, oldHeight)));
				}
			}
		}

		/// <summary>
		/// Size is persisted only when it differs from the 16×16 default. ResetSize restores that
		/// default through the Size setter, so it also repaints.
		/// </summary>
		private bool ShouldSerializeSize()
		{
			return width != DefaultWidth || height != DefaultHeight;
		}

		private void ResetSize()
		{
			Size = new Size(DefaultWidth, DefaultHeight);
		}

		/// <summary>
		/// Gets the rectangle spanning the <see cref="CompositeImageArea"/>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle Rectangle
		{
			get { return new Rectangle(x, y, width, height); }
		}

		#endregion // Properties

		#region Invalidate

		/// <summary>
		/// Invalidates the whole rectangle occupied by the <see cref="CompositeImageArea"/> on the <see cref="CompositeImage"/>.
		/// </summary>
		public void Invalidate()
		{
			// Without an owner (not yet added, or removed), all invalidation calls are silently
			// ignored.
			if(owner != null)
				owner.Invalidate(new Rectangle(x, y, width, height));
		}

		/// <summary>
		/// Invalidates the given rectangle on the <see cref="CompositeImage"/>.
		/// </summary>
		protected void Invalidate(Rectangle rc)
		{
			if(owner != null)
				owner.Invalidate(rc);
		}

		/// <summary>
		/// Invalidates the whole <see cref="CompositeImage"/>.
		/// </summary>
		protected void InvalidateFull()
		{
			if(owner != null)
				owner.Invalidate();
		}

		#endregion // Invalidate

		#region Drawing

		/// <summary>
		/// Internal method that can be used to draw the <see cref="CompositeImageArea"/> on a graphics surface.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal void Paint(PaintEventArgs e)
		{
			OnPaint(e);
		}

		/// <summary>
		/// When overriden in a derived class this method performs the painting to the graphics object.
		/// </summary>
		protected virtual void OnPaint(PaintEventArgs e)
		{

		}

		#endregion
	}

	/// <summary>
	/// Represents an image that can be placed within a <see cref="CompositeImage"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class CompositeImagePictureArea: CompositeImageArea
	{
		private Bitmap image;
		private PictureBoxSizeMode sizeMode = PictureBoxSizeMode.Normal;

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="CompositeImagePictureArea"/> instance.
		/// </summary>
		public CompositeImagePictureArea()
		{
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImagePictureArea"/> instance.
		/// </summary>
		/// <param name="identifier">A user-defined name for the <see cref="CompositeImageArea"/> object so that it
		/// may be easliy found within the <see cref="CompositeImageAreaCollection"/> object.</param>
		public CompositeImagePictureArea(string identifier) : base(identifier)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImagePictureArea"/> instance.
		/// </summary>
		/// <param name="image">The image the <see cref="CompositeImagePictureArea"/> should contain.</param>
		public CompositeImagePictureArea(Bitmap image)
		{
			this.image = image;
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImagePictureArea"/> instance.
		/// </summary>
		/// <param name="identifier">A user-defined name for the <see cref="CompositeImageArea"/> object so that it
		/// may be easliy found within the <see cref="CompositeImageAreaCollection"/> object.</param>
		/// <param name="image">The image the <see cref="CompositeImagePictureArea"/> should contain.</param>
		public CompositeImagePictureArea(string identifier, Bitmap image) : base(identifier)
		{
			this.image = image;
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImagePictureArea"/> instance.
		/// </summary>
		/// <param name="image">The image the <see cref="CompositeImagePictureArea"/> should contain.</param>
		/// <param name="x">The horizontal location of the object.</param>
		/// <param name="y">The vertical location of the object.</param>
		/// <remarks>This constructor will make sure that the images size will be displayed without changes.</remarks>
		public CompositeImagePictureArea(Bitmap image, int x, int y) : this(image)
		{
			// Location is set before SizeMode so the switch to AutoSize sizes the area from the
			// image just stored.
			Location = new Point(x, y);
			SizeMode = PictureBoxSizeMode.AutoSize;
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImagePictureArea"/> instance.
		/// </summary>
		/// <param name="identifier">A user-defined name for the <see cref="CompositeImageArea"/> object so that it
		/// may be easliy found within the <see cref="CompositeImageAreaCollection"/> object.</param>
		/// <param name="image">The image the <see cref="CompositeImagePictureArea"/> should contain.</param>
		/// <param name="x">The horizontal location of the object.</param>
		/// <param name="y">The vertical location of the object.</param>
		/// <remarks>This constructor will make sure that the images size will be displayed without changes.</remarks>
		public CompositeImagePictureArea(string identifier, Bitmap image, int x, int y) : this(identifier, image)
		{
			Location = new Point(x, y);
			SizeMode = PictureBoxSizeMode.AutoSize;
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImagePictureArea"/> instance.
		/// </summary>
		/// <param name="image">The image the <see cref="CompositeImagePictureArea"/> should contain.</param>
		/// <param name="x">The horizontal location of the object.</param>
		/// <param name="y">The vertical location of the object.</param>
		/// <param name="width">The width of the object.</param>
		/// <param name="height">The heigth of the object.</param>
		public CompositeImagePictureArea(Bitmap image, int x, int y, int width, int height) : base (x, y, width, height)
		{
			this.image = image;
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeImagePictureArea"/> instance.
		/// </summary>
		/// <param name="identifier">A user-defined name for the <see cref="CompositeImageArea"/> object so that it
		/// may be easliy found within the <see cref="CompositeImageAreaCollection"/> object.</param>
		/// <param name="image">The image the <see cref="CompositeImagePictureArea"/> should contain.</param>
		/// <param name="x">The horizontal location of the object.</param>
		/// <param name="y">The vertical location of the object.</param>
		/// <param name="width">The width of the object.</param>
		/// <param name="height">The heigth of the object.</param>
		public CompositeImagePictureArea(string identifier, Bitmap image, int x, int y, int width, int height) :
			base(identifier, x, y, width, height)
		{
			this.image = image;
		}

		#endregion // Constructors

		#region Properties

		/// <summary>
		/// Gets/Sets the underlying image object.
		/// </summary>
		[DefaultValue(null)]
		public Bitmap Image
		{
			get { return image; }
			set
			{
				if( value != image )
				{
					image = value;

					// In AutoSize mode the area follows the image, and a null image collapses it
					// to 0×0. The base setter is used because the overrides below ignore size
					// changes in this mode.
					if( sizeMode == PictureBoxSizeMode.AutoSize )
					{
						if( image == null)
							base.Size = new Size(0, 0);
						else
							base.Size = image.Size;
					}

					// Repaints the current bounds even when the size was unchanged, because the
					// pixels still differ.
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the <see cref="PictureBoxSizeMode"/>. AutoSize mode will cause this instance to resize to it's  
		/// image, once the image is loaded or set to null.
		/// </summary>
		[DefaultValue(PictureBoxSizeMode.Normal), RefreshProperties(RefreshProperties.All)]
		public PictureBoxSizeMode SizeMode
		{
			get { return sizeMode; }
			set
			{
				if(value != sizeMode)
				{
					sizeMode = value;

					// Switching into AutoSize repaints only through the base Size setter, which
					// does nothing if the size already matches the image.
					if(sizeMode == PictureBoxSizeMode.AutoSize)
					{
						if(image == null)
							base.Size = new Size(0, 0);
						else
							base.Size = image.Size;
					}
					else
					{
						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Gets/Sets the area's width. This property has no effect if the 
		/// SizeMode property is set to AutoSize.
		/// </summary>
		public override int Width
		{
			get { return base.Width; }
			set
			{
				// While AutoSize is active, the image alone determines the size, so outside writes
				// are dropped without error.
				if(sizeMode != PictureBoxSizeMode.AutoSize)
					base.Width = value;
			}
		}

		/// <summary>
		/// Gets/Sets the area's height. This property has no effect if the 
		/// SizeMode property is set to AutoSize.
		/// </summary>
		public override int Height
		{
			get { return base.Height; }
			set
			{
				if(sizeMode != PictureBoxSizeMode.AutoSize)
					base.Height = value;
			}
		}

		/// <summary>
		/// Gets/Sets the area's size. This property has no effect if the 
		/// SizeMode property is set to AutoSize.
		/// </summary>
		public override System.Drawing.Size Size
		{
			get { return base.Size; }
			set
			{
				if(sizeMode != PictureBoxSizeMode.AutoSize)
					base.Size = value;
			}
		}

		#endregion // Properties

		#region Drawing

		/// <summary>
		/// Performs the painting of the image to the given graphics surface.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			if(image != null)
			{
				// Modes not listed below leave this empty rectangle, so nothing visible is drawn
				// for them.
				Rectangle rc = new Rectangle(0, 0, 0, 0);

				switch(sizeMode)
				{
					case PictureBoxSizeMode.Normal:
					case PictureBoxSizeMode.AutoSize:

						rc = new Rectangle(0, 0, image.Width, image.Height);
						break;
					
					case PictureBoxSizeMode.CenterImage:

						// Centers the image within the area. For example, a 40-pixel-wide area
						// with a 20-pixel image starts at 10. An image larger than the area gets a
						// negative offset and extends past the area.
						rc = new Rectangle((Width - image.Width)/2, (Height - image.Height)/2, image.Width, image.Height);
						break;

					case PictureBoxSizeMode.StretchImage:

						rc = new Rectangle(0, 0, Width, Height);
						break;
				}
				
				// The rectangles above are relative to the area. This offset moves them to the
				// area's position on the owning control's surface.
				rc.Offset(X, Y);
				e.Graphics.DrawImage (image, rc);
			}
		}

		#endregion // Drawing
	}
}
