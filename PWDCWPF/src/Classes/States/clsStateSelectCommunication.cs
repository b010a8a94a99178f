/*
 * Lets the user pick a communication item from the catalogue, grouped either by vendor or by
 * supported protocol. The constructor reads the grouping mode from the CommunicationSort setting,
 * and every change of SortType writes it back and tells the UI to fetch CatalogItemList again.
 * Each grouping is built from the model's communication list on first use and then cached, so
 * switching modes back and forth does not rebuild it. HandleState always moves on to
 * CommunicationParameter.
 */
using PWDCWPF.Classes.Data;
using PWDCWPF.Controls.States;
using IxmeLix.Language.Classes;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace PWDCWPF.Classes.States
{
    internal class clsStateSelectCommunication : clsState
    {
        /// <summary>
        /// Cached groupings, null until CatalogItemList first builds the one for the matching sort
        /// type.
        /// </summary>
        private List<clsSortValue> m_VendorList;
        private List<clsSortValue> m_ProtocollList;
        /// <summary>
        /// 0 groups by vendor; any other value groups by protocol.
        /// </summary>
        private int m_SortType;        

        public clsStateSelectCommunication(clsStateMachine statemachine)
            : base(enumState.SelectCommunication, statemachine)
        {
           // Only the stored text Vendor, which is also passed as the fallback value, selects sort
           // type 0; any other text selects 1.
           if (this.Model.GetSettingElement("CommunicationSort", "Vendor") == "Vendor")
            {
                m_SortType = 0;
            }
            else
            {
                m_SortType = 1;
            }
        }

        #region Command

        public override void HandleState()
        {
            var lenmState = enumState.CommunicationParameter;
            this.StateMachine.SetState(lenmState);
        }

        #endregion Command

        public int SortType
        {
            get
            {
                return m_SortType;
            }
            set
            {
                if (m_SortType != value)
                {
                    m_SortType = value;

                    // The setting is saved as Vendor or Physics, and the second notification makes
                    // bound lists request the grouping for the new type.
                    this.Model.SetSettingElement("CommunicationSort", m_SortType == 0 ? "Vendor" : "Physics");
                    this.OnPropertyChanged("SortType");
                    this.OnPropertyChanged("CatalogItemList");
                }
            }
        }

        public List<clsSortValue> CatalogItemList
        {
            get
            {
                List<clsSortValue> lclsList = null;
                if (m_SortType == 0)
                {
                    if (m_VendorList == null)
                    {
                        // SortedList keeps the groups ordered by caption and finds an existing
                        // group by its key, so each vendor gets exactly one clsSortValue that
                        // collects all of its items.
                        SortedList<string, clsSortValue> lclsVendorSorted = new SortedList<string, clsSortValue>();
                        clsSortValue lclsVendorItem;
                        foreach (var lclsItem in this.Model.CatalogueCommunicationList)
                        {
                            lclsVendorItem = null;
                            if (lclsVendorSorted.ContainsKey(lclsItem.CatalogueNode.Vendor) == false)
                            {
                                lclsVendorItem = new clsSortValue(lclsItem.CatalogueNode.Vendor);
                                lclsVendorSorted.Add(lclsVendorItem.Caption, lclsVendorItem);
                            }
                            else
                            {
                                lclsVendorItem = lclsVendorSorted[lclsItem.CatalogueNode.Vendor];
                            }

                            lclsVendorItem.CatalogueList.Add(lclsItem);
                        }

                        m_VendorList = new List<clsSortValue>();
                        foreach (var lclsItem in lclsVendorSorted)
                        {
                            m_VendorList.Add(lclsItem.Value);
                        }
                    }

                    lclsList = m_VendorList;
                }
                else
                {
                    if (m_ProtocollList == null)
                    {
                        // Here an item is added to one group for each of its protocols, so it can
                        // appear in several groups. Example: item A with protocols P1 and P2 and
                        // item B with P2 give P1 = {A} and P2 = {A, B}.
                        SortedList<string, clsSortValue> lclsVendorSorted = new SortedList<string, clsSortValue>();
                        clsSortValue lclsVendorItem;
                        foreach (var lclsItem in this.Model.CatalogueCommunicationList)
                        {
                            foreach (var lclsProtocoll in lclsItem.CatalogueNode.SupportedProtocols)
                            {
                                lclsVendorItem = null;
                                if (lclsVendorSorted.ContainsKey(lclsProtocoll.Name) == false)
                                {
                                    lclsVendorItem = new clsSortValue(lclsProtocoll.Name);
                                    lclsVendorSorted.Add(lclsVendorItem.Caption, lclsVendorItem);
                                }
                                else
                                {
                                    lclsVendorItem = lclsVendorSorted[lclsProtocoll.Name];
                                }

                                lclsVendorItem.CatalogueList.Add(lclsItem);
                            }
                        }

                        // Once built, this list is reused for the life of the instance.
                        m_ProtocollList = new List<clsSortValue>();
                        foreach (var lclsItem in lclsVendorSorted)
                        {
                            m_ProtocollList.Add(lclsItem.Value);
                        }
                    }

                    lclsList = m_ProtocollList;
                }

                return lclsList;
            }

        }

        public override Type UIType { get { return typeof(ctrlStateWpfSelectCommunication); } }
    }
}
