/*
 * Measures the wall-clock time elapsed since construction and reads it out through ToString.
 */
using System;

using Microsoft.VisualBasic;

namespace IxmeLix5
{
    public class clsTimeMeasure
    {
        private DateTime m_CreationTime;

        //*************************************************************
        // ToString
        //*************************************************************
        public override string ToString()
        {
            DateTime now = DateAndTime.Now;
            TimeSpan ts = now.Subtract(m_CreationTime);
            // Formats the time as hours:minutes:seconds:milliseconds without zero padding, so 1.05
            // seconds reads "0:0:1:50"; whole days are left out.
            return(ts.Hours.ToString() + ":" + ts.Minutes.ToString() + ":" + ts.Seconds.ToString() + ":" + ts.Milliseconds.ToString());
        }
        
        //*************************************************************
        // Constructor
        //*************************************************************
        public clsTimeMeasure()
        {
            // DateAndTime.Now is local time, so a clock change between construction and ToString
            // shifts the result.
            m_CreationTime = DateAndTime.Now;
        }


       
    }
}
