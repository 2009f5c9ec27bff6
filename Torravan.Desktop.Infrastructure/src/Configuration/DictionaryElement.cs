/*
 * Pairs a configuration key and value with an Update or Remove marker. The key is fixed at
 * construction, while Value and Type remain writable.
 */
namespace Torravan.Desktop.Infrastructure.Configuration
{
    public class DictionaryElement
    {
        public enum Kind
        {
            Update,
            Remove,
        }

        public DictionaryElement(string key, object value, Kind type)
        {
            Key = key;
            Type = type;
            Value = value;
        }

        public string Key { get; private set; }
        public object Value { get; set; }
        public Kind Type { get; set; }
    }
}
