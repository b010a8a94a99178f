// Stand-in for Xceed.SmartUI (Xceed SmartUI for WinForms): the items (nodes, tools, panels) and their collection, and the licenser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Xceed.SmartUI
{
	/// <summary>The licence key the application sets; the stand-in checks no key.</summary>
	public sealed class Licenser
	{
		private Licenser()
		{
		}

		public static string LicenseKey { get; set; }
	}

	/// <summary>An item of a SmartUI control, with its child items.</summary>
	public class SmartItem : Component
	{
		private string text = string.Empty;
		private Image image;
		private bool enabled = true;
		private Rectangle bounds;
		private SmartItemCollection items;

		public SmartItem()
		{
		}

		public SmartItem(string text)
		{
			this.text = text;
		}

		public SmartItem(int imageIndex)
		{
			ImageIndex = imageIndex;
		}

		public SmartItem(string text, int imageIndex) : this(text)
		{
			ImageIndex = imageIndex;
		}

		internal event EventHandler Changed;

		public SmartItemCollection Items
		{
			get
			{
				if (items == null)
					items = new SmartItemCollection(this, null);
				return items;
			}
		}

		/// <summary>The item (or control) this item belongs to.</summary>
		[Browsable(false)]
		public object ParentItem { get; internal set; }

		public object Tag { get; set; }

		public int ImageIndex { get; set; } = -1;

		public string Text
		{
			get { return text; }
			set
			{
				text = value ?? string.Empty;
				OnChanged();
			}
		}

		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				OnChanged();
			}
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				OnChanged();
			}
		}

		/// <summary>The item's area in its control.</summary>
		[Browsable(false)]
		public Rectangle Bounds
		{
			get { return bounds; }
			internal set { bounds = value; }
		}

		/// <summary>The size the item needs to show its text (and image).</summary>
		protected virtual Size CalculateSize(Graphics graphics, Font font, StringFormat format)
		{
			SizeF size = graphics.MeasureString(text, font, new PointF(0, 0), format);
			int width = (int)Math.Ceiling(size.Width) + 6;
			int height = (int)Math.Ceiling(size.Height) + 4;
			if (image != null)
			{
				width += image.Width + 2;
				height = Math.Max(height, image.Height + 4);
			}
			return new Size(width, height);
		}

		/// <summary>Sizes the item anew from CalculateSize.</summary>
		public void CalculateIdealSize()
		{
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
			{
				Size size = CalculateSize(graphics, SystemFonts.DefaultFont, format);
				bounds = new Rectangle(bounds.Location, size);
			}
			OnChanged();
		}

		protected void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>The child items of an item or a control.</summary>
	public class SmartItemCollection : IEnumerable<SmartItem>, IEnumerable
	{
		private readonly List<SmartItem> items = new List<SmartItem>();
		private readonly SmartItem owner;
		private readonly SmartControl control;

		internal SmartItemCollection(SmartItem owner, SmartControl control)
		{
			this.owner = owner;
			this.control = control;
		}

		internal event EventHandler CollectionChanged;

		public int Count
		{
			get { return items.Count; }
		}

		public SmartItem this[int index]
		{
			get { return items[index]; }
		}

		public void Add(SmartItem item)
		{
			Insert(items.Count, item);
		}

		public void Insert(int index, SmartItem item)
		{
			items.Insert(index, item);
			item.ParentItem = (object)owner ?? control;
			OnCollectionChanged();
		}

		public void Remove(SmartItem item)
		{
			if (items.Remove(item))
			{
				item.ParentItem = null;
				OnCollectionChanged();
			}
		}

		public void Clear()
		{
			foreach (SmartItem item in items)
				item.ParentItem = null;
			items.Clear();
			OnCollectionChanged();
		}

		public int IndexOf(SmartItem item)
		{
			return items.IndexOf(item);
		}

		public bool Contains(SmartItem item)
		{
			return items.Contains(item);
		}

		private void OnCollectionChanged()
		{
			if (CollectionChanged != null)
				CollectionChanged(this, EventArgs.Empty);
			SmartControl root = control ?? FindControl(owner);
			if (root != null)
				root.ItemsChanged();
		}

		private static SmartControl FindControl(SmartItem item)
		{
			object parent = item;
			while (parent is SmartItem)
				parent = ((SmartItem)parent).ParentItem;
			return parent as SmartControl;
		}

		public IEnumerator<SmartItem> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}

namespace Xceed.SmartUI.UIStyle
{
	/// <summary>The look of a SmartUI control.</summary>
	public enum UIStyle
	{
		Default = 0,
		Office = 1,
		Office2003 = 2,
		WindowsXP = 3,
	}
}
