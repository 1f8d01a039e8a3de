/*
 * Maps a key to a list of values. Add appends to the key's list. The Fetch methods remove and
 * return values, and they drop the key once its list is taken whole or down to its last value.
 */
using System.Collections.Generic;

namespace DRARITEC.Generic
{
    public class MultiValueDictionary<Key, Value> : Dictionary<Key, List<Value>>
    {
        public void Add(Key key, Value value)
        {
            List<Value> list;

            if (!TryGetValue(key, out list))
            {
                list = new List<Value>();

                // A new key gets an empty list first, so the value below always has a list to go
                // into.
                base.Add(key, list);
            }

            list.Add(value);
        }

        public IEnumerable<Value> FetchAll(Key key)
        {
            try
            {
                var items = this[key];

                // The key is removed but the list object is handed back, so the caller now holds
                // it alone.
                Remove(key);

                return items;
            }
            catch (KeyNotFoundException)
            {

                // Rethrows with the key in the message; a null key raises ArgumentNullException
                // from the indexer instead, which is not caught.
                throw new KeyNotFoundException("The key '" + key + "' was not present");
            }
        }

        public Value FetchFirst(Key key)
        {
            try
            {
                var items = this[key];

                var first = items[0];

                // With values [a, b], a is returned and [b] stays; with [a], a is returned and the
                // key is removed, so this method leaves no key with an empty list.
                if (items.Count > 1)
                {
                    items.RemoveAt(0);
                }
                else
                {
                    Remove(key);
                }

                return first;
            }
            catch (KeyNotFoundException)
            {

                throw new KeyNotFoundException("The key '" + key + "' was not present");
            }
        }
    }
}
