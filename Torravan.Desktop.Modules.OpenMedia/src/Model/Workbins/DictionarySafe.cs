/*
 * Maps string keys to string values: a write with a null key is ignored, a repeated key overwrites
 * the old value, and a missing or null key reads as "". The entries live in a private inner
 * dictionary. These members hide the base Dictionary members rather than override them, so they
 * take effect only through a DictionarySafe reference.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    public sealed class DictionarySafe : Dictionary<string, string>
    {
        private Dictionary<string, string> dictionary = new Dictionary<string, string>();

        public DictionarySafe() : base()
        {
        }

		public void Add(string key, string item)
		{
			if (key != null) {
				if(Contains(key))
				{
					dictionary[key] = item;
				}
				else
				{
					dictionary.Add(key, item);
				}
			}
		}

		public bool Contains(string key)
		{
			if (key == null) {
				return false;
			}
			return dictionary.ContainsKey(key);
		}
        public string this[string key]
        {
            get
            {
                if (key != null && dictionary.ContainsKey(key))
                {
                    return dictionary[key];
                }
                return "";
            }
            set
            {
                Add(key, value);
            }
        }

    }


    
}
