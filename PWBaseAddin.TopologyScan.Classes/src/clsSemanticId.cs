namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>
	/// Holds one identification attribute of a scanned or catalog device. The expected side may
	/// carry a plain value, a set of regular expressions or a not-applicable mark. Compare is
	/// called on the scanned side with the expected side as its argument.
	/// </summary>
	public class clsSemanticId : PWBaseAddin.BaseClasses.clsPWBaseClass
{		/// <summary>
		/// PWID id
		/// </summary>
		private enumSemanticId m_SemanticId;
		/// <summary>
		/// PWID value
		/// </summary>
		private System.Collections.Generic.List<string> m_ValueMatch;
		/// <summary>
		/// Flag which indicates wether m_value is a regular expression
		/// </summary>
		private bool m_RegExprFlag;
		/// <summary>
		/// Flag which indicates wether m_value is a
		/// </summary>
		private bool m_IdValuesFlag;
		/// <summary>
		/// Flag which indicates wether the semanticId is not appliccable
		/// </summary>
		private bool m_NotApplicableFlag;
		/// <summary>
		/// If avaiable gives the reference to the semantic id description
		/// </summary>
		private clsSemanticIdDescription m_SemanticIdDescription;

		/// <summary>
		/// Displayed name of semnatic id
		/// </summary>
		private string m_Name="";
		
		/// <summary>
		/// enum name of semantic id
		/// </summary>
		private string m_SemanticName="";
		/// <summary>
		/// PWID value
		/// </summary>
		private string m_Value="";

		/// <summary>
		/// PWID value not to match
		/// </summary>
		private string m_ValueNoMatch = "";

		public clsSemanticId(enumSemanticId semanticid,string name,string value)
		{
			m_SemanticId=semanticid;
			m_SemanticName = semanticid.ToString();
			m_Value=value;
			m_Name = name;

		}

		/// <summary>
		/// Used for attributes given by name only. SemanticId stays Undefined, so Compare returns
		/// Info for these objects, and SemanticName carries the attribute name instead.
		/// </summary>
		internal clsSemanticId(string name,string semaniticname,bool idvaluesflag, string value, System.Collections.Generic.List<string> valuematch, string valuenomatch, bool regexrflag, bool notapliccableflag, clsSemanticIdDescription semanticiddescription=null)
		{
			m_SemanticId = enumSemanticId.Undefined;
			m_Name = name;
			m_SemanticName = semaniticname;
			m_Value = value;
			m_ValueMatch = valuematch;
			m_ValueNoMatch = valuenomatch;
			m_IdValuesFlag = idvaluesflag;
			m_RegExprFlag = regexrflag;
			m_NotApplicableFlag = notapliccableflag;
			m_SemanticIdDescription = semanticiddescription;
		}
		/// <summary>
		/// PWID id
		/// </summary>
		public enumSemanticId SemanticId
		{
			get { return  m_SemanticId;}
		}

		public System.Collections.Generic.List<string> ValueMatch
		{
			get { return m_ValueMatch; }
		}

		public string ValueNoMatch
		{
			get { return m_ValueNoMatch; }
		}

		/// <summary>
		/// Displayed value as text if regular expression
		/// </summary>
		public string DisplayValue
		{
			// Example: match patterns "^A" and "B$" with no-match pattern "C" give "^A AND B$ AND
			// NOT(C)". With no match patterns, the no-match pattern is shown on its own, without
			// NOT.
			get
			{
				string displayValue = "";

				if (!m_RegExprFlag)
				{
					displayValue = m_Value;
				}
				else
				{
					if (m_ValueMatch != null)
					{
						foreach (string OneValueMatch in m_ValueMatch)
						{
							if (displayValue != "")
							{
								displayValue = displayValue + " AND ";
							}
							displayValue = displayValue + OneValueMatch;
						}
					}
					if (m_ValueNoMatch != "")
					{
						if (displayValue != "")
						{
							displayValue = displayValue + " AND NOT(" + m_ValueNoMatch + ")";
						}
						else
						{
							displayValue = m_ValueNoMatch;
						}
					}
				}
				return displayValue;
			}
		}

		/// <summary>
		/// PWID value
		/// </summary>
		public string Value
		{
			get { return  m_Value;}
		}

		/// <summary>
		/// Flag which indicates wether m_value is a 
		/// </summary>
		public bool IdValuesFlag
		{ 
			get { return m_IdValuesFlag; }
			set { m_IdValuesFlag = value; }
		}

		/// <summary>
		/// Displayed name of semnatic id
		/// </summary>
		public string Name
		{
			// An empty name falls back to the enum member name.
			get { if (m_Name!="") return m_Name; else return m_SemanticId.ToString();}
			set { m_Name = value; }
		
		}

		/// <summary>
		/// enum name of semantic id
		/// </summary>
		public string SemanticName
		{ get { return m_SemanticName; } }
		
		/// <summary>
		/// Flag which indicates wether m_value is a regular expression
		/// </summary>
		public bool RegExprFlag { get { return m_RegExprFlag; } }

