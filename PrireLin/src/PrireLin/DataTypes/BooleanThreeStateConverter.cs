/*
 * Maps a three-state value to bool: True and False map directly, any other state returns
 * intermediateValue.
 */
namespace PrireLin.DataTypes {

  public static class BooleanThreeStateConverter {
    public static bool ConvertToBoolean(EBooleanThreeState value, bool intermediateValue) {

      if (value == EBooleanThreeState.True)
        return true;
      else if (value == EBooleanThreeState.False)
        return false;
      else
        return intermediateValue;
    }
  }
}
