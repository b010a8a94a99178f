/*
 * An exception that carries its message together with the list of validation error strings, which
 * the ErrorList property exposes after it is thrown.
 */
using System;
using System.Collections.Generic;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Exceptions
{
  public class clsXSDValidationException : Exception
  {
    public clsXSDValidationException(string message, IList<string> errorlist) : base(message) { this.ErrorList = errorlist; }
    public IList<string> ErrorList { get; private set; }
  }
}
