/*
 * Lets a field or class take a constant enumeration default stored as a 32-bit integer, and wraps
 * an integer-based, non-extendable enumeration data object so callers read and write a typed enum
 * T. Value and Default convert to and from the int kept by the base class, and every instance of
 * the same T shares one lazily built template.
 */
using System;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.FF;
using BrinoLin.BasicDataTypes;
using PrireLin.Services.Implementation;
using PrireLin.Services.Implementation.Application.Communication;
using System.ComponentModel.Design;
using System.ComponentModel.Composition;

namespace PrireLin.Frameworks.DataObjects
{
    [System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Field,
    AllowMultiple = false)]
    public sealed class ConstantEnumerationDefaultAttribute : ConstantDefaultInitializerAttributeBase
    {
        public ConstantEnumerationDefaultAttribute(int value) : base(new I32Value(value))
        {
        }

        /// <summary>
        /// Convert.ToInt32 turns a boxed enum member into its numeric value, so a member defined as
        /// 3 stores 3.
        /// </summary>
        public ConstantEnumerationDefaultAttribute(object enumValue) : base(new I32Value(System.Convert.ToInt32(enumValue)))
        {
        }
    }

    public class GenericNonExtendableEnumerationDataObject<T> : NonExtendableEnumerationDataObject where T : struct
    {
        /// <summary>
        /// Each closed type EnumTemplate&lt;X&gt; has its own static _instance, so every enum type
        /// gets a separate template.
        /// </summary>
        private class EnumTemplate<X> : PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate
        {

            private static EnumTemplate<X> _instance;

            private EnumTemplate()
            {
                Parent = EnumerationDataObjectBase.GetStaticTemplate;
                // Putting the type in the name keeps the templates of different enum types apart.
                Name = "GenericNonExtendableEnumerationDataObject-" + typeof(X);

                // The enumeration list attribute is added only when the generator supports X;
                // otherwise the template has no such list.
                if (EnumListGenerator.CanGenerateEnumList(typeof(X)))
                    AddAttribute("EnumerationList", new EnumerationListAttributeDataObject(EnumListGenerator.CreateEnumerationList(typeof(X))));
            }

            public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate Instance()
            {
                // The template is built on the first request and reused afterwards.
                if (_instance == null)
                    _instance = new EnumTemplate<X>();

                return _instance;
            }
        }

        public GenericNonExtendableEnumerationDataObject()
            : base()
        {
        }

        public GenericNonExtendableEnumerationDataObject(T value) : base (ToInt(value))
        {
        }

        public T Value
        {
            get
            {
                // The base holds an int, and Enum.ToObject maps it back to T, even for a number
                // with no named member.
                return (T)Enum.ToObject(typeof(T), base.Value);
            }

            set
            {
                base.Value = ToInt(value);
            }
        }

        public T Default
        {
            get
            {
                return (T)Enum.ToObject(typeof(T), base.Default);
            }

            set
            {
                base.Default = ToInt(value);
            }
        }

        /// <summary>
        /// Convert.ChangeType yields the enum's numeric value; a member defined as 5 becomes 5.
        /// </summary>
        private static int ToInt(T value)
        {
            return (int)Convert.ChangeType(value, typeof(int));
        }

        public override PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate StaticTemplate
        {
            get { return GetStaticTemplate; }
        }

        public static PrireLin.Frameworks.DataObjects.Framework.DataObjectTemplate GetStaticTemplate
        {
            // T is passed as X, so all wrappers for the same enum share one template.
            get { return EnumTemplate<T>.Instance(); }
        }
    }
}
