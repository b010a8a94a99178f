/*
 * Describes one log entry: a source descriptor, an optional destination, a log type, a text, a
 * timestamp and an id. Four constructors cover the combinations callers supply. Those without an
 * id generate a new GUID string, and those without a timestamp take the current local time.
 * Dispose releases the source, destination and text once, leaving Id, TimeStamp and Typ readable.
 */
using System;
using PWID.Enumerations;
using PWID.Interfaces;


namespace PWID.Classes
{
    public class QuaneVelLogDescriptor : IDisposable
    {
        private int m_Disposed = 0;


        protected IQuaneVelDescriptor m_Source;
        /// <summary>
        /// Stays null when a constructor without a destination parameter is used.
        /// </summary>
        protected IQuaneVelDescriptor m_Destination;
        protected string m_Id = "";
        protected DateTime m_TimeStamp = DateTime.MinValue;
        protected string m_Description = "";
        protected QuaneVelEnumLogTyp m_Typ;


        /// <summary>
        /// Destination stays null here. An entry built this way gets the current local time as
        /// TimeStamp and a fresh lowercase, hyphenated GUID string as Id.
        /// </summary>
        public QuaneVelLogDescriptor(IQuaneVelDescriptor source, QuaneVelEnumLogTyp typ, string description)
        {
            this.m_Id = Guid.NewGuid().ToString();
            this.m_TimeStamp = DateTime.Now;
            this.m_Source = source;
            this.m_Description = description;
            this.m_Typ = typ;
        }

        public QuaneVelLogDescriptor(IQuaneVelDescriptor source, IQuaneVelDescriptor destination, QuaneVelEnumLogTyp typ, string description)
        {
            this.m_Id = Guid.NewGuid().ToString();
            this.m_TimeStamp = DateTime.Now;
            this.m_Source = source;
            this.m_Destination = destination;
            this.m_Description = description;
            this.m_Typ = typ;
        }

        /// <summary>
        /// Takes the caller's timestamp but still generates the id and leaves Destination null.
        /// </summary>
        public QuaneVelLogDescriptor(DateTime timestamp, IQuaneVelDescriptor source, QuaneVelEnumLogTyp typ, string description)
        {
            this.m_Id = Guid.NewGuid().ToString();
            this.m_TimeStamp = timestamp;
            this.m_Source = source;
            this.m_Description = description;
            this.m_Typ = typ;
        }

        /// <summary>
        /// The only constructor that takes an id; it stores the id as given, without checking its
        /// format or uniqueness.
        /// </summary>
        public QuaneVelLogDescriptor(string id, DateTime timestamp, IQuaneVelDescriptor source, IQuaneVelDescriptor destination, QuaneVelEnumLogTyp typ, string description)
        {
            this.m_Id = id;
            this.m_TimeStamp = timestamp;
            this.m_Source = source;
            this.m_Destination = destination;
            this.m_Typ = typ;
            this.m_Description = description;
        }

        ~QuaneVelLogDescriptor() => Dispose(false);

        public void Dispose()
        {
            // Only the first call runs the cleanup; later or concurrent calls find the flag
            // already set and do nothing.
            if (System.Threading.Interlocked.Exchange(ref m_Disposed, 1) == 0)
            {
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// Returns true, so Dispose suppresses finalization; afterwards Source, Destination and
        /// Description return null.
        /// </summary>
        protected virtual bool Dispose(bool disposing)
        {
            this.m_Source = null;
            this.m_Description = null;
            this.m_Destination = null;
            return true;
        }


        public bool Disposed
        {
            get { return m_Disposed != 0; }
        }

        public virtual IQuaneVelDescriptor Source
        {
            get { return this.m_Source; }
        }

        public virtual IQuaneVelDescriptor Destination
        {
            get { return this.m_Destination; }
        }

        public virtual string Id
        {
            get { return this.m_Id; }
        }

        public virtual DateTime TimeStamp
        {
            get { return this.m_TimeStamp; }
        }

        public virtual string Description
        {
            get { return this.m_Description; }
        }

        public virtual QuaneVelEnumLogTyp Typ
        {
            get { return this.m_Typ; }
        }
    }
}
