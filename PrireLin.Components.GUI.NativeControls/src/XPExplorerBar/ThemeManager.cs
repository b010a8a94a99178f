using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
    /// <summary>
    /// Converts the values of the explorer bar parts to and from their serializable forms:
    /// colours as strings, images as PNG bytes and other objects as binary-serialized bytes.
    /// An empty colour is an empty string, a missing image or object an empty byte array.
    /// </summary>
    public static class ThemeManager
    {
        public static string ConvertColorToString(Color color)
        {
            return color == Color.Empty ? string.Empty : ColorTranslator.ToHtml(color);
        }

        public static Color ConvertStringToColor(string text)
        {
            return string.IsNullOrEmpty(text) ? Color.Empty : ColorTranslator.FromHtml(text);
        }

        public static byte[] ConvertImageToByteArray(Image image)
        {
            if (image == null)
                return new byte[0];
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public static Image ConvertByteArrayToImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return null;
            return Image.FromStream(new MemoryStream(bytes));
        }

        public static byte[] ConvertObjectToByteArray(object value)
        {
            if (value == null)
                return new byte[0];
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public static object ConvertByteArrayToObject(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return null;
            using (MemoryStream stream = new MemoryStream(bytes))
                return new BinaryFormatter().Deserialize(stream);
        }
    }
}
