/*
 * Wraps a bool as a data object. The current value and the default are each held as a
 * BooleanValue, and the bool properties convert to and from that wrapper on every read and write.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Implementation of the boolean BrinoLin data type.
	/// </summary>
	/// <version major="0" minor="1" />
	public class BooleanDataObject : SimpleBasicDataObjectBase
	{
    #region Instance construction

		public BooleanDataObject()
		{
      _value        = BooleanValue.DefaultInstance;
      DefaultValue  = BooleanValue.DefaultInstance;
		}

    public BooleanDataObject( bool value )
    {
      _value        = new BooleanValue( value );
      // Unlike the parameterless constructor, this one uses a fresh BooleanValue of false as the
      // default instead of the shared DefaultInstance.
      DefaultValue  = new BooleanValue( false );
    }

	#endregion

    #region Representation

    public bool Value
    {
      // If VariantValue holds any other value type, the as cast yields null and this read throws.
      get { return (VariantValue as BooleanValue).Value; }
      // Each write builds a new BooleanValue and stores it through the VariantValue setter.
      set { VariantValue = new BooleanValue( value ); }
    }

    public bool Default
    {
      get { return (DefaultValue as BooleanValue).Value; }
      set { DefaultValue = new BooleanValue( value ); }
    }

    #endregion
	}
}
