using System;
using System.Collections.Generic;

namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>
	/// A semantic id description whose values may be named differently on the two sides: each
	/// AddValue registers two names of the same value (e.g. the FDT 1.2 and the FDT 2.0 name of a
	/// device role), and Compare counts such names as a match.
	/// </summary>
	class clsSemanticIdDescriptionValueComparer : clsSemanticIdDescription
	{
		private readonly List<Tuple<string, string>> m_ValueList = new List<Tuple<string, string>>();

		public clsSemanticIdDescriptionValueComparer(string fdt12semanticid, string fdt20semanticid, bool idvaluesflag = false)
			: base(fdt12semanticid, fdt20semanticid, idvaluesflag)
		{
		}

		public void AddValue(string value1, string value2)
		{
			m_ValueList.Add(new Tuple<string, string>(value1, value2));
		}

		public enumSemanticMatch Compare(string value, string compvalue)
		{
			if (value == compvalue)
			{
				return enumSemanticMatch.Match;
			}
			foreach (Tuple<string, string> pair in m_ValueList)
			{
				if ((pair.Item1 == value && pair.Item2 == compvalue) || (pair.Item2 == value && pair.Item1 == compvalue))
				{
					return enumSemanticMatch.Match;
				}
			}
			return enumSemanticMatch.NoMatch;
		}
	}
}
