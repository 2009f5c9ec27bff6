/*
 * Describes one configuration change as a key, its value and whether it was added, removed or
 * updated. ConfigManager builds lists of these for its multiple-key change event, and
 * DynamicCollectionEventArgs converts each one back into single-key event arguments.
 */
namespace Torravan.Desktop.Infrastructure.Configuration
{
    public class ConfigElement
    {
        public enum Kind
        {
            Added,
            Removed,
            Updated,
        }

        public ConfigElement(string key, object value, Kind type)
        {
            Key = key;
            Type = type;
            Value = value;
        }

        public static ConfigElement Convert(DynamicCollectionEventArgs dynamicCollectionEventArgs)
        {
            return new ConfigElement(dynamicCollectionEventArgs.Key, dynamicCollectionEventArgs.Value, ConvertDynamicCollectionEventArgsKind(dynamicCollectionEventArgs.Type));
        }

        private static Kind ConvertDynamicCollectionEventArgsKind(DynamicCollectionEventArgs.Kind kindType)
        {
            switch (kindType)
            {
                case DynamicCollectionEventArgs.Kind.Added:
                    return Kind.Added;
                case DynamicCollectionEventArgs.Kind.Removed:
                    return Kind.Removed;
                case DynamicCollectionEventArgs.Kind.Updated:
                    return Kind.Updated;
                // Any value outside the three named members falls back to Added rather than
                // failing.
                default:
                    return Kind.Added;
            }
        }  

        public string Key { get; private set; }
        public object Value { get; set; }
        public Kind Type { get; set; }
    }
}
