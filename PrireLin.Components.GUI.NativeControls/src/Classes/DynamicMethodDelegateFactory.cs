using System;
using System.Reflection;
using System.Reflection.Emit;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    /// <summary>
    /// Used to create dynamic methods which are static, take any number of arguments, and return object references.
    /// </summary>
    public sealed class DynamicMethodDelegateFactory
    {
        /// <summary>
        /// The compiled method's delegate.
        /// Note:
        /// Your actual method will accept an object array (object[]) and return an object.
        /// target is the instance to actually invoke the method on (i.e. this reference).
        /// </summary>
        public delegate object DynamicMethodDelegate(object target, object[] args);

        // No constructor.  Use the "Create" method which will compile a method that represents the specified MethodInfo object.
        private DynamicMethodDelegateFactory() { }

        /// <summary>
        /// Builds a delegate (target, args) that calls the method without reflection. Args must
        /// match the parameter count exactly; otherwise a TargetParameterCountException is thrown.
        /// For static methods, target is ignored.
        /// </summary>
        public static DynamicMethodDelegate Create(MethodInfo method)
        {
            ParameterInfo[] methodParams = method.GetParameters();
            int paramsCount = methodParams.Length;

            // Set the method's input.
            Type[] input = { typeof(object), typeof(object[]) };

            // Create an unnamed method returning an object that takes an object and an object array.
            // Visibility checks are skipped so that non-public members can be called.
            DynamicMethod emittedMethod = new DynamicMethod("", typeof(object), input, typeof(DynamicMethodDelegateFactory), true);
            ILGenerator il = emittedMethod.GetILGenerator();

            Label proceed = il.DefineLabel();
            // Compares args.Length with the parameter count. A null args array fails here with a
            // NullReferenceException.
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldlen);
            il.Emit(OpCodes.Ldc_I4, paramsCount);
            il.Emit(OpCodes.Beq, proceed);

            il.Emit(OpCodes.Newobj, typeof(TargetParameterCountException).GetConstructor(Type.EmptyTypes));
            il.Emit(OpCodes.Throw);

            il.MarkLabel(proceed);

            // When non static, load "target" to the top of the evaluation stack.
            if (!method.IsStatic) il.Emit(OpCodes.Ldarg_0);
            // Instance methods of value types expect a managed pointer to the struct.
            if (!method.IsStatic && method.DeclaringType.IsValueType) il.Emit(OpCodes.Unbox, method.DeclaringType);

            // Need to convert the array parameters back to their pre-array types as that is what the delegate is expecting.
            for (int i = 0; i < paramsCount; i++)
            {
                // load our array
                il.Emit(OpCodes.Ldarg_1);
                // load array index
                il.Emit(OpCodes.Ldc_I4, i);
                // retreive array member
                il.Emit(OpCodes.Ldelem_Ref);
                // convert to appropriate type
                Type paramType = methodParams[i].ParameterType;
                // Reference-type arguments are passed without a cast check; value types are
                // unboxed and throw on a null or mismatched element.
                if (paramType.IsValueType) il.Emit(OpCodes.Unbox_Any, paramType);
            }

            // Call the method passed in.
            // Use virtual call if not anonymously hosted method to handle case that method passed in is a virtual method declared in a base class
            if (method.IsVirtual && !method.IsFinal && !method.DeclaringType.IsValueType)
            {
                //Callvirt automatically checks for a null this pointer, Call doesn't.
                il.Emit(OpCodes.Callvirt, method);
            }
            else
            {
                // A direct call does not check for null, so a null target on a non-virtual
                // instance method reaches the method body with a null this.
                il.Emit(OpCodes.Call, method);
            }

            if (method.ReturnType != typeof(void))
            {
                if (method.ReturnType.IsValueType) il.Emit(OpCodes.Box, method.ReturnType); // box if a value type
            }
            else
            {
                // Void methods return null so every delegate has an object result.
                il.Emit(OpCodes.Ldnull); // otherwise, just load a null
            }

            il.Emit(OpCodes.Ret);

            // Create a delegate of type DynamicMethodDelegate that represents the dynamic method.
            return (DynamicMethodDelegate)emittedMethod.CreateDelegate(typeof(DynamicMethodDelegate));
        }
    }
}
