using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Infrastructure
{
    /// <summary>
    /// Helpers the desktop calls as extension methods: a lookup giving the default for a missing
    /// key, typed reads of options with their defaults, the tasks granted to the agent, and
    /// translations with format arguments.
    /// </summary>
    public static class Extensions
    {
        private static readonly HashSet<string> disabledTasks = new HashSet<string>();
        private static readonly string[] grantValues = { "true", "grant", "yes", "on", "1" };

        public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary != null && dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        public static object GetValue(this System.Collections.Hashtable table, object key, object defaultValue)
        {
            return table != null && table.ContainsKey(key) ? table[key] : defaultValue;
        }

        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            return dictionary != null && dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// The translation of uid and vid with args put in its "{0}" places; null when the
        /// dictionary has none.
        /// </summary>
        public static string TranslateFormat(this LanguageDictionary dictionary, string uid, string vid, params object[] args)
        {
            string format = dictionary.Translate<string>(uid, vid);
            if (format == null || args == null || args.Length == 0)
            {
                return format;
            }
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format;
            }
        }

        /// <summary>
        /// A task is granted when its option holds "true", "grant", "yes", "on" or "1", and no
        /// module has disabled it.
        /// </summary>
        public static bool Task(this IConfigManager configManager, string taskName)
        {
            lock (disabledTasks)
            {
                if (disabledTasks.Contains(taskName)) return false;
            }
            string value = configManager.GetValueAsString(taskName, null);
            return value != null && grantValues.Contains(value.Trim().ToLowerInvariant());
        }

        /// <summary>
        /// Withdraws a task for the rest of the session, e.g. when the module behind it cannot run.
        /// </summary>
        public static void DisableTask(string taskName)
        {
            lock (disabledTasks)
            {
                disabledTasks.Add(taskName);
            }
        }

        public static string GetValueAsString(this IConfigManager configManager, string key, string defaultValue)
        {
            object value = configManager.GetValue(key, defaultValue);
            return value == null ? defaultValue : value.ToString();
        }

        public static bool GetValueAsBoolean(this IConfigManager configManager, string key, bool defaultValue)
        {
            bool? value = configManager.GetValueAsNullableBoolean(key);
            return value ?? defaultValue;
        }

        /// <summary>
        /// Null when the option is missing or is not "true" or "false".
        /// </summary>
        public static bool? GetValueAsNullableBoolean(this IConfigManager configManager, string key)
        {
            return ParseBoolean(configManager.GetValue(key, null));
        }

        /// <summary>
        /// The same read from one dictionary of the chain.
        /// </summary>
        public static bool? GetValueAsNullableBoolean(this IConfigDictionary dictionary, string key)
        {
            object value;
            return dictionary.GetValueImpl(key, out value) ? ParseBoolean(value) : null;
        }

        private static bool? ParseBoolean(object value)
        {
            bool result;
            return value != null && bool.TryParse(value.ToString().Trim(), out result) ? result : (bool?)null;
        }

        public static int GetValueAsInt(this IConfigManager configManager, string key, int defaultValue)
        {
            int value;
            return int.TryParse(configManager.GetValueAsString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Like GetValueAsInt, a negative value giving the default too.
        /// </summary>
        public static int GetValueAsUInt(this IConfigManager configManager, string key, int defaultValue)
        {
            int value = configManager.GetValueAsInt(key, defaultValue);
            return value < 0 ? defaultValue : value;
        }

        /// <summary>
        /// As above, a negative setting giving invalidValue instead of the default.
        /// </summary>
        public static int GetValueAsUInt(this IConfigManager configManager, string key, int defaultValue, int invalidValue)
        {
            int value = configManager.GetValueAsInt(key, defaultValue);
            return value < 0 ? invalidValue : value;
        }

        public static double GetValueAsDouble(this IConfigManager configManager, string key, double defaultValue)
        {
            double value;
            return double.TryParse(configManager.GetValueAsString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The comma-separated items of the option, trimmed, empty ones left out; the default
        /// when the option is missing or empty.
        /// </summary>
        public static string[] GetValueAsStringArray(this IConfigManager configManager, string key, string[] defaultValue)
        {
            string value = configManager.GetValueAsString(key, null);
            string[] items = value == null ? new string[0] : value.Split(',').Select(item => item.Trim()).Where(item => item.Length > 0).ToArray();
            return items.Length == 0 ? defaultValue : items;
        }

        /// <summary>
        /// The option read as a color, e.g. "#FF7EC0C2" or "Red"; the default color when it is
        /// missing or not a color.
        /// </summary>
        public static SolidColorBrush GetValueAsSolidColorBrush(this IConfigManager configManager, string key, string defaultValue)
        {
            try
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(configManager.GetValueAsString(key, defaultValue)));
            }
            catch (FormatException)
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(defaultValue));
            }
        }

        /// <summary>
        /// The items of the option with every match of pattern taken out of them, e.g. "On or
        /// after" gives "Onorafter" with "[^a-zA-Z0-9]".
        /// </summary>
        public static string[] GetListStringFormated(this IConfigManager configManager, string key, string[] defaultValue, string pattern)
        {
            string[] items = configManager.GetValueAsStringArray(key, defaultValue);
            return items == null ? null : items.Select(item => Regex.Replace(item, pattern, "")).Where(item => item.Length > 0).ToArray();
        }

        /// <summary>
        /// The items of the option that are among allowedValues, compared ignoring case unless
        /// caseSensitive; the default when none is.
        /// </summary>
        public static string[] GetListStringAllowed(this IConfigManager configManager, string key, string[] defaultValue, string[] allowedValues, bool caseSensitive)
        {
            StringComparer comparer = caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
            string[] items = configManager.GetValueAsStringArray(key, new string[0])
                .Where(item => allowedValues != null && allowedValues.Contains(item, comparer)).ToArray();
            return items.Length == 0 ? defaultValue : items;
        }
    }
}
