using System;
using System.Collections;
using System.Collections.Specialized;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
    /// <summary>
    /// Value of a record data object: the values of its members by member name (or member path), in the
    /// order they were added, so that writing the entries back visits the members in record order.
    /// </summary>
    [Serializable]
    public class RecordValue : CoDIAValue
    {
        private readonly OrderedDictionary _value;

        public RecordValue()
        {
            _value = new OrderedDictionary();
        }

        public RecordValue(OrderedDictionary value)
        {
            _value = value;
        }

        /// <summary>
        /// The member values (keys: member names as strings; values: <see cref="CoDIAValue"/>), in record order.
        /// </summary>
        public OrderedDictionary Value
        {
            get { return _value; }
        }

        public override object BoxedValue
        {
            get { return _value; }
        }

        public void Add(string memberName, CoDIAValue memberValue)
        {
            _value.Add(memberName, memberValue);
        }

        public override object Clone()
        {
            RecordValue clone = new RecordValue();
            foreach (DictionaryEntry entry in _value)
            {
                CoDIAValue memberValue = entry.Value as CoDIAValue;
                clone.Add((string)entry.Key, memberValue == null ? null : (CoDIAValue)memberValue.Clone());
            }
            return clone;
        }

        /// <summary>
        /// Two record values are equal when they hold the same members with equal values in the same order.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            foreach (DictionaryEntry entry in _value)
            {
                customHashFields.Add(entry.Key);
                customHashFields.Add(entry.Value);
            }
        }
    }
}
