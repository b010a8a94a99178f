using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.BasicDataTypes {
  /// <summary>
  /// Base class for all types which serve as parameters in service calls
  /// that are serializeable.
  /// </summary>
  [Serializable]
  public abstract class ServiceParameterBase {
    /// <summary>
    /// This method should never be called, derived classes from this class are forced to implement their own
    /// version of this method. Otherwise, an exception will be thrown.
    /// </summary>
    /// <param name="obj">Object to compare.</param>
    /// <returns>Never returns anything since this method throws an exception</returns>
    public override bool Equals(object obj)
    {
      // The base call only runs if DbC.Fail returns instead of throwing; then reference equality
      // is the fallback.
      DbC.Fail(this, "ServiceParameters must override Equals!");
      return base.Equals(obj);
    }

    /// <summary>
    /// This method should never be called, derived classes from this class are forced to implement their own
    /// version of this method. Otherwise, an exception will be thrown.
    /// </summary>
    /// <returns>This method does not return anything since it throws an exception!</returns>
    /// <remarks>Cause: The GetHashCode method will always be called by classes using ServiceParameterBase 
    /// derived 
    /// parameters. To avoid dreadful slow Reflection usage in the base class and also having parameters with
    /// differing hash values for the same parameter values but different context (e.g. pointers).
    /// A user-defined parameter class is required to either overload GetHashCode or use the CustomHashDataServiceParameterBase
    /// class as base instead of ServiceParameterBase class.</remarks>
    public override int GetHashCode()
    {
      DbC.Fail(this, "ServiceParameters must override GetHashCode!");
      return base.GetHashCode();
    }
  }

  /// <summary>
  /// Base class for those service parameters, which need not the whole parameter for the
  /// implementation of Equals and GetHashCode functions but instead only certain well defined fields.
  /// These fields are stored internally within an array and are used for the both functions Equals and
  /// GetHashCode.
  /// </summary>
  [Serializable]
  public abstract class CustomHashDataServiceParameterBase : ServiceParameterBase
  {
    /// <summary>
    /// Override this function in derived classes if you want to append data fields to this array.
    /// These are the fields, which are used for both functions: Equals and GetHashCode.
    /// </summary>
    /// <param name="customHashFields">arraylist with fields. Append your data fields here.</param>
    protected abstract void OnGetHashData(ArrayList customHashFields);

    /// <summary>
    /// Implements checking for equality for custom hash data parameters. Checking for equality is also checking
    /// for overall exact type.
    /// </summary>
    /// <param name="obj">Object to compare.</param>
    /// <returns>Whether both parameters are equal or not.</returns>
    /// <remarks>This function must not be overloaded. Use OnGetHashData to add additional fields containing
    /// information which is important for this comparison function.</remarks>
    public sealed override bool Equals(object obj)
    {
      // Only the same exact runtime type can be equal, so a derived type never equals its base
      // even with the same fields.
      if(ReferenceEquals(this, obj))
        return true;
      if(obj == null)
        return false;
      if(GetType() != obj.GetType())
        return false;

      // The cast cannot give null here, because the type check above guarantees obj has the same
      // type as this.
      CustomHashDataServiceParameterBase param = obj as CustomHashDataServiceParameterBase;
      IList fields1 = GetValidHashData();
      IList fields2 = param.GetValidHashData();

      // Config tables must have the same number of fields and if they are
      // not equal we can return out early.
      if (fields1.Count != fields2.Count)
        return false;

      // Fields are compared by position, so subclasses have to add their fields in a fixed order.
      for (int i = 0; i < fields1.Count; ++i)
      {
        // Object.Equals is used so that null fields compare without throwing, and two nulls count
        // as equal.
        if (!Object.Equals(fields1[i], fields2[i]))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Overloading of <see cref="GetHashCode"/>
    /// </summary>
    /// <returns>Hashcode built from own hash data</returns>
    public sealed override int GetHashCode()
    {
      // XOR does not depend on order, so equal field lists always give equal hashes; two identical
      // fields cancel each other out.
      int result = 0;

      IList fields = GetValidHashData();
      for (int i = 0; i < fields.Count; ++i)
      {
        if(fields[i] != null)
          result ^= fields[i].GetHashCode();
      }

      // When the fields XOR to zero, the type's hash is used so that such instances don't all hash
      // to 0.
      if(result == 0)
        result = GetType().GetHashCode();

      return result;
    }

    /// <summary>
    /// Gets the custom hashable data tagged on this instance. Throws an assert if no
    /// data was tagged.
    /// </summary>
    /// <returns>List of data to include in equality computations</returns>
    private IList GetValidHashData() 
    {
      ArrayList customHashFields = new ArrayList();
      try 
      {
        // Any exception from a subclass is sent to DbC.Fail, so Equals and GetHashCode don't throw
        // the subclass's own exceptions.
        OnGetHashData(customHashFields);
      }
      catch(Exception ex)
      {
        DbC.Fail(
            this,
            "Internal exception caught during the OnGetHashData function call. Exceptions are not allowed inside" +
            " this call.",
            ex);
      }

      // An empty list would make every instance of a type equal, so it is reported as a contract
      // failure.
      if (customHashFields.Count <= 0)
      {
        string message =
          String.Format(
          "The array with hash data cannot be left empty. Please fill the \"customHashFields\" array in" +
            " function OnGetHashData with data fields or set the parameter \"useCustomHash\" in constructor to false. " +
            "In this case the function OnGetHashData will be not called.Check type \"{0}\"",
            GetType().FullName);
        DbC.Fail(this, message);
      }

      return customHashFields;
    }
  }

}
