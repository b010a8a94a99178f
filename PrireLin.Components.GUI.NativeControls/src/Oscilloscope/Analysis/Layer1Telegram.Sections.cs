using System;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	public partial class Layer1Telegram
	{
		/// <summary>
		/// Gets a <see cref="AnalysisOutputData"/> instance for the layer 1 sections, i.e. one
		/// entry per section spanning its bits; faulty sections are marked as faulty.
		/// </summary>
		/// <returns>A <see cref="AnalysisOutputData"/> instance, or <c>null</c> if there are no sections.</returns>
		public AnalysisOutputData GetL1Sections()
		{
			if (this.sections == null || this.sections.Count == 0 || this.bits == null || this.bits.Count == 0)
				return null;

			string[] typeText = { "", "Preamble", "Start Delimiter", "Data", "End Delimiter" };
			AnalysisOutputData output = new AnalysisOutputData(this.sections.Count, "", null);

			for (int i = 0; i < this.sections.Count; i++)
			{
				Section section = this.sections[i];
				output.StartTimes[i] = this.bits.GetStartTime(section.Start);
				output.SectionWidths[i] = this.bits.GetEndTime(section.End) - output.StartTimes[i];
				output.Values[i] = section.Type == Section.Types.Custom ? section.Text : typeText[(int)section.Type];
				if (section.IsFaulty || section.Type == Section.Types.Custom)
					output.States[i] = AnalysisOutputData.Status.Faulty;
			}

			return output;
		}
	}
}
