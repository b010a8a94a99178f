using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace PrireLin.Infrastructure.Helper
{
	/// <summary>
	/// StringStack implements a simple stack of strings.
	/// </summary>
	public class StringStack : ICollection, ICloneable
	{
		#region Global Declarations

		/// <summary>
		/// Items 0 to _size-1 are live, with 0 the bottom and _size-1 the top. Slots from _size
		/// upward stay null, because Pop and Clear null them and a grown array starts empty.
		/// </summary>
		private string[] _stringItems;
		private int _size;
		/// <summary>
		/// Bumped by Push, Pop and Clear, and enumerators compare it to detect changes. The indexer
		/// setter leaves it alone, so overwriting an item does not invalidate a running
		/// enumeration.
		/// </summary>
		private int _version;
		private const int DefaultCapacity = 10;

		/// <summary>
		/// StringStackEnumerator implements C#'s IEnumerator interface
		/// for the StringStack class. Using C#'s "foreach" statement will
		/// use this enumerator to iterate through the stack in
		/// topmost to bottom order.
		/// </summary>
		private sealed class StringStackEnumerator : IEnumerator, ICloneable
		{
			#region Global Declarations

			private readonly StringStack _stringStack;
			/// <summary>
			/// -2 means not started, -1 means finished, and 0 or more is the position of Current.
			/// </summary>
			private int _index;
			private readonly int _version;
			private string _currentStringItem;

			#endregion

			#region Constructors

			internal StringStackEnumerator(StringStack stringStack)
			{
				_stringStack = stringStack;
				// Snapshot of the stack version. Any Push, Pop or Clear after this makes MoveNext
				// and Reset throw.
				_version = _stringStack._version;
				_index = -2;
				_currentStringItem = null;
			}

			#endregion

			#region Implementations from IEnumerator

			/// <summary>
			/// Returns the value of the current of element in the enumeration.
			/// </summary>
			public object Current
			{
				get
				{
					if (_index == -2)
						throw new InvalidOperationException("Enumeration nor started yet!");
					if (_index == -1)
						throw new InvalidOperationException("Enumeration completely enumerated. Call Reset() to restart enmerating!");
					return _currentStringItem;
				}
			}

			/// <summary>
			/// Moves to the next element in the enumeration.
			/// 
			/// In order to help avoiding unexpected behaviour, the
			/// enumerator can only be used until a StringStack has been
			/// changed. However in this case a InvalidOperationException
			/// is thrown.
			/// 
			/// After an enumerator has been initialized, the first call to
			/// MoveNext() will point Current to the top stack element. The first call to
			/// MoveNext() returns false if no element has been added to the
			/// StringStack.
			/// 
			/// MoveNext() should only be used if the enumerator
			/// is not yet started (initialized) or its passes are completed. To resume
			/// enumerating, use the Reset() method and call MoveNext()
			/// afterwards. 
			/// </summary>
			/// <returns>true if Current is set to the next element, false if
			/// the process has reached the end</returns>
			public bool MoveNext()
			{
				if (_version != _stringStack._version)
					throw new InvalidOperationException("Further enumerating not possible because the assigned StringStack has changed!");

				bool returnValue = false;
				// The first call starts at the top. An empty stack gives -1 at once, so MoveNext
				// returns false and Current throws.
				if (_index == -2)
					// initialized state, start with topmost element
					_index = _stringStack._size - 1;
				else
				{
					// Once -1 is reached it stays there, so further calls keep returning false
					// until Reset. Example: with three items the index runs 2, 1, 0, then -1.
					if (_index >= 0)
						// decrement index
						_index--;
				}
				if (_index >= 0)
				{
					// enumerate elements from top to bottom
					_currentStringItem = _stringStack[_index];
					returnValue = true;
				}
				else
				{
					// bottom reached, enumerating completed
					_currentStringItem = null;
				}

				return returnValue;
			}

			/// <summary>
			/// Resets the enumerator to its passive state.
			/// 
			/// Calling Reset() resets the enumerator back to the initial
			/// passive state. MoveNext() has to be called again to
			/// start iterating the StringStack. The first call to
			/// MoveNext() after calling Reset() points Current
			/// to the first element.
			/// 
			/// This method is required by the IEnumerator interface.
			/// </summary>
			public void Reset()
			{
				// Reset also refuses after a change, so a stale enumerator cannot be revived;
				// GetEnumerator has to be called again.
				if (_version != _stringStack._version)
					throw new InvalidOperationException("Further enumerating not possible because the assigned StringStack has changed!");

				_index = -2;
				_currentStringItem = null;
			}

			#endregion

			#region Implementations from ICloneable

			/// <summary>
			/// Returns a clone of this StringStackEnumerator instance. Thus, the cloned
			/// StringStackEnumerator has a shallow copy of the wrapped StringStack.
			/// 
			/// Since shallow copies keep object references and not clone objects themselves,
			/// the cloned StringStackEnumerator has its own index, version and element
			/// variables but references to the same StringStack.
			/// </summary>
			/// <returns>A clone (shallow-copy) of this StringStackEnumerator</returns>
			public object Clone()
			{
				// The copy shares the stack and the version snapshot but advances on its own.
				return MemberwiseClone();
			}

			#endregion
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor: Initializes the Stack to default size.
		/// </summary>
		public StringStack() : this(DefaultCapacity) {}

		/// <summary>
		/// Constructor: Initializes a new Stack, copies the elements from
		/// the specified collection to the new Stack, and sorts the elements
		/// (only if the collections is not empty) from top to
		/// bottom in the same order as the enumerator of the source collection
		/// returns them.
		/// 
		/// If the source collection has any other element object than a string,
		/// exceptions may occur on trying to use the new stack immediately
		/// or on converting the stack to its string array or string format.
		/// 
		/// Thus, this constructor should not be used to copy another StringStack since
		/// its elements are not stored on top of the new stack and thus can be
		/// iterated in the wrong order.
		/// </summary>
		/// <param name="collection">
		/// The collection to copy elements from.
		/// </param>
		public StringStack(ICollection collection) : this(collection == null ? 0 : collection.Count)
		{

			// This check runs only after the chained constructor. A null collection is mapped to
			// capacity 0 there, so that call does not throw first.
			if (collection == null)
				throw new ArgumentNullException("collection");
			IEnumerator enumerator = collection.GetEnumerator();
			// Items are pushed in enumeration order, so the last one enumerated becomes the top.
			// Example: a list {"a","b","c"} gives Peek() == "c". Every element goes through
			// ToString(), so a null element throws NullReferenceException.
			while (enumerator.MoveNext())
				Push(enumerator.Current.ToString());
		}

		/// <summary>
		/// Constructor: Initializes the Stack to a specified initial capacity.
		/// </summary>
		public StringStack(int initialCapacity)
		{
			// Zero is allowed and, like any value below DefaultCapacity, rounded up: 0 or 3 gives
			// an array of 10, while 25 stays 25.
			if (initialCapacity < 0)
				throw new ArgumentOutOfRangeException("initialCapacity");
			if (initialCapacity < DefaultCapacity)
				initialCapacity = DefaultCapacity;
			_stringItems = new string[initialCapacity];
			_size = 0;
			_version = 0;
		}

		#endregion

		#region Implementations for ICollection

		/// <summary>
		/// Number of elements in the stack.
		/// </summary>
		public virtual int Count
		{
			get { return _size; }
		}

		/// <summary>
		/// Indicates thread safety
		/// </summary>
		public virtual bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// The returned object can be used as a lock for thread synchronization.
		/// </summary>
		public virtual object SyncRoot
		{
			get { return this; }
		}

		/// <summary>
		/// Copies all elements to an array
		/// </summary>
		/// <remarks>
		/// The elements are copied to the target array in bottom-to-top
		/// order (bottom first).<p>
		/// If the target array is not a string array, the elements are copied
		/// using Array.SetValue(), which raises an exception if the target
		/// element type cannot hold a string.
		/// </remarks>
		public virtual void CopyTo(System.Array array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (array.Rank != 1)
				throw new ArgumentException("Multi-dimensional arrays as target array are not supported!");
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", "index has to be greater or equal to zero!");
			// Written as a subtraction so no index + size sum can overflow. Example: length 10 and
			// index 7 leave room for at most 3 items.
			if (array.Length - index < _size)
				throw new ArgumentException("Size of target array has to be greater or equal to this stack!");

			if (array is string[])
			{
				string[] targetArray = (string[]) array;
				for (int i = 0; i < _size; i++)
					targetArray[index + i] = _stringItems[i];
			}
			else
			{
				// Array.SetValue() may raise an InvalidCastException if the target array type cannot
				// be set with the source data (string).
				for (int i = 0; i < _size; i++)
					array.SetValue(_stringItems[i], index + i);
			}
		}

		/// <summary>
		/// Copies all elements to an array in reverse order
		/// </summary>
		/// <remarks>
		/// The elements are copied to the target array in top-to-bottom
		/// order (top first), the same order as the enumerator returns them.<p>
		/// If the target array is not a string array, the elements are copied
		/// using Array.SetValue(), which raises an exception if the target
		/// element type cannot hold a string.
		/// </remarks>
		public virtual void CopyToReversed(System.Array array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (array.Rank != 1)
				throw new ArgumentException("Multi-dimensional arrays as target array are not supported!");
			if (index < 0)
				throw new ArgumentOutOfRangeException("index", "index has to be greater or equal to zero!");
			if (array.Length - index < _size)
				throw new ArgumentException("Size of target array has to be greater or equal to this stack!");

			if (array is string[])
			{
				string[] targetArray = (string[]) array;
				// Reads from the top down: items {"a","b","c"} (bottom first) arrive in the target
				// as "c","b","a".
				for (int i = 0; i < _size; i++)
					targetArray[index + i] = _stringItems[_size - i - 1];
			}
			else
			{
				// Array.SetValue() may raise an InvalidCastException if the target array type cannot
				// be set with the source data (string).
				for (int i = 0; i < _size; i++)
					array.SetValue(_stringItems[_size - i - 1], index + i);
			}
		}

		#endregion

		#region Implementation from ICloneable

		/// <summary>
		/// Returns a shallow copy (strings are copied by reference) of this StringStack object.
		/// 
		/// Changes to the cloned StringStack object will not affect this StringStack,
		/// but changes to the referred string objects will also be affect the respective strings in 
		/// this StringStack.
		/// </summary>
		/// <returns>A shallow copy of this StringStack object</returns>
		public virtual object Clone()
		{
			// The capacity is at least _size and at least DefaultCapacity, so the copy below fits.
			StringStack copiedStringStack = new StringStack(_size);
			copiedStringStack._size = _size;

			System.Array.Copy(_stringItems, 0, copiedStringStack._stringItems, 0, _size);
			// Copying the version is harmless, because each enumerator compares only with the
			// stack it was created from.
			copiedStringStack._version = _version;
			return copiedStringStack;
		}

		#endregion

		#region Access to StringStack's Strings by index

		/// <summary>
		/// Gets/Sets a string of a given index
		/// </summary>
		/// <param name="index">index: 0 based, 0 = bottom element</param>
		/// <returns>the string of the given index</returns>
		public string this[int index]
		{
			get
			{
				// Index 0 is the bottom, unlike Peek, which reads the top. The valid range is 0 to
				// Count-1.
				if (index < 0 || index >= _size)
					throw new ArgumentOutOfRangeException("index", "index has to be greater or equal to zero and below stack size!");
				return _stringItems[index];
			}
			set
			{
				if (index < 0 || index >= _size)
					throw new ArgumentOutOfRangeException("index", "index has to be greater or equal to zero and below stack size!");

				_stringItems[index] = value;
			}
		}

		#endregion

		#region Clear, Concatenate, Contains, GetEnumerator, Peek, Pop, Push, ToArray and ToArrayReversed methods

		/// <summary>
		/// Clears all elements of the StringStack, more formally this methods sets
		/// each element to null.
		/// 
		/// Finally, the stack's count (Count property) will return zero.
		/// </summary>
		public virtual void Clear()
		{
			// Only the used part is cleared, and the array keeps its grown capacity. The version
			// changes even when the stack was already empty.
			System.Array.Clear(_stringItems, 0, _size);
			_size = 0;
			_version++;
		}

		/// <summary>
		/// Concatenates all elements in this StringStack to a string separated by the given
		/// seperator. The returned string has the form "string1seperatorstring2seperator...seperator_string_size".
		/// 
		/// Null strings are converted to empty strings.
		/// </summary>
		/// <param name="seperator">Seperator used for concatenating</param>
		/// <returns>Concatenated string</returns>
		public virtual string Concatenate(char seperator)
		{
			return Concatenate(seperator.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Concatenates all elements in this StringStack to one string separated by the given
		/// seperator. The returned string has the form "string1seperatorstring2seperator...seperator_string_size".
		/// 
		/// Null strings are converted to empty strings.
		/// </summary>
		/// <param name="seperator">Seperator used for concatenating</param>
		/// <returns>Concatenated string</returns>
		public virtual string Concatenate(string seperator)
		{
			StringBuilder concatenatedString = new StringBuilder();
			// An empty stack yields "". Items run bottom to top, and a null item appends nothing,
			// so it shows as an empty field. Example: {"a", null, "b"} with "," gives "a,,b".
			if (_size > 0)
			{
				// Every item is followed by the separator and the last separator is cut off
				// afterwards. seperator.Length is read only when the stack has items.
				for (int i = 0; i < _size; i++)
				{
					concatenatedString.Append(_stringItems[i]);
					concatenatedString.Append(seperator);
				}
				// remove last seperator;
				concatenatedString.Remove(concatenatedString.Length - seperator.Length, seperator.Length);
			}
			return concatenatedString.ToString();
		}

		/// <summary>
		/// Determines wether a string item is part of the stack. The elements are searched
		/// from top to bottom.
		/// 
		/// The null references are seen as identical.
		/// </summary>
		/// <param name="stringItem">string to search</param>
		/// <returns>true if the give string is contained in this stack; otherwise false</returns>
		public virtual bool Contains(string stringItem)
		{
			// string == compares by value, not by reference, and a null argument matches a null
			// item.
			for (int i = _size - 1; i >= 0; i--)
				if (_stringItems[i] == stringItem)
					return true;
			return false;
		}

		/// <summary>
		/// Returns an IEnumerator for this StringStack object.
		/// 
		/// Enumeration order is from top to bottom.
		/// </summary>
		/// <returns>The enumerator for this StringStack</returns>
		public virtual IEnumerator GetEnumerator()
		{
			return new StringStackEnumerator(this);
		}

		/// <summary>
		/// Returns the element on top of the stack without altering the stack.
		/// </summary>
		public virtual string Peek()
		{
			if (_size == 0)
				throw new InvalidOperationException("Stack is empty!");
			return _stringItems[_size - 1];
		}

		/// <summary>
		/// Returns the element on top of the stack and removes it from the stack.
		/// </summary>
		public virtual string Pop()
		{
			if (_size == 0)
				throw new InvalidOperationException("Stack is empty!");
			_version++;
			_size--;
			string removedString = _stringItems[_size];
			// The slot is cleared so the array no longer keeps the popped string alive.
			_stringItems[_size] = null;
			return removedString;
		}

		/// <summary>
		/// Puts a string StringItem on top of the stack.
		/// </summary>
		/// <param name="stringItem">The object to push on the stack.
		/// </param>
		public virtual void Push(string stringItem)
		{
			// A full array doubles, so 10 slots become 20, then 40. Existing items keep their
			// indices.
			if (_size == _stringItems.Length)
			{
				string[] newArray = new string[2 * _stringItems.Length];
				System.Array.Copy(_stringItems, 0, newArray, 0, _size);
				_stringItems = newArray;
			}
			_stringItems[_size] = stringItem;
			_size++;
			_version++;
		}

		/// <summary>
		/// Copies the Stack to a new array, elements are copied to the 
		/// new array in bottom-to-top order (bottom first).
		/// 
		/// This is the same as calling stackstring.CopyTo(thestringarray, 0), but there is
		/// no need to pass an array and an index, since the returned array is newly created.
		/// </summary>
		/// <returns>A string array containing copies of the stack's elements.</returns>
		public virtual string[] ToArray()
		{
			string[] arrayToReturn = new string[_size];
			// Bottom first, the same order as CopyTo and the indexer.
			System.Array.Copy(_stringItems, arrayToReturn, _size);
			return arrayToReturn;
		}

		/// <summary>
		/// Copies the Stack to a new array, elements are copied to the 
		/// new array in top-to-bottom order (top first), the same order
		/// as the enumerator returns them.
		/// 
		/// This is the same as calling stackstring.CopyToReversed(thestringarray, 0), but there is
		/// no need to pass an array and an index, since the returned array is newly created.
		/// </summary>
		/// <returns>A string array containing the stack's elements, topmost first.</returns>
		public virtual string[] ToArrayReversed()
		{
			// Top first, the same order as the enumerator.
			string[] arrayToReturn = new string[_size];
			for (int i = 0; i < _size; i++)
				arrayToReturn[i] = _stringItems[_size - i - 1];
			return arrayToReturn;
		}

		#endregion
	}
}
