/*
 * Static helpers for System.Drawing.Size: per-dimension maximum and minimum, clamping negative
 * dimensions to zero, and a text form that TryParse reads back when both sides use the same
 * separator.
 */
using System;
using System.Drawing;


namespace PrireLin.Components.GUI.NativeControls.Classes
	{
	public static class SizeUtils
		{
		#region Constants

		public static readonly Size MaxSize=new Size(int.MaxValue,int.MaxValue);

		#endregion


		#region Methods


		/// <summary>
		/// Picks the larger width and the larger height separately, so (3,8) and (5,2) give (5,8).
		/// </summary>
		public static Size Union (Size sizeA,Size sizeB)
			{
			return new Size((sizeB.Width>sizeA.Width)?sizeB.Width:sizeA.Width,
							(sizeB.Height>sizeA.Height)?sizeB.Height:sizeA.Height);
			}

		/// <summary>
		/// Picks the smaller of each dimension, so (3,8) and (5,2) give (3,2).
		/// </summary>
		public static Size Intersect (Size sizeA,Size sizeB)
			{
			return new Size((sizeB.Width<sizeA.Width)?sizeB.Width:sizeA.Width,
							(sizeB.Height<sizeA.Height)?sizeB.Height:sizeA.Height);
			}

		/// <summary>
		/// Clamps the caller's variable in place through ref; the overload below works on a copy of
		/// the struct and returns it.
		/// </summary>
		public static void EnsurePositive (ref Size size)
			{
			if (size.Width<0)
				size.Width=0;
			if (size.Height<0)
				size.Height=0;
			}

		public static Size EnsurePositive (Size size)
			{
			if (size.Width<0)
				size.Width=0;
			if (size.Height<0)
				size.Height=0;
			return size;
			}

	    public static string ToString (Size size,char seperatorChar=';')
	        {
		    return String.Format("{0}{2}{1}",size.Width,size.Height,seperatorChar);
	        }

	    public static bool TryParse(string sizeString,out Size size,char seperatorChar=';')
	        {
		    if (!String.IsNullOrEmpty(sizeString))
		        {
			    string[] parts=sizeString.Split(new char[] {seperatorChar});
			    int sizeWidth;
			    int sizeHeight;
		        // Exactly two parts are required, so "12" or "1;2;3" fail, and both must parse as
		        // integers.
		        if (parts.Length==2&&int.TryParse(parts[0],out sizeWidth)&&int.TryParse(parts[1],out sizeHeight))
		            {
			        size=new Size(sizeWidth,sizeHeight);
			        return true;
		            }
		        }
		    // Null, empty or malformed input gives Size.Empty and false.
		    size=Size.Empty;
		    return false;
	        }

		#endregion
		}
	}
