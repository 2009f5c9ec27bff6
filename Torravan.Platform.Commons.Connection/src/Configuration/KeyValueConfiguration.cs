/*
 * Adapts a KeyValueCollection to the connection configuration's string options: reads turn the
 * stored value into text or fall back to the default, and writes either store the string or remove
 * the name.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Commons.Connection.Configuration
{
    /// <summary>
    /// Connection configuration kept in a key-value collection; a null value removes the option.
    /// </summary>
    public class KeyValueConfiguration : AbstractConnectionConfiguration
    {
        private readonly KeyValueCollection values;

        public KeyValueConfiguration(KeyValueCollection values)
        {
            // A null collection is replaced by an empty one, so the other members never meet null;
            // a given collection is used and changed in place.
            this.values = values ?? new KeyValueCollection();
        }

        public override string GetOption(string name, string defaultValue)
        {
            // A stored value of any type is returned through ToString, not only strings.
            object value = values[name];
            return value == null ? defaultValue : value.ToString();
        }

        public override void SetOption(string name, string strValue)
        {
            if (strValue == null)
            {
                values.Remove(name);
            }
            else
            {
                values[name] = strValue;
            }
        }

        public override object Clone()
        {
            return new KeyValueConfiguration((KeyValueCollection)values.Clone());
        }

        public override string ToString()
        {
            return values.ToString();
        }
    }
}
