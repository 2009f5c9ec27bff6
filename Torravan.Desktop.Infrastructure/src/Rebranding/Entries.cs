/*
 * Holds rebranding text loaded from XML files. RebrandingDictionary parses each file's Value
 * elements into entries keyed by their Id attribute, each entry mapping attribute names to values,
 * and Translate converts a stored value to a requested type. The static Start methods replace the
 * process-wide Current dictionary and load it, and Stop empties it. RebrandingContext is a single
 * shared holder whose Dictionary property raises PropertyChanged when a different, non-null
 * dictionary is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.ComponentModel;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Infrastructure.Rebranding
{
    public sealed class RebrandingContext : INotifyPropertyChanged
    {
        public static readonly RebrandingContext Instance = new RebrandingContext();

        private RebrandingDictionary _dictionary;
        public RebrandingDictionary Dictionary
        {
            get { return _dictionary; }
            set {
                // Null and the current dictionary are ignored, so PropertyChanged fires only for a
                // real replacement, and the property never goes back to null once set.
                if (value != null && value != _dictionary)
                {
                    _dictionary = value;
                    OnPropertyChanged("Dictionary");
                }                
            }
        }

        private RebrandingContext()
        {
        }

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class RebrandingDictionary
    {
        /// <summary>
        /// The process-wide dictionary returned by Current. It starts empty and Start replaces it,
        /// so code holding an old reference keeps reading the old data.
        /// </summary>
        private static RebrandingDictionary _registeredDictionary = new RebrandingDictionary();

        private string _path;
        private string[] _paths;

        private Dictionary<string, Dictionary<string, string>> _data = new Dictionary<string, Dictionary<string, string>>();

        public RebrandingDictionary()
        {
            Path = null;
            Paths = null;
        }

        public RebrandingDictionary(string path)
        {
            // A missing file throws here, before anything is loaded. The paths constructor checks
            // nothing.
            if (!File.Exists(path))
            {
                throw new ArgumentException(string.Format("File {0} doesn't exist", path));
            }
            Path = path;
        }

        public RebrandingDictionary(string[] paths)
        {
            Paths = paths;
        }

        public static RebrandingDictionary Current
        {
            get { return _registeredDictionary; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public string[] Paths
        {
            get { return _paths; }
            set { _paths = value; }
        }

        /// <summary>
        /// Reads Path if it is set, otherwise every entry of Paths. New data is added to the
        /// existing entries without clearing them; Unload empties them.
        /// </summary>
        public void Load()
        {
            string[] paths = null;

            if (Path != null) {
                paths = new string[] { Path };
            } else {
                paths = Paths;
            }
            
            foreach (var path in paths)
            {                
                var xml = new XmlDocument();
                // Clearing the resolver stops the XML loader from fetching external resources,
                // such as DTDs, referenced by the file.
                xml.XmlResolver = null;
                xml.Load(path);
                // A file whose root is not Dictionary aborts the load with an XmlException.
                // Entries from earlier files remain.
                if (xml.DocumentElement.Name != "Dictionary")
                {
                    throw new XmlException("Invalid root element. Must be Dictionary");
                }
                foreach (XmlNode value in xml.DocumentElement.ChildNodes)
                {
                    if (value.Name == "Value")
                    {
                        var dictionary = new Dictionary<string, string>();
                        foreach (XmlAttribute attribut in value.Attributes)
                        {
                            // The Id attribute picks the entry. A new Id stores the fresh map; a
                            // known Id switches to the existing map, so repeated Value elements
                            // and later files merge into it and overwrite attributes of the same
                            // name. A Value without an Id is not stored.
                            if (attribut.Name == "Id")
                            {
                                if (!_data.ContainsKey(attribut.Value))
                                {
                                    _data[attribut.Value] = dictionary;
                                }
                                else
                                {
                                    dictionary = _data[attribut.Value];
                                }
                            }
                            else
                            {
                                // Every other attribute becomes a value id, the vid argument of
                                // Translate, mapped to its text.
                                dictionary[attribut.Name] = attribut.Value;
                            }
                        }
                    }
                }
            }
        }

        public void Unload()
        {
            _data.Clear();
        }

        /// <summary>
        /// Passes null as the default and casts the result. For a reference type a miss gives null;
        /// for a value type, casting that null throws.
        /// </summary>
        public TValue Translate<TValue>(string uid, string vid)
        {            
            return (TValue)Translate(uid, vid, null, typeof(TValue));
        }

        /// <summary>
        /// Returns defaultValue when uid or vid is empty or not found, and otherwise converts the
        /// stored string. Requesting object returns the raw string. Other types go through their
        /// TypeDescriptor converter, so a stored 12 requested as int gives 12. A failed conversion
        /// returns null, not defaultValue.
        /// </summary>
        public object Translate(string uid, string vid, object defaultValue, Type type) {
            if (string.IsNullOrEmpty(uid))
            {
                return defaultValue;
            }

            if (string.IsNullOrEmpty(vid))
            {
                return defaultValue;
            }

            if (!_data.ContainsKey(uid))
            {
                return defaultValue;
            }

            var item = _data[uid];

            if (!item.ContainsKey(vid))
            {
                return defaultValue;
            }

            var value = item[vid];

            try
            {
                if (type == typeof(object))
                {
                    return value;
                }

                var converter = TypeDescriptor.GetConverter(type);
                
                if (converter != null)
                {
                    return converter.ConvertFromString(value);
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Current is replaced by the new dictionary before Load runs on it.
        /// </summary>
        public static void Start(string path)
        {
            _registeredDictionary = new RebrandingDictionary(path);
            _registeredDictionary.Load();
        }

        /// <summary>
        /// Unlike the single-path overload, this also raises LanguageContext's PropertyChanged for
        /// Dictionary. It does so by invoking the non-public OnPropertyChanged through reflection.
        /// </summary>
        public static void Start(string[] paths)
        {
            _registeredDictionary = new RebrandingDictionary(paths);
            _registeredDictionary.Load();
            // 2015-02-11 Hack: to refresh bindings
            var method = LanguageContext.Instance.GetType().GetMethod("OnPropertyChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            method.Invoke(LanguageContext.Instance, new object[] { "Dictionary" });
        }

        /// <summary>
        /// Empties the registered dictionary's entries but keeps it as Current, so Translate
        /// returns defaults until Start runs again.
        /// </summary>
        public static void Stop()
        {
            _registeredDictionary.Unload();
        }
    }
}
