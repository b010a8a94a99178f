/*
 * Specializes ComboboxBase for enumeration-list parameters. The entries come from the
 * "EnumerationList" child of the parameter's path, and each entry becomes one item labelled
 * through the resource manager. Entries not marked visible are available for selection but not
 * listed. Values set through Value are converted to I32Value and selected directly. Each selection
 * then rebuilds Help from the parameter's own help plus the chosen entry's label and help.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.GUIBase.BaseControls;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.DataTypes;
using BrinoLin.Infrastructure.Localization;
using SubscriptionData = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	/// <summary>
	/// A combo box to control and display <see cref="PrireLin.DataTypes.EnumerationListValue"/> parameters.
	/// </summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
	public class EnumCombobox : ComboboxBase
    {

        /// <summary>
        /// Pairs an entry with its localized label. ToString supplies the text that is shown and
        /// measured, and ListEntry supplies the value that selections are matched against.
        /// </summary>
        private class EnumComboboxItem : ComboboxItem
        {
            readonly private EnumerationListEntry enumListEntry;
            readonly private string label;

            public EnumComboboxItem( EnumerationListEntry enumListEntry, string label )
            {
                this.enumListEntry = enumListEntry;
                this.label = label;
            }

            public override string ToString()
            {
                return this.label;
            }

            public EnumerationListEntry EnumerationListEntry
            {
                get { return this.enumListEntry; }
            }

            public override CoDIAValue ListEntry
            {
                get { return this.enumListEntry.Value; }
            }
        }


        /// <summary>
        /// The parameter's own help, kept apart because UpdateTooltip overwrites Help with combined
        /// text; empty until a Help update arrives.
        /// </summary>
        private string baseTooltip = "";

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;



        public EnumCombobox() : base()
        {
            InitializeComponent();
        }


        public override object Value
        {
            get
            {
                return base.Value; 
            }
            set
            {
                // Before initialization only the base value is set. Afterwards the value goes
                // through Convert.ToInt32, so 3 or "3" selects I32Value(3) and null selects 0. A
                // hidden entry with that value is inserted from allEnumItems.
                if (this.parameterState.IsInitialized)
                {
                    // This callback allows the client to set the value to an unknown value,
                    // e.g. with NC I32 for all possible settings.
                    int iValue = System.Convert.ToInt32(value);
                    SetComboboxValue( new I32Value(iValue));
                }
                base.Value = value;
            }
        }


        protected override DataPath ComboboxEntriesDataPath 
        {
            // The parameter's full path with "EnumerationList" appended; the base subscribes to it
            // in AddObserver.
            get { return FullDataPath.Append( new DataPath("EnumerationList") ); }
        }


        protected override void ObserverValueChanged( SubscriptionData updateEvent,
            out bool validationParamaterChanged )
        {
            // The base handles entries and value updates first; only the Help case is added here.
            base.ObserverValueChanged (updateEvent, out validationParamaterChanged );

            switch (updateEvent.ClientReference)
            {
                case (int)BaseSubscriptionID.Help:
                    this.baseTooltip = this.Help;
                    break;
            }
        }


        protected override void ComboboxEntriesValueChanged( SubscriptionData updateEvent, 
            ComboboxItemCollection visibleItems, ComboboxItemCollection allAvailableItems )
        {
            // The update's value must be an EnumerationListValue, otherwise the cast throws. Each
            // entry gets one item instance, and it is shared by both lists when visible, which the
            // base relies on for IndexOf and Contains.
            foreach (EnumerationListEntry elem in ((EnumerationListValue)updateEvent.Value).Value)
            {
                ComboboxItem cbItem = new EnumComboboxItem( elem, this.resourceManager.GetString(elem.Label.Value) );
                allAvailableItems.Add( cbItem );
                if (elem.Visible)
                {
                    visibleItems.Add( cbItem );
                }
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing) 
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }


        /// <summary>
        /// The tooltip is refreshed after every selection attempt, even when no entry matched.
        /// </summary>
        protected override void SetComboboxValue( CoDIAValue selectedValue)
        {
            base.SetComboboxValue(selectedValue);
            
            
            UpdateTooltip(selectedValue);
        }


        private void UpdateTooltip(CoDIAValue selectedValue)
        {
            string labelValue = null;
            string helpValue = null;

            // allEnumItems is searched rather than the combobox items, so hidden entries also
            // supply their label and help.
            foreach (ComboboxItem item in this.allEnumItems)
            {
                // Do NOT use LabelValue here, or else value will be lost when selecting different items in enum lists!
                if (item.ListEntry.Equals(selectedValue))
                {
                    EnumComboboxItem ecbi = item as EnumComboboxItem;

                    if (ecbi == null)
                    {
                        break;
                    }

                    if (ecbi.EnumerationListEntry.Label != null)
                    {
                        labelValue = this.resourceManager.GetString(ecbi.EnumerationListEntry.Label.Value);
                    }

                    if (ecbi.EnumerationListEntry.Help != null)
                    {
                        helpValue = this.resourceManager.GetString(ecbi.EnumerationListEntry.Help.Value);
                    }

                    break;
                }
            }
            
            // Help is only rewritten when the entry has help text that differs from its label;
            // otherwise the previous Help stays. Example: base help "Mode", label "Fast", help
            // "Uses less time" gives "Mode", a blank line, "Fast:", then "Uses less time".
            if((!String.IsNullOrEmpty(helpValue)) && (helpValue != labelValue))
            {
                string text = "";
                if (!String.IsNullOrEmpty(this.baseTooltip))
                {
                    text = this.baseTooltip + System.Environment.NewLine + System.Environment.NewLine; // Previous help
                }
                if (!String.IsNullOrEmpty(labelValue))
                {
                    text += labelValue; // Current entry label
                    if (!String.IsNullOrEmpty(helpValue))
                    {
                        text += ":" + System.Environment.NewLine + helpValue; // Current entry help
                    }
                }
                else 
                {
                    // Without a label, the entry's help follows the base help on its own.
                    text += helpValue; // Current entry help
                }
                this.Help = text;
            }
        }
    }
}
