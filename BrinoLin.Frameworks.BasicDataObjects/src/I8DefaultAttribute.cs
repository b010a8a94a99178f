/*
 * Field attribute that hands an I8Value built from the given sbyte to the default-initializer
 * base, at most one per field.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
    [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
    public sealed class I8DefaultAttribute: BasicDefaultInitializerAttributeBase
    {
      public I8DefaultAttribute( sbyte value )
        : base( new I8Value( value ) )
      {
      }
    }
}
