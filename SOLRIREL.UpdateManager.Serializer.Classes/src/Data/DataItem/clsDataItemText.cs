/*
 * Maps a TEXT element whose inner text becomes Text, and it registers no child types.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// A text of a description.
    /// </summary>
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemText : clsDataItemBase
    {
        public new const string CELEMENT_NAME = "TEXT";

        [XmlText()]
        public string Text { get; set; }
    }
}
