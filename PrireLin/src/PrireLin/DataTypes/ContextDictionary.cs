using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

namespace PrireLin.DataTypes
{
	/// <summary>
	/// Represents a context dictionary. Can be used as generic equivalent to HashTable.
	/// </summary>
	[Serializable]
	public class ContextDictionary : HybridDictionary
	{
		/// <summary>
		/// Copies the entries of the argument.
		/// </summary>
		public ContextDictionary( IDictionary other )
		{
			foreach (DictionaryEntry pair in other)
				this.Add(pair.Key, pair.Value);
		}
		/// <summary>
		/// Creates an empty dictionary.
		/// </summary>
		public ContextDictionary() {}

		/// <summary>
		/// XOR over keys and values ignores enumeration order, so dictionaries holding equal
		/// entries give equal hashes. Example: {a=1,b=2} and {b=2,a=1} both give
		/// Count.GetHashCode() ^ h(a) ^ h(1) ^ h(b) ^ h(2).
		/// </summary>
		public override int GetHashCode()
		{
			int result = this.Keys.Count.GetHashCode();
			foreach (DictionaryEntry pair in this)
			{
				if (pair.Key != null)
					result ^= pair.Key.GetHashCode();
				if (pair.Value != null)
					result ^= pair.Value.GetHashCode();
			}
			return result;
		}

		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals( this, obj ))
				return true;

			IDictionary other = obj as IDictionary;
			// An exact runtime type match is required, so a subclass or a plain Hashtable with the
			// same entries is never equal.
			if (other == null || this.GetType() != other.GetType())
				return false;

			// at this point we are sure that we compare 2 dictionaries of the same type
			if (this.Keys.Count != other.Keys.Count)
				return false;

			foreach (DictionaryEntry pair in this)
			{
				object a = pair.Value;
				object b = other[pair.Key];

				if (a != null || b != null)
				{
					if (object.Equals( a, b ))
						continue;
					else
						return false;
				}
				else // this.value == null and other.value == null
				{
					// A missing key also reads back as null, so Contains separates a stored null
					// from an absent key.
					if (other.Contains(pair.Key)==false)
						return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			foreach (DictionaryEntry pair in this)
			{
				if (sb.Length != 0)
					sb.Append(", ");
				// Null keys are excluded; null values print as "null".
				sb.Append(pair.Key.ToString());
				sb.Append("=");
				string valueString = "null";
				if (pair.Value != null)
					valueString = pair.Value.ToString();
				sb.Append(valueString);
			}
			return sb.ToString();
		}
	}
}
