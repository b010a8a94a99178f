/*
 * Wraps an exception with a label for where it happened, building the message from both and
 * keeping the original as InnerException.
 */
using System;

namespace SOLRIREL.UpdateManager.Serializer.Classes
{
  internal class clsServerException : Exception
  {
    public clsServerException(string errorplace, Exception exception) : base("Errorplace: <" + errorplace + "> Message: <" + exception.Message + ">", exception) { this.ErrorPlace = errorplace; }

    /// <summary>
    /// Errorplace.
    /// </summary>
    public string ErrorPlace { get; private set; }
  }
}
