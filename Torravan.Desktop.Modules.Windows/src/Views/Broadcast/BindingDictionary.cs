using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    /// <summary>
    /// The custom data of a message, as its views bind to it.
    /// </summary>
    public class BindingDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public BindingDictionary()
        {
        }

        public BindingDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }
    }
}
