using System;
using System.Collections.Generic;
using System.Globalization;

namespace DRARITEC.Generic
{
    /// <summary>
    /// Interned key: each distinct trimmed, lower-case string maps to one shared Entry, so equality
    /// is a reference comparison.
    /// </summary>
    public struct StringID : IEquatable<StringID>, IComparable<StringID>
    {
        public StringID(string str)
        {
            // Lowercases with the invariant culture, then trims. "  Foo " and "foo" are equal, and
            // ToString returns whichever original was converted first. Null and whitespace-only
            // strings map to NullEntry.
            var lowerStr = str == null ? string.Empty : str.ToLower( CultureInfo.InvariantCulture ).Trim();
            if (Registry.TryGetValue(lowerStr, out _id) == false)
            {
                //Each new item is added to registry, so we don't have to compare 
                //strings  in future. Also, to make code working properly in all cases
                //we should not worry about external usage (immutability)
                //> Each new item is buffered
                //> We can use reference equaly as comparison criteria (all is cached)
                //> We can have any external string manipulation which will not affect the code (null, emptystring consistensy)
                Registry[lowerStr] = _id = new Entry()
                {
                    OrigStr = str,
                    LowcaseStr = lowerStr
                };
            }
        }

        /// <summary>
        /// Registers the empty key before any instance exists, so null, "" and whitespace all share
        /// NullEntry and IsEmpty is true for them.
        /// </summary>
        static StringID()
        {
            NullEntry = new Entry()
            {
                OrigStr = string.Empty,
                LowcaseStr = string.Empty,
            };
            Registry[string.Empty] = NullEntry;
        }

        public override int GetHashCode()
        {
            // Hashes the Entry reference. This matches reference equality but differs between
            // runs, so hashes must not be stored.
            return _id.GetHashCode();
        }

        /// Because we always have NullEntry assigned if string is empty, we must 
        /// provide Is-empty-check which checks if this string was specifically initialized
        public bool IsEmpty()
        {
            return object.ReferenceEquals(_id, NullEntry);
        }

        /// look at IsEmpty()
        public bool IsNotEmpty()
        {
            return !object.ReferenceEquals(_id, NullEntry);
        }

        public bool Equals(StringID other)
        {
            return object.ReferenceEquals(_id, other._id);
        }

        public override bool Equals(object other)
        {
            return other is StringID && object.ReferenceEquals(_id, ((StringID)other)._id);
        }

        public int CompareTo(StringID other)
        {
            // Orders by the lower-case key, ignoring case ordinally.
            return string.Compare(_id.LowcaseStr, other._id.LowcaseStr, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return _id.OrigStr;
        }

        public string ToLowcaseString()
        {
            return _id.LowcaseStr;
        }

        public static int RegistrySize()
        {
            return Registry.Count;
        }

        public static bool operator ==(StringID id1, StringID id2)
        {
            return object.ReferenceEquals(id1._id, id2._id);
        }

        public static bool operator !=(StringID id1, StringID id2)
        {
            return !object.ReferenceEquals(id1._id, id2._id);
        }

        /// <summary>
        /// Every conversion does a registry lookup and may add an entry.
        /// </summary>
        public static implicit operator StringID(string str)
        {
            return new StringID(str);
        }

        public static implicit operator string(StringID id)
        {
            return id._id.OrigStr;
        }

        private class Entry
        {
            public string OrigStr;
            public string LowcaseStr;
        }
        private readonly Entry _id;
        /// <summary>
        /// Entries are never removed; RegistrySize counts every distinct key ever converted.
        /// </summary>
        private static readonly Dictionary<string, Entry> Registry = new Dictionary<string, Entry>();
        private static readonly Entry NullEntry; //: because we cannot write registry[string.empty] = null
    }
}
