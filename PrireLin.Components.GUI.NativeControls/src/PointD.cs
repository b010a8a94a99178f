namespace PrireLin.Components.GUI.NativeControls
{
 /// <summary>
 /// Value type with double coordinates. Empty marks "no point" with NaN in both coordinates rather
 /// than zero, so the origin (0, 0) stays a valid point.
 /// </summary>
 public struct PointD
 {
  public static readonly PointD Empty;

  public double X;
  public double Y;

  static PointD()
  {
   // Set in the static constructor so that Empty holds NaN in both fields instead of the default
   // (0, 0).
   Empty = new PointD(double.NaN, double.NaN);
  }

  public PointD(double x, double y)
  {
   this.X = x;
   this.Y = y;
  }

  public bool IsEmpty
  {
   get
   {
    // True only when both coordinates are NaN. A point with only one NaN coordinate counts as not
    // empty.
    return double.IsNaN(X) && double.IsNaN(Y);
   }
  }

  public static bool operator ==(PointD left, PointD right)
  {
   // Compares the coordinates exactly with double.Equals, with no tolerance, so values that
   // differ only by rounding are unequal. NaN equals NaN, so Empty equals itself.
   return left.X.Equals(right.X) && left.Y.Equals(right.Y);
  }

  public static bool operator !=(PointD left, PointD right)
  {
   return !(left == right);
  }

  public override bool Equals(object obj)
  {
   // Boxed values of any other type, and null, compare unequal.
   if (!(obj is PointD))
    return false;
   PointD comp = (PointD)obj;
   return comp.X.Equals(X) && comp.Y.Equals(Y);
  }

  public override int GetHashCode()
  {
   // XOR of the two hashes, so (a, b) and (b, a) get the same hash code. This is allowed because
   // equal points still hash equally.
   return X.GetHashCode() ^ Y.GetHashCode();
  }

  public override string ToString()
  {
   // The doubled braces print literal braces. For example, X = 1.5 and Y = 2 give "{X=1.5, Y=2}",
   // with numbers formatted in the current culture.
   return string.Format("{{X={0}, Y={1}}}", X, Y);
  }
 }
}
