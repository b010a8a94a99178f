using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// The local state of a server or download item: the last error of reading it from its server
    /// (empty after a good read) and the time of the last good read (LastUpdate).
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemLocalState : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "LOCALSTATE";

        public clsDataItemLocalState()
        {
            LastError = "";
        }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public string LastError { get; set; }

        /// <summary>
        /// Records the outcome of a read: the exception's message, or empty for none; a good read
        /// is the last update.
        /// </summary>
        public void SetException(Exception exception)
        {
            LastError = exception != null ? exception.Message : "";
            if (exception == null)
            {
                LastUpdateString = DateTime.Now.ToString("o");
            }
        }
    }
}
