using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// Converts bitmap properties: an empty string stands for no bitmap, other values convert as
	/// images do and come back as bitmaps.
	/// </summary>
	public class BitmapTypeConverter : ImageConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null && text.Length == 0)
				return null;
			Image image = base.ConvertFrom(context, culture, value) as Image;
			return image == null || image is Bitmap ? image : new Bitmap(image);
		}
	}
}
