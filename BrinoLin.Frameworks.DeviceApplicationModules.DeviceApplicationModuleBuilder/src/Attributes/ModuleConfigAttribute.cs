/*
 * Declares an assembly-level attribute, which may be applied more than once, that records a
 * configuration key with an optional value and an optionality flag, and orders instances by key.
 */
using System;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes
{
    [AttributeUsageAttribute(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ModuleConfigAttribute : CoDIAModuleAttribute, IComparable
    {
        public readonly string Key;
        public readonly string Value;
        public readonly bool IsOptional;

        public ModuleConfigAttribute(string key)
            : this(key, false)
        {
        }

        public ModuleConfigAttribute(string key, bool isOptional)
        {
            Key = key;
            Value = null;
            IsOptional = isOptional;
        }

        /// <summary>
        /// Supplying a value always marks the entry as optional.
        /// </summary>
        public ModuleConfigAttribute(string key, string value)
        {
            Key = key;
            Value = value;
            IsOptional = true;
        }

        public int CompareTo(object obj)
        {
            var that = obj as ModuleConfigAttribute;
            // Null or any other type returns -1, so this instance sorts before it.
            if (that == null) return -1;

            // Ordinal comparison is case-sensitive, so "B" sorts before "a".
            return string.CompareOrdinal(Key, that.Key);
        }
    }

}
