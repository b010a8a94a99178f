using System;
using System.Collections.Generic;
using System.Reflection;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.DataTypes;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Provides helper methods to automatically generate collections of enumeration values/bit enumeration values
    /// with all corresponding properties (e.g. language specific labels, help, images etc.).
    /// To use these methods, the enumeration must be annotated by attributes.
    /// </summary>
    public class EnumListGenerator
    {
        /// <summary>
        /// Collects the attributes found on one enum field, so the list builders read each field's
        /// reflection data once.
        /// </summary>
        private class ReflectedEnumEntry
        {
            public string Name;
            public EnumEntryLabelAttribute LabelAttr;
            public EnumEntryHelpAttribute HelpAttr;
            public EnumEntryImageAttribute ImageAttr;
            public EnumEntryImageEntryAttribute ImageEntryDefault;
            public readonly List<EnumEntryImageEntryAttribute> ImageEntryAttr = new List<EnumEntryImageEntryAttribute>();
            public EnumEntryVisibleAttribute VisibleAttr;
            public EnumEntrySelectableAttribute SelectableAttr;
            public EnumEntryIndexAttribute IndexAttr;
            public Object Value = 0;

            public ReflectedEnumEntry(FieldInfo enumField)
            {
                // Only attributes derived from EnumEntryAttributeBase are read, and inherited ones
                // are ignored. Any derived type that is not handled below goes to DbC.Fail.
                EnumEntryAttributeBase[] attributes = (EnumEntryAttributeBase[])enumField.GetCustomAttributes(typeof(EnumEntryAttributeBase), false);
                for (int i = 0; i < attributes.Length; i++)
                {
                    if (attributes[i] is EnumEntryLabelAttribute)
                        LabelAttr = (EnumEntryLabelAttribute)attributes[i];
                    else if (attributes[i] is EnumEntryHelpAttribute)
                        HelpAttr = (EnumEntryHelpAttribute)attributes[i];
                    else if (attributes[i] is EnumEntryImageAttribute)
                        ImageAttr = (EnumEntryImageAttribute)attributes[i];
                    else if (attributes[i] is EnumEntryImageEntryAttribute)
                    {
                        var curIEA = (EnumEntryImageEntryAttribute)attributes[i];
                        // At most one image entry per field may be the default. The check runs
                        // before this entry is stored, so the second default is the one reported.
                        DbC.Assert(typeof(EnumListGenerator), ImageEntryDefault == null || !curIEA.IsDefault, "There are multiple EnumEntryImageEntryAttributes which have IsDefault=true");
                        if (curIEA.IsDefault)
                        {
                            ImageEntryDefault = curIEA;
                            // The default entry is kept at position 0 whatever order the
                            // attributes come in. ImageEntries therefore always hands it to
                            // LocalizedImage first.
                            ImageEntryAttr.Insert(0, curIEA);
                        }
                        else
                            ImageEntryAttr.Add(curIEA);
                    }
                    else if (attributes[i] is EnumEntryVisibleAttribute)
                        VisibleAttr = (EnumEntryVisibleAttribute)attributes[i];
                    else if (attributes[i] is EnumEntrySelectableAttribute)
                        SelectableAttr = (EnumEntrySelectableAttribute)attributes[i];
                    else if (attributes[i] is EnumEntryIndexAttribute)
                        IndexAttr = (EnumEntryIndexAttribute)attributes[i];
                    else
                        DbC.Fail(typeof(EnumListGenerator), "Unsupported attribute on enum member: " + attributes[i].GetType());
                }
                // Fields are static, so no instance is passed. This replaces the placeholder 0
                // with the boxed enum value.
                Value = enumField.GetValue(null);
                Name = enumField.Name;
            }

            /// <summary>
            /// A missing Visible or Selectable attribute means true.
            /// </summary>
            public bool Visible => VisibleAttr == null || VisibleAttr.Value;
            public bool Selectable => SelectableAttr == null || SelectableAttr.Value;
            public long? Index
            {
                get
                {
                    if (IndexAttr == null)
                        return null;
                    return IndexAttr.Value;
                }
            }
            public LocalizedStringValue Label => LabelAttr == null ? null : new LocalizedStringValue(LabelAttr.Value);
            public LocalizedStringValue Help => HelpAttr == null ? null : new LocalizedStringValue(HelpAttr.Value);
            public LocalizedImageValue Image => ImageAttr == null ? null : new LocalizedImageValue(ImageAttr.Value);
            public List<LocalizedImageEntry> ImageEntries
            {
                get
                {
                    // Returns null rather than an empty list when no image entry attributes exist.
                    // Callers test ImageEntryAttr.Count before using it.
                    if (ImageEntryAttr.Count == 0)
                        return null;
                    else
                    {
                        List<LocalizedImageEntry> result = new List<LocalizedImageEntry>();
                        foreach (EnumEntryImageEntryAttribute curIEA in ImageEntryAttr)
                            result.Add(curIEA.Value);
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false, if an enum list can not be generated from the given enum. (e.g. if no EnumEntryLabelAttributes are used to label some enum entries)
        /// </summary>
        /// <param name="enumerationType">An enum type.</param>
        /// <returns>False, if not all entries are annotated with needed label attributes.</returns>
        public static bool CanGenerateEnumList(Type enumerationType)
        {
            DbC.Require(typeof(EnumListGenerator), enumerationType.IsSubclassOf(typeof(Enum)), "This is not an enum");
            FieldInfo[] enumFields = enumerationType.GetFields(BindingFlags.Static | BindingFlags.Public);

            // Only the first public static field is checked for a label attribute.
            return (enumFields[0].GetCustomAttributes(typeof(EnumEntryLabelAttribute), true).Length == 1);
        }

        /// <summary>
        /// The sorted key is the list position. Without index attributes it is the enum value
        /// itself. For example, values 2, 0 and 1 come out in the order 0, 1, 2.
        /// </summary>
        private static SortedList<int, EnumerationListEntry> CreateEnumerationListInternal(Type enumerationType)
        {
            DbC.Require(typeof(EnumListGenerator), enumerationType.IsSubclassOf(typeof(Enum)), "This is not an enum");
            // Only public static fields are enum members, so the special value field is not
            // included.
            FieldInfo[] enumFields = enumerationType.GetFields(BindingFlags.Static | BindingFlags.Public);
            SortedList<int, EnumerationListEntry> result = new SortedList<int, EnumerationListEntry>();
            bool useIndexAttributes = false;
            for (int i = 0; i < enumFields.Length; i++)
            {
                ReflectedEnumEntry cv = new ReflectedEnumEntry(enumFields[i]);
                // Convert.ToInt32 throws OverflowException for an underlying value outside the int
                // range.
                int enumValue = Convert.ToInt32(cv.Value);
                int index;
                if (cv.IndexAttr != null)
                {
                    // The first field decides the mode. If it has an index attribute, every later
                    // field must have one too. If it has none, no later field may have one.
                    DbC.Assert(typeof(EnumListGenerator), i == 0 || useIndexAttributes, "IndexAttribute must be applied on ALL fields of an enum or none.");
                    useIndexAttributes = true;
                    index = Convert.ToInt32(cv.Index.Value);
                }
                else
                {
                    DbC.Assert(typeof(EnumListGenerator), !useIndexAttributes, "IndexAttribute must be applied on ALL fields of an enum or none.");
                    // Two fields with the same value, or two with the same index attribute, give
                    // the same key. SortedList.Add then throws on the duplicate.
                    index = enumValue;
                }

                DbC.Assert(typeof(EnumListGenerator), cv.LabelAttr != null, "No label found for enum member (missing EnumEntryLabelAttribute)");

                // -- merge cardinal attributes --
                // label
                LocalizedStringValue label = cv.Label;
                // An empty label falls back to the field name as unlocalized text, so no entry is
                // shown without a caption.
                if (label.Value.IsEmpty())
                    label = new LocalizedStringValue(new UnlocalizedString(cv.Name));

                // image
                LocalizedImageValue image;
                // The two image styles are exclusive. Image entries also require exactly one
                // default entry.
                if (cv.ImageEntryAttr.Count > 0)
                {
                    DbC.Assert(typeof(EnumListGenerator), cv.ImageEntryDefault != null, "There is no Default type specified for EnumEntryImageEntryAttributes");
                    DbC.Assert(typeof(EnumListGenerator), cv.ImageAttr == null, "It is not possible to use EnumEntryImageAttribute and EnumEntryImageEntryAttribute in combination on the same enum value");
                    image = new LocalizedImageValue(new LocalizedImage(cv.ImageEntries.ToArray()));
                }
                else
                    image = cv.Image;

                // -- create object --
                result.Add(index, new EnumerationListEntry(label, image, cv.Help, enumValue, cv.Visible, cv.Selectable));
            }

            // Every call builds new entry objects, so the callers below can change Visible on them
            // without affecting other lists.
            return result;
        }

        /// <summary>
        /// Creates a list of all enumeration list entries from the given enumeration type.
        /// visible and selectable are true for all enumeration list entries.
        /// </summary>
        /// <param name="enumerationType">An enumeration type.</param>
        /// <returns>An enumeration list describing all enumeration values.</returns>
        public static IList<EnumerationListEntry> CreateEnumerationList(Type enumerationType)
            => CreateEnumerationListInternal(enumerationType).Values;

        /// <summary>
        /// Creates a list of all enumeration list entries from the given enumeration type.
        /// selectable is true for all enumeration list entries.
        /// </summary>
        /// <param name="enumerationType">An enumeration type.</param>
        /// <param name="overallItemVisibility">The visibility flag for all items of the enumerationType</param>
        /// <returns>An enumeration list describing all enumeration values.</returns>
        public static IList<EnumerationListEntry> CreateEnumerationList(Type enumerationType, bool overallItemVisibility)
        {
            // Overrides every Visible attribute on the enum with the single flag.
            IList<EnumerationListEntry> result = CreateEnumerationList(enumerationType);
            foreach (EnumerationListEntry curEle in result)
                curEle.Visible = overallItemVisibility;
            return result;
        }

        /// <summary>
        /// Creates a list of all enumeration list entries from the given enumeration type.
        /// selectable is true for all enumeration list entries.
        /// </summary>
        /// <param name="enumerationType">An enumeration type.</param>
        /// <param name="visibleItems">An array containing all enumeration values that should have a visible value of true;
        /// All other enum entries will have a visible value of false.</param>
        /// <returns>An enumeration list describing all enumeration values.</returns>
        public static IList<EnumerationListEntry> CreateEnumerationList(Type enumerationType, int[] visibleItems)
        {
            // An entry is visible only if its value is in visibleItems. An empty array hides all
            // entries.
            IList<EnumerationListEntry> result = CreateEnumerationList(enumerationType);
            foreach (EnumerationListEntry curEle in result)
                curEle.Visible = System.Array.IndexOf(visibleItems, curEle.Value.Value) >= 0;
            return result;
        }

        /// <summary>
        /// Creates a list of all enumeration list entries from the given enumeration type and adds extended information rom the extended enumeration type.
        /// All attributes which are applied on the fields of the extEnumerationType override the attributes applied on the fields of
        /// the enumerationType.
        /// </summary>
        /// <remarks>
        /// All values from extEnumerationType MUST exist in enumerationType.
        /// It is not possible to change the values of the enumeration entries given by the enumerationType parameter.
        /// </remarks>
        /// <param name="enumerationType">An enumeration type (this enum must have the exactly same values as the extEnumerationType)</param>
        /// <param name="extEnumerationType">An extended enumeration type with extended information (this enum must have the exactly same values as the enumerationType)</param>
        /// <returns>An enumeration list describing all enumeration values.</returns>
        public static IList<EnumerationListEntry> CreateEnumerationList(Type enumerationType, Type extEnumerationType)
        {
            // The base enum is built first, so its entries and order exist before the extension is
            // applied.
            SortedList<int, EnumerationListEntry> result = CreateEnumerationListInternal(enumerationType);

            DbC.Require(typeof(EnumListGenerator), extEnumerationType.IsSubclassOf(typeof(Enum)), "This is not an enum");
            FieldInfo[] extEnumFields = extEnumerationType.GetFields(BindingFlags.Static | BindingFlags.Public);
            foreach (FieldInfo curEnumField in extEnumFields)
            {
                ReflectedEnumEntry cv = new ReflectedEnumEntry(curEnumField);

                // search entry in result list and update information
                EnumerationListEntry curItem = null;
                // Matching is by enum value, not by field name.
                foreach (EnumerationListEntry item in result.Values)
                    if (item.Value.Value == (int)cv.Value)
                    {
                        curItem = item;
                        break;
                    }

                // On an existing entry, only the attributes actually present on the extension
                // field replace the base ones. Value and position never change.
                if (curItem != null)
                {
                    // mofify existing item
                    // visible
                    if (cv.VisibleAttr != null)
                        curItem.Visible = cv.Visible;
                    // selectable
                    if (cv.SelectableAttr != null)
                        curItem.Selectable = cv.Selectable;
                    // cardinal attributes
                    if (cv.LabelAttr != null)
                        curItem.Label = cv.Label;
                    // Help is replaced only when the extension field carries a help attribute.
                    // Without one, the base help stays.
                    if (cv.HelpAttr != null)
                        curItem.Help = cv.Help;
                    // Image entries take precedence over a plain image attribute on the extension
                    // field.
                    if (cv.ImageEntryAttr.Count > 0)
                        curItem.Image = new LocalizedImageValue(new LocalizedImage(cv.ImageEntries.ToArray()));
                    else if (cv.ImageAttr != null)
                        curItem.Image = cv.Image;
                    else if (cv.IndexAttr != null)
                        DbC.Fail(typeof(EnumListGenerator), "Enum entry index cannot be changed!");
                }
                else
                {
                    // create new item (this should not happen)
                    // value & index
                    int value = Convert.ToInt32(cv.Value);
                    // An extension value missing from the base enum is added as a new entry. Its
                    // key follows the same rule as the base: the index attribute if present,
                    // otherwise the value.
                    int index;
                    if (cv.IndexAttr != null)
                        index = Convert.ToInt32(cv.Index.Value);
                    else
                        index = value;

                    // A new entry needs its own label, because there is no base label to inherit.
                    DbC.Assert(typeof(EnumListGenerator), cv.LabelAttr != null, "No label found for enum member (missing EnumEntryLabelAttribute)");

                    // -- merge cardinal attributes --
                    // label
                    LocalizedStringValue label = cv.Label;
                    if (label.Value.IsEmpty())
                        label = new LocalizedStringValue(new UnlocalizedString(cv.Name));

                    // image
                    LocalizedImageValue image;
                    if (cv.ImageEntryAttr.Count > 0)
                    {
                        DbC.Assert(typeof(EnumListGenerator), cv.ImageEntryDefault != null, "There is no Default type specified for EnumEntryImageEntryAttributes");
                        DbC.Assert(typeof(EnumListGenerator), cv.ImageAttr == null, "It is not possible to use EnumEntryImageAttribute and EnumEntryImageEntryAttribute in combination on the same enum value");
                        image = new LocalizedImageValue(new LocalizedImage(cv.ImageEntries.ToArray()));
                    }
                    else
                        image = cv.Image;

                    // -- create object --
                    result.Add(index, new EnumerationListEntry(label, image, cv.Help, value, cv.Visible, cv.Selectable));
                }
            }

            // Values is a live view in key order, so the new entries appear at their sorted
            // positions.
            return result.Values;
        }

        /// <summary>
        /// Creates a list of all enumeration list entries from the given enumeration type and adds extended information rom the extended enumeration type.
        /// All attributes which are applied on the fields of the extEnumerationType override the attributes applied on the fields of
        /// the enumerationType.
        ///
        /// Overrides the Selectable property from enumerationType with the Selectable property from extEnumerationType,
        /// if the annotation attribute is used in extEnumerationType.
        /// </summary>
        /// <remarks>
        /// All values from extEnumerationType MUST exist in enumerationType.
        /// It is not possible to change the values of the enumeration entries given by the enumerationType parameter.
        /// </remarks>
        /// <param name="enumerationType">An enumeration type (this enum must have the exactly same values as the extEnumerationType)</param>
        /// <param name="extEnumerationType">An extended enumeration type with extended information (this enum must have the exactly same values as the enumerationType)</param>
        /// <param name="visibleItems">An array containing all enumeration values that should have a visible value of true;
        /// All other enum entries will have a visible value of false.
        ///
        /// This array overrides the Visible property of the enumerationType list entries.
        /// The Visible property from the extEnumerationType parameter will not have any effect, because this
        /// functionality is already replaced with this parameter.</param>
        /// <returns>An enumeration list describing all enumeration values.</returns>
        public static IList<EnumerationListEntry> CreateEnumerationList(Type enumerationType, Type extEnumerationType, int[] visibleItems)
        {
            // Visibility is applied after the merge, so visibleItems also overrides any Visible
            // attribute on the extension enum.
            IList<EnumerationListEntry> result = CreateEnumerationList(enumerationType, extEnumerationType);
            foreach (EnumerationListEntry curEle in result)
            {
                // override visible parameter
                curEle.Visible = System.Array.IndexOf(visibleItems, curEle.Value.Value) >= 0;
            }
            return result;
        }

        /// <summary>
        /// Creates a list of all enumeration list entries from the given enumeration type and adds extended information rom the extended enumeration type.
        /// All attributes which are applied on the fields of the extEnumerationType override the attributes applied on the fields of
        /// the enumerationType.
        ///
        /// Overrides the Selectable property from enumerationType with the Selectable property from extEnumerationType,
        /// if the annotation attribute is used in extEnumerationType.
        /// </summary>
        /// <remarks>
        /// All values from extEnumerationType MUST exist in enumerationType.
        /// It is not possible to change the values of the enumeration entries given by the enumerationType parameter.
        /// </remarks>
        /// <param name="enumerationType">An enumeration type (this enum must have the exactly same values as the extEnumerationType)</param>
        /// <param name="extEnumerationType">An extended enumeration type with extended information (this enum must have the exactly same values as the enumerationType)</param>
        /// <param name="overallItemVisibility">The visibility flag for all items of the enumerationType</param>
        /// <returns>An enumeration list describing all enumeration values.</returns>
        public static IList<EnumerationListEntry> CreateEnumerationList(Type enumerationType, Type extEnumerationType, bool overallItemVisibility)
        {
            // Applied after the merge, so the flag overrides Visible attributes from both enums.
            IList<EnumerationListEntry> result = CreateEnumerationList(enumerationType, extEnumerationType);
            foreach (EnumerationListEntry curEle in result)
            {
                // override visible parameter
                curEle.Visible = overallItemVisibility;
            }
            return result;
        }

        /// <summary>
        /// Creates a new (arbitrary) enumeration list from an existing one and overrides the visibility of the
        /// values according to the visibleItems Parameter.
        /// </summary>
        /// <param name="enumList">The original unvisible enumeration list</param>
        /// <param name="visibleItems">The enumeration values that are visible in the new list.</param>
        /// <returns>A new enumeration list with overridden visibilities</returns>
        public static IList<EnumerationListEntry> SetEnumerationListVisibility(IList<EnumerationListEntry> enumList, int[] visibleItems)
        {
            // Builds new entries rather than changing the ones passed in, so enumList keeps its
            // visibility. Label, image and help are passed on as they are.
            EnumerationListEntry[] result = new EnumerationListEntry[enumList.Count];
            for (int i = 0; i < enumList.Count; i++)
                result[i] = new EnumerationListEntry(enumList[i].Label, enumList[i].Image, enumList[i].Help, enumList[i].Value.Value,
                    System.Array.IndexOf(visibleItems, enumList[i].Value.Value) >= 0, enumList[i].Selectable);
            return result;
        }

        /// <summary>
        /// Same as the normal list builder, but keys and values are uint so high flag bits such as
        /// 0x80000000 fit.
        /// </summary>
        private static SortedList<uint, BitEnumerationListEntry> CreateBitEnumerationListInternal(Type enumerationType)
        {
            DbC.Require(typeof(EnumListGenerator), enumerationType.IsSubclassOf(typeof(Enum)), "This is not an enum");
            // Exactly one FlagsAttribute must be present on the enum type.
            DbC.Require(typeof(EnumListGenerator), enumerationType.GetCustomAttributes(typeof(FlagsAttribute), false).Length == 1, "This is not an BIT enum (it is a normal enum)");
            FieldInfo[] enumFields = enumerationType.GetFields(BindingFlags.Static | BindingFlags.Public);
            SortedList<uint, BitEnumerationListEntry> result = new SortedList<uint, BitEnumerationListEntry>();
            bool useIndexAttributes = false;
            for (int i = 0; i < enumFields.Length; i++)
            {
                ReflectedEnumEntry cv = new ReflectedEnumEntry(enumFields[i]);
                // Convert.ToUInt32 throws OverflowException for negative underlying values.
                uint enumValue = Convert.ToUInt32(cv.Value);
                uint index;
                if (cv.IndexAttr != null)
                {
                    // The first field decides whether every field or no field uses index
                    // attributes.
                    DbC.Assert(typeof(EnumListGenerator), i == 0 || useIndexAttributes, "IndexAttribute must be applied on ALL fields of an enum or none.");
                    useIndexAttributes = true;
                    index = Convert.ToUInt32(cv.Index.Value);
                }
                else
                {
                    DbC.Assert(typeof(EnumListGenerator), !useIndexAttributes, "IndexAttribute must be applied on ALL fields of an enum or none.");
                    index = enumValue;
                }

                DbC.Assert(typeof(EnumListGenerator), cv.LabelAttr != null, "No label found for enum member (missing EnumEntryLabelAttribute)");

                // -- merge cardinal attributes --
                // label
                LocalizedStringValue label = cv.Label;
                if (label.Value.IsEmpty())
                    label = new LocalizedStringValue(new UnlocalizedString(cv.Name));

                // image
                LocalizedImageValue image;
                if (cv.ImageEntryAttr.Count > 0)
                {
                    DbC.Assert(typeof(EnumListGenerator), cv.ImageEntryDefault != null, "There is no Default type specified for EnumEntryImageEntryAttributes");
                    DbC.Assert(typeof(EnumListGenerator), cv.ImageAttr == null, "It is not possible to use EnumEntryImageAttribute and EnumEntryImageEntryAttribute in combination on the same enum value");
                    image = new LocalizedImageValue(new LocalizedImage(cv.ImageEntries.ToArray()));
                }
                else
                    image = cv.Image;

                // -- create object --
                result.Add(index, new BitEnumerationListEntry(label, image, cv.Help, enumValue, cv.Visible, cv.Selectable));
            }

            return result;
        }

        /// <summary>
        /// Creates a list of all BIT enumeration list entries from the given BIT enumeration type.
        /// selectable is true for all enumeration list entries.
        /// </summary>
        /// <param name="enumerationType">A BIT enumeration type.</param>
        /// <returns>An enumeration list describing all BIT enumeration values.</returns>
        public static IList<BitEnumerationListEntry> CreateBitEnumerationList(Type enumerationType)
            => CreateBitEnumerationListInternal(enumerationType).Values;

        /// <summary>
        /// Creates a list of all BIT enumeration list entries from the given BIT enumeration type.
        /// visible and selectable are true for all enumeration list entries.
        /// </summary>
        /// <param name="enumerationType">A BIT enumeration type.</param>
        /// <param name="visibleMask">A bit mask with a visible flag of true;
        /// All Others will have a visible value of false.</param>
        /// <returns>An enumeration list describing all BIT enumeration values.</returns>
        public static IList<BitEnumerationListEntry> CreateBitEnumerationList(Type enumerationType, uint visibleMask)
        {
            // Each call gets new entries from the internal builder, so setting Visible here does
            // not affect earlier lists.
            IList<BitEnumerationListEntry> result = CreateBitEnumerationList(enumerationType);
            foreach (BitEnumerationListEntry curEle in result)
                curEle.Visible = ((curEle.Value.Value & visibleMask) != 0);
            return result;
        }

        /// <summary>
        /// Creates a list of all BIT enumeration list entries from the given BIT enumeration type and adds extended information from the extended enumeration type.
        /// All attributes which are applied on the fields of the extEnumerationType override the attributes applied on the fields of
        /// the enumerationType.
        ///
        /// The extended BIT enumeration MAY have all of the values of the original BIT enumeration, but it MAY also have additional values that do no exist in the original enumeration.
        ///
        /// Overrides the Selectable property from enumerationType with the Selectable property from extEnumerationType,
        /// if the annotation attribute is used in extEnumerationType.
        /// </summary>
        /// <remarks>
        /// All values from extEnumerationType MUST exist in enumerationType.
        /// It is not possible to change the values of the enumeration entries given by the enumerationType parameter.
        /// </remarks>
        /// <param name="enumerationType">A BIT enumeration type (this enum must have the exactly same values as the extEnumerationType)</param>
        /// <param name="extEnumerationType">An extended BIT enumeration type with extended information (this enum MAY have the exactly same values as the enumerationType or additional values)</param>
        /// <param name="visibleMask">A bit mask with a visible flag of true;
        /// All Others will have a visible value of false.
        ///
        /// This bit mask overrides the Visible property of the enumerationType list entries.
        /// The Visible property from the extEnumerationType parameter will not have any effect, because this
        /// functionality is already replaced with this parameter.</param>
        /// <returns>An enumeration list describing all BIT enumeration values.</returns>
        public static IList<BitEnumerationListEntry> CreateBitEnumerationList(Type enumerationType, Type extEnumerationType, uint? visibleMask = null)
        {
            // The base flags enum is built first, and the extension is merged onto it by value.
            SortedList<uint, BitEnumerationListEntry> result = CreateBitEnumerationListInternal(enumerationType);

            DbC.Require(typeof(EnumListGenerator), extEnumerationType.IsSubclassOf(typeof(Enum)), "This is not an enum");
            FieldInfo[] extEnumFields = extEnumerationType.GetFields(BindingFlags.Static | BindingFlags.Public);
            foreach (FieldInfo curEnumField in extEnumFields)
            {
                ReflectedEnumEntry cv = new ReflectedEnumEntry(curEnumField);

                // search entry in result list and update information
                BitEnumerationListEntry curItem = null;
                // The search is by exact value, not by bit overlap, so a combined flag only
                // matches an identical value.
                foreach (BitEnumerationListEntry item in result.Values)
                    if (item.Value.Value == Convert.ToUInt32(cv.Value))
                    {
                        curItem = item;
                        break;
                    }

                if (curItem != null)
                {
                    // mofify existing item
                    // visible
                    if (cv.VisibleAttr != null)
                        curItem.Visible = cv.Visible;
                    // selectable
                    if (cv.SelectableAttr != null)
                        curItem.Selectable = cv.Selectable;
                    // cardinal attributes
                    if (cv.LabelAttr != null)
                        curItem.Label = cv.Label;
                    if (cv.HelpAttr != null)
                        curItem.Help = cv.Help;
                    // Image entries take precedence over a plain image attribute on the extension
                    // field.
                    if (cv.ImageEntryAttr.Count > 0)
                        curItem.Image = new LocalizedImageValue(new LocalizedImage(cv.ImageEntries.ToArray()));
                    else if (cv.ImageAttr != null)
                        curItem.Image = cv.Image;
                    else if (cv.IndexAttr != null)
                        DbC.Fail(typeof(EnumListGenerator), "Enum entry index cannot be changed!");
                }
                else
                {
                    // create new item (this can happen if this enum extends the original one
                    // value & index
                    uint value = Convert.ToUInt32(cv.Value);
                    // Values that only exist in the extension enum are inserted at their index or
                    // value position.
                    uint index;
                    if (cv.IndexAttr != null)
                        index = Convert.ToUInt32(cv.Index.Value);
                    else
                        index = value;

                    DbC.Assert(typeof(EnumListGenerator), cv.LabelAttr != null, "No label found for enum member (missing EnumEntryLabelAttribute)");

                    // -- merge cardinal attributes --
                    // label
                    LocalizedStringValue label = cv.Label;
                    if (label.Value.IsEmpty())
                        label = new LocalizedStringValue(new UnlocalizedString(cv.Name));

                    // image
                    LocalizedImageValue image;
                    if (cv.ImageEntryAttr.Count > 0)
                    {
                        DbC.Assert(typeof(EnumListGenerator), cv.ImageEntryDefault != null, "There is no Default type specified for EnumEntryImageEntryAttributes");
                        DbC.Assert(typeof(EnumListGenerator), cv.ImageAttr == null, "It is not possible to use EnumEntryImageAttribute and EnumEntryImageEntryAttribute in combination on the same enum value");
                        image = new LocalizedImageValue(new LocalizedImage(cv.ImageEntries.ToArray()));
                    }
                    else
                        image = cv.Image;

                    // -- create object --
                    result.Add(index, new BitEnumerationListEntry(label, image, cv.Help, value, cv.Visible, cv.Selectable));
                }
            }

            // Values is a live view of the sorted list in key order.
            IList<BitEnumerationListEntry> list = result.Values;

            // With no mask, Visible keeps the merged attribute result. A mask overrides both
            // enums, because it is applied after the merge.
            if (visibleMask != null)
            {
                foreach (BitEnumerationListEntry curEle in list)
                    // override visible parameter
                    curEle.Visible = ((curEle.Value.Value & visibleMask) != 0);
            }

            return list;
        }

        /// <summary>
        /// Creates a new (arbitrary) BIT enumeration list from an existing one and overrides the visibility of the
        /// values according to the visibleItems bit mask.
        /// </summary>
        /// <param name="bitEnumList">The original unvisible BIT enumeration list</param>
        /// <param name="visibleItems">The visible flags BIT enumeration list.</param>
        /// <returns>A new BIT enumeration list with overridden visibilities</returns>
        public static IList<BitEnumerationListEntry> SetBitEnumerationListVisibility(IList<BitEnumerationListEntry> bitEnumList, uint visibleItems)
        {
            // Returns copies, so the entries in bitEnumList keep their own visibility.
            BitEnumerationListEntry[] result = new BitEnumerationListEntry[bitEnumList.Count];
            for (int i = 0; i < bitEnumList.Count; i++)
                result[i] = new BitEnumerationListEntry(bitEnumList[i].Label, bitEnumList[i].Image, bitEnumList[i].Help, bitEnumList[i].Value.Value,
                    ((visibleItems & bitEnumList[i].Value.Value) != 0), bitEnumList[i].Selectable);
            return result;
        }

        /// <summary>
        /// Creates a new (arbitrary) BIT enumeration list from an existing one and overrides the visibility of the
        /// values according to the visibleItems enum list.
        /// </summary>
        /// <param name="bitEnumList">The original unvisible BIT enumeration list</param>
        /// <param name="visibleItems">The visible flags Enumeration list.</param>
        /// <returns>A new BIT enumeration list with overridden visibilities</returns>
        public static IList<BitEnumerationListEntry> SetBitEnumerationListVisibility(IList<BitEnumerationListEntry> bitEnumList, uint[] visibleItems)
        {
            // Membership here is by exact value, unlike the mask overload. For example, 0x6 is
            // visible only if 0x6 itself is listed.
            BitEnumerationListEntry[] result = new BitEnumerationListEntry[bitEnumList.Count];
            for (int i = 0; i < bitEnumList.Count; i++)
                result[i] = new BitEnumerationListEntry(bitEnumList[i].Label, bitEnumList[i].Image, bitEnumList[i].Help, bitEnumList[i].Value.Value,
                    (Array.IndexOf(visibleItems, bitEnumList[i].Value.Value) >= 0), bitEnumList[i].Selectable);
            return result;
        }
    }
}
