/*
 * Holds the output of one analysis layer as parallel arrays, one slot per section: start time,
 * width, displayed value and status. The arrays are always replaced together, so a given index
 * refers to the same section in all four. The constructor sizes them once. Append can later grow
 * them by concatenating the sections of other instances after the existing ones, while
 * ReferenceValue and Caption stay as set at construction.
 */
using System;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
    public class AnalysisOutputData
    {

        #region private fields and members

        /// <summary>
        /// Defines the state of an oscilloscope analysis output position
        /// </summary>
        public enum Status
        {
            Normal,

            Highlighted,

            Faulty
        }
        private double[] startTimes;
        private double[] sectionWidths;
        private string[] values;
        private Status[] states;
        private string referenceValue;
        private string caption = null;

        /// <summary>
        /// All four arrays get length valueCount. With valueCount 0 the instance has no sections,
        /// and ReferenceValue then serves as the text to display.
        /// </summary>
        internal AnalysisOutputData(int valueCount, string referenceValue, string caption = null)
        {
            this.caption = caption;
            this.referenceValue = referenceValue;
            this.startTimes = new double[valueCount];
            this.sectionWidths = new double[valueCount];
            this.values = new string[valueCount];
            this.states = new Status[valueCount];
            // Marks every section Normal. This matches the enum's first member, which is also the
            // default value of a new array element.
            for (int i = 0; i < valueCount; i++)
            {
                this.states[i] = Status.Normal;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the section start times
        /// </summary>
        public double[] StartTimes
        {
            // Returns the live array, so writes through it change this instance. After Append, an
            // array obtained earlier is no longer the one the instance uses.
            get { return this.startTimes; }
        }

        /// <summary>
        /// Gets the widths of the individual sections in seconds
        /// </summary>
        public double[] SectionWidths
        {
            get { return this.sectionWidths; }
        }

        /// <summary>
        /// Gets the values of the individual sections
        /// </summary>
        public string[] Values
        {
            get { return this.values; }
        }

        /// <summary>
        /// Gets the states of the different sections
        /// </summary>
        public Status[] States
        {
            get { return this.states; }
        }

        /// <summary>
        /// Gets the reference value to be displayed if there are no values
        /// </summary>
        public string ReferenceValue
        {
            get { return referenceValue; }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }
        #endregion

        #region methods

        /// <summary>
        /// Concatenates the sections of each non-null argument onto this instance, in argument
        /// order. For example, with 3 own sections and arguments holding 2, null and 4 sections,
        /// newLength becomes 9, the copies land at positions 3 and 5, and the result has 9
        /// sections.
        /// </summary>
        public void Append(params AnalysisOutputData[] nextData)
        {
            if (nextData != null)
            {
                int newLength = this.startTimes.Length;
                for (int i=0; i<nextData.Length; i++)
                {
                    if (nextData[i]!=null)
                        newLength+= nextData[i].startTimes.Length;
                }

                // If no argument adds any sections, including a null or empty argument list, the
                // existing arrays are kept unchanged.
                if (newLength>this.startTimes.Length)
                {
                    double[] startTimes=new double[newLength];
                    double[] sectionWidths=new double[newLength];
                    string[] values=new string[newLength];
                    AnalysisOutputData.Status[] states=new Status[newLength];

                    Array.Copy(this.startTimes, startTimes, this.startTimes.Length);
                    Array.Copy(this.sectionWidths, sectionWidths, this.sectionWidths.Length);
                    Array.Copy(this.values, values, this.values.Length);
                    Array.Copy(this.states, states, this.states.Length);

                    int pos=this.startTimes.Length;
                    for (int i=0; i<nextData.Length; i++)
                    {
                        // Entries that are null or have no sections are skipped, and pos advances
                        // by each copied length so the next block follows directly.
                        if (nextData[i]!=null && (nextData[i].startTimes.Length>0))
                        {
                            Array.Copy(nextData[i].startTimes, 0, startTimes, pos, nextData[i].startTimes.Length);
                            Array.Copy(nextData[i].sectionWidths, 0, sectionWidths, pos, nextData[i].sectionWidths.Length);
                            Array.Copy(nextData[i].values, 0, values, pos, nextData[i].values.Length);
                            Array.Copy(nextData[i].states, 0, states, pos, nextData[i].states.Length);
                            pos+=nextData[i].startTimes.Length;
                        }
                    }

                    // The four new arrays replace the old ones only after all copying is done,
                    // which keeps their lengths equal.
                    this.startTimes=startTimes;
                    this.sectionWidths=sectionWidths;
                    this.values=values;
                    this.states=states;
                }
            }
        }
        #endregion
    }
}
