/*
 * Builds one entry-point description from the registry subkey named by id, under the EntryPoints
 * key of the local-machine registry path. The constructor reads every value at once. A missing
 * mandatory value, an unparsable UI type or an add-in absent from clsAddinWrapper's descriptions
 * each reports an error and clears Valid, but reading carries on. Callers therefore check Valid
 * before trusting the other properties. The manufacturer comes from the matching add-in
 * description, and Name is the only property that can be changed later.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using PWID.Enumerations;
using IxmeLix5;

using Microsoft.VisualBasic.CompilerServices;

namespace QuaneVel
{
    public class clsEntryPointDesc
	{
		private bool m_Valid;
		private string m_Id;
		private string m_Name;
		private string m_AddinId;
		private PWID.Enumerations.QuaneVelEnumUserinterfaceType m_UiTyp;
		private string m_UiTypInfo;
		private string m_Template;
		private string m_EpaProfile;
		private string m_WindowType;
		private string m_Manufacturer;

		public clsEntryPointDesc(string id)
		{
			m_Valid = false;
			m_Id = "";
			m_AddinId = "";
			// This default lasts only when UITYPE parsing throws: an empty UITYPE still parses, as
			// 0.
			m_UiTyp = PWID.Enumerations.QuaneVelEnumUserinterfaceType.utWindowFormKontainer;
			m_Template = "";
			m_EpaProfile = "";
			m_WindowType = "";
			m_Manufacturer = "";
			m_Id = id;
			m_Valid = true;
			// The empty value name reads the subkey's default value, which serves as the entry
			// point's name.
			m_Name = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath + "\\EntryPoints", id, "", ""));
			if (Operators.CompareString(m_Name, "", false) == 0)
			{
				PWDebug.ShowError(modGlobalVariables.PWPO, "EPA: " + id + ": mandatory value @ not found!");
				m_Valid = false;
			}
			m_AddinId = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath + "\\EntryPoints", id, "ADDIN", ""));
			if (Operators.CompareString(m_AddinId, "", false) == 0)
			{
				PWDebug.ShowError(modGlobalVariables.PWPO, "EPA: " + id + ": mandatory value ADDIN not found!");
				m_Valid = false;
			}
			else
			{
				// AddinId returns the m_AddinId value just read, so the lookup uses the exact
				// registry text as the key.
				var availableAddins = clsAddinWrapper.FactoryGetAddinDescriptions();
				if (availableAddins.ContainsKey(AddinId))
				{
					m_Manufacturer = availableAddins[AddinId].Manufacturer;
				}
				else
				{
					PWDebug.ShowError(modGlobalVariables.PWPO, "EPA: " + id + ": Addin not available!");
					m_Valid = false;
				}
			}
			string tmpStr = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath + "\\EntryPoints", id, "UITYPE", ""));
			if (Operators.CompareString(tmpStr, "", false) == 0)
			{
				PWDebug.ShowError(modGlobalVariables.PWPO, "EPA: " + id + ": mandatory value UITYPE not found!");
				m_Valid = false;
			}

			// Parsing runs even after a missing UITYPE has been reported. Val("") gives 0, and
			// casting an undefined number to the enum does not throw. Only a number too large for
			// int, such as "3e10", fails the checked cast and lands in the catch.
			try
			{
				m_UiTyp = (PWID.Enumerations.QuaneVelEnumUserinterfaceType)checked((int)Math.Round(Conversion.Val(tmpStr)));
			}
			catch (Exception e)
			{
				ProjectData.SetProjectError(e);
				PWDebug.ShowError(modGlobalVariables.PWPO, "EPA: " + id + ": mandatory value UITYPE invalid!");
				m_Valid = false;
				ProjectData.ClearProjectError();
			}
			m_UiTypInfo = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath + "\\EntryPoints", id, "CONFIGSTRING", ""));
			m_Template = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath + "\\EntryPoints", id, "TEMPLATE", ""));
			m_EpaProfile = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath + "\\EntryPoints", id, "EPAPROFILE", ""));
			// A profile without a template is only reported, and Valid stays true. The
			// non-short-circuit & evaluates both comparisons.
			if (Operators.CompareString(m_Template, "", false) == 0 & Operators.CompareString(m_EpaProfile, "", false) != 0)
			{
				PWDebug.ShowError(modGlobalVariables.PWPO, "EPA: " + id + ": Profile not allowed without template!");
			}
			// WINDOWTYPE, like CONFIGSTRING, TEMPLATE and EPAPROFILE, is optional and becomes ""
			// when absent.
			m_WindowType = Conversions.ToString(clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVelSystemInformation.LocalMachineRegistryPath + "\\EntryPoints", id, "WINDOWTYPE", ""));
		}
		public string Id
		{
			get
			{
				return m_Id;
			}
		}
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}
		public string AddinId
		{
			get
			{
				return m_AddinId;
			}
		}
		public PWID.Enumerations.QuaneVelEnumUserinterfaceType UiTyp
		{
			get
			{
				return m_UiTyp;
			}
		}
		public string UiTypInfo
		{
			get
			{
				return m_UiTypInfo;
			}
		}
		public string Template
		{
			get
			{
				return m_Template;
			}
		}
		public string EpaProfile
		{
			get
			{
				return m_EpaProfile;
			}
		}
		public string WindowType
		{
			get
			{
				return m_WindowType;
			}
		}
		public string Manufacturer
		{
			get
			{
				return m_Manufacturer;
			}
		}
		/// <summary>
		/// True only if every mandatory check in the constructor passed.
		/// </summary>
		public bool Valid
		{
			get
			{
				return m_Valid;
			}
		}
	}
}
