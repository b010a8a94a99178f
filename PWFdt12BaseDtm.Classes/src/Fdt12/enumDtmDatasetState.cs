/*
 * Dataset states, each tagged with a Description string; parameter XML writes the state through
 * GetDescription.
 */
using System.ComponentModel;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
	public enum enumDtmDatasetState
	{
		[Description("default")]
		Default = 0,
		[Description("validModified")]
		ValidModified = 1,
		[Description("invalidModified")]
		InvalidModified = 2,
		[Description("allDataLoaded")]
		AllDataLoaded = 3
	}
}
