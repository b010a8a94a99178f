/*
 * Field attribute that hands an I32Value built from the given int to the default-initializer base,
 * at most one per field.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
  public sealed class I32DefaultAttribute : BasicDefaultInitializerAttributeBase
  {
    public
      I32DefaultAttribute( int value )
      : base( new I32Value( value ) )
    {
    }
  }
}
