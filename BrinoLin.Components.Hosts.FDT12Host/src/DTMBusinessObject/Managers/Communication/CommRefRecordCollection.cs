using System;
using System.Collections;
using System.Globalization;
using BrinoLin.Services.Application.Communication;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    /// <summary>
    /// This Class represents a collection of CommRefRecord objects
    /// </summary>
    internal class CommRefRecordCollection : Hashtable
    {
        /// <summary>
        /// Add a value to the collection
        /// </summary>
        /// <param name="value">CommRefRecord to add to the collection.</param>
        internal void Add(CommRefRecord value)
        {
            // Keys are upper-cased with the invariant culture, so lookups by CommRef ignore case;
            // adding a CommRef that differs only in case throws, as Hashtable.Add rejects a
            // duplicate key.
            Add(value.CommRef.ToUpper(CultureInfo.InvariantCulture), value);
        }

        /// <summary>
        /// Removes a value with the specified CommRef from the collection.
        /// </summary>
        /// <param name="commRef">CommRef of the CommRefRecord</param>
        internal void Remove(string commRef)
        {
            // The key is normalised the same way as in Add, otherwise a mixed-case CommRef would
            // never match its stored entry.
            base.Remove(commRef.ToUpper(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Checks if the collection contains a value with a specific handle.
        /// </summary>
        /// <param name="handle">The handle to search for.</param>
        /// <returns>True if the collection contains a value with the given handle, otherwise false.</returns>
        internal bool Contains(ConnectionHandle handle)
        {
            // Handles are not keys, so this is a linear scan over all records.
            foreach (CommRefRecord record in Values)
            {
                if (record.Handle.Equals(handle))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets or sets a CommRefRecord with a specific CommRef.
        /// </summary>
        internal CommRefRecord this[string commRef]
        {
            get
            {
                // A missing key yields null from Hashtable, and "as" also yields null for a stored
                // value that is not a CommRefRecord.
                object value = ((Hashtable)this)[commRef.ToUpper(CultureInfo.InvariantCulture)];
                return value as CommRefRecord;
            }

            // Unlike Add, the setter overwrites an existing entry with the same upper-cased
            // CommRef instead of throwing.
            set
            {
                ((Hashtable)this)[commRef.ToUpper(CultureInfo.InvariantCulture)] = value;
            }
        }

        /// <summary>
        /// Gets a CommRefRecord with a specific channel handle.
        /// </summary>
        internal CommRefRecord this[ConnectionHandle handle]
        {
            get
            {
                // Returns the first record whose handle matches, or null when none does; the order
                // among several matching records follows Hashtable enumeration.
                foreach (CommRefRecord crr in Values)
                {
                    if (crr.Handle.Equals(handle)) return crr;
                }

                return null;
            }
        }
    }
}
