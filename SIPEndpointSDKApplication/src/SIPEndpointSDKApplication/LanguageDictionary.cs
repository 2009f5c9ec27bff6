/*
 * Keeps one process-wide XML dictionary of translated strings in static state and answers lookups
 * against it. The ILogger overload of Initialize should run first, because the string overload
 * writes to _logger without checking it. The path overload loads the first file and hands its text
 * to the string overload, which parses it, replaces _dictionary and raises PropertyChanged.
 * Translate then finds the single Value element whose Id attribute matches uid and returns its
 * attribute named vid, falling back to a caller-supplied default on every miss.
 */
namespace SIPEndpointSDKApplication
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Linq;

    using Torravan.Platform.Commons.Logging;

    public class LanguageDictionary
    {
        /// <summary>
        /// A public static delegate field rather than an event; it is raised after each successful
        /// parse, with the newly parsed root element as sender and the property name "Dictionary".
        /// </summary>
        public static PropertyChangedEventHandler PropertyChanged;

        private static XElement _dictionary;

        private static ILogger _logger;

        public static void Initialize(ILogger logger)
        {
            // Only the first call takes effect; later calls keep the child logger created from the
            // first logger passed in.
            if (_logger == null)
            {
                _logger = logger.CreateChildLogger("LanguageDictionary");
                _logger.Debug("Initialize(ILogger logger, string xmlDict)");
            }
        }

        public static void Initialize(string xmlDict)
        {
            if (!string.IsNullOrEmpty(xmlDict))
            {
                try
                {
                    // Parsing happens before the assignment, so malformed XML throws into the
                    // catch below and the previously loaded dictionary stays in use.
                    _dictionary = XElement.Parse(xmlDict);

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(_dictionary, new PropertyChangedEventArgs("Dictionary"));
                    }

                    _logger.Debug("Initialize success");
                    _logger.Debug("XML Dictionary is: " + xmlDict);
                }
                catch (Exception ex)
                {
                    _logger.Warn("LanguageDictionary.Initialize(xmlDict) failed -- Exception: " + ex.Message);
                    _logger.Warn("XML Dictionary was: " + xmlDict);
                }
            }
        }

        public static void Initialize(string[] paths)
        {
            if (paths == null || paths.Count() <= 0)
            {
                return;
            }

            // Only the first path is read; any further entries in the array are ignored.
            var xelement = XDocument.Load(paths[0]);
            if (xelement == null)
            {
                if (_logger != null)
                {
                    _logger.Debug("Initialize(string[] paths): xml file not loaded: " + paths[0]);
                }

                return;
            }

            Initialize(xelement.ToString());
        }

        public static string Translate(string uid, string vid)
        {
            return Translate(uid, vid, string.Empty);
        }

        public static string Translate(string uid, string vid, string defaultValue)
        {
            if (_dictionary == null)
            {
                if (_logger != null)
                {
                    _logger.Debug("LanguageDictionary is not initialized");
                }

                return defaultValue;
            }

            if (string.IsNullOrEmpty(uid))
            {
                if (_logger != null)
                {
                    _logger.Debug("Uid must not be null or empty");
                }

                return defaultValue;
            }

            if (string.IsNullOrEmpty(vid))
            {
                if (_logger != null)
                {
                    _logger.Debug("Vid must not be null or empty");
                }

                return defaultValue;
            }

            // Only direct children named Value are searched. For example, with a root holding
            // <Value Id="Ok" en="OK"/>, Translate("Ok", "en") returns "OK", while Translate("Ok",
            // "de") finds no such attribute and returns defaultValue.
            IEnumerable<XElement> xelements = _dictionary.Elements("Value").Where(c => (string)c.Attribute("Id") == uid);
            if (xelements == null || xelements.Count() == 0)
            {
                if (_logger != null)
                {
                    _logger.Debug("No entry found with uid: " + uid);
                }

                return defaultValue;
            }

            // Duplicate Ids are treated as ambiguous and yield the default instead of picking one
            // of them.
            if (xelements.Count() > 1)
            {
                if (_logger != null)
                {
                    _logger.Debug("More than one entry found with uid: " + uid);
                }

                return defaultValue;
            }

            string retVal = (string)xelements.First().Attribute(vid);
            // An attribute that is present but empty is treated the same as a missing one, so an
            // empty translation is never returned.
            if (string.IsNullOrEmpty(retVal))
            {
                if (_logger != null)
                {
                    _logger.DebugFormat("No entry found with uid: '{0}' and vid: '{1}'", uid, vid);
                }

                return defaultValue;
            }

            return retVal;
        }
    }
}
