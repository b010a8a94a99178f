/*
 * Field attribute that passes a DoubleValue built from the given double to the default-initializer
 * base class. AllowMultiple is false, so a field can carry at most one.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
  public sealed class DoubleDefaultAttribute : BasicDefaultInitializerAttributeBase
  {
    public
      DoubleDefaultAttribute( double value )
      : base( new DoubleValue( value ) )
    {
    }
  }
}
