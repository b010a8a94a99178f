/*
 * Abstract base for values that wrap one boxed object. It gives a null-safe text form, the runtime
 * type of that object, and a clone that copies the inner object when it implements ICloneable and
 * otherwise copies only the wrapper.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.BasicDataTypes
{
	[Serializable]
	public abstract class CoDIAValue : CustomHashDataServiceParameterBase,ICloneable 
	{
        /*---------------------------------------------------------------------------*/
		public abstract object			BoxedValue		{get;}
		/*---------------------------------------------------------------------------*/
		public override string ToString()
		{
            object value = BoxedValue;
            if ( value != null)
            {
                 return value.ToString();
            }
            else
            {
                return "<NULL>";
            }
		}
		/*---------------------------------------------------------------------------*/
		public Type InternalType 
		{
			// Needs a non-null BoxedValue, since GetType is called on it directly, unlike ToString
			// which handles null.
			get	{return BoxedValue.GetType();}
		}
		/*---------------------------------------------------------------------------*/
		public virtual object Clone()
		{
			ICloneable cloneableValue = BoxedValue as ICloneable;			 
			if (cloneableValue != null)
			{
				object result = null; // initial assignment to please the compiler

				try
				{
					Type type = this.GetType();
					// Rebuilds the value through the derived type's constructor that takes the
					// cloned inner object. If no such constructor exists, Activator throws and
					// DbC.Fail receives that exception.
					result = Activator.CreateInstance(type,new object[]{cloneableValue.Clone()});
				}
				catch (Exception e)
				{
					DbC.Fail(this,"Cannot clone an object of type "+GetType(),e);
				}

				return result;
			}
			else
			{
				return MemberwiseClone();
			}
		}

		/*---------------------------------------------------------------------------*/
	}
}
