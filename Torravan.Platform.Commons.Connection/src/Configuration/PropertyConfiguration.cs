using System;
using System.Collections;
using System.Text;

namespace Torravan.Platform.Commons.Connection.Configuration
{
    /// <summary>
    /// A specialized version of <see cref="AbstractConnectionConfiguration"/> that keeps
    /// its options in an in-memory table.
    /// </summary>
    public class PropertyConfiguration : AbstractConnectionConfiguration, IDisposable
    {
        private Hashtable props;

        /// <summary>
        /// Constructor of the <see cref="PropertyConfiguration"/>.
        /// </summary>
        public PropertyConfiguration()
        {
            props = new Hashtable();
        }
        
        /// <summary>
        /// Constructor of the <see cref="PropertyConfiguration"/>.
        /// </summary>
        /// <param name="hashTable">The source HashTable for copying during the construct.</param>
        public PropertyConfiguration(Hashtable hashTable)
        {
            props = (Hashtable)hashTable.Clone();
        }

        /// <summary>
        /// Sets value of the named option to the configuration.
        /// </summary>
        /// <param name="name">The name of option to set.</param>
        /// <param name="val">The value to settings for custom option name.</param>
        public override void SetOption(string name, string val)
        {
            // A null value removes the key, so the table never stores null and GetOption reports
            // it as missing.
            if (val != null) props[name] = val;
            else props.Remove(name);
        }
        
        /// <summary>
        /// Retrieves value of the named option from current configuration.
        /// </summary>
        /// <param name="name">The name of option to retrieve.</param>
        /// <param name="defaultValue">The default value if specified custom option name dose not exist.</param>
        /// <returns>The value of the named option in the configuration, 
        /// or settings value if not exist.</returns>
        public override string GetOption(string name, string defaultValue)
        {
            if (props[name] == null) return defaultValue;

            return (string)props[name];
        }
        
        /// <summary>
        /// Return the string type description of <see cref="PropertyConfiguration"/>.
        /// </summary>
        /// <returns>Current object description.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Configuration: \n");

            foreach (DictionaryEntry entry in props)
                sb.AppendFormat("    '{0}' = {1}\n", entry.Key, "certificate_pwd".Equals(entry.Key) ? "******" : ((string)entry.Value).ToString());

            return sb.ToString();
        }
        
        /// <summary>
        /// Dispose().
        /// </summary>
        public void Dispose()
        {
            if (props != null) props.Clear();
            // After disposal the table is null, so any later get or set throws.
            props = null;
        }

        /// <summary>
        /// Returns cloned object.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The constructor clones the table, so the copy and the original change independently.
            return new PropertyConfiguration(props);
        }
    }//end: class PropertyConfiguration
}
