using PWID.Classes;


namespace PWID.EventArgs
{
    /// <summary>
    /// Event data carrying the diagnosis data of one project node.
    /// </summary>
    public class QuaneVelEventDiagnosisDataItemArgs : QuaneVelEventBaseArgs
    {
        protected QuaneVelDiagnosisDataItem m_DataItem;


        public QuaneVelEventDiagnosisDataItemArgs(QuaneVelDiagnosisDataItem diagnosisdataitem)
        {
            m_DataItem = diagnosisdataitem;
        }

        public QuaneVelDiagnosisDataItem DataItem
        {
            get { return m_DataItem; }
        }
    }
}
