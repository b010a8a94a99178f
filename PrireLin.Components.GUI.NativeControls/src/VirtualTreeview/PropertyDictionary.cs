using System;
using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview
{
    /// <summary>
    /// The custom string properties of a tree node or node template, kept in the order they were
    /// added (they are serialized as XML attributes in that order).
    /// </summary>
    public class PropertyDictionary : IEnumerable
    {
        /// <summary>One named property.</summary>
        public class PropertyDictionaryEntry
        {
            private string name;
            private string value;

            public PropertyDictionaryEntry(string name, string value)
            {
                this.name = name;
                this.value = value;
            }

            public string Name
            {
                get { return name; }
            }

            public string Value
            {
                get { return value; }
                internal set { this.value = value; }
            }
        }

        private List<PropertyDictionaryEntry> entries = new List<PropertyDictionaryEntry>();

        /// <summary>Gets or sets a property value; getting a missing one gives null, setting adds it.</summary>
        public string this[string name]
        {
            get
            {
                PropertyDictionaryEntry entry = Find(name);
                return entry == null ? null : entry.Value;
            }
            set
            {
                PropertyDictionaryEntry entry = Find(name);
                if (entry == null)
                    entries.Add(new PropertyDictionaryEntry(name, value));
                else
                    entry.Value = value;
            }
        }

        public int Count
        {
            get { return entries.Count; }
        }

        public void Add(string name, string value)
        {
            if (Find(name) != null)
                throw new ArgumentException("A property named '" + name + "' already exists.", "name");
            entries.Add(new PropertyDictionaryEntry(name, value));
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        public void Remove(string name)
        {
            PropertyDictionaryEntry entry = Find(name);
            if (entry != null)
                entries.Remove(entry);
        }

        public IEnumerator GetEnumerator()
        {
            // A copy, so that entries may be removed while enumerating.
            return new List<PropertyDictionaryEntry>(entries).GetEnumerator();
        }

        private PropertyDictionaryEntry Find(string name)
        {
            foreach (PropertyDictionaryEntry entry in entries)
                if (entry.Name == name)
                    return entry;
            return null;
        }
    }
}
