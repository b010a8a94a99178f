/*
 * Builds the program parameter set at startup. It reads version data, creates each parameter
 * object and registers it under its Name in ProgramParameterList. LoadProgOptions then lets each
 * registered parameter read its registry value, and finally the last project name is read from the
 * registry.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using IxmeLix5;
using static QuaneVel.modGlobalVariables;
using static QuaneVel.modOptionsBase;
using static QuaneVel.modVersion;

namespace QuaneVel
{
    static partial class modOptions
    {

        public static void LoadOptions()
        {
            QuaneVelVersion quaneVelVersion = default;
            // Only ColorMode and ProjectTreeSortOrder from the loaded version data are used, as
            // constructor arguments below.
            LoadVersion(ref quaneVelVersion, "");
            // Both dictionaries are replaced, so a second call discards the earlier parameter
            // objects and their values. The toolbar dictionary stays empty here.
            ProgramParameterList = new System.Collections.Generic.Dictionary<string, clsProgramParameter>();
            ProgramParameterToolbarList = new System.Collections.Generic.Dictionary<string, clsProgramParameter>();
            ProgramParameterLanguage = new clsProgramParameterLanguage();
            ProgramParameterList.Add(ProgramParameterLanguage.Name, ProgramParameterLanguage);
            ProgramParameterSingleInstance = new clsProgramParameterSingleInstance();
            ProgramParameterList.Add(ProgramParameterSingleInstance.Name, ProgramParameterSingleInstance);
            ProgramParameterShowDTMErrorMessages = new clsProgramParameterShowDTMErrorMessages();
            ProgramParameterList.Add(ProgramParameterShowDTMErrorMessages.Name, ProgramParameterShowDTMErrorMessages);
            ProgramParameterDockedWindowView = new clsProgramParameterDockedWindowView();
            ProgramParameterList.Add(ProgramParameterDockedWindowView.Name, ProgramParameterDockedWindowView);
            // A ColorMode of 0 gives Standard, and any other value gives HighContrast; for
            // example, 2 gives HighContrast.
            ProgramParameterRepresentation = new clsProgramParameterRepresentation(0L == quaneVelVersion.ColorMode ? enumRepresentation.Standard : enumRepresentation.HighContrast);
            ProgramParameterList.Add(ProgramParameterRepresentation.Name, ProgramParameterRepresentation);
            ProgramParameterUseExternalCatalogScanner = new clsProgramParameterUseExternalCatalogScanner();
            ProgramParameterList.Add(ProgramParameterUseExternalCatalogScanner.Name, ProgramParameterUseExternalCatalogScanner);
            // The narrowing to int is checked, so a sort order outside int range throws
            // OverflowException instead of wrapping. In-range values are cast to the enum without
            // validation.
            ProgramParameterProjectViewSort = new clsProgramParameterProjectViewSort((QuaneVelEnumProjectViewSort)checked((int)quaneVelVersion.ProjectTreeSortOrder));
            ProgramParameterList.Add(ProgramParameterProjectViewSort.Name, ProgramParameterProjectViewSort);
            ProgramParameterUseUpdateService = new clsProgramParameterUseUpdateService();
            ProgramParameterList.Add(ProgramParameterUseUpdateService.Name, ProgramParameterUseUpdateService);
            // This must run after every parameter is registered, because it reads only the
            // parameters in the list. A parameter added after this line would keep its constructed
            // value.
            LoadProgOptions();
            LastProject = clsRegistry.GetSettingExt(QuaneVelSystemInformation.LocalMachineRegistryPath, "Settings", "LastProject", "");
        }
    }
}
