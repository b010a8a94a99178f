using System;
using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Folds the DataState values of many inputs into one, where a higher flag value wins.
    /// </summary>
    public class DataStateHelper
    {
        #region fields
        
        /// <summary>
        /// -1 means not yet computed; the value is worked out on first use and cached.
        /// </summary>
        private static int mDataStateMSB = -1;
        #endregion

        #region properties

        public static int DataStateMSB
        {
            get
            {
                if (mDataStateMSB < 0)
                {
                    CalculateDataStateMSB();
                }

                return mDataStateMSB;
            }            
        }

        #endregion

        #region private methods

        /// <summary>
        /// E.g. if the largest DataState member is 16, the union has bit 4 as its top bit, so the
        /// MSB is 4. If all members are zero, the field stays -1 and is recomputed on each call.
        /// </summary>
        private static void CalculateDataStateMSB()
        {
            int all = 0;

            // Create union of all possibly data state enumeration values.
            foreach(int enumValue in Enum.GetValues(typeof(DataState)))
            {
                all |= enumValue;
            }

            for(int bitIndex = 31; bitIndex >= 0; bitIndex--)
            {
                if ((all & (1 << bitIndex)) != 0)
                {
                    mDataStateMSB = bitIndex;
                    break;
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Calculates a summarized DataState from a list of data state providers.
        /// 
        /// The data states of all providers are combined and reduced to the highest set bit, so the provider
        /// with the largest data state value decides which summarized 'DataState' to yield.
        /// If the list contains no provider, 'None' is returned.
        /// </summary>
        /// <param name="dataStateProviderList">The list of IParameter to be checked to calculate the summarized
        /// data state.</param>
        public static DataState CalculateSummarizedDataState(IEnumerable dataStateProviderList)
        {
            return CalculateSummarizedDataState(dataStateProviderList, DataState.None);
        }

        /// <summary>
        /// This overload solves the following scenario: if we check data state providers like controls and all are
        /// in init state (DataState.None) the 'DataState.None' cannot be distinguished from 'no data state
        /// provider is given'. This case 'None' is a valid summarized dataState and could be useful as well.
        /// </summary>
        /// <param name="dataStateProviderList">The list of IParameter to be checked to calculate the summarized
        /// data state.</param>
        /// <param name="initialDataState">Result if no DataStateProvider is part of the list.</param>
        public static DataState CalculateSummarizedDataState(IEnumerable dataStateProviderList, DataState initialDataState)
        {
            int effectiveDataState = (int)initialDataState;
            DataState currentDataState;

            // Every element must implement IDataStateProvider; any other element makes the foreach
            // cast throw InvalidCastException.
            foreach (IDataStateProvider dfIterator in dataStateProviderList)
            {
                currentDataState = dfIterator.DataState;
                effectiveDataState = effectiveDataState | (int)currentDataState;
            }

            // Reduce effective data state to highest most bit to fit given enumeration value.
            if (effectiveDataState != 0 /* No effect on zero value */)
            {
                for (int bitIndex = DataStateMSB; bitIndex >= 0; bitIndex--)
                {
                    int aBit = 1 << bitIndex;

                    if ((effectiveDataState & aBit) != 0)
                    {
                        effectiveDataState = 1 << bitIndex;
                        break;
                    }
                }
            }

            return ((DataState)effectiveDataState);
        }

        /// <summary>
        /// Returns TRUE if the given dataState is a dataState representing a state whose value was modified by the user.
        /// </summary>
        /// <param name="dataState">The dataState to be checked .</param>
        public static bool IsDataStateModified(DataState dataState)
        {
            return (dataState == DataState.Insecure ||
                       dataState == DataState.InvalidModified ||
                       dataState == DataState.ValidModified ||
                       dataState == DataState.Pending);
        }

        /// <summary>
        /// Returns TRUE if the summarized DataState is likely to become invalid. Returns FALSE not otherwise either not
        /// dirty or no recalculation is not good performance decision, in these cases
        /// CalculateSummarizedDataState(IEnumerable dataStateProviderList) should be used.
        /// </summary>
        /// <param name="summarizedDataState">Currently summarized DataState.</param>
        /// <param name="newClientDataState">New DataState of a observer's client.</param>
        /// <param name="oldClientDataState">Old DataState of a observer's client.</param>
        /// <returns>TRUE if the summarized DataState is likely to become invalid, otherwise FALSE</returns>
        public static bool IsSummarizedDataStateRecalculationRequired(DataState summarizedDataState,
                                                                      DataState newClientDataState,
                                                                      DataState oldClientDataState)
        {
            // A recount is needed when the new client state is higher than the summary, or when
            // the client that set the summary has left that state. Otherwise the summary still
            // holds.
            return (((int)newClientDataState) > ((int)summarizedDataState) || oldClientDataState == summarizedDataState);
        }
        #endregion
    }
}
