/*
 * Implements the data-exchange half of the Boolean adapter: the value it hands out, the extra
 * paths it subscribes to, and how incoming updates and typed text become the bool state again.
 * AddObserver registers four child paths under FullDataPath, each tagged with a SubscriptionID.
 * ObserverValueChanged switches on that tag and stores the received string or image in a
 * device-model field. It raises ValueChanged or ListChanged only when the visible text, label or
 * image really changed. ValidateContent maps currentStringValue back to currentValue, the state
 * shared with the property logic in the other part of the class.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application;



namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
  #region Data Type Related (z.B. u.a. diese muss der Anwender dann selber schreiben)

  public partial class BooleanAdapter : DataTypeAdapterBase
  {
    #region Protected Overridden Methods

    #region GetCurrentValue

    /// <summary>
    /// Wraps only currentValue, so custom text still waiting in currentStringValue is not part of
    /// the returned value until ValidateContent has converted it.
    /// </summary>
    protected override CoDIAValue GetCurrentValue()
    {
      return new BooleanValue(currentValue);
    }

    #endregion GetCurrentValue

    #region AddObserver

    /// <summary>
    /// The client reference of each subscription is its SubscriptionID cast to int, and that is the
    /// number ObserverValueChanged switches on.
    /// </summary>
    protected override void AddObserver(Observer parameterObserver)
    {
      // DataType-Adapter Observer way of doing things...
      parameterObserver.AddSubscription(
        (int) SubscriptionID.BooleanTrueImage, FullDataPath.Append(new DataPath("TrueImage")));
      parameterObserver.AddSubscription(
        (int) SubscriptionID.BooleanFalseImage, FullDataPath.Append(new DataPath("FalseImage")));
      parameterObserver.AddSubscription(
        (int) SubscriptionID.BooleanTrueString, FullDataPath.Append(new DataPath("TrueString")));
      parameterObserver.AddSubscription(
        (int) SubscriptionID.BooleanFalseString, FullDataPath.Append(new DataPath("FalseString")));
    }

    #endregion AddObserver

    #region ObserverValueChanged

    protected override bool ObserverValueChanged(
      BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
    {
      // Never set to true here, because none of these subscriptions feed validation parameters.
      validationParamaterChanged = false;

      int clientRef = updateEvent.ClientReference;

      // A reference that matches no case is ignored, and the method still returns false.
      switch (clientRef)
      {
        #region Object itself! (= Value)

        case unchecked((int) 0x80000001):
          // Object itself! (=Value)
          {
            BooleanValue cv = updateEvent.Value as BooleanValue;
            if (cv == null)
            {
              DbC.Fail(this,
                       string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'",
                                     typeof (BooleanValue), updateEvent.Value.GetType()), null);
            }

            // Goes through the Value setter, so the update obeys its initialization check and
            // change test, and it also discards any pending custom string.
            Value = cv.Value;
          }

          break;

        #endregion Object itself! (= Value)

        #region Additional data paths

        case (int) SubscriptionID.BooleanTrueString:
          {
            LocalizedStringValue cv = updateEvent.Value as LocalizedStringValue;
            if (cv == null)
            {
              DbC.Fail(this,
                       string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'",
                                     typeof (LocalizedStringValue), updateEvent.Value.GetType()), null);
            }

            // Both old values are read before the device string is replaced. For example, with a
            // non-null user TrueString, both the text and the label stay the same, and neither
            // event fires.
            string oldStringValue = StringValue;
            string oldLabel = UltimateTrueString;

            // Storing the device model string raises ValueChanged only when it is the visible one,
            // i.e. no user string overrides it and the current value is true; the list is refreshed
            // whenever the label changes.
            deviceModelTrueString = resourceManager.GetString(cv.Value);

            if (StringValue != oldStringValue)
            {
              OnValueChanged();
            }
            if (UltimateTrueString != oldLabel)
            {
              OnListChanged();
            }
          }

          break;

        case (int) SubscriptionID.BooleanFalseString:
          {
            LocalizedStringValue cv = updateEvent.Value as LocalizedStringValue;
            if (cv == null)
            {
              DbC.Fail(this,
                       string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'",
                                     typeof (LocalizedStringValue), updateEvent.Value.GetType()), null);
            }

            // Mirror of the true case. StringValue changes here only when currentValue is false
            // and neither a custom string nor a user FalseString hides the device string.
            string oldStringValue = StringValue;
            string oldLabel = UltimateFalseString;

            deviceModelFalseString = resourceManager.GetString(cv.Value);

            if (StringValue != oldStringValue)
            {
              OnValueChanged();
            }
            if (UltimateFalseString != oldLabel)
            {
              OnListChanged();
            }
          }

          break;

        case (int) SubscriptionID.BooleanTrueImage:
          {
            LocalizedImageValue cv = updateEvent.Value as LocalizedImageValue;
            if (cv == null)
            {
              DbC.Fail(this,
                       string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'",
                                     typeof (LocalizedImageValue), updateEvent.Value.GetType()), null);
            }

            // Only reference identity is compared, so a different Image instance counts as a
            // change even if it shows the same picture. No ListChanged is raised because List
            // carries labels only.
            Image oldImageValue = ImageValue;

            deviceModelTrueImage = resourceManager.GetImage(cv.Value);

            if (!ReferenceEquals(ImageValue, oldImageValue))
              OnValueChanged();
          }

          break;

        case (int) SubscriptionID.BooleanFalseImage:
          {
            LocalizedImageValue cv = updateEvent.Value as LocalizedImageValue;
            if (cv == null)
            {
              DbC.Fail(this,
                       string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'",
                                     typeof (LocalizedImageValue), updateEvent.Value.GetType()), null);
            }

            // ImageValue shows the device false image only while currentValue is false and no user
            // FalseImage is set, so in every other state this update stays silent.
            Image oldImageValue = ImageValue;

            deviceModelFalseImage = resourceManager.GetImage(cv.Value);

            if (!ReferenceEquals(ImageValue, oldImageValue))
              OnValueChanged();
          }

          break;

        #endregion Additional data paths
      }

      return false; // no further data checking
    }

    #endregion ObserverValueChanged

    #region ValidateContent

    /// <summary>
    /// The order of checks sets precedence: user strings, then device-model strings, then
    /// Boolean.TryParse, which accepts "True" or "false" in any case with surrounding whitespace.
    /// Example: userTrueString "On" and deviceModelFalseString "On" makes "On" read as true. Empty
    /// labels are skipped, so typed text can never match an empty label.
    /// </summary>
    protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
    {
      isDataTypeCompliant = false;

      // Null means the last write came through Value, so currentValue already holds the answer and
      // is compliant as it stands.
      if (currentStringValue != null)
      {
        if (!string.IsNullOrEmpty(userTrueString) && currentStringValue == userTrueString)
        {
          currentValue = true;
          isDataTypeCompliant = true;
        }
        else if (!string.IsNullOrEmpty(userFalseString) && currentStringValue == userFalseString)
        {
          currentValue = false;
          isDataTypeCompliant = true;
        }
        else if (!string.IsNullOrEmpty(deviceModelTrueString) && currentStringValue == deviceModelTrueString)
        {
          currentValue = true;
          isDataTypeCompliant = true;
        }
        else if (!string.IsNullOrEmpty(deviceModelFalseString) && currentStringValue == deviceModelFalseString)
        {
          currentValue = false;
          isDataTypeCompliant = true;
        }
        else
        {
          // Unmatched text, such as "yes" or the "" stored when null is typed, leaves currentValue
          // unchanged and isDataTypeCompliant false.
          bool value;
          if (Boolean.TryParse(currentStringValue, out value))
          {
            currentValue = value;
            isDataTypeCompliant = true;
          }
        }
      }
      else
      {
        isDataTypeCompliant = true;
      }

      // Validity is exactly the type check. No range or other rule applies to a bool.
      isValid = isDataTypeCompliant;
    }

    #endregion ValidateContent

    #endregion Protected Overridden Methods
  }




  #region Data Path Handling 

  public partial class BooleanAdapter
  {
    #region Private SubscriptionID

    /// <summary>
    /// Numbering starts at 1. Each value is both the client reference registered in AddObserver and
    /// a case label in ObserverValueChanged, so the two must change together.
    /// </summary>
    private enum SubscriptionID
    {
      BooleanTrueImage = 1,
      BooleanFalseImage = 2,
      BooleanTrueString = 3,
      BooleanFalseString = 4
    }

    #endregion Private SubscriptionID
  }

  #endregion Data Path Handling 




  #endregion Data Type Related (z.B. u.a. diese muss der Anwender dann selber schreiben)
}
