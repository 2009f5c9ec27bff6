/*
 * Immutable description of one configuration option: the aliases it may be written under, the
 * value used when it is absent, and a name for the option itself.
 */
using System.Collections.Generic;

namespace Torravan.Platform.Logging.Internal
{
    internal class OptionDescriptor<OptionValueType>
    {
        private readonly List<string> optionNames;
        private readonly OptionValueType defaultValue;
        private readonly string optionName;

        public OptionDescriptor(IEnumerable<string> names, OptionValueType defaultValue, string optionName)
        {
            // The aliases are copied into a private list, so later changes to the caller's
            // sequence have no effect. Null gives an option with no aliases.
            this.optionNames = names == null ? new List<string>() : new List<string>(names);
            this.defaultValue = defaultValue;
            this.optionName = optionName;
        }

        public string OptionName
        {
            get
            {
                return optionName;
            }
        }

        /// <summary>
        /// Returns a read-only wrapper over the alias list, so callers cannot add or remove aliases
        /// through it.
        /// </summary>
        public ICollection<string> OptionNames
        {
            get
            {
                return optionNames.AsReadOnly();
            }
        }

        public OptionValueType DefaultValue
        {
            get
            {
                return defaultValue;
            }
        }

    }
}
