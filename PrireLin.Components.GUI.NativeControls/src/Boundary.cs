/*
 * Holds four per-side distances for a control, where -1 marks a side as unset, and exposes them
 * clamped to zero or more. The property setters and Scale raise BoundariesChanged and, when an
 * Owner control is attached, ask it to re-run layout under the affected-property name "Boundary".
 * Equality, hashing and the empty check compare the raw stored values, so an unset side and a zero
 * side are different. The nested converter lets designers and property grids edit a Boundary as a
 * list-separated string of four integers or as expandable sub-properties. It also writes the value
 * into generated code through the four-int constructor.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.ComponentModel.Design;

namespace PrireLin.Components.GUI.NativeControls
{
	[
	Serializable(),
	TypeConverter(typeof(Boundary.BoundaryConverter))
	]
	public class Boundary : ICloneable
	{
		public const string LayoutPropertyName = "Boundary";

		[NonSerialized()]
		private static readonly Boundary Empty = new Boundary(-1, -1, -1, -1);

		[Browsable(false)]
		public event EventHandler BoundariesChanged;

		/// <summary>
		/// When set, each change asks this control to re-layout; when null, changes only raise the
		/// event.
		/// </summary>
		private Control owner = null;
		private int left;
		private int right;
		private int top;
		private int bottom;


		public Boundary() : this(null, -1, -1, -1, -1)
		{
		}

		public Boundary(Control owner) : this(owner, -1, -1, -1, -1)
		{
		}

		public Boundary(int left, int top, int right, int bottom) : this(null, left, top, right, bottom)
		{
		}

		/// <summary>
		/// All constructor overloads end here; sides are stored as given, so a value below -1
		/// passed in stays until a setter overwrites it.
		/// </summary>
		public Boundary(Control owner, int left, int top, int right, int bottom)
		{
			this.owner = owner;
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}


		[Browsable(false)]
		public Control Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
			}
		}

		public int Left
		{
			get
			{
				// An unset side (-1) reads back as 0, so callers of the getters never see the
				// sentinel.
				return Math.Max(this.left, 0);
			}
			set
			{
				// Anything below -1 is stored as -1, e.g. -5 becomes unset; the event fires only
				// when the stored value changes, so setting -5 on an already unset side raises
				// nothing.
				value = Math.Max(value, -1);
				if (value != this.left)
				{
					this.left = value;
					OnBoundariesChanged(EventArgs.Empty);
				}
			}
		}

		public int Right
		{
			get
			{
				return Math.Max(this.right, 0);
			}
			set
			{
				value = Math.Max(value, -1);
				if (value != this.right)
				{
					this.right = value;
					OnBoundariesChanged(EventArgs.Empty);
				}
			}
		}

		public int Top
		{
			get
			{
				return Math.Max(this.top, 0);
			}
			set
			{
				value = Math.Max(value, -1);
				if (value != this.top)
				{
					this.top = value;
					OnBoundariesChanged(EventArgs.Empty);
				}
			}
		}

		public int Bottom
		{
			get
			{
				return Math.Max(this.bottom, 0);
			}
			set
			{
				value = Math.Max(value, -1);
				if (value != this.bottom)
				{
					this.bottom = value;
					OnBoundariesChanged(EventArgs.Empty);
				}
			}
		}

		public int Horizontal
		{
			get
			{
				// Adds the clamped sides, so an unset side (-1) counts as 0, e.g. left -1 and
				// right 5 give 5.
				return this.Left + this.Right;
			}
		}

		public int Vertical
		{
			get
			{
				return this.Top + this.Bottom;
			}
		}

		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// True only when all four raw fields are -1; a Boundary of 0, 0, 0, 0 reads the
				// same through the getters but is not empty.
				return this.Equals(Boundary.Empty);
			}
		}


		public Padding ToPadding()
		{
			// Unset sides become 0 in the Padding.
			return new Padding(this.Left, this.Top, this.Right, this.Bottom);
		}

		public void Scale(double scaleFactor)
		{
			Scale(scaleFactor, scaleFactor);
		}

		public void Scale(double scaleFactorX, double scaleFactorY)
		{
			// Scales the raw fields, not the clamped values, rounding each to the nearest integer
			// with Math.Round's default to-even rule, e.g. left 3 times 1.5 is 4.5, which becomes
			// 4.
			this.left = (int) Math.Round(this.left * scaleFactorX);
			this.right = (int) Math.Round(this.right * scaleFactorX);
			this.top = (int) Math.Round(this.top * scaleFactorY);
			this.bottom = (int) Math.Round(this.bottom * scaleFactorY);

			// Raised once after all four sides are updated, whether or not any value changed.
			this.OnBoundariesChanged(EventArgs.Empty);
		}

		public override bool Equals(object obj)
		{
			if (obj is Boundary)
			{
				Boundary _boundary = (Boundary)obj;
				// Compares raw fields, so -1 and 0 on the same side count as different.
				return ((_boundary.left == this.left) && (_boundary.top == this.top) && (_boundary.right == this.right) && (_boundary.bottom == this.bottom));
			}

			return false;
		}

		public override int GetHashCode()
		{
			// Mixes the four raw fields with shifts and XOR, so boundaries equal under Equals hash
			// the same.
			return (this.left ^ ((this.top << 13) | (this.top >> 0x13)) ^ ((this.right << 0x1a) | (this.right >> 6)) ^ ((this.bottom << 7) | (this.bottom >> 0x19)));		
		}

		/// <summary>
		/// Subscribers are notified first; then the owner re-runs layout with "Boundary" as the
		/// affected property, so layout code can tell what triggered it.
		/// </summary>
		protected virtual void OnBoundariesChanged(EventArgs e)
		{
			if (this.BoundariesChanged != null)
			{
				this.BoundariesChanged(this, e);
			}

			if (this.owner != null)
			{
				this.owner.PerformLayout(this.owner, Boundary.LayoutPropertyName);
			}
		}

		public object Clone()
		{
			// The copy keeps the raw side values, including unset ones, but has no owner and no
			// event subscribers.
			return new Boundary(this.left, this.top, this.right, this.bottom);
		}


		public static bool operator ==(Boundary left, Boundary right)
		{
			// Two nulls are equal and one null is not; otherwise Equals decides.
			if (!object.ReferenceEquals(left, null))
			{
				return left.Equals(right);
			}
			return object.ReferenceEquals(right, null);
		}

		public static bool operator !=(Boundary left, Boundary right)
		{
			if (!object.ReferenceEquals(left, null))
			{
				return !left.Equals(right);
			}
			return !object.ReferenceEquals(right, null);
		}


		internal class BoundaryConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if (sourceType == typeof(string))
				{
					return true;
				}

				return base.CanConvertFrom(context, sourceType);
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				{
					return true;
				}

				return base.CanConvertTo(context, destinationType);
			}


			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value is string)
				{					
					// Blank or whitespace-only text converts to null rather than throwing.
					string text = ((string)value).Trim();
					if (text.Length == 0)
					{
						return null;
					}

					if (culture == null)
					{
						culture = CultureInfo.CurrentCulture;
					}

					// Splits on the culture's list separator, e.g. with "," the text "1, 2, 3, 4"
					// gives "1", " 2", " 3", " 4", and int.Parse accepts the leading spaces; a
					// non-integer part makes int.Parse throw.
					char[] separators = culture.TextInfo.ListSeparator.ToCharArray();
					string[] components = text.Split(separators);

					// Fewer than four parts yields null; parts after the fourth are ignored.
					if (components.Length < 4)
					{
						return null;
					}

					return new Boundary(int.Parse(components[0]), int.Parse(components[1]), int.Parse(components[2]), int.Parse(components[3]));
				}

				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == null)
				{
					throw new ArgumentNullException("destinationType");
				}
				
				if ((destinationType == typeof(string)) && (value is Boundary))
				{
					Boundary boundary = (Boundary)value;
					if (culture == null)
					{
						culture = CultureInfo.CurrentCulture;
					}

					// Writes the clamped values, so an unset side is written as 0 and reads back
					// as 0, not -1; the separator gets a trailing space, e.g. "0, 5, 0, 5".
					string separator = culture.TextInfo.ListSeparator + " ";
					TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
					string[] textOut = new string[] 
					{
						converter.ConvertToString(context, culture, boundary.Left),
						converter.ConvertToString(context, culture, boundary.Top),
						converter.ConvertToString(context, culture, boundary.Right),
						converter.ConvertToString(context, culture, boundary.Bottom)
					};

					return string.Join(separator, textOut);
				}
				
				if ((destinationType == typeof(InstanceDescriptor)) && (value is Boundary))
				{
					Boundary rect = (Boundary) value;

					Type[] types = new Type[4];
					types[0] = types[1] = types[2] = types[3] = typeof(int);

					// Finds the (left, top, right, bottom) constructor so generated code can
					// recreate the value; if it is not found, the base converter handles the
					// request.
					ConstructorInfo constructor = typeof(Boundary).GetConstructor(types);

					if (constructor != null)
					{
						object[] values = new object[] { rect.Left, rect.Top, rect.Right, rect.Bottom };
						return new InstanceDescriptor(constructor, values);
					}
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}


			public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
			{
				// Builds a new Boundary from the grid's sub-property values; a missing or non-int
				// entry makes the cast throw.
				return new Boundary((int) propertyValues["Left"], (int) propertyValues["Top"], (int) propertyValues["Right"], (int) propertyValues["Bottom"]);
			}

			public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Boundary), attributes);
				// Lists Left, Top, Right and Bottom first, in that order, when the grid expands
				// the value.
				return props.Sort(new string[] { "Left", "Top", "Right", "Bottom" });
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
		}
	}
}
