// Stand-in for the FDT 2 core library: Fdt.FdtDatatype<T>, the base of its data types, and the
// exceptions its checks throw (Fdt.VerifyException, Fdt.FdtInvalidValueException).
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Fdt
{
    /// <summary>
    /// Base of the FDT data types. <see cref="Verify"/> checks that every data member marked
    /// IsRequired holds a value; types add their own rules by overriding it.
    /// </summary>
    [DataContract]
    public abstract class FdtDatatype<T> where T : FdtDatatype<T>
    {
        public virtual void Verify()
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                DataMemberAttribute member = (DataMemberAttribute)Attribute.GetCustomAttribute(property, typeof(DataMemberAttribute));
                if (member != null && member.IsRequired && property.GetIndexParameters().Length == 0 && property.GetValue(this, null) == null)
                {
                    throw new VerifyException(property.Name + " Property is required, but is null");
                }
            }
        }
    }

    /// <summary>
    /// Thrown when a data type does not satisfy its rules.
    /// </summary>
    public class VerifyException : Exception
    {
        public VerifyException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when a value has no valid meaning for the operation asked of it.
    /// </summary>
    public class FdtInvalidValueException : Exception
    {
        public FdtInvalidValueException(string message)
            : base(message)
        {
        }
    }
}
