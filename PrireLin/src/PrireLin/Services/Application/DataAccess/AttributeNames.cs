/*
 * Collects string constants naming value attributes and list nodes, plus two single-character
 * data-path symbols; the class holds nothing but these constants and is only read through them.
 */
using System;

namespace PrireLin.Services.Application.DataAccess {

    /// <summary>
    /// This class describes ValueAttributeNames for CoDIA-DOMs.
    /// </summary>
    public sealed class AttributeNames {
        /// <summary>
        /// Subnode that selects all lower Subnodes.
        /// </summary>
        public const String DataPathParent = "^";
        /// <summary>
        /// Subnode that selects all topper Subnodes.
        /// </summary>
        public const String DataPathTop = "$";

        // important! do not change!
        public const String	LabelAttributeName = "Label";
        /// <summary>
        /// Each value is the literal string matched at lookup, which is not always the constant's
        /// name, as the entries below show.
        /// </summary>
        public const String	HelpAttributeName = "Help";
        public const String	ErrorHelpAttributeName = "ErrorHelp";
        public const String	DefaultAttributeName = "Default";
        public const String	UnitAttributeName = "Unit";
        public const String	BaseAttributeName = "Base";
        public const String	BitEnumerationListAttributeName = "BitEnumerationList";
        public const String	EnumerationListAttributeName = "EnumerationList";
        public const String	TrueStringAttributeName = "TrueString";
        public const String	FalseStringAttributeName = "FalseString";
        /// <summary>
        /// The value is spelled differently from the constant's name; code reading this attribute
        /// should go through the constant so both sides match.
        /// </summary>
        public const String IntermediateStringAttributeName = "IntermdiateString";
        public const String TrueImageAttributeName = "TrueImage";
        public const String FalseImageAttributeName = "FalseImage";
        public const String	MinAttributeName = "Min";
        public const String	MaxAttributeName = "Max";
        public const String	RangeAttributeName = "Range";
        public const String	InvalidRangeErrorHelpAttributeName = "InvalidRangeErrorHelp";
        /// <summary>
        /// Values are the short forms "AbsMin" and "AbsMax".
        /// </summary>
        public const String	AbsoluteMinAttributeName = "AbsMin";
        public const String	AbsoluteMaxAttributeName = "AbsMax";
        public const String FormatStringAttributeName = "FormatString";
        public const String ValidationRegexAttributeName = "ValidationRegex";
        public const String	MinStringLengthAttributeName = "MinLength";
        public const String	MaxStringLengthAttributeName = "MaxLength";
        /// <summary>
        /// These two name nodes that hold lists, not value attributes.
        /// </summary>
        public const String	DataObjectsListNodeName = "DataObjectsList";
        public const String SubnodesListNodeName = "SubnodesList";
        public const String DateTimeMinValueDisplayStringName = "DateTimeMinValueDisplayString";
        public const String ProgressMarqueeAttributeName = "IsMarquee";

        /// <summary>
        /// Together with sealed, no instance or derived class can be created.
        /// </summary>
        private AttributeNames() {} // private default constructor to forbid instantiation
    }

}
