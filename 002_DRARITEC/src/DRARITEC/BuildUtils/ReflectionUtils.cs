/*
 * Copies string values between a dictionary and an object's fields and properties by reflection,
 * matching dictionary keys to member names. Both directions use the same filter: public instance
 * members, fields that are neither constants nor marked NonSerialized, and properties that can be
 * both read and written. Loading builds a default of each member's type with CreateTypeInstance
 * and then replaces it by parsing the string with TryParseEnum or TryConvertType. A failed parse
 * still assigns that default. Dumping stores each member's ToString(), so enums become names that
 * loading parses back while ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DRARITEC.BuildUtils {
    public class ReflectionUtils {
#region presets
        private const BindingFlags reflectionBindingAttrs = BindingFlags.Public | BindingFlags.Instance;
#endregion

        /// <summary>
        /// Overloads the InitObjectFromDictionary(Type, object, dict).
        /// </summary>
        /// <param name="obj">Object to fill.</param>
        /// <param name="dict">Dictionary.</param>
        public static void InitObjectFromDictionary(object obj, Dictionary<string, string> dict)
        {
            // Uses the object's runtime type, so members declared on a subclass are included; obj
            // must not be null.
            InitObjectFromDictionary(obj.GetType(), obj, dict, reflectionBindingAttrs);
        }

        /// <summary>
        /// Fills the data from the dictionary to the given object.
        /// </summary>
        /// <param name="type">Type of the object.</param>
        /// <param name="obj">Object to be filled.</param>
        /// <param name="dict">Dictionary containing the data.</param>
        public static void InitObjectFromDictionary(Type type, object obj, Dictionary<string, string> dict, BindingFlags bindingAttr)
        {
            // get fields
            foreach (FieldInfo fieldInfo in type.GetFields(bindingAttr)) {
                if (fieldInfo.IsNotSerialized) {
                    continue;
                }

                if (fieldInfo.IsLiteral) {
                    continue;
                }

                string value = string.Empty;
                // Members without a key are left untouched, so the dictionary may hold only a
                // subset of the members.
                if (!dict.TryGetValue(fieldInfo.Name, out value)) {
                    continue;
                }

                Type fieldType = fieldInfo.FieldType;
                if (fieldType.IsEnum) {
                    // Starts from the enum's zero value. If the text doesn't parse, that zero
                    // value is what gets written: "red" for an enum with Red = 2 gives 2 because
                    // case is ignored, while "purple" gives 0.
                    object enumType = CreateTypeInstance(fieldType);
                    TryParseEnum(ref enumType, value, true);
                    fieldInfo.SetValue(obj, enumType);
                } else {
                    // The default instance carries the target type into TryConvertType: "42"
                    // against a default of 0 converts to 42, while "abc" fails and the member
                    // becomes 0. A null value keeps the default, so a string member gets "".
                    object fieldValue = CreateTypeInstance(fieldType);
                    TryConvertType(value, ref fieldValue);
                    fieldInfo.SetValue(obj, fieldValue);
                }
            }

            // get properties
            foreach (PropertyInfo propertyInfo in type.GetProperties(bindingAttr)) {
                if (!propertyInfo.CanWrite) {
                    continue;
                }

                if (!propertyInfo.CanRead) {
                    continue;
                }

                string value = string.Empty;
                if (!dict.TryGetValue(propertyInfo.Name, out value)) {
                    continue;
                }

                Type propertyType = propertyInfo.PropertyType;
                if (propertyType.IsEnum) {
                    object enumType = CreateTypeInstance(propertyType);
                    TryParseEnum(ref enumType, value, true);
                    propertyInfo.SetValue(obj, enumType, null); // второй null == обязательный index
                } else {
                    object propertyValue = CreateTypeInstance(propertyType);
                    TryConvertType(value, ref propertyValue);
                    propertyInfo.SetValue(obj, propertyValue, null);
                }
            }
        }

        public static void DumpObjectToDictionary(object obj, ref Dictionary<string, string> dict) {
            DumpObjectToDictionary(obj.GetType(), obj, ref dict, reflectionBindingAttrs);
        }

        public static void DumpObjectToDictionary(Type type, object obj, ref Dictionary<string, string> dict, BindingFlags bindingAttr = reflectionBindingAttrs) {
            // get fields
            foreach (FieldInfo fieldInfo in type.GetFields(bindingAttr)) {
                if (fieldInfo.IsNotSerialized) {
                    continue;
                }

                if (fieldInfo.IsLiteral) {
                    continue;
                }

                object fieldValue = fieldInfo.GetValue(obj);
                // An existing entry with the same name is overwritten, and a null member value is
                // stored as a null string.
                dict[fieldInfo.Name] = fieldValue == null ? (string)null : fieldValue.ToString();
            }

            // get properties
            foreach (PropertyInfo propertyInfo in type.GetProperties(bindingAttr)) {
                if (!propertyInfo.CanRead) {
                    continue;
                }

                if (!propertyInfo.CanWrite) {
                    continue;
                }

                object propertyValue = propertyInfo.GetValue(obj, null);
                dict[propertyInfo.Name] = propertyValue == null ? (string)null : propertyValue.ToString();
            }
        }

        public static bool TryParseEnum(ref object variable, string value, bool ignoreCase = false)
        {
            try {
                // The enum type comes from the runtime type of variable, so variable must already
                // hold a value of that enum.
                variable = Enum.Parse(variable.GetType(), value, ignoreCase);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        public static bool TryConvertType(object from, ref object to)
        {
            try {
                if (from != null) {
                    // The target type is the runtime type of to, so to must hold a non-null
                    // placeholder. A null from leaves to unchanged and still reports success, and
                    // Convert.ChangeType parses with the current culture.
                    to = Convert.ChangeType(from, to.GetType());
                }
                return true;
            } catch (Exception) {
                return false;
            }
        }

        public static object CreateTypeInstance(Type type)
        {
            // String has no parameterless constructor, so it gets an empty string. Value types get
            // their zero value, and other classes need a public parameterless constructor.
            if (type == typeof(string)) {
                return string.Empty;
            }

            return Activator.CreateInstance(type);
        }
    }
}
