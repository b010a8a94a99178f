/*
 * Data object holding an array of unsigned 32-bit integers. A shared static template, created on
 * first use, chains to the base data object template and registers a Default attribute. Value and
 * Default wrap arrays in U32ArrayValue when writing and unwrap them when reading.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
	public class U32ArrayDataObject : SimpleDataObjectBase
	{
        private class StaticTemplateImpl : DataObjectTemplate {
            private static  StaticTemplateImpl _instance = null;

            private StaticTemplateImpl()
            {
                this.Parent = DataObjectBase.GetStaticTemplate;
                this.Name = "U32ArrayDataObjectStaticTemplate";
                // The Default attribute is seeded with a fresh instance, whose value starts as
                // U32ArrayValue.DefaultInstance.
                this.AddAttribute("Default", new U32ArrayDataObject());
            }

            public static  DataObjectTemplate Instance()
            {
                // Created on first request and then reused, so every instance and
                // GetStaticTemplate share one template.
                if (_instance == null) _instance = new StaticTemplateImpl();

                return _instance;
            }
                    
        }

        //-----------------------------------------------------
		public U32ArrayDataObject()
		{
			_value = U32ArrayValue.DefaultInstance;
		}

        //-----------------------------------------------------
        public override DataObjectTemplate StaticTemplate
        {
          get
            {
              return GetStaticTemplate;
            }
        }

        //-----------------------------------------------------
        public static DataObjectTemplate GetStaticTemplate
        {
            get
            {
              return StaticTemplateImpl.Instance();
            }
        }

        //-----------------------------------------------------
		public uint[] Value
		{
			get
			{
				// Assumes VariantValue holds a U32ArrayValue; the as cast yields null for any
				// other type.
				return (VariantValue as U32ArrayValue).Value;
			}
            set
            {
                VariantValue = new U32ArrayValue(value);
            }
		}

        //-----------------------------------------------------
        public uint[] Default
        {
            get
            {
                return (this["Default"] as U32ArrayValue).Value;
            }
            set
            {
                // Writes go through the attribute's own data object, while the getter reads the
                // same attribute through the indexer.
                this.GetAttributeDataObject("Default").VariantValue =
                    new U32ArrayValue(value);
            }
        }


	}
}
