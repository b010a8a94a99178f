/*
 * Builds per-protocol tables of semantic-id descriptions that pair an FDT 1.2 name with an FDT 2.0
 * name and may carry a value or regular expression. GetSemanticIdDescriptionList creates each
 * table on first request and caches it in a static dictionary keyed by the upper-cased protocol
 * id, so the lists are built once per id. The constructor fills the lists from a switch on that
 * id, and an unknown id yields empty lists. Lookups scan a list in order and use the first entry
 * that matches.
 */
using System;
using System.Collections.Generic;
using PWID;

namespace PWBaseAddin.TopologyScan.Classes
{
	class clsSemanticIdDescription
	{
		public clsSemanticIdDescription(string fdt12semanticid, string fdt20semanticid, bool idvaluesflag = false,string value=null, string regexpr=null)
		{
			Fdt12SemanticId = fdt12semanticid;
			Fdt20SemanticId = fdt20semanticid;
			Value = value;
			RegExpr = regexpr;
			IdValuesFlag = idvaluesflag;
		}

		public string Fdt12SemanticId { get; private set; }
		
		public string Fdt20SemanticId { get; private set; }

		public string Value { get; private set; }

		public string RegExpr { get; private set; }

		public bool IdValuesFlag { get; private set; }
	}

	class clsSemanticIdDescriptionList
	{
		public clsSemanticIdDescriptionList(string protocolid)
		{
			ProtocolId = protocolid;

			m_SemanticIdDescList = new List<clsSemanticIdDescription>();
			m_FDT2ImplicitSemanticIdList = new List<clsSemanticIdDescription>();
			m_FDT12ImplicitSemanticIdList = new List<clsSemanticIdDescription>();


			// The cases are upper-case, which matches because GetSemanticIdDescriptionList
			// upper-cases the id before it calls this constructor.
			switch (ProtocolId)
			{
				case "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D":
				case "74D29D22-F752-40EF-A747-ACA72C791155":
				case "58001A08-C178-4A59-A76B-9EF9111CB83D":
				case "EF708CB7-A2A1-42AF-890C-15CEB680CC12":
				case "D122D172-F0C7-4B03-965B-512CD4C0871E":
				case "036D1498-387B-11D4-86E1-00E0987270B9":
					m_SemanticIdDescList.Add(new clsSemanticIdDescription("DeviceFlag", "Device Flags"));
					m_SemanticIdDescList.Add(new clsSemanticIdDescription("DeviceCommandRevisionLevel", "Device Command Revision Level"));
					m_SemanticIdDescList.Add(new clsSemanticIdDescription("IdBusProtocolVersion", "Bus Protocol Version"));
					// Marked as an id-values entry whose regular expression accepts any value.
					m_FDT12ImplicitSemanticIdList.Add(new clsSemanticIdDescription("PhysicalSignalingCode", "PhysicalSignalingCode", true, null, ".*"));
					break;
				
				case "DFC98364-DAB8-493B-BB92-23B3F92FEBCD":
					// A value comparer is stored here, so clsSemanticId.Compare can use it when
					// two values differ as plain strings.
					var vc = new clsSemanticIdDescriptionValueComparer("Device Role", "Device Role", true);
					vc.AddValue("ProfinetIO_Controller", "Profinet_Controller");
					vc.AddValue("ProfinetIO_Device", "Profinet_Device");
					vc.AddValue("ProfinetIO_MultiDevice", "Profinet_MultiDevice");
					vc.AddValue("ProfinetIO_Supervisor", "Profinet_Supervisor");
					m_SemanticIdDescList.Add(vc);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Gets a SemanticIdList for a specific protocol
		/// </summary>
		public static clsSemanticIdDescriptionList GetSemanticIdDescriptionList(string protocolid)
		{
			clsSemanticIdDescriptionList l = null;
			// Upper-casing makes the cache key case-insensitive, so "abc" and "ABC" share one
			// table; a null id throws here.
			protocolid = protocolid.ToUpper();
			if (m_ProtocolList.ContainsKey(protocolid))
			{
				l = m_ProtocolList[protocolid];
			}
			else
			{
				l = new clsSemanticIdDescriptionList(protocolid);
				m_ProtocolList.Add(protocolid, l);
			}
			return l;
		}

		private static Dictionary<string, clsSemanticIdDescriptionList> m_ProtocolList = new Dictionary<string, clsSemanticIdDescriptionList>();

		List<clsSemanticIdDescription> m_SemanticIdDescList;
		List<clsSemanticIdDescription> m_FDT2ImplicitSemanticIdList;
		List<clsSemanticIdDescription> m_FDT12ImplicitSemanticIdList;

		public readonly string ProtocolId;
		

		public clsSemanticIdDescription GetSemanticIdDescription(string fdt12SemanticId)
		{
			clsSemanticIdDescription r = null;
			
			foreach (var desc in m_SemanticIdDescList)
			{
				if (desc.Fdt12SemanticId == fdt12SemanticId)
				{
					r = desc;
					break;
				}
			}

			return r;
		}

		public string GetFDT12SemanticId(string fdt2SemanticId)
		{
			// Fallback when no entry matches: the FDT 2.0 name with its spaces removed, so "Some
			// Name" gives "SomeName". The table exists for names where that rule fails: "Device
			// Flags" maps to "DeviceFlag".
			string fdt12SemanticId = fdt2SemanticId.Replace(" ", "");

			foreach (var desc in m_SemanticIdDescList)
			{
				if (desc.Fdt20SemanticId == fdt2SemanticId)
				{
					fdt12SemanticId = desc.Fdt12SemanticId;
					break;
				}
			}
			return fdt12SemanticId;
		}

		/// <summary>
		/// With null, all entries are returned; with true or false, only entries whose IdValuesFlag
		/// is equal. A new list is returned, so callers can change it without touching the stored
		/// one.
		/// </summary>
		public List<clsSemanticIdDescription> GetFDT2ImplicitSemanticIdList(bool? idvaluesflag = null)
		{
			List<clsSemanticIdDescription> r = new List<clsSemanticIdDescription>();
			foreach (var desc in m_FDT2ImplicitSemanticIdList)
			{
				if (idvaluesflag != null)
				{
					if (desc.IdValuesFlag != idvaluesflag)
					{
						continue;
					}
				}
				r.Add(desc);
			}
			return r;

		}

		/// <summary>
		/// Same filtering as the FDT 2.0 variant, applied to the FDT 1.2 implicit entries.
		/// </summary>
		public List<clsSemanticIdDescription> GetFDT12ImplicitSemanticIdList(bool? idvaluesflag = null)
		{
			List<clsSemanticIdDescription> r = new List<clsSemanticIdDescription>();
			foreach (var desc in m_FDT12ImplicitSemanticIdList)
			{
				if (idvaluesflag != null)
				{
					if (desc.IdValuesFlag != idvaluesflag)
					{
						continue;
					}
				}
				r.Add(desc);
			}
			return r;
		}
	}
}
