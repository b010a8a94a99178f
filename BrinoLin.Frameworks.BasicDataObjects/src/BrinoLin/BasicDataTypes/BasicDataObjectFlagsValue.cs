/*
 * Holds a set of EBasicDataObjectFlags bits as a serializable enum value and answers questions
 * about them. Each state property tests one bit through DynamicFlagState, which derived classes
 * can override. TestBinaryAnd compares two flag sets, and Deserialize rebuilds an instance from
 * XML. New instances come from the enum constructor or from the shared DefaultInstance, because
 * the parameterless constructor cannot be called.
 */
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.BasicDataTypes
{
	///<summary>
	/// Implementation of <see cref="IBasicDataObjectFlagsValue"/> - defines the changeability of a DO.
	///</summary>

  [System.Serializable()]
  public class BasicDataObjectFlagsValue :
    GenericEnumValueBase<EBasicDataObjectFlags>, IBasicDataObjectFlagsValue, IBasicDataObjectState
  {
    #region Instance construction and initialization

    private const EBasicDataObjectFlags DefaultValue = EBasicDataObjectFlags.None;

    /// <summary>
    /// The error flag on Obsolete makes any call to this constructor fail to compile, and
    /// EditorBrowsable hides it from editor completion.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Obsolete( "Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true )]
    public
      BasicDataObjectFlagsValue()
    {
    }

    public 
      BasicDataObjectFlagsValue( EBasicDataObjectFlags value )
      : base( value )
    {
    }

    #endregion

    #region IBasicDataObjectState Members Implementation

    protected virtual bool DynamicFlagState( EBasicDataObjectFlags flag )
    {
      // True when any bit of flag is also set in the stored value, so with a multi-bit mask one
      // matching bit is enough. For example, a stored DAWritable tested with DAWritable gives
      // true, and a stored None gives false.
      return ( (base.Value & flag) != 0 ) ? true : false;
    }

    public virtual bool IsDAWritable
    {
      get { return DynamicFlagState( EBasicDataObjectFlags.DAWritable ); }
    }

    public virtual bool IsNotApplicable
    {
      get { return DynamicFlagState( EBasicDataObjectFlags.NotApplicable ); }
    }

    public virtual bool IsApplicable
    {
      // The exact complement of the NotApplicable bit. It calls DynamicFlagState directly, so
      // overriding IsNotApplicable does not change this result.
      get { return (! DynamicFlagState( EBasicDataObjectFlags.NotApplicable )); }
    }
    #endregion

    #region IBasicDataObjectFlagsValue Members Implementation

    /// <summary>
    /// True when the two flag sets share at least one set bit. other must be non-null and a
    /// BasicDataObjectFlagsValue; any other implementation fails the contract assertion.
    /// </summary>
    bool IBasicDataObjectFlagsValue.TestBinaryAnd( IBasicDataObjectFlagsValue other )
    {
      DbC.RequireParameterNotNull( this, other );

      BasicDataObjectFlagsValue typedOther = other as BasicDataObjectFlagsValue;

      DbC.Assert( this, typedOther != null, "incompatible data type!" );

      return ((base.Value & typedOther.Value) != 0) ? true : false;
    }

    IBasicDataObjectFlagsValue IBasicDataObjectFlagsValue.Clone()
    {
      // Delegates to the inherited Clone and casts its result back to the interface.
      return (IBasicDataObjectFlagsValue) Clone();
    }
    #endregion

    #region BrinoLinValue Memebers

    public override object Deserialize( System.Xml.XmlElement e )
    {
      // The base class parses the element into the enum value, and wrapping it here returns an
      // instance of this concrete type.
      return new BasicDataObjectFlagsValue( base.DeserializeInternal( e ) );
    }

    #endregion

    #region Public static ValueType instances
    
    /// <summary>
    /// Shared instance with no flags set; use it in place of the disabled parameterless
    /// constructor.
    /// </summary>
    public static readonly BasicDataObjectFlagsValue DefaultInstance =
      new BasicDataObjectFlagsValue( EBasicDataObjectFlags.None );   
    #endregion
  }
}
