using System;

using PrireLin;
using PrireLin.Infrastructure;

using PrireLin.Infrastructure.Helper;

using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// A class representing a system wide unique reference to a data object, don't confuse it with
    /// an instance of a class (in the OOP sense).
    /// </summary>
    /// <remarks>
    /// <para>A DataPath reference data objects, not instances of classes as understood in object oriented programming.</para>
    /// <para>A DataPath consists of a list of strings with two special exceptions</para>
    /// <para>-It can start with a server specifier ending with a <tt>':'</tt> character. Then the reference is server relative, otherwise it is server independent.</para>
    /// <para>-It can contain two special strings <tt>'$'</tt> as the first element and an unlimited number of strings <tt>'^'</tt> within it.<br/>
    /// Then it is relative to the preceding element within the datapath. If there is no preceding elemen, it is relative to its owner.</para>
    /// <para>For instance the string <tt>'DataFrame:Field2.Field3.^.6.Field5'</tt> would result in the server 'DataFrame' and the elements<br/>
    /// ['Field2', 'Field3', '^', '6', 'Field5'].</para>
    /// </remarks>
    /// <example>
    /// <para>A simple example construct a new DataPath object</para>
    /// <code>
    /// DataPath dataPath = new DataPath("DataFrame:Field2");
    /// dataPath = dataPath.Append("Field3.^").Append("6").Append("Field5");
    /// </code>
    /// <para>The two last lines of the code cane be combined as follows</para>
    /// <code>
    /// dataPath = dataPath.Append("Field3.^.6.Field5");
    /// </code>
    /// <para>Both create the same sequence of elements shown above.</para>
    /// </example>
    [System.ComponentModel.TypeConverter(typeof(DataPathConverter))]
    public class DataPath : System.ICloneable
    {
        #region Constructors

        /// <summary>
        /// Creates a new empty DataPath, which semantics resolve to a path pointing to itself.
        /// </summary>
        public DataPath()
        {
        }

        /// <summary>
        /// Creates a new DataPath from the given string.
        /// The String is split appart in its elements and every element will be checked for being empty.
        /// </summary>
        /// <param name="dataPath">the datapath encapsulated By a single String</param>
        public DataPath(string dataPath)
        {
            // Null or empty input leaves the empty element array, so the result equals
            // DataPath.Empty.
            if (dataPath != null && dataPath.Length > 0)
            {
                // The string is split on '.' first, so only the first element is checked for a
                // server prefix; a ':' in a later element stays in that element.
                string[] resultValues = dataPath.Split('.');
                string[] parts = resultValues[0].Split(':');
                // Exactly one ':' splits off the server; "S:" gives an empty first element, which
                // the empty-element check below rejects.
                if (parts.Length == 2)
                {
                    this.server = parts[0];
                    resultValues[0] = parts[1];
                }
                else if (parts.Length > 2)
                {
                    throw new ArgumentException("Parameter is not a valid datapath! It must not have more than one server seperator character ':'", "dataPath");
                }

                foreach (string str in resultValues)
                {
                    if (String.IsNullOrEmpty(str))
                    {
                        throw new ArgumentException("Can not create a DataPath with empty elements inside!", "dataPath");
                    }
                }

                this.path = resultValues;
            }
        }

        /// <summary>
        /// Creates a new DataPath from the given string array.
        /// No detection of offsets as well as of relativeness is done with respect to the input values.
        /// The string array is just copied
        /// </summary>
        /// <param name="dataPath">an array of sequenced datapath elements</param>
        public DataPath(string[] dataPath)
        {
            // The array is kept as given, not copied, so a caller that changes it later changes
            // this path too.
            if (dataPath != null)
            {
                foreach (string str in dataPath)
                {
                    if (String.IsNullOrEmpty(str))
                    {
                        throw new ArgumentException("Can not create a DataPath with empty elements inside!", "dataPath");
                    }
                }

                this.path = dataPath;
            }
        }

        /// <summary>
        /// Creates a new server relative DataPath from the given string array.
        /// It behaves like the constructor taking a string array and a string after setting the server property.
        /// </summary>
        /// <param name="server">A relative existing name of a server to resolve the path</param>
        /// <param name="dataPath">an array of sequenced datapath elements relative to the given server</param>
        public DataPath(string server, string[] dataPath)
            : this(dataPath)
        {
            // A null server is stored as empty so ToString, Equals and GetHashCode can rely on a
            // non-null server.
            if (server == null)
            {
                this.server = string.Empty;
            }
            else
            {
                this.server = server;
            }
        }

        /// <summary>
        /// Creates a new DataPath out of a dataobject reference.
        /// </summary>
        /// <remarks>
        /// This constructor does not copy strings etc. because they are treated as immutable.
        /// </remarks>
        /// <param name="dataObjectReference"></param>
        public DataPath(DataObjectReferenceValue dataObjectReference)
        {
            if (dataObjectReference != null && dataObjectReference.Value != null)
            {
                //Because strings are immutable in .Net no copy of the elements are made.
                this.path = (string[])dataObjectReference.Value.Clone();
            }
        }

        /// <summary>
        /// Creates a new server relative DataPath out of a dataobject reference.
        /// It behaves like the constructor taking a data object reference after setting the server property.
        /// </summary>
        /// <remarks>
        /// This constructor does not copy strings etc. because they are treated as immutable.
        /// </remarks>
        /// <param name="server"></param>
        /// <param name="dataObjectReference"></param>
        public DataPath(string server, DataObjectReferenceValue dataObjectReference)
            : this(dataObjectReference)
        {
            if (server == null)
            {
                this.server = string.Empty;
            }
            else
            {
                this.server = server;
            }
        }
        #endregion

        #region Public Methods

        #region Plain DataPath operations

        /// <summary>
        /// Creates a new datapath by appending a new array of elements to the existing ones.
        /// </summary>
        /// <param name="dataPath">the array of datapath elements to be appended</param>
        /// <returns>the result of the Append operation</returns>
        public DataPath Append(string[] dataPath)
        {
            // The appended elements are not checked for '$' or '^'; they are resolved only later
            // by ResolveIndirections. The server of this path is kept.
            string[] newPath = new string[path.Length + dataPath.Length];

            Array.Copy(path, newPath, path.Length);
            Array.Copy(dataPath, 0, newPath, path.Length, dataPath.Length);

            return new DataPath(server, newPath);
        }

        /// <summary>
        /// Creates a new datapath by appending a new datapath object to the existing ones.
        /// </summary>
        /// <param name="dataPath">the datapath object to be appended</param>
        /// <returns>the result of the Append operation</returns>
        public DataPath Append(DataPath dataPath)
        {
            return Append(dataPath.path);
        }

        /// <summary>
        /// Creates a new datapath by appending a new string based datapath object to the existing ones.
        /// There is no server detection done!
        /// </summary>
        /// <param name="dataPath">the string representing the datapath to append</param>
        /// <returns>the result of the Append operation</returns>
        public DataPath Append(string dataPath)
        {
            // A server prefix in the string becomes this path's server only inside the temporary
            // path; Append(DataPath) takes just its elements, so the prefix is dropped.
            return Append(new DataPath(dataPath));
        }

        /// <summary>
        /// Creates a new datapath by inserting a new array of elements to the existing ones before the specified index.
        /// An index of 0 means inserting before the first element, an index of Length inserting after the last element.
        /// </summary>
        /// <param name="index">the index before which the array of elements is inserted</param>
        /// <param name="dataPath">the array of datapath elements to be inserted</param>
        /// <returns>the result of the Insert operation</returns>
        public DataPath Insert(int index, string[] dataPath)
        {
            // index may equal Length, which inserts at the end, the same as Append.
            if (index < 0 || index > path.Length)
            {
                throw new ArgumentException("Index is out of range!", "index");
            }

            string[] newPath = new string[path.Length + dataPath.Length];

            Array.Copy(path, newPath, index);
            Array.Copy(dataPath, 0, newPath, index, dataPath.Length);
            // The tail is moved after the inserted block, for example inserting ["X"] at 1 into
            // [A,B,C] gives [A,X,B,C].
            Array.Copy(path, index, newPath, index+dataPath.Length, path.Length-index);

            return new DataPath(server, newPath);
        }

        /// <summary>
        /// Creates a new datapath by inserting a new datapath object to the existing ones before the specified index.
        /// An index of 0 means inserting before the first element, an index of Length inserting after the last element.
        /// </summary>
        /// <param name="index">the index before which the datapath object is inserted</param>
        /// <param name="dataPath">the datapath object to be inserted</param>
        /// <returns>the result of the Insert operation</returns>
        public DataPath Insert(int index, DataPath dataPath)
        {
            return Insert(index, dataPath.path);
        }

        /// <summary>
        /// Creates a new datapath by inserting a new string based datapath object to the existing ones before the specified index.
        /// An index of 0 means inserting before the first element, an index of Length inserting after the last element.
        /// </summary>
        /// <param name="index">the index before which the string representing the datapath is inserted</param>
        /// <param name="dataPath">the string representing the datapath to insert</param>
        /// <returns>the result of the Insert operation</returns>
        public DataPath Insert(int index, string dataPath)
        {
            return Insert(index, new DataPath(dataPath));
        }

        /// <summary>
        /// Creates a new datapath by removing the element at the given index.
        /// </summary>
        /// <returns>the result of the Remove operation</returns>
        public DataPath Remove(int index)
        {
            if (index < 0 || index >= path.Length)
            {
                throw new ArgumentException("Index is out of range!", "index");
            }

            return Remove(index, 1);
        }

        /// <summary>
        /// Creates a new datapath by removing a number of elements at the given position.
        /// </summary>
        /// <returns>the result of the Remove operation</returns>
        public DataPath Remove(int index, int count)
        {
            // count is not checked for being negative; callers must pass a count of zero or more.
            if (index < 0 || index + count > path.Length)
            {
                throw new ArgumentException("Index + Count is out of range!", "index, count");
            }

            // For example Remove(1,2) on [A,B,C,D] copies A, then D, which gives [A,D].
            string[] newPath = new string[path.Length - count];

            Array.Copy(path, newPath, index);
            Array.Copy(path, index + count, newPath, index, path.Length - index - count);

            return new DataPath(server, newPath);
        }

        /// <summary>
        /// Creates a new datapath by replacing one element within the path by a new string.
        /// </summary>
        /// <param name="index">the index of the element to replace</param>
        /// <param name="newValue">the new value or element of the datapath</param>
        /// <returns>the result of the Replace operation</returns>
        public DataPath Replace(int index, string newValue)
        {
            if (index < 0 || index >= path.Length)
            {
                throw new ArgumentException("Index is out of range!", "index");
            }

            // The array is cloned because paths act as immutable values that other instances may
            // share.
            string[] newPath = (string[])path.Clone();
            newPath[index] = newValue;

            return new DataPath(server, newPath);
        }

        /// <summary>
        /// Creates a new datapath by replacing the first occurance of a given old string in the datapath elements.
        /// </summary>
        /// <param name="oldValue">the existing old value or element of the datapath</param>
        /// <param name="newValue">the new value or element of the datapath which should replace the old one</param>
        /// <returns>the result of the Replace operation if it was successfull otherwise the datapath itself</returns>
        public DataPath Replace(string oldValue, string newValue)
        {
            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] == oldValue)
                {
                    string[] newPath = (string[])path.Clone();
                    newPath[i] = newValue;

                    return new DataPath(server, newPath);
                }
            }

            // Returns this same instance when nothing matches, so callers can detect a no-op by
            // reference.
            return this;
        }
        #endregion

        #region Conversions

        /// <summary>
        /// Returns a data object reference value of this data path, a value which can directly be contained in a data object.
        /// </summary>
        /// <returns>A data object reference value containing the path's element</returns>
        public DataObjectReferenceValue GetDataObjectReferenceValue()
        {
            // The reference holds only the resolved elements; the server is not carried into it.
            return new DataObjectReferenceValue(ResolveIndirections());
        }

        /// <summary>
        /// Returns a data path equivalent to this one but containing no direction elements 
        /// </summary>
        /// <returns>A datapath with the same path but no direction elements any more</returns>
        public DataPath GetResolvedPath()
        {
            // The resolved path loses its server and is always server independent.
            return new DataPath(ResolveIndirections());
        }

        /// <summary>
        /// Returns a array of strings represnting all elements of this datapath
        /// </summary>
        /// <returns>all elements of this datapath in a string array</returns>
        public string[] GetPathParts()
        {
            return (string[])path.Clone();
        }

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// the server part of this datapath, empty if the path is server independent
        /// </summary>
        public string Server
        {
            get
            {
                return server;
            }
        }

        /// <summary>
        /// returns a single string as an element of the datapath
        /// </summary>
        public string this[int index]
        {
            get
            {
                if (index >= 0 && index < path.Length)
                {
                    return path[index];
                }
                else
                {
                    throw new ArgumentException("Index is out of range!", "index");
                }
            }
        }

        /// <summary>
        /// the number of elements in this datapath
        /// </summary>
        public int Length
        {
            get
            {
                return path.Length;
            }
        }

        /// <summary>
        /// indicator whether this datapath is the empty path
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (path.Length == 0);
            }
        }


        public static readonly DataPath Empty = new DataPath();

        #endregion

        #region Private Methods

        /// <summary>
        /// '$' drops everything before it, '^' pops the preceding element, and '^[id]' also moves
        /// that element's array index onto a later element that ends with the id. For example
        /// [A,B,^,C] gives [A,C].
        /// </summary>
        string[] ResolveIndirections()
        {
            //if there are not special tokens found return the path as it is
            int i = 0;
            for (; i < path.Length; i++)
            {
                if ((path[i].Length == 1 && path[i] == "$") || path[i].StartsWith("^"))
                {
                    break;
                }
            }
            // Without special tokens the internal array itself is returned, not a copy.
            if (i == path.Length)
            {
                return path;
            }

            StringStack resolved = new StringStack();

            string upArrayId = null;
            string upArrayIndex = null;

            for (int i2 = 0; i2 < path.Length; i2++)
            {
                if (path[i2] == "$")
                {
                    resolved.Clear();
                }
                else if (path[i2].StartsWith("^"))
                {
                    // A '^' with nothing left before it is dropped quietly, so leading steps up do
                    // nothing here.
                    if (resolved.Count > 0)
                    {
                        string str = resolved.Pop();
                        if (path[i2].Length > 1 && path[i2][1] == '[' && path[i2][path[i2].Length - 1] == ']')
                        {
                            if (upArrayId != null)
                            {
                                throw new Exception("Only one up-identifier is allowed for inside datapath!");
                            }
                            // upArrayId keeps the brackets, for example "^[n]" gives "[n]", and it
                            // is matched by EndsWith against later elements.
                            upArrayId = path[i2].Substring(1, path[i2].Length - 1);
                            int idx = str.IndexOf('[');
                            if (idx < 0 || str[str.Length - 1] != ']')
                            {
                                throw new Exception("Current level of DataPath does not contain an array specifier!");
                            }
                            idx++;
                            // The text between the last element's brackets is kept, for example
                            // "Item[3]" gives "3".
                            upArrayIndex = str.Substring(idx, str.Length - idx - 1);
                        }
                    }
                }
                else
                {
                    string newElement = path[i2];
                    if (upArrayId != null && newElement.EndsWith(upArrayId))
                    {
                        // For example "Val[n]" with index "3" becomes "Val[3]"; only one such id
                        // may be pending at a time.
                        newElement = newElement.Replace(upArrayId, '[' + upArrayIndex + ']');
                        upArrayId = null;
                        upArrayIndex = null;
                    }
                    resolved.Push(newElement);
                }
            }

            return resolved.ToArray();
        }
        #endregion

        #region Object member implementation
        public override string ToString()
        {
            string rawPath = String.Join(".", path);

            // The ':' separator is written only for server-relative paths, so the output parses
            // back into an equal path.
            if (server != String.Empty)
            {
                return server + ":" + rawPath;
            }

            return rawPath;
        }

        #region ICloneable Members

        public object Clone()
        {
            return new DataPath(server, (string[])path.Clone());
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (!(obj is DataPath))
            {
                return false;
            }
            // The server is part of identity, so the same elements under different servers are not
            // equal.
            if ((obj as DataPath).server != this.server)
            {
                return false;
            }

            if ((obj as DataPath).path == null || this.path == null)
            {
                return (obj as DataPath).path == this.path;
            }

            if ((obj as DataPath).path.Length != this.path.Length)
            {
                return false;
            }

            for (int i=0; i<this.path.Length; i++)
            {
                if ((obj as DataPath).path[i] != this.path[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Order matters in the hash because each step multiplies by 31 before mixing the
                // next element in; unchecked lets it wrap on overflow.
                int hash = server.GetHashCode();
                foreach (string element in path)
                {
                    hash = (hash * 31) ^ (element == null ? 0 : element.GetHashCode());
                }
                return hash;
            }
        }
        #endregion

        #region Private Members

        string server = string.Empty;
        string[] path = new string[0];

        #endregion
    }

    /// <summary>
    /// Lets the designer edit paths as text and serialize them as a call to the string constructor.
    /// </summary>
    public class DataPathConverter : System.ComponentModel.TypeConverter
    {
        #region TypeConverter Members

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value != null && value is string)
            {
                return new DataPath(value as string);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            DataPath dataPath = value as DataPath;
            if (value != null && dataPath != null)
            {
                if (destinationType == typeof(string))
                {
                    return dataPath.ToString();
                }
                if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                {
                    System.Reflection.ConstructorInfo ci = typeof(DataPath).GetConstructor(new Type[] { typeof(string) });
                    
                    // The code serializes through ToString, so a path must give back the same path
                    // when passed to DataPath(string).
                    return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[] { dataPath.ToString() } );
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }

}
