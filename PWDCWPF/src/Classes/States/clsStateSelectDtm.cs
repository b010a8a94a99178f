/*
 * Offers the catalogue DTMs that fit the selected device and lets the user choose one. For a
 * scannable communication, the candidates come from the selected topology node's match list,
 * ordered best match first; otherwise every device of the communication item is offered.
 * FullMatchList and MatchList split the candidates at a match value of 100 or dedicated support.
 * InitializeState can skip the page entirely, either because a template already names a device or
 * because the model returns a catalogue match.
 */
using PWDCWPF.Classes.Data;
using PWDCWPF.Controls.States;
using IxmeLix5;
using System;
using System.Collections.Generic;
using PWBaseAddin.TopologyScan.Classes;

namespace PWDCWPF.Classes.States
{
    internal class clsStateSelectDtm : clsState
    {
        /// <summary>
        /// Built on the first read of MatchCatNodeList and reused afterwards.
        /// </summary>
        List<clsCatalogueMatchItem> m_CatMatchItemList;
        private List<clsCatalogueMatchItem> m_FullMatchList;
        private List<clsCatalogueMatchItem> m_MatchList;
        public clsStateSelectDtm(clsStateMachine statemachine)
            : base(enumState.SelectDtm, statemachine)
        {
        }
        #region catalog

        /// <summary>
        /// Rebuilt on every call, so both lists always reflect the cached candidate list, and each
        /// candidate lands in exactly one of them.
        /// </summary>
        private void FillMatchList()
        {
            m_FullMatchList = new List<clsCatalogueMatchItem>();
            m_MatchList = new List<clsCatalogueMatchItem>();

            foreach (var item in this.MatchCatNodeList)
            {
                // Example: a match value of 100, or any value with DedicatedSupport, goes to the
                // full list, while 80 with any other support level goes to MatchList.
                if (item.MatchValue >= 100 ||
                    item.SupportLevel == enumSupportLevel.DedicatedSupport)
                {
                    m_FullMatchList.Add(item);
                }
                else
                {
                    m_MatchList.Add(item);
                }
            }
        }

        public List<clsCatalogueMatchItem> MatchCatNodeList
        {
            get
            {
                if (m_CatMatchItemList == null)
                {
                    m_CatMatchItemList = new List<clsCatalogueMatchItem>();
                    if (this.Model.CommunicationItem.Scanable)
                    {
                        if (this.Model.SelectedDeviceToplogyNodeItem != null)
                        {
                            SortedList<string, clsCatalogueMatch> lclsCatSort = new SortedList<string, clsCatalogueMatch>();
                            int lintCounter = 0;
                            foreach (var item in this.Model.SelectedDeviceToplogyNodeItem.MatchList)
                            {
                                // The key orders candidates by descending match value: 100 becomes
                                // 000 and 80 becomes 020. The running counter keeps keys unique,
                                // so SortedList.Add does not fail on equal values, and it keeps
                                // nodes with the same value in their input order.
                                lclsCatSort.Add((100 - item.MatchValue).ToString("000") + "_" + (lintCounter++).ToString("00000") + "_" + item.CatalogueNode.Name, item);
                            }

                            foreach (var item in lclsCatSort)
                            {
                                m_CatMatchItemList.Add(new clsCatalogueMatchItem(item.Value));
                            }
                        }
                    }
                    else
                    {
                        // Without scanning there is no match score, so the communication item's
                        // device list is offered in its own order.
                        foreach (var item in this.Model.CommunicationItem.DeviceList)
                        {
                            m_CatMatchItemList.Add(new clsCatalogueMatchItem(item.CatalogueNode));
                        }
                    }

                }

                return m_CatMatchItemList;
            }
        }

        public List<clsCatalogueMatchItem> FullMatchList
        {
            get
            {
                this.FillMatchList();
                return m_FullMatchList;
            }
        }
        public List<clsCatalogueMatchItem> MatchList
        {
            get
            {
                this.FillMatchList();
                return m_MatchList;
            }
        }

        #endregion catalog

        public override Type UIType { get { return typeof(ctrlStateWpfSelectDtm); } }

        public override enumInitializeSuccess InitializeState()
        {
            enumInitializeSuccess lenmSuccess = enumInitializeSuccess.Success;

            // lblnScan only records that the template shortcut has already switched state, so the
            // catalogue lookup below is skipped.
            bool lblnScan = false;
            if (this.Model.MyScanTemplate != null)
            {
                if (this.Model.UserSelectedDeviceNode != null)
                {
                    this.IntermediateState = true;
                    this.StateMachine.SetState(enumState.DeviceParameter);
                    lenmSuccess = enumInitializeSuccess.SuccessStateChanged;
                    lblnScan = true;
                }
            }

            if (lblnScan == false)
            {
                // A non-scannable communication keeps Success and shows the list. A scannable one
                // leaves at once: a match moves on to DeviceParameter, and no match goes to the
                // error state and returns Failed.
                if (this.Model.CommunicationItem.Scanable)
                {
                    int lintMatchValue;
                    clsCatalogueMatch match = this.Model.GetCatalogueMatch(true, null, out lintMatchValue);
                    if (match != null)
                    {
                        // The skipped page counts as intermediate only when the returned match
                        // value is 1.
                        this.IntermediateState = lintMatchValue == 1;
                        this.Model.SetSelectedDeviceCatalogMatchItem(new clsCatalogueMatchItem(match));
                        this.StateMachine.SetState(enumState.DeviceParameter); ;

                        lenmSuccess = enumInitializeSuccess.SuccessStateChanged;
                    }
                    else
                    {
                        this.StateMachine.SetStateError(false, Addin.GetText(enumTextItem.ScanEngineNothingFound), "");
                        lenmSuccess = enumInitializeSuccess.Failed;
                    }
                }

            }

            return lenmSuccess;
        }

        public override void SetLanguage()
        {
            base.SetLanguage();
            // For a scannable communication with a selected node, the node's single-line
            // information and address are filled into ShortInfoText through FillString.
            if (!this.Model.CommunicationItem.Scanable)
            {
                this.ShortInfoText = Addin.GetText("State_SelectDtm_NoScanSupport_ShortInfo", "");
            }
            else
            {
                if (this.Model.SelectedDeviceToplogyNodeItem != null)
                {
                    var lclsNode = this.Model.SelectedDeviceToplogyNodeItem;
                    this.ShortInfoText = IxmeLix.Language.Classes.Language.FillString(this.ShortInfoText, lclsNode.DeviceInformationSingleline, lclsNode.DeviceAddress);
                }
            }
        }

        public override void HandleState()
        {
            var lenmState = enumState.DeviceParameter;

            this.StateMachine.SetState(lenmState);
        }
    }
}
