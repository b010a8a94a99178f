/*
 * Describes one error: the descriptor that raised it, a text, a timestamp and an id. The three
 * constructors differ in what the caller supplies, and they generate the id or take the current
 * local time when it is left out. Dispose clears the source and the text once. After that, Source
 * and Description return null while Id and TimeStamp remain readable.
 */
using System;
using PWID.Enumerations;
using PWID.Interfaces;


namespace PWID.Classes
{
    public class QuaneVelErrorDescriptor : IDisposable
    {
        private int m_Disposed = 0;


        protected IQuaneVelDescriptor m_Source;
        protected string m_Id = "";
        protected DateTime m_TimeStamp = DateTime.MinValue;
        protected string m_Description = "";


        public QuaneVelErrorDescriptor(IQuaneVelDescriptor source, string description)
        {
            // Guid.ToString() gives the 36-character lowercase form with hyphens and no braces,
            // unlike the braced uppercase ids of menu items.
            this.m_Id = Guid.NewGuid().ToString();
            // DateTime.Now is local time, so compare it with caller-supplied timestamps only if
            // those are local too.
            this.m_TimeStamp = DateTime.Now;
            this.m_Source = source;
            this.m_Description = description;
        }

        public QuaneVelErrorDescriptor(DateTime timestamp, IQuaneVelDescriptor source, string description)
        {
            this.m_Id = Guid.NewGuid().ToString();
            this.m_TimeStamp = timestamp;
            this.m_Source = source;
            this.m_Description = description;
        }

        public QuaneVelErrorDescriptor(string id, DateTime timestamp, IQuaneVelDescriptor source, string description)
        {
            // The id is stored as given, with no check that it is a GUID or that it is unique.
            this.m_Id = id;
            this.m_TimeStamp = timestamp;
            this.m_Source = source;
            this.m_Description = description;
        }

        ~QuaneVelErrorDescriptor() => Dispose(false);

        public void Dispose()
        {
            if (System.Threading.Interlocked.Exchange(ref m_Disposed, 1) == 0)
            {
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        protected virtual bool Dispose(bool disposing)
        {
            this.m_Source = null;
            this.m_Description = null;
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
    }
}
