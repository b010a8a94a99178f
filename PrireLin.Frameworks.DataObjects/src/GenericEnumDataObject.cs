/*
 * Wraps a value of any struct type T, typically an enum, as a data object stored as
 * GenericEnumValue<T>. Value reads by casting VariantValue and writes by assigning a new
 * GenericEnumValue<T>. Each closed type has its own lazily built template whose Default attribute
 * is a fresh instance.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using DataObjects = PrireLin.Frameworks.DataObjects;
using BasicDataTypes = BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
    public class GenericEnumDataObject<T> : PrireLin.Frameworks.DataObjects.Framework.SimpleDataObjectBase where T: struct
    {
        public override PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
        {
            get
            { 
                return GetStaticTemplate;
            }
        }

        public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate GetStaticTemplate
        {
            get{ return GenericEnumStaticTemplate<T>.Instance();}
        }

        /// <summary>
        /// Only ever instantiated with X equal to T, so each closed GenericEnumDataObject&lt;T&gt;
        /// has its own static _instance. For T = System.DayOfWeek the name becomes
        /// GenericEnumDataObject-System.DayOfWeek, since typeof(X) is concatenated as its full
        /// name.
        /// </summary>
        private class GenericEnumStaticTemplate<X>
            : PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate where X: struct
        {
            static GenericEnumStaticTemplate<X> _instance;

            private GenericEnumStaticTemplate()
            {
                Parent = Framework.DataObjectBase.GetStaticTemplate;
                Name = "GenericEnumDataObject-" + typeof(X);

                AddAttribute("Default", new GenericEnumDataObject<X>());
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                if (_instance == null) _instance = new GenericEnumStaticTemplate<X>();
                return _instance;
            }
        }

        public GenericEnumDataObject()
        {
            _value = BasicDataTypes.GenericEnumValue<T>.DefaultInstance;
        }

        /// <summary>
        /// Stores the argument as given; a null argument leaves _value null.
        /// </summary>
        public GenericEnumDataObject(GenericEnumValue<T> initial)
        {
            _value = initial;
        }

        public T Value
        {
            get
            {
                // A stored value of another type makes the cast yield null and the getter throw.
                return (VariantValue as BasicDataTypes.GenericEnumValue<T>).Value;
            }
            set
            {
                VariantValue = new BasicDataTypes.GenericEnumValue<T>(value);
            }
        }
    }
}
