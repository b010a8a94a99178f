/*
 * User levels numbered 0 to 3 with Description strings; SetParameterXml ignores input from
 * Observer-level users who lack administrator rights.
 */
using System.ComponentModel;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
	public enum enumDtmUserLevel
	{
		[Description("observer")]
		Observer = 0,
		[Description("operator")]
		Operator = 1,
		[Description("maintenance")]
		Maintenance = 2,
		[Description("planningEngineer")]
		PlanningEngineer = 3
	}
}
