/*
 * Builds and reads a named message as a flat list of values. Senders append values in a fixed
 * order with the typed Add overloads, and receivers read them back by position with the typed
 * getters, so both sides must agree on what each index holds. The converter fills the same list
 * through the interface's Items property when it decodes bytes, which is why the getters convert
 * values rather than cast them.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.GameNetwork
{
    public class Message : IMessageToBsonConvertable
    {
        /// <summary>
        /// Holds values in the order they were added; position is the only key.
        /// </summary>
        private List<Object> _items;

        public Message(string name)
        {
            MessageName = name;
            ErrorString = String.Empty;
            _items = new List<Object>();
        }

        /// <summary>
        /// Implemented explicitly, so the raw list is reached only through the interface, and a
        /// setter can swap in a different list instance.
        /// </summary>
        List<Object> IMessageToBsonConvertable.Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public string MessageName { get; set; }
        public string ErrorString { get; set; }
        public int Count { get { return _items.Count; } }

        public void Add(int value)
        {
            _items.Add(value);
        }

        public void Add(Int64 value)
        {
            _items.Add(value);
        }

        public void Add(UInt32 value)
        {
            _items.Add(value);
        }

        public void Add(UInt64 value)
        {
            _items.Add(value);
        }

        public void Add(string value)
        {
            _items.Add(value);
        }

        public void Add(bool value)
        {
            _items.Add(value);
        }

        public void Add(float value)
        {
            _items.Add(value);
        }

        public void Add(double value)
        {
            _items.Add(value);
        }

        public void Add(byte[] value)
        {
            _items.Add(value);
        }

        /// <summary>
        /// Convert.ToInt32 accepts any numeric type a decoder may produce, for example a long 7
        /// becomes 7; values out of Int32 range throw OverflowException, and a bad index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Int32 GetInteger(int index)
        {
            var item = _items[index];
            return Convert.ToInt32(item);
        }

        public Int64 GetLong(int index)
        {
            var item = _items[index];
            return Convert.ToInt64(item);
        }

        public UInt32 GetUInt(int index)
        {
            var item = _items[index];
            return Convert.ToUInt32(item);
        }

        public UInt64 GetULong(int index)
        {
            var item = _items[index];
            return Convert.ToUInt64(item);
        }

        /// <summary>
        /// Uses ToString, so a non-string item is still returned as text, for example a bool as
        /// "True"; a null item throws.
        /// </summary>
        public string GetString(int index)
        {
            var item = _items[index];
            return item.ToString();
        }

        public bool GetBoolean(int index)
        {
            var item = _items[index];
            return Convert.ToBoolean(item);
        }

        public float GetFloat(int index)
        {
            var item = _items[index];
            return Convert.ToSingle(item);
        }

        public double GetDouble(int index)
        {
            var item = _items[index];
            return Convert.ToDouble(item);
        }

        /// <summary>
        /// A plain cast, so any item that is not a byte array throws InvalidCastException.
        /// </summary>
        public byte[] GetByteArray(int index)
        {
            var item = _items[index];
            return (byte[])item;
        }
    }
}
