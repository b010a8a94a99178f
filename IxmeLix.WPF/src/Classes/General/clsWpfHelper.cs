/*
 * Looks up image resources by key in one shared resource dictionary and maps diagnosis states to
 * those keys. GetImage loads the dictionary from its component pack URI on the first call and
 * keeps it in a static field for all later lookups. The state overload runs GetImageName first and
 * passes the resulting key to GetImage, so a state and its key name always reach the same
 * dictionary entry.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using PWID.Enumerations;
using PWID.Interfaces;

namespace IxmeLix.WPF.Classes.General
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// .NET specific
  /// </summary>
  /// ------------------------------------------------------------------------------

  public static class clsWpfHelper
  {
    /// <summary>
    /// Stays null until the first GetImage call, then holds the loaded dictionary for the rest of
    /// the run.
    /// </summary>
    static ResourceDictionary m_ResourceDictionary = null;

    public static Viewbox GetImage(string name)
    {
      Viewbox result = null;

      if (m_ResourceDictionary == null)
      {
        m_ResourceDictionary = new ResourceDictionary();
        m_ResourceDictionary.Source = new Uri(@"pack://application:,,,/IxmeLix.WPF;component/Dictionary/QuaneVelImages.xaml");
      }

      // The Contains check comes before the indexer; a missing key or an entry that is not a
      // Viewbox both leave result null.
      if (m_ResourceDictionary.Contains(name))
      {
        result = m_ResourceDictionary[name] as Viewbox;
      }

      return result;
    }

    public static string GetImageName(PWID.Enumerations.QuaneVelEnumProjectNodeDiagnosisState state)
    {
      // Invalid_, Checking, Maintenance and any value not listed below keep this empty name.
      string ImageName = "";

      switch (state)
      {
        case QuaneVelEnumProjectNodeDiagnosisState.DIAGNOSIS_ACTIVE:
          ImageName = @"ImageDiagnosisStateActive";
          break;
        case QuaneVelEnumProjectNodeDiagnosisState.DIAGNOSIS_PASSIVE:
          ImageName = @"ImageDiagnosisStatePassive";
          break;
        case QuaneVelEnumProjectNodeDiagnosisState.MAINTENANCE_REQUIRED:
          ImageName = @"ImageDiagnosisStateMaintenanceRequired";
          break;
        case QuaneVelEnumProjectNodeDiagnosisState.FAILURE:
          ImageName = @"ImageDiagnosisStateFailure";
          break;
        case QuaneVelEnumProjectNodeDiagnosisState.Invalid_:
          break;
        case QuaneVelEnumProjectNodeDiagnosisState.Checking:
          break;

        case QuaneVelEnumProjectNodeDiagnosisState.NOT_SUPPORTED:
          ImageName = @"ImageDiagnosisStateNotSupported";
          break;

        case QuaneVelEnumProjectNodeDiagnosisState.CHECK_FUNCTION:
          ImageName = @"ImageDiagnosisStateFunction";
          break;

        case QuaneVelEnumProjectNodeDiagnosisState.Maintenance:
          break;

        case QuaneVelEnumProjectNodeDiagnosisState.OUT_OF_SPECIFICATION:
          ImageName = @"ImageDiagnosisStateOutOfSpecification";
          break;

      }
      return ImageName;
    }

    /// <summary>
    /// Example: FAILURE becomes the key ImageDiagnosisStateFailure, which GetImage then looks up in
    /// the shared dictionary.
    /// </summary>
    public static Viewbox GetImage(PWID.Enumerations.QuaneVelEnumProjectNodeDiagnosisState state)
    {
      return GetImage(GetImageName(state));
    }
  }
}
