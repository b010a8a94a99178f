/*
 * Wraps any single object as a CoDIAValue; Value and BoxedValue return the stored reference, and
 * that reference is the only hash field.
 */
using BrinoLin.BasicDataTypes;
using System.Collections;

namespace PrireLin.Frameworks.DataObjects
{
    internal class ObjectValue : CoDIAValue
    {
        private object _value = null;

        public ObjectValue() : base()
        {
        }

        public ObjectValue(object value)
            : base()
        {
            Value = value;
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override object BoxedValue
        {
            get { return _value; }
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // A null value is added as a null entry rather than skipped.
            customHashFields.Add(_value);
        }
    }
}
