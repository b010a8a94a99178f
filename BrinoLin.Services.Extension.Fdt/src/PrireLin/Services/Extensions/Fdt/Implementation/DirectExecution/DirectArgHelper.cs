/*
 * Converts a remoted method call into a serializable value and back again. DirectCallValue records
 * the declaring interface name, the method name, and each input argument as SOAP XML text produced
 * by Obj2Xml. Unwrap finds that interface and method on a client object by name and rebuilds the
 * arguments through Xml2Obj with the supplied binder. Equality compares the names and then the
 * serialized argument strings pairwise through ObjectEquals.
 */
namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Soap;
    using System.Text;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Extension;

    public class DirectArgHelper
    {
        [Serializable]
        public class DirectCallValue
        {
            public readonly string TargetInterface;
            public readonly string FunctionName;
            public readonly string[] Parameters;

            /// <summary>
            /// Null arguments stay null in Parameters. Xml2Obj maps null back to null, so they
            /// survive the round trip.
            /// </summary>
            public DirectCallValue(IMethodCallMessage methodCallMessage, SerializationBinder binder)
            {
                // Only the simple type name is stored, without its namespace, and Unwrap matches
                // the interface by that name.
                TargetInterface = methodCallMessage.MethodBase.DeclaringType.Name;
                FunctionName = methodCallMessage.MethodBase.Name;
                Parameters = new string[methodCallMessage.InArgCount];
                for (int i = 0; i < methodCallMessage.InArgCount; i++)
                {
                    if (methodCallMessage.InArgs[i] != null)
                        Parameters[i] = Obj2Xml(methodCallMessage.InArgs[i], binder);
                }
            }

            /// <summary>
            /// The runtime types, names and parameter count must match, and then each serialized
            /// string is compared. Two arguments are equal only if their SOAP text is identical,
            /// and two nulls count as equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null || GetType() != obj.GetType())
                    return false;

                var dcv = obj as DirectCallValue;

                if (String.Equals(FunctionName, dcv.FunctionName) && 
                    Equals(TargetInterface, dcv.TargetInterface) && 
                    Parameters.Length == dcv.Parameters.Length)
                {
                    for (int i = 0; i < Parameters.Length; i++)
                        if(!DirectArgHelper.ObjectEquals(Parameters[i], dcv.Parameters[i]))
                            return false;
                    return true;
                }
                return false;
            }

            public override int GetHashCode()
            {
                // Combines the hashes of the serialized parameter strings, so equal values hash
                // alike.
                int hash = TargetInterface.GetHashCode() ^ FunctionName.GetHashCode();
                foreach (var p in Parameters)
                    hash = unchecked(hash * 31 + (p == null ? 0 : p.GetHashCode()));
                return hash;
            }

            /// <summary>
            /// GetInterface is called with ignoreCase false, so the interface name must match
            /// exactly. GetMethod looks up by name alone, so an overloaded name throws
            /// AmbiguousMatchException.
            /// </summary>
            public void Unwrap(object client, SerializationBinder binder, out object[] parameters, out MethodInfo method)
            {
                Type type = client.GetType().GetInterface(TargetInterface, false);
                DbC.Assert(typeof(DirectArgHelper), type != null, "Unable to find target interface " + TargetInterface + " in assembly of service client" + client.GetType().Assembly.FullName);

                method = type.GetMethod(FunctionName);
                DbC.Assert(typeof(DirectArgHelper), 
                           method != null,
                           "Method \"" + FunctionName + "\" not found on type \"" + type + "\".");

                // The rebuilt values keep the same index order as the stored strings.
                parameters = new object[Parameters.Length];
                for(int i=0; i<parameters.Length; i++)
                    parameters[i] = Xml2Obj(Parameters[i], binder);
            }

            public override string ToString()
            {
                return TargetInterface + "." + FunctionName + "(...)";
            }
        }

        /// <summary>
        /// Null gives null. Otherwise the object is SOAP-serialized into memory and the bytes are
        /// read back as UTF-8 text. Any failure, such as a type that cannot be serialized, is
        /// rethrown as a CoDIAException that names the object.
        /// </summary>
        public static string Obj2Xml(object o, SerializationBinder binder)
        {
            if (o == null)
                return null;

            string sResult;
            try
            {
                var stream = new MemoryStream();
                var formatter = new SoapFormatter();
                formatter.Serialize(stream, o);
            
                byte[] bytes = stream.ToArray();
                sResult = Encoding.UTF8.GetString(bytes);
                stream.Close();
            }
            catch (Exception e)
            {
                throw new CoDIAException("Obj2Xml failed on object: " + o, e);
            }
            return sResult;
        }

        /// <summary>
        /// Arrays are compared element by element, recursing through nested arrays. Exceptions are
        /// skipped because Exception does not override Equals, so a deserialized copy never equals
        /// the original.
        /// </summary>
        private static void AssertEquals(object a, object b)
        {
            if (a is Array)
            {
                AssertArrayEquals(a, b);
                return;
            }

            if (!(a is Exception))
                DbC.Assert(typeof(DirectArgHelper), a.Equals(b), "Serializing failed: not equal");
        }

        private static void AssertArrayEquals(object a, object b)
        {
            var arrayA = a as Array;
            var arrayB = b as Array;
            DbC.Assert(typeof(DirectArgHelper), arrayA != null && arrayB != null, "Serializing failed: not an array");
            DbC.Assert(typeof(DirectArgHelper), arrayA.GetLength(0) == arrayB.GetLength(0), "Serializing failed: Length mismatch");
            for (int i = 0; i < arrayA.Length; i++)
            {
                var o1 = arrayA.GetValue(i);
                var o2 = arrayB.GetValue(i);
                AssertEquals(o1, o2);
            }
        }

        /// <summary>
        /// Compares element by element through ObjectEquals, so nested arrays recurse. It returns
        /// false when b is not an array.
        /// </summary>
        protected static bool ArrayEquals(object a, object b)
        {
            var arrayA = a as Array;
            var arrayB = b as Array;
            if (arrayB == null)
                return false;

            for (int i = 0; i < arrayA.Length; i++)
            {
                var o1 = arrayA.GetValue(i);
                var o2 = arrayB.GetValue(i);
                if(!ObjectEquals(o1,o2))
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Two nulls are equal, and a single null is unequal. Arrays are compared through
        /// ArrayEquals, and anything else through Equals.
        /// </summary>
        protected static bool ObjectEquals(object a, object b)
        {
            if (a == null && b == null)
                return true;
            if (a == null || b == null)
                return false;
            if (a is Array)
                return ArrayEquals(a,b);
            return a.Equals(b);
        }

        /// <summary>
        /// Null or empty text gives null, mirroring Obj2Xml. The binder is set on the formatter so
        /// it can choose which types are resolved while deserializing.
        /// </summary>
        public static object Xml2Obj(string s, SerializationBinder binder)
        {
            if (String.IsNullOrEmpty(s))
                return null;

            object o;
            try
            {
                var formatter = new SoapFormatter();
            formatter.Binder = binder;

            byte[] buf = Encoding.UTF8.GetBytes(s);
            var stream = new MemoryStream(buf, false);
            o = formatter.Deserialize(stream);
            stream.Close();
            }
            catch (Exception e)
            {
                throw new CoDIAException("Obj2Xml failed on document: " + s, e);
            }
            return o;
        }
    }
}
