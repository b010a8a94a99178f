/*
 * Wraps a LocalizedString in the generic value base so it can be carried as a serializable
 * data-type value. The wrapped string's namespace, id, uuid, default text and format arguments are
 * exposed as read-only pass-through properties. Null input is never handed to the base class.
 */
namespace BrinoLin.BasicDataTypes
{
    #region Using Directives

    using BrinoLin.Infrastructure.Localization;
    using BrinoLin.Infrastructure.Text;
    using System;
    using System.ComponentModel;

    #endregion

    /// <summary>
    /// Represents the localized string CoDIA data type.
    /// </summary>
    [Serializable]
    public partial class LocalizedStringValue : GenericValueBase<LocalizedString>
    {
        #region Fields

        /// <summary>
        /// Declared before Empty because static initializers run in textual order, so Empty is
        /// built from this value rather than from a field not yet set.
        /// </summary>
        protected static readonly LocalizedString DefaultValue = LocalizedString.Empty;

        /// <summary>
        /// The constant that is the default value for this data type.
        /// </summary>
        public static readonly LocalizedStringValue Empty = new LocalizedStringValue(DefaultValue);

        #endregion

        #region Constructors

        public LocalizedStringValue(string ns, string id, string uuid, string defaultText, string metaInfo, params object[] stringArgs)
            : base(new LocalizedString(ns, id, uuid, defaultText, metaInfo, stringArgs)) { }

        /// <summary>
        /// A null argument is replaced by LocalizedString.Empty, so the properties below can read
        /// Value without a null check.
        /// </summary>
        public LocalizedStringValue(LocalizedString data)
            : base(data ?? LocalizedString.Empty) { }

        /// <summary>
        /// Obsolete as an error, so any source call fails to compile; callers should take the
        /// shared Empty instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
        public LocalizedStringValue(): base(DefaultValue) { }

        #endregion

        #region Properties

        public string ResourceNamespace
        {
            get { return Value.ResourceNamespace; }
        }

        public string Id
        {
            get { return Value.Id; }
        }

        public string Uuid
        {
            get { return Value.Uuid; }
        }

        public string DefaultText
        {
            get { return Value.DefaultText; }
        }

        public object[] StringArgs
        {
            get { return Value.StringArgs; }
        }

        /// <summary>
        /// Returns true both for a null reference and for a non-null wrapper whose wrapped string
        /// reports IsEmpty().
        /// </summary>
        public static bool IsNullOrEmpty(LocalizedStringValue value)
        {
            return (value == null) || value.Value.IsEmpty();
        }

        #endregion
    }
}
