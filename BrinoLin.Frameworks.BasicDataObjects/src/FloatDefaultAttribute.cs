/*
 * Field attribute that passes a FloatValue built from the given float to the default-initializer
 * base class. AllowMultiple is false, so a field can carry at most one.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
  [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
  public sealed class FloatDefaultAttribute : BasicDefaultInitializerAttributeBase
  {
    public
      FloatDefaultAttribute( float value )
      : base( new FloatValue( value ) )
    {
    }
  }
}
