namespace PWID.EventArgs
{
    /// <summary>
    /// Event data carrying a progress value.
    /// </summary>
    public class QuaneVelEventProgressArgs : QuaneVelEventBaseArgs
    {
        protected float m_Progress;


        public QuaneVelEventProgressArgs(float progress)
        {
            m_Progress = progress;
        }

        public float Progress
        {
            get { return m_Progress; }
        }
    }
}
