/*
 * Declares the attribute type the C# compiler applies to extension methods, their classes and
 * their assembly.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ExtensionAttribute : Attribute
    {
        #region ctor
        public ExtensionAttribute()
        {
        }
        #endregion // ctor
    }
}
