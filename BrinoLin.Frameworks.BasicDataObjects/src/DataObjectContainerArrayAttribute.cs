using System;

namespace BrinoLin.Frameworks.BasicDataObjects {
  /// <summary>
  /// DataObjectContainerArrayAttribute is used to reserve memory space in class
  /// collections of a given multiplicity.
  /// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
  public sealed class DataObjectContainerArrayAttribute : Attribute {
    private int _multiplicity;
    public int Multiplicity { get { return _multiplicity;  } }

    /// <summary>
    /// Stored as given; nothing here rejects zero or negative values.
    /// </summary>
    public DataObjectContainerArrayAttribute(int multiplicity) {
      _multiplicity = multiplicity;
    }
	}
}
