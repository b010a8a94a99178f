/*
 * Wraps an object array as a CoDIAValue; Value and BoxedValue return the stored array itself, and
 * its elements become the base class's hash fields.
 */
using BrinoLin.BasicDataTypes;
using System.Collections;

namespace PrireLin.Frameworks.DataObjects
{
    internal class ObjectArrayValue : CoDIAValue
    {
        private object[] _value;

        public ObjectArrayValue()
            : base()
        {
            _value = new object[0];
        }

        public ObjectArrayValue(object[] value)
            : base()
        {
            Value = value;
        }

        public object[] Value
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
            // An empty array adds its type instead, so it still yields one hash field; an array of
            // two elements adds two fields, in order.
            if (_value.Length == 0)
                customHashFields.Add(typeof(ObjectArrayValue));
            else
                customHashFields.AddRange(_value);
        }
    }
}
