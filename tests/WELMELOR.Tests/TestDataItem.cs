/*
 * Keeps an in-memory tree of named items for tests, each with a settable value and child items.
 * AddItem builds a child of the same type, appends it and marks the parent changed, while GetItem
 * and RemoveItem match children by exact name. The change event drops its handlers, and Clone
 * throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PWID.EventArgs;
using PWID.Interfaces;

namespace WELMELOR.Tests
{
    /// <summary>An item of the project database (as 027's clsPersistentDataItem keeps them): name, value, child items.</summary>
    public sealed class TestDataItem : IQuaneVelPersistentDataItem
    {
        private readonly List<IQuaneVelPersistentDataItem> m_Items = new List<IQuaneVelPersistentDataItem>();

        public TestDataItem(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public IQuaneVelPersistentDataItem AddItem(string name, object initialvalue)
        {
            var item = new TestDataItem(name, initialvalue);
            m_Items.Add(item);
            // Changed is set only here; RemoveItem and writes to Value leave it as it is.
            Changed = true;
            return item;
        }

        public bool Changed { get; private set; }
        public event EventHandler<QuaneVelEventBaseArgs> ChangedEvent { add { } remove { } }
        public IQuaneVelPersistentDataItem Clone() => throw new NotSupportedException();
        /// <summary>
        /// Names may repeat: Find returns the first match, or null when there is none.
        /// </summary>
        public IQuaneVelPersistentDataItem GetItem(string name) => m_Items.Find(i => i.Name == name);
        public ReadOnlyCollection<IQuaneVelPersistentDataItem> Items => m_Items.AsReadOnly();
        public string Name { get; }
        public bool RemoveItem(string name) => m_Items.RemoveAll(i => i.Name == name) > 0;
        public object Value { get; set; }
    }
}
