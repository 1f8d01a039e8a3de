/*
 * Generic named collection of StateBase items kept in a JSON-serialized list; callers read it by
 * name or by enumeration, and from outside only Clear changes it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DRARITEC.Patrol.Data.State
{
    public abstract class StateCollection<T> : IEnumerable<T> where T : StateBase
    {
        [JsonProperty]
        protected List<T> _list;

        public StateCollection()
        {
            _list = new List<T>();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region Public

        /// <summary>
        /// Excluded from JSON so only the list itself is saved.
        /// </summary>
        [JsonIgnore]
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Returns the first item with this name, or null when none matches.
        /// </summary>
        public virtual T Get(string name)
        {
            return _list.FirstOrDefault(i => i.Name == name);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates through a read-only wrapper, so callers cannot cast back to the list and
            // change it.
            return _list.AsReadOnly().GetEnumerator();
        }

        #endregion Public
    }
}
