/*
 * Wraps one shared System.Random in static helpers for ranges, enums and weighted picks.
 * GetRandomWeightedValue sums the weights, draws a number below the total and lets
 * GetValueForRangeOrDefault walk cumulative spans to the value that owns it. Range keeps an
 * ordered pair of bounds that can be parsed from text and drawn from. ReflectionUtils copies
 * public fields and read-write properties to and from string dictionaries, falling back to each
 * type's default instance when a string does not convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic.Extensions;

namespace DRARITEC.Generic
{
    public static class RandomUtils
    {
        public static readonly Random Random = new Random();

        public static int Next() => Random.Next();
        /// <summary>
        /// Gives 0 to max-1 for a positive max; a max of zero throws DivideByZeroException.
        /// </summary>
        public static int Next(int max) => Next() % max;
        public static float NextFloat() => (float)Random.NextDouble();

        public static int Range(int min, int max) => Random.Next(min, max);
        public static int Range(int min, int max, Func<int, int>  prob) => Random.Range(min, max, prob);

        public static float Range(float min, float max) => Random.Range(min, max);

        public static T Enum<T>() => Random.Enum<T>();
        public static T Enum<T>(Func<T, int> prob) => Random.Enum(prob);

        /// <summary>
        /// Example: weights A=1 and B=3 total 4, the draw is 0 to 3, and B's span covers three of
        /// those four values. An empty sequence totals 0, Random.Next(0, 0) returns 0, and the
        /// result is default(T).
        /// </summary>
        public static T GetRandomWeightedValue<T>(IEnumerable<DraritecTuple<T, int>> weightedValues)
        {
            int totalWeight = 0;
            // Copied once so the sum, the Shuffle call and the lookup all see the same entries.
            DraritecTuple<T, int>[] enumerable = weightedValues.ToArray<DraritecTuple<T, int>>();
            for (int i = 0; i < enumerable.Length; i++)
            {
                totalWeight += enumerable[i].Second;
            }

            enumerable.Shuffle();
            int value = Range(0, totalWeight);
            return GetValueForRangeOrDefault(enumerable, value);
        }

        /// <summary>
        /// Entries weighted zero or less are dropped. Each remaining entry owns the span from the
        /// running total before it to the total after it, and the spans are tested in order, so the
        /// first match wins. Example: weights 2 and 3 give spans 0 to 2 and 2 to 5. With no
        /// matching span the result is default(T).
        /// </summary>
        public static T GetValueForRangeOrDefault<T>(IEnumerable<DraritecTuple<T, int>> ranges, int value)
        {
            var fourWhere = ranges.Where(t => t.Second > 0).ToList();
            var num1 = 0;
            for (var index = 0; index < fourWhere.Count; ++index)
            {
                var first = fourWhere[index].First;
                var num2 = num1;
                var num3 = num1 = num1 + fourWhere[index].Second;
                if (MathUtils.IsWithinRange(value, num2, num3, MathUtils.IncludeBoundaries.Lower))
                    return first;
            }

            return default(T);
        }
    }

    [Serializable]
    public class Range
    {
        /// <summary>
        /// Bounds are stored in ascending order whatever order they arrive in: new Range(9, 4)
        /// gives Lower 4 and Upper 9.
        /// </summary>
        public Range(int lower, int upper)
        {
            if (upper <= lower)
            {
                Lower = upper;
                Upper = lower;
            }
            else
            {
                Lower = lower;
                Upper = upper;
            }
        }

        private int _lower;
        public int Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        private int _upper;
        public int Upper
        {
            get { return _upper; }
            set { _upper = value; }
        }

        /// <summary>
        /// Accepts "(3;7)", "3-7" or "5", the last giving equal bounds. A semicolon wins over the
        /// dash, so negative bounds need it: "-3-5" splits into three parts and throws
        /// FormatException, while "-3;5" parses.
        /// </summary>
        public static Range Parse(string str)
        {
            // Trim the parentheses
            str = str.Trim('(', ')');

            // Either split by semicolon or dash
            var strvals = str.IndexOf(';') == -1
                ? str.Split('-')
                : str.Split(';');

            // Check if we only have one number
            if (strvals.Length == 1)
            {
                return new Range(int.Parse(strvals[0]), int.Parse(strvals[0]));
            }

            // Only parse if we have exactly two numbers
            if (strvals.Length != 2)
            {
                throw new FormatException();
            }

            return new Range(int.Parse(strvals[0]), int.Parse(strvals[1]));
        }

        public int Random()
        {
            // Random.Next excludes the upper bound, so Upper is never returned unless it equals
            // Lower.
            return RandomUtils.Range(_lower, _upper);
        }

        public int Random(Random random)
        {
            return random.Range(_lower, _upper);
        }
    }

    public class ReflectionUtils
    {
        static public void InitObjectFromDictionary(object obj, Dictionary<string, string> dict)
        {
            InitObjectFromDictionary(obj.GetType(), obj, dict,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        }

        /// <summary>
        /// Members whose names are absent from the dictionary are left untouched. The skip rules
        /// match DumpObjectToDictionary, so a dumped dictionary can be read back here.
        /// </summary>
        static public void InitObjectFromDictionary(Type type, object obj, Dictionary<string, string> dict,
            System.Reflection.BindingFlags bindingAttr)
        {
            // Set all the public fields to defaults
            foreach (var field in type.GetFields(bindingAttr))
            {
                if (field.IsNotSerialized)
                    continue;

                if (field.IsLiteral)
                    continue;

                string strVal = string.Empty;
                if (dict.TryGetValue(field.Name, out strVal) == false)
                    continue;

                Type fType = field.FieldType;
                if (fType.IsEnum)
                {
                    // The enum starts at its zero value, which is still assigned when the string
                    // names no member (names are compared case-insensitively).
                    object val = CreateTypeInstance(fType);
                    TryParseEnum(ref val, strVal, true);
                    field.SetValue(obj, val);
                }
                else
                {
                    field.SetValue(obj, ConvertToMemberType(fType, strVal));
                }
            }

            // Set all the writable properties to default
            foreach (var prop in type.GetProperties(bindingAttr))
            {
                if (prop.CanWrite == false)
                    continue;

                if (prop.CanRead == false)
                    continue;

                string strVal = string.Empty;
                if (dict.TryGetValue(prop.Name, out strVal) == false)
                    continue;

                Type fType = prop.PropertyType;
                if (fType.IsEnum)
                {
                    object val = CreateTypeInstance(fType);
                    TryParseEnum(ref val, strVal, true);
                    prop.SetValue(obj, val, null);
                }
                else
                {
                    prop.SetValue(obj, ConvertToMemberType(fType, strVal), null);
                }
            }
        }

        /// <summary>
        /// A null dictionary value is not converted, so the member gets the default instance. A
        /// nullable member is converted through its underlying type.
        /// </summary>
        static object ConvertToMemberType(Type fType, string strVal)
        {
            // Example: an int member with "12" gets 12 and with "abc" keeps 0; an int? member
            // starts as null, so a failed conversion assigns null.
            object val = CreateTypeInstance(fType);
            Type uType = Nullable.GetUnderlyingType(fType);
            if (uType != null && strVal != null)
            {
                object uVal = CreateTypeInstance(uType);
                if (TryConvertType(strVal, ref uVal))
                    val = uVal;
            }
            else
                TryConvertType(strVal, ref val);
            return val;
        }

        static public void DumpObjectToDictionary(object obj, ref Dictionary<string,string> dict)
        {
            DumpObjectToDictionary(obj.GetType(), obj, ref dict);
        }

        /// <summary>
        /// Existing keys are overwritten and other keys are kept; each value is the member's
        /// ToString(), or null for a null member.
        /// </summary>
        static public void DumpObjectToDictionary(Type type, object obj, ref Dictionary<string, string> dict, System.Reflection.BindingFlags bindingAttr = 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
        {
            // Pull information from all public fields
            var fields = type.GetFields(bindingAttr);
            for ( int f = 0; f < fields.Length; ++f )
            {
                var field = fields[f];

                if (field.IsNotSerialized)
                    continue;

                if (field.IsLiteral)
                    continue;

                var val = field.GetValue(obj);
                dict[field.Name] = val == null ? null : val.ToString();
            }

            // Pull info from all public properties
            var props = type.GetProperties(bindingAttr);
            for ( int p = 0; p < props.Length; ++p )
            {
                var prop = props[p];

                if (prop.CanRead == false)
                    continue;

                if (prop.CanWrite == false)
                    continue;

                var val = prop.GetValue(obj, null);
                dict[prop.Name] = val == null ? null : val.ToString();
            }
        }

        /// <summary>
        /// The enum type is read from variable's current value, so it must hold a boxed enum; on
        /// any exception variable is unchanged and false is returned.
        /// </summary>
        static public bool TryParseEnum(ref object variable, string value, bool ignoreCase = false)
        {
            try
            {
                variable = Enum.Parse(variable.GetType(), value, ignoreCase);
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// The target type comes from to's current value, so to must be non-null. A null source
        /// returns true and leaves to as it was. Convert.ChangeType parses with the current
        /// culture.
        /// </summary>
        static public bool TryConvertType(object from, ref object to)
        {
            try
            {
                if (from != null)
                {
                    to = Convert.ChangeType(from, to.GetType());
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// string has no parameterless constructor, so it becomes an empty string; value types come
        /// back as their zero value and Nullable&lt;T&gt; as null.
        /// </summary>
        static public object CreateTypeInstance(Type type)
        {
            if (type == typeof(string))
                return string.Empty;

            return Activator.CreateInstance(type);
        }
    }
}
