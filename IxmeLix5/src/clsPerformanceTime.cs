using System.Diagnostics;

namespace IxmeLix5
{
    /// <summary>
    /// Measures the time since SetStart, for waits with a time limit.
    /// </summary>
    public class clsPerformanceTime
    {
        private readonly Stopwatch m_Stopwatch = new Stopwatch();

        public void SetStart()
        {
            m_Stopwatch.Restart();
        }

        /// <summary>
        /// Milliseconds since SetStart; 0 before it.
        /// </summary>
        public double TimeElapstMS
        {
            get { return m_Stopwatch.Elapsed.TotalMilliseconds; }
        }
    }
}
