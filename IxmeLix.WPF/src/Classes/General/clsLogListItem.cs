using System;

namespace IxmeLix.WPF.Classes.General
{
    /// <summary>
    /// One entry of a log list (source, text and time), as the log details dialog shows it.
    /// </summary>
    public class clsLogListItem
    {
        public clsLogListItem(string source, string description, DateTime timestamp)
        {
            this.Source = source;
            this.Description = description;
            this.TimeStamp = timestamp;
        }

        public string Source { get; private set; }

        public string Description { get; private set; }

        public DateTime TimeStamp { get; private set; }
    }
}
