using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// Generic <see cref="EnumerationDataObject" />. Typed implementation of a read-only enumeration to limit the possibility of invalid enumeration values
    /// </summary>
    public class GenericEnumerationDataObject<T> : EnumerationDataObject
        where T : struct
    {
        /// <summary>
        /// Default constructor. The enumeration list is taken from the <c>T</c> type by the static template.
        /// </summary>
        public GenericEnumerationDataObject()
            : base()
        {
        }

        /// <summary>
        /// Abstract method to retrieve the static <see cref="Framework.DataObjectTemplate" /> 
        /// from the derived class.
        /// </summary>
        public override DataObjectTemplate StaticTemplate { get { return GetStaticTemplate; } }

        /// <summary>
        /// Static method to retrieve the static template of the DataObject
        /// </summary>
        public static DataObjectTemplate GetStaticTemplate { get { return GenericEnumerationDataObjectStaticTemplate<T>.Instance(); } }

        public override void PrototypeCreationFinished()
        {
            // Each instance gets its own EnumerationList attribute before base completion, so
            // dynamic changes do not touch the shared template list.
            CreateInstanceAttribute("EnumerationList");

            base.PrototypeCreationFinished();
        }

        #region StaticTemplate

        /// <summary>
        /// Static template for the <see cref="GenericEnumerationDataObject{T}"/>
        /// </summary>
        private class GenericEnumerationDataObjectStaticTemplate<X> : DataObjectTemplate
        {
            private static GenericEnumerationDataObjectStaticTemplate<X> _instance = null;

            /// <summary>
            /// Constructor. Defines the template.
            /// </summary>
            private GenericEnumerationDataObjectStaticTemplate()
            {
                this.Parent = EnumerationDataObjectBase.GetStaticTemplate;
                // The template name includes the type argument, giving each closed generic type
                // its own template and singleton.
                this.Name = "GenericEnumerationDataObject-" + typeof(X);
                
                // only set EnumerationList if the type X can be converted to an enumerationlist
                if (EnumListGenerator.CanGenerateEnumList(typeof(X)))
                    AddAttribute("EnumerationList", new EnumerationListAttributeDataObject(EnumListGenerator.CreateEnumerationList(typeof(X))));
            }

            /// <summary>
            /// Singleton implementation.
            /// </summary>
            /// <returns>The instance of the template</returns>
            public static DataObjectTemplate Instance()
            {
                // Lazy singleton per type argument, without locking.
                if (_instance == null)
                {
                    _instance = new GenericEnumerationDataObjectStaticTemplate<X>();
                }

                return _instance;
            }
        }
        #endregion
    }
}
