using System;
using System.Text;
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
    /// <summary>
    /// This class represents an entry within the ListAdapter.
    /// It contains only read only properties, since the values within
    /// this object are only copied from the BitEnumeration list-entry.
    /// </summary>
    /// <category>Codia .NET: Frameworks.GUIBase</category>
    public class BitEnumerationAdapterListEntry : IListAdapterEntry
    {
        #region member variables
        /// <summary>
        /// Holds the value of the entry.
        /// </summary>
        private UInt32 value;

        /// <summary>
        /// Holds the label value of the item.
        /// </summary>
        private LocalizedString label;

        /// <summary>
        /// Holds the help value of the item.
        /// </summary>
        private LocalizedString help;

        /// <summary>
        /// Holds the visible state of the item.
        /// </summary>
        private bool visible;

        /// <summary>
        /// Holds the selectable state of an item.
        /// </summary>
        private bool selectable;

        /// <summary>
        /// Holds a reference to the resource manager.
        /// </summary>
        private IResourceManager resourceManager;

        /// <summary>
        /// Holds the resolved real label value.
        /// </summary>
        private string realLabel;

        /// <summary>
        /// Holds the resolved real help value.
        /// </summary>
        private string realHelp;

        #endregion

        /// <summary>
        /// Constructor of the BitEnumerationAdapterList entry.
        /// It sets all needed values.
        /// </summary>
        /// <param name="entry">The BitEnumerationListEntry of the subparameter.</param>
        /// <param name="resourceManager">The resource Manager to use.</param>
        internal BitEnumerationAdapterListEntry(BitEnumerationListEntry entry, IResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            visible = entry.Visible;
            selectable = entry.Selectable;
            // Value and Label are dereferenced without a null check, so the list entry is expected
            // to always carry both; only Help is optional.
            value = entry.Value.Value;
            label = entry.Label.Value;
            // Help may be missing on the source entry; the help field then stays null and the Help
            // property returns null.
            if (entry.Help != null)
            {
                help = entry.Help.Value;
            }
        }

        #region public read only properties

        /// <summary>
        /// The label of this entry.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public string Label
        {
            get
            {
                // The label is translated only on first read and cached, so a later change of the
                // UI language is not reflected in this entry.
                if (realLabel == null && label != null)
                {
                    // The resource manager is only consulted here, so it may be null as long as no
                    // label or help is ever read.
                    realLabel = resourceManager.GetString(label);
                }
                return realLabel;
            }
        }

        /// <summary>
        /// The optional help for the entry.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public string Help
        {
            get
            {
                // Same lazy caching as Label: once resolved, the translated help text is kept for
                // the lifetime of the entry.
                if (realHelp == null && help != null)
                {
                    realHelp = resourceManager.GetString(help);
                }
                return realHelp;
            }
        }

        /// <summary>
        /// Returns if this entry should be visible or not.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public bool Visible
        {
            get { return visible; }
            internal set { visible = value; }
        }

        /// <summary>
        /// Returns if this entry should be takeable for the value or not.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public bool Selectable
        {
            get { return selectable; }
            internal set { selectable = value; }
        }

        /// <summary>
        /// Gets the value of the entry.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public UInt32 Value
        {
            get
            {
                return value;
            }
        }

        #endregion

        #region IListAdapterEntry Interface
        /// <category>Frameworks.GUIBase</category>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ListAdapterEntryValue
        {
            // The value is boxed as a UInt32, so a comparison by the list adapter has to unbox to
            // UInt32, not to Int32.
            get { return this.Value; }
        }

        /// <category>Frameworks.GUIBase</category>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ListAdapterEntrySelectable
        {
            get { return this.Selectable; }
        }

        /// <category>Frameworks.GUIBase</category>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string ListAdapterEntryLabel
        {
            get { return this.Label; }
        }
        #endregion
    }
}
