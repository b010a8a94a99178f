/*
 * Holds one Type, fixed when the object is built and read-only afterwards.
 */
using System;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data
{
  public class clsSupportedType
  {
    public readonly Type Type;

    public clsSupportedType(Type type) { this.Type = type; }
  }
}
