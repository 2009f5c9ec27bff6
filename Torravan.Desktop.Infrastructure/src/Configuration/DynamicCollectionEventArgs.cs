using System;

namespace Torravan.Desktop.Infrastructure.Configuration
{
    /// <summary>
    /// Event arguments for DictionaryChanged
    /// </summary>
    public class DynamicCollectionEventArgs : EventArgs
    {
        /// <summary>
        /// This mirrors ConfigElement.Kind value for value; Convert depends on the two enums
        /// staying in step.
        /// </summary>
        public enum Kind
        {
            Added,
            Removed,
            Updated,
        }

        /// <summary>
        /// Constructor of DynamicCollectionEventArgs.
        /// </summary>
        /// <param name="key">Key name of the argument.</param>
        /// <param name="value">Value name of the argument.</param>
        /// <param name="type">Type the argument (Added, Removed, or Updated).</param>
        public DynamicCollectionEventArgs(string key, object value, Kind type)
        {
            Key = key;
            Type = type;
            Value = value;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public object Value { get; private set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public Kind Type { get; private set; }

        /// <summary>
        /// Converts a ConfigElement to  DynamicCollectionEventArgs.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static DynamicCollectionEventArgs Convert(ConfigElement element)
        {
            return new DynamicCollectionEventArgs(element.Key, element.Value, ConvertKind(element.Type));
        }

        /// <summary>
        /// Any value not mapped below becomes Added.
        /// </summary>
        private static Kind ConvertKind(ConfigElement.Kind kindType)
        {
            switch (kindType)
            {
                case ConfigElement.Kind.Added:
                    return Kind.Added;
                case ConfigElement.Kind.Removed:
                    return Kind.Removed;
                case ConfigElement.Kind.Updated:
                    return Kind.Updated;
                default:
                    return Kind.Added;
            }
        }  
    }
}
