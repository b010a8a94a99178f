/*
 * Defines a U32 data object kind that carries a bit enumeration list as an attribute. Every
 * instance shares one lazily built template. That template's parent is the U32DataObject template,
 * and it registers the "BitEnumerationList" attribute, so each instance exposes that attribute
 * through StaticTemplate. EnumEntries reads and writes the attribute, and SetVisibleMask rebuilds
 * its list from an enum type and a mask. SetVisibleMask only works when the attribute's data
 * object is writable.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
namespace PrireLin.Frameworks.DataObjects
{
    #region DataObject class

    /// <summary>
    /// Base class for bit enumeration DataObjects.
    /// </summary>
    public abstract class BitEnumerationDataObjectBase : U32DataObject
    {
        protected BitEnumerationDataObjectBase()
            : base()
        {
        }

        protected BitEnumerationDataObjectBase(uint value)
            : base(value)
        {
        }

        #region DataObject Member Member
        /// <summary>
        /// Built on the first access via Singleton.Instance; later accesses return the same object.
        /// </summary>
        public static DataObjectTemplate GetStaticTemplate
        {
            get
            {
                return Singleton.Instance();
            }

        }
        public override DataObjectTemplate StaticTemplate
        {
            get
            {
                return GetStaticTemplate;
            }
        }
        #endregion

        /// <summary>
        /// Convenience method to query for the derived enum lists
        /// </summary>
        public BitEnumerationListValue EnumEntries
        {
            get
            {
                // Yields null when the attribute's value is not a BitEnumerationListValue, because
                // of the as cast.
                return this["BitEnumerationList"] as BitEnumerationListValue;
            }
            set
            {
                GetAttributeDataObject("BitEnumerationList").VariantValue = value;
            }
        }

        public void SetVisibleMask(uint mask, System.Type enumType)
        {
            // The contract check fails before any list is built when the attribute is not
            // writable.
            DbC.Require(this, GetAttributeDataObject("BitEnumerationList").Writable, "Using SetVisibleMask() requires that the BitEnumerationEnumAttribute is Dynamic!");
            EnumEntries = new PrireLin.DataTypes.BitEnumerationListValue(PrireLin.Infrastructure.Helper.EnumListGenerator.CreateBitEnumerationList(enumType, mask));
        }

        private class Singleton : DataObjectTemplate
        {
            private static Singleton _instance = null;

            private Singleton()
            {
                base.Parent = U32DataObject.GetStaticTemplate;
                this.Name = "BitEnumerationDataObjectStaticTemplate";

                AddAttribute("BitEnumerationList", new BitEnumerationListAttributeDataObject());
            }
            /// <summary>
            /// The first call runs the private constructor, which links the parent template and
            /// adds the attribute; every later call returns that same instance.
            /// </summary>
            public static DataObjectTemplate Instance()
            {
                if (_instance == null)
                    _instance = new Singleton();
                return _instance;
            }
        }
    }
    #endregion
}