		/// <summary>
		/// Returns the NotApplicable flag
		/// </summary>
		public bool NotAppliccable
		{
			get { return m_NotApplicableFlag; }
		}

		/// <summary>
		/// Compare the semantic id refenrece to a comparison reference
		/// </summary>
		/// <param name="comp">clsSemanticId object to compare with</param>
		/// <returns>Result of compare</returns>
		public enumSemanticMatch Compare(clsSemanticId comp)
		{
			// Info is returned for every attribute not listed below, including Undefined.
			enumSemanticMatch s = enumSemanticMatch.Info;

			switch (m_SemanticId)
			{
				case enumSemanticId.Protocol:

					s = enumSemanticMatch.NoMatch;
					if (comp != null)
					{
						// The protocol value may hold several ids joined by '|' (see SetValue),
						// and a hit on any one of them is enough. Example: "A|B" matches a
						// comparison value "B".
						foreach (string compv in m_Value.Split('|'))
						{
							if (compv == comp.Value)
							{
								s = enumSemanticMatch.Match;
								break;
							}
						}
					}
					break;

				case enumSemanticId.HostManufacturerText:
				case enumSemanticId.HostProductId:
				case enumSemanticId.HostProductText:
				case enumSemanticId.SlaveManufacturerId:
				case enumSemanticId.SlaveManufacturerText:
				case enumSemanticId.SlaveProductId:
				case enumSemanticId.SlaveProductText:

					if (comp != null)
					{
						// A not-applicable mark on either side takes precedence over any value
						// comparison.
						if (m_NotApplicableFlag)
						{
							s = enumSemanticMatch.NotApplicable;
						}
						else if (comp.NotAppliccable)
						{
							s = enumSemanticMatch.NotApplicable;

						}
						else if (!comp.RegExprFlag)
						{
							if (m_Value == comp.Value)
							{
								s = enumSemanticMatch.Match;
							}
							else if (m_SemanticIdDescription is clsSemanticIdDescriptionValueComparer)
							{
								// Protocol-specific equivalence, where differently named values
								// may count as equal. The comparer decides the result.
								s = (m_SemanticIdDescription as clsSemanticIdDescriptionValueComparer).Compare(m_Value, comp.Value);
							}
							else
							{ 
								s = enumSemanticMatch.NoMatch;
							}
						}
						else
						{
							
							if (comp.ValueMatch != null)
							{
								// Every pattern must match the scanned value, and the first miss
								// ends the loop with NoMatch. A new Regex is built for each
								// pattern on every call.
								foreach (string OneValueMatch in comp.ValueMatch)
								{
									System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(OneValueMatch);

									if (r.IsMatch(m_Value))
									{
										s = enumSemanticMatch.Match;
									}
									else
									{
										s = enumSemanticMatch.NoMatch;
										break;
									}
								}
							}
							// The exclusion pattern is tested only if no inclusion pattern failed,
							// and a hit on it turns the result into NoMatch. With no patterns at
							// all, the result stays Info.
							if ((s != enumSemanticMatch.NoMatch) && (comp.ValueNoMatch != ""))
							{
								System.Text.RegularExpressions.Regex r2 = new System.Text.RegularExpressions.Regex(comp.ValueNoMatch);

								if (!r2.IsMatch(m_Value))
								{
									s = enumSemanticMatch.Match;
								}
								else
								{
									s = enumSemanticMatch.NoMatch;
								}
							}
						}
					}
					else
					{
						// A missing comparison object means the attribute has no counterpart to
						// compare with.
						s = enumSemanticMatch.NotAvailable;
					}
					break;


				default:
	
					break;
			}
			return s;
		}

		/// <summary>
		/// Sets the PWID value
		/// </summary>
		/// <param name="value">Value to set</param>
		public void SetValue(string value)
		{
			// For Protocol, repeated calls append ids separated by '|' instead of replacing them.
			// Any other attribute is overwritten.
			if ((m_SemanticId == enumSemanticId.Protocol) && (m_Value!=""))
			{
				if (m_Value != "")
				{
					m_Value = m_Value + "|" + value;
				}
				else
				{
					m_Value = value;
				}
			}
			else
			{
				m_Value = value;
			}
			// Setting a plain value always leaves regular-expression mode.
			m_RegExprFlag = false;
		}

		public void SetValueRegExpr(System.Collections.Generic.List<string> valuematch, string valuenomatch)
		{
			m_ValueMatch = valuematch;
			m_ValueNoMatch = valuenomatch;
			// Regular-expression mode is on only when at least one pattern part is given. A null
			// list together with an empty exclusion leaves it off.
			m_RegExprFlag = (m_ValueMatch != null) || (m_ValueNoMatch != "");
		}

		/// <summary>
		/// Sets the NotApplicable flag
		/// </summary>
		/// <param name="flag">value of NotApplicable flag</param>
		public void SetNotApplicableFlag(bool flag)
		{
			m_NotApplicableFlag=flag;
		}
	
		public void SetName(string name)
		{
			m_Name=name;
		}

	}
}
