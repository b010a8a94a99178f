using System;
using System.Reflection;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Infrastructure.Helper {
    /// <summary>
    ///  Hilfsfunktionen für Reflection.
    /// </summary>
    public sealed class ReflectionHelper {

        // Instantiation is disabled for this class.
        private ReflectionHelper() { }

        /// <summary>
        ///  Liefert das Baudatum, wie es durch einen BuildTimeAttribute für die angegebene Assembly bestimmt wird.
        ///  Liefert DateTime.MinValue, sofern kein passendes Attribut definiert ist.
        /// </summary>
        /// <param name="assy">Assembly von welcher das BuildTime Attribute ermittelt werden soll.</param>
        /// <returns>Gelegendes BuildTime bzw. DateTime.MinValue falls nicht existent.</returns>
        public static DateTime GetAssemblyBuildTime(Assembly assy) {
            AssemblyBuildTimeAttribute[] a =
                assy.GetCustomAttributes(typeof(AssemblyBuildTimeAttribute), false) as AssemblyBuildTimeAttribute[];
            // GetCustomAttributes returns an array of the requested attribute type, so the cast
            // succeeds; an assembly without the attribute yields an empty array and falls through
            // to MinValue.
            if (a != null && 0 < a.Length) {
                // Only the first attribute is used; with inherit set to false, attributes from
                // other assemblies are not considered.
                return a[0].BuildTime;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        ///  Liefert die Konfiguration für die eine Assembly erstellt wurde.
        /// </summary>
        /// <param name="assy">Assembly von der ein entsprechendes Attribut ausgelesen werden soll.</param>
        /// <returns>AssemblyConfiguration, ggf. String.Empty.</returns>
        public static string GetAssemblyConfiguration(Assembly assy) {
            AssemblyConfigurationAttribute[] a =
                assy.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false) as AssemblyConfigurationAttribute[];
            if (a != null && 0 < a.Length) {
                // The configuration string is returned as declared, so it may itself be empty.
                return a[0].Configuration;
            }
            return string.Empty;
        }

        /// <summary>
        /// Throws on a null argument because GetType is called on it. Every instance field of the
        /// runtime type and all its base types is set to null.
        /// </summary>
        public static void ClearAllPublicAndPrivateFields(object o) {
            ClearAllPublicAndPrivateFields(o, o.GetType());
        }

        private static void ClearAllPublicAndPrivateFields(object o, Type t) {
            // DeclaredOnly limits the lookup to this level, so private fields of base classes are
            // reached only through the recursion below and no field is visited twice.
            FieldInfo[] fields = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (FieldInfo fi in fields) {
                // Setting null on a value-type field stores its default, such as zero for an int.
                // Readonly fields are also overwritten through reflection.
                fi.SetValue(o, null);
            }

            // Recursion stops at object, whose BaseType is null.
            if (null != t.BaseType) {
                ClearAllPublicAndPrivateFields(o, t.BaseType);
            }
        }
    }
}
