/*
 * Builds delegates that read or write a field through dynamic methods, so repeated access avoids
 * reflection calls. Both methods emit the same pattern: load the instance cast from object unless
 * the field is static, load or store the field, and box or unbox value types at the object
 * boundary.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    /// <summary>
    /// Compiles fast getter and setter delegates for (non-public) fields through dynamic methods.
    /// </summary>
    public sealed class DynamicMethodCompiler
    {
        public delegate object GetHandler(object source);
        public delegate void SetHandler(object source, object value);

        private DynamicMethodCompiler() { }

        public static GetHandler CreateGetHandler(Type type, FieldInfo fieldInfo)
        {
            // Tying the method to the given type with visibility checks skipped lets the IL reach
            // that type's non-public fields.
            DynamicMethod getter = new DynamicMethod("get_" + fieldInfo.Name, typeof(object), new Type[] { typeof(object) }, type, true);
            ILGenerator il = getter.GetILGenerator();

            if (fieldInfo.IsStatic)
            {
                il.Emit(OpCodes.Ldsfld, fieldInfo);
            }
            else
            {
                il.Emit(OpCodes.Ldarg_0);
                // The cast throws InvalidCastException when source is not of the declaring type;
                // for static fields source is ignored.
                il.Emit(OpCodes.Castclass, fieldInfo.DeclaringType);
                il.Emit(OpCodes.Ldfld, fieldInfo);
            }
            // Value-type fields are boxed so the delegate can return object.
            if (fieldInfo.FieldType.IsValueType) il.Emit(OpCodes.Box, fieldInfo.FieldType);
            il.Emit(OpCodes.Ret);

            return (GetHandler)getter.CreateDelegate(typeof(GetHandler));
        }

        public static SetHandler CreateSetHandler(Type type, FieldInfo fieldInfo)
        {
            DynamicMethod setter = new DynamicMethod("set_" + fieldInfo.Name, typeof(void), new Type[] { typeof(object), typeof(object) }, type, true);
            ILGenerator il = setter.GetILGenerator();

            if (!fieldInfo.IsStatic)
            {
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Castclass, fieldInfo.DeclaringType);
            }
            il.Emit(OpCodes.Ldarg_1);
            // Unboxing throws when a value-type field is given null or a value of another type; a
            // reference-type field accepts null through castclass.
            if (fieldInfo.FieldType.IsValueType)
                il.Emit(OpCodes.Unbox_Any, fieldInfo.FieldType);
            else
                il.Emit(OpCodes.Castclass, fieldInfo.FieldType);
            il.Emit(fieldInfo.IsStatic ? OpCodes.Stsfld : OpCodes.Stfld, fieldInfo);
            il.Emit(OpCodes.Ret);

            return (SetHandler)setter.CreateDelegate(typeof(SetHandler));
        }
    }
}
