/*
 * Exception type marking the program's own reportable errors, so handlers can tell them apart from
 * others.
 */
using System;

namespace QuaneVel.Classes
{
    class InternalException : Exception
    {
        public InternalException(string message) : base(message) { }
        public InternalException(string message, Exception innerexception) : base(message, innerexception) { }
    }
}
