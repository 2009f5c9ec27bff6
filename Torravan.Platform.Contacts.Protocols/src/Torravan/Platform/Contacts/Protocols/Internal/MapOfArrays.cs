/*
 * MapOfArrays groups values under string keys, with each key owning an ArrayList. Values added
 * under one key are kept in insertion order. Get returns null for unknown keys rather than an
 * empty list.
 */
using System.Collections;

namespace Torravan.Platform.Contacts.Protocols.Internal
{
    class MapOfArrays
    {
        private Hashtable map = new Hashtable();

        public void Add(string key, object value)
        {
            if (!map.Contains(key))
            {
                map[key] = new ArrayList();
            }
            ArrayList list = (ArrayList)map[key];
            list.Add(value);
        }

        public ArrayList Get(string key)
        {
            if (map.Contains(key))
            {
                return (ArrayList)map[key];
            }
            else
            {
                return null;
            }
        }

        public void Remove(string key)
        {
            map.Remove(key);
        }

        public void Clear()
        {
            map.Clear();
        }
    }
}
