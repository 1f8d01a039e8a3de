/*
 * Holds a pair of float bounds with lower never above upper and offers midpoint, span,
 * interpolation, random sampling, containment, overlap and clamping. The "(lower;upper)" text
 * written by ToString is what Parse reads back, and ReadXml and WriteXml carry XML serialization
 * through these two. After construction, ReadXml is the only member that changes the bounds.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DRARITEC.Generic.Extensions;

namespace DRARITEC.Generic
{
    [Serializable]
    public class FloatRange : IXmlSerializable
    {
        private float _lower;
        private float _upper;

        public FloatRange()
        {
        }

        public FloatRange(float lower, float upper)
        {
            // Arguments in reverse order are swapped, so (5, 2) stores lower 2 and upper 5. The
            // parameterless constructor leaves both at 0, which lets XmlSerializer create an
            // instance before calling ReadXml.
            if (upper <= lower)
            {
                _lower = upper;
                _upper = lower;
            }
            else
            {
                _lower = lower;
                _upper = upper;
            }
        }

        public FloatRange(FloatRange r)
        {
            _lower = r.Lower;
            _upper = r.Upper;
        }

        public float Lower
        {
            get { return _lower; }
        }

        public float Upper
        {
            get { return _upper; }
        }

        public float Middle
        {
            get { return (_lower + _upper) * 0.5f; }
        }

        public float Distance
        {
            get { return _upper - _lower; }
        }

        public float Lerp(float t)
        {
            // t is not clamped: 0 gives Lower, 1 gives Upper, and other values extrapolate, so
            // range (2;6) with t = 1.5 gives 8.
            return (_upper - _lower) * t + _lower;
        }

        public float GetRandom()
        {
            // A zero-width range returns its bound directly and draws no random number.
            return _lower == _upper ? _lower : RandomUtils.Range(_lower, _upper);
        }

        public float GetRandom(Random random)
        {
            return _lower == _upper ? _lower : random.Range(_lower, _upper);
        }

        public bool Contains(float v)
        {
            return v >= _lower && v <= _upper;
        }

        public bool Intersect(FloatRange range)
        {
            // Both intervals are closed, so ranges that only touch, such as (0;1) and (1;2), count
            // as intersecting.
            return Upper >= range.Lower && range.Upper >= Lower;
        }

        public float Clamp(float v)
        {
            if (v < _lower) return _lower;
            if (v > _upper) return _upper;
            return v;
        }

        public override string ToString()
        {
            // Numbers are formatted in the current culture, so a comma-decimal culture writes
            // "(1,5;2)"; Parse.ToFloat rewrites the separator when reading it back.
            return String.Format("({0};{1})", _lower, _upper);
        }

        public override bool Equals(object obj)
        {
            // A non-FloatRange argument yields null and so returns false.
            var other = obj as FloatRange;
            if (other == null)
            {
                return false;
            }
            return _lower == other.Lower && _upper == other.Upper;
        }

        public override int GetHashCode()
        {
            // Bounds are truncated to int before the XOR, so ranges that differ only in fractions
            // share a hash code; Equals still tells them apart.
            return (int)Lower ^ (int)Upper;
        }

        public static FloatRange Parse(string str)
        {
            // Parentheses are stripped from both ends, so "(1;2)" and "1;2" are both accepted.
            str = str.Trim('(', ')');

            // If there is no ';', the text is split on '-', so "2-7" parses as (2;7).
            var split = str.IndexOf(';') == -1
                ? str.Split('-')
                : str.Split(';');

            // A single number such as "5" is parsed as an int and yields the zero-width range
            // (5;5).
            if (split.Length == 1)
            {
                return new FloatRange(int.Parse(split[0]), int.Parse(split[0]));
            }

            if (split.Length != 2)
            {
                throw new FormatException();
            }

            // Goes through the constructor, so "7;3" is stored as (3;7).
            return new FloatRange(DRARITEC.Generic.Parse.ToFloat(split[0]), DRARITEC.Generic.Parse.ToFloat(split[1]));
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reads the element's text content and copies the parsed bounds into this instance.
            var v = Parse(reader.ReadElementContentAsString());
            _lower = v.Lower;
            _upper = v.Upper;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteString(ToString());
        }

        public static bool operator ==(FloatRange left, FloatRange right)
        {
            // object.Equals checks for null first, so two nulls are equal and a null compared with
            // a range is unequal; otherwise it calls the Equals override.
            return object.Equals(left, right);
        }

        public static bool operator !=(FloatRange left, FloatRange right)
        {
            return !object.Equals(left, right);
        }
    }
}
