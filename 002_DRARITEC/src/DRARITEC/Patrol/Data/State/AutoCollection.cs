/*
 * Extends StateCollection so Get on a missing name builds a T through its name constructor, adds
 * it to the list and returns it.
 */
using Newtonsoft.Json;

namespace DRARITEC.Patrol.Data.State
{
    [JsonObject]
    public class AutoCollection<T> : StateCollection<T> where T : StateBase
    {  
        public override T Get(string name)
        {
            T val = base.Get(name);
            if (val == null)
            {
                val = (T)global::System.Activator.CreateInstance(typeof(T), name);
                _list.Add(val);
            }

            return val;
        }
    }
}
