/*
 * Holds a field's multiplicity and an optional additional context key for container arrays; the
 * values are only stored here and read back.
 */
using System;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Field,
        AllowMultiple=false)]
    public sealed class DataObjectContainerArrayAttribute : Framework.DataObjectFrameworkAttributeBase
    {
        private int _multiplicity;
		private string _additionalContextKey;

        public DataObjectContainerArrayAttribute(int multiplicity)
        {
            _multiplicity = multiplicity;
        }
		
		public DataObjectContainerArrayAttribute(int multiplicity, string additionalContextKey)
		{
			_multiplicity = multiplicity;
			_additionalContextKey = additionalContextKey;
		}

        public int Multiplicity
        {
            get { return _multiplicity; }
        }

        public string AdditionalContextKey
        {
            // An empty key is reported as null, as is the key left unset by the one-argument
            // constructor, so callers only need to test for null.
            get { return _additionalContextKey == String.Empty ? null : _additionalContextKey; }
        }
    }
}
