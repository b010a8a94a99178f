/*
 * Reads custom attributes attached to single enum members by reflection: an enum value or name is
 * resolved to its field with Type.GetMember, and that field's attributes are then filtered by
 * type. Several helpers go through GetEnumEntryAttribute, which returns an attribute only when
 * exactly one member matches and exactly one attribute of the requested type is present; otherwise
 * they return null. The image-entry helpers instead scan every EnumEntryImageEntryAttribute on a
 * member and take either the default one or the one whose EntryID matches. No state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BrinoLin.Infrastructure.Logging;

using LocalizedImage = BrinoLin.Infrastructure.Localization.LocalizedImage;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Infrastructure.Helper
{
  /// <summary>
  /// This class offers methods to get information from attributes, which were added to a enum-class.
  /// </summary>
  public class EnumAttributeExtractor
  {
    public static LocalizedString GetEnumEntryLabel(Enum enumValue)
    {
      EnumEntryLabelAttribute enumEntryLabelAttribute = GetEnumEntryAttribute(enumValue, typeof(EnumEntryLabelAttribute)) as EnumEntryLabelAttribute;
      if (enumEntryLabelAttribute != null)
      {
        return enumEntryLabelAttribute.Value;
      }
      return null;
    }

    public static LocalizedString GetEnumEntryHelp(Enum enumValue)
    {
      EnumEntryHelpAttribute enumEntryHelpAttribute = GetEnumEntryAttribute(enumValue, typeof(EnumEntryHelpAttribute)) as EnumEntryHelpAttribute;
      if (enumEntryHelpAttribute != null)
      {
        return enumEntryHelpAttribute.Value;
      }
      return null;
    }

    public static LocalizedString GetEnumEntryLabel(Type enumType, int enumValue)
    {
      // Enum.GetName returns null when no member has that numeric value, for example 7 on an enum
      // that defines only 0 and 1, so the label lookup is skipped.
      string enumName = Enum.GetName(enumType, enumValue);
      if (enumName == null)
      {
        return null;
      }
      EnumEntryLabelAttribute enumEntryLabelAttribute = GetEnumEntryAttribute(enumType, enumName, typeof(EnumEntryLabelAttribute)) as EnumEntryLabelAttribute;
      if (enumEntryLabelAttribute != null)
      {
        return enumEntryLabelAttribute.Value;
      }
      return null;
    }

    public static LocalizedImage GetEnumEntryImage(Enum enumValue)
    {
      EnumEntryImageAttribute enumEntryImageAttribute = GetEnumEntryAttribute(enumValue, typeof(EnumEntryImageAttribute)) as EnumEntryImageAttribute;
      if (enumEntryImageAttribute != null)
      {
        return enumEntryImageAttribute.Value;
      }
      return null;
    }

    public static IList<LocalizedImage> GetEnumImages(Type enumType)
    {
      List<LocalizedImage> entryList = new List<LocalizedImage>();

      Type attributeType = typeof(EnumEntryImageAttribute);
      MemberInfo[] memberInfos = enumType.GetMembers();
      foreach (MemberInfo memberInfo in memberInfos)
      {
        // GetMembers also returns the inherited methods of the enum type, so only fields are
        // examined for image attributes.
        if (memberInfo.MemberType == MemberTypes.Field)
        {
          object[] attributes = memberInfo.GetCustomAttributes(attributeType, false);
          // A member with zero or several image attributes is skipped, so the list can be shorter
          // than the number of entries.
          if (attributes.Length == 1)
            entryList.Add((attributes[0] as EnumEntryImageAttribute).Value);
        }
      }

      return entryList;
    }


    /// <summary>
    /// Without imageId, each entry contributes its default image entry; with imageId, it
    /// contributes the entry whose EntryID equals it. Entries without a match are absent from the
    /// dictionary.
    /// </summary>
    public static IDictionary<T, LocalizedImage> GetEnumEntryImageEntries<T>(string imageId = null)
    {

      Type enumType = typeof(T);
      Type attributeType = typeof(EnumEntryImageEntryAttribute);
      Dictionary<T, LocalizedImage> imageEntries = new Dictionary<T, LocalizedImage>();

      string[] names = Enum.GetNames(enumType);

      foreach (string name in names)
      {
        MemberInfo[] memberInfos = enumType.GetMember(name);
        if (memberInfos.Length == 1)
        {
          object[] attributes = memberInfos[0].GetCustomAttributes(attributeType, false);
          foreach (EnumEntryImageEntryAttribute entry in attributes)
          {
            if (string.IsNullOrEmpty(imageId))
            {
              if (!entry.IsDefault)
              {
                continue;
              }
              else
              {
                imageEntries.Add((T)Enum.Parse(enumType, name), entry.Value.GetLocalizedImage());
                // Stopping at the first match keeps Add from being called twice for the same key,
                // which would throw ArgumentException.
                break;
              }
            }
            else if (entry.Value.EntryID == imageId)
            {
              imageEntries.Add((T)Enum.Parse(enumType, name), entry.Value.GetLocalizedImage());
              break;
            }
          }

        }
      }

      return imageEntries;
    }

    public static LocalizedImage GetEnumEntryImageEntry(Enum enumValue, string imageId = null)
    {
      // The result is null when the value has no single named member, for example a combined flags
      // value whose ToString is "A, B".
      object[] attributes = GetEnumEntryAttributes(
        enumValue, typeof(EnumEntryImageEntryAttribute));

      if (attributes != null && attributes.Length > 0)
      {
        foreach (EnumEntryImageEntryAttribute entry in attributes)
        {
          if (string.IsNullOrEmpty(imageId))
          {
            if (!entry.IsDefault)
            {
              continue;
            }
            else
            {
              // The first default attribute in the returned array wins, even if more members are
              // marked default.
              return entry.Value.GetLocalizedImage();
            }
          }
          else if (entry.Value.EntryID == imageId)
          {
            return entry.Value.GetLocalizedImage();
          }
        }
      }

      return null;
    }

    public static EnumEntryTagAttribute GetEnumEntryTag(Enum enumValue)
    {
      return GetEnumEntryAttribute(enumValue, typeof(EnumEntryTagAttribute)) as EnumEntryTagAttribute;
    }

    public static object GetEnumEntryAttribute(Enum enumValue, Type attributeType)
    {
      // ToString gives the member name only for defined values; an undefined value such as 7
      // yields "7", which matches no member, so the result is null.
      return GetEnumEntryAttribute(enumValue.GetType(), enumValue.ToString(), attributeType);
    }

    public static object GetEnumEntryAttribute(Type enumType, string enumName, Type attributeType)
    {
      MemberInfo[] memberInfos = enumType.GetMember(enumName);
      if (memberInfos.Length == 1)
      {
        object[] attributes = memberInfos[0].GetCustomAttributes(attributeType, false);
        // Requiring exactly one attribute means a member carrying two instances of a multi-use
        // attribute also yields null.
        if (attributes.Length == 1)
          return attributes[0];
      }
      return null;
    }

    public static object[] GetEnumEntryAttributes(Enum enumValue, Type attributeType)
    {
      return GetEnumEntryAttributes(enumValue.GetType(), enumValue.ToString(), attributeType);
    }

    public static object[] GetEnumEntryAttributes(Type enumType, string enumName, Type attributeType)
    {
      MemberInfo[] memberInfos = enumType.GetMember(enumName);
      if (memberInfos.Length == 1)
        return memberInfos[0].GetCustomAttributes(attributeType, false);
      return null;
    }

    public static object[] GetEnumEntryAttributes(Enum enumValue)
    {
      MemberInfo[] memberInfos = enumValue.GetType().GetMember(enumValue.ToString());
      if (memberInfos.Length == 1)
      {
        // Without a type filter, every attribute declared on the member is returned, whatever its
        // type.
        object[] attributes = memberInfos[0].GetCustomAttributes(false);
        return attributes;
      }

      return null;
    }
  }
}
