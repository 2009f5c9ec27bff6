/*
 * Loads XML translation dictionaries from one or more folders and answers lookups keyed by an
 * element id and a property name. The static AutoLoadDictionary scans the folders for *.xml files
 * and takes a culture from the second-to-last dot-separated part of each file's path. It builds
 * and registers one XmlLanguageDictionary per culture, picks the active culture for
 * LanguageContext and loads only that culture's dictionary. Each instance collects the files for
 * its culture plus, unless it is en-US, the en-US files. OnLoad merges each set through
 * LoadXmlDictionaries and fills _data, letting the culture's own values win over en-US ones.
 * OnTranslate asks RebrandingDictionary first, then _data, and converts the string it finds to the
 * requested type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Torravan.Desktop.Infrastructure.Rebranding;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Logging;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Infrastructure.Localization
{
	public class XmlLanguageDictionary : LanguageDictionary
	{
        /// <summary>
        /// A child logger created from the logger passed to the constructor.
        /// </summary>
        private readonly ILogger log;
		/// <summary>
		/// Files whose names end in a dot plus this instance's culture file name, such as
		/// Strings.fr-FR.xml for fr-FR.xml; in the paths constructor it stays null when none of the
		/// folders exists.
		/// </summary>
		private IList<FileInfo> fileInfoTab;
        /// <summary>
        /// Files used as an en-US fallback; they are never collected when this instance's own file
        /// name is en-US.xml (compared case-insensitively), so it stays null in that case.
        /// </summary>
        private IList<FileInfo> fileInfoTab_enUS;
        /// <summary>
        /// Maps each Value element's Id to that element's other attributes, as attribute name to
        /// text; OnLoad fills it and OnUnload clears it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _data = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// The localizable cultures
        /// </summary>
        private static bool bDefaultFound = false;
        /// <summary>
        /// These flags are static and shared by every call; they are reset only when
        /// appendCultureFound is false, so in append mode a flag set by an earlier call stays true.
        /// </summary>
        private static bool bEnUsFound = false;
        private static bool bOSFound = false;
        /// <summary>
        /// The collection exposed through LocalizableCultures; AutoLoadDictionary appends to it or
        /// replaces its contents only after it has found at least one file.
        /// </summary>
        private static ObservableCollection<Language> listCultureFound = new ObservableCollection<Language>();

        /// <summary>
        /// Return list of localizable Cultures
        /// </summary>
        public static ObservableCollection<Language> LocalizableCultures
        {
            get { return listCultureFound; }
        }

        /// <summary>
        /// Set only by the single-path constructor, and only when it found at least one culture or
        /// en-US file; otherwise it stays null.
        /// </summary>
        private string _path;
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// Set only by the paths constructor, and only when it found at least one culture or en-US
        /// file; otherwise it stays null.
        /// </summary>
        private string[] _paths;
        public string[] Paths
        {
            get { return _paths; }
            set { _paths = value; }
        }

        /// <summary>
        /// Stays null until OnLoad finds a CultureName attribute on the merged root element;
        /// _englishName follows the same rule with EnglishName.
        /// </summary>
        private string _cultureName;
        public override string CultureName
        {
            get { return _cultureName; }
        }

        private string _englishName;
        public override string EnglishName
        {
            get { return _englishName; }
        }

        /// <summary>
        /// Autoload the localizable cultures
        /// </summary>
        /// <param name="path">Path to the Dictionaries</param> 
        /// <param name="cultureInfoByDefault">Default culture info</param> 
        /// <param name="appendCultureFound">If you set to false this will clear the ObservableCollection localizableCultures</param>
        /// <param name="thelog">The logger</param>
        /// <returns>If the function succeeds, the return value is true; If the function fails, the return value is false</returns>
        public static bool AutoLoadDictionary(string path, CultureInfo cultureInfoByDefault, bool appendCultureFound, ILogger thelog)
        {
            // Wraps the single folder in a one-element array and runs the multi-folder overload.
            return AutoLoadDictionary(new String[] { path }, cultureInfoByDefault, appendCultureFound, thelog);
        }

        /// <summary>
        /// Autoload the localizable cultures
        /// </summary>
        /// <param name="paths">Paths to the Dictionaries</param>
        /// <param name="cultureInfoByDefault">Default culture info</param>
        /// <param name="appendCultureFound">If you set to false this will clear the ObservableCollection localizableCultures</param>
        /// <param name="theLog">The logger</param>
        /// <returns>If the function succeeds, the return value is true; If the function fails, the return value is false</returns>
        public static bool AutoLoadDictionary(string[] paths, CultureInfo cultureInfoByDefault, bool appendCultureFound, ILogger theLog)
        {
            // Liste des cultures localisables trouvées
            ObservableCollection<Language> cultureList = new ObservableCollection<Language>();
            // Culture trouvée ayant la même langue que la culture par défaut
            CultureInfo foundCultureInfoByDefault = null;
            // Liste des dictionnaires trouvée
            IList<FileInfo> fileInfoTab = new List<FileInfo>();
            // Culture de l'OS
            CultureInfo cultureInfoSystem = CultureInfo.CurrentCulture;

            // on efface la précèdente valeur
            if( appendCultureFound == false )
            {
                // Clears any state left by earlier calls so that only the folders given now decide
                // the fallback choice below.
                bDefaultFound = false;
                bEnUsFound = false;
                bOSFound = false;
            }

            foreach (string path in paths)
            {
                DirectoryInfo di = new DirectoryInfo(path);
                // cultureInfoByDefault must not be null, because it is formatted here and its Name
                // and TwoLetterISOLanguageName are read later.
                theLog.Info("AutoLoadDictionary path='" + di.FullName + "' cultureInfo=" + cultureInfoByDefault.ToString());

                if (di.Exists)
                {
                    // Only files directly inside each folder are listed; files from every folder
                    // go into one list, so one culture found in two folders still yields a single
                    // Language.
                    FileInfo[] files = di.GetFiles("*.xml");

                    if (files.Length == 0)
                    {
                        theLog.Info("AutoLoadDictionary no dictionary found in directory " + di.FullName);
                    }
                    else
                    {
                        foreach (FileInfo file in files)
                        {
                            fileInfoTab.Add(file);
                        }
                    }
                }
                else
                {
                    theLog.Info("AutoLoadDictionary directory " + di.FullName + " not found");
                }
            }

            // When no folder held any xml file, the method returns before anything is registered,
            // so LanguageContext and LocalizableCultures keep their previous values.
            if (fileInfoTab.Count == 0)
            {
                return false;
            }

            foreach (FileInfo file in fileInfoTab)
            {
                // Splits the file's path text on dots; for example, a path ending in
                // Strings.fr-FR.xml ends in the parts Strings, fr-FR and xml. A name such as
                // fr-FR.xml, in a folder path with no dots, gives only two parts and is skipped.
                string[] tabName = file.ToString().Split('.');

                if (tabName.Length <= 2)
                {
                    continue;
                }
                // This comparison is case-sensitive, so a file that *.xml matched but that ends in
                // .XML is skipped.
                if (tabName[tabName.Length - 1] != "xml")
                {
                    continue;
                }

                try
                {
                    // A part that is not a recognized culture name makes GetCultureInfo throw an
                    // ArgumentException, which is logged below; the file is then skipped.
                    CultureInfo cultureInfo = CultureInfo.GetCultureInfo(tabName[tabName.Length - 2]);

                    if (cultureInfo != null)
                    {
                        // Adds each culture only once, even when several files belong to it.
                        if (cultureList.FirstOrDefault(language => language.Culture == cultureInfo) == null)
                        {
                            cultureList.Add(new Language(cultureInfo));
                        }
                    }
                }
                catch (ArgumentException argException)
                {
                    theLog.Info(argException.Message);
                }
            }

            foreach (Language language in cultureList)
            {
                // Each dictionary gets every folder and the suffix culture name plus .xml;
                // registering it lets GetDictionary find it by culture further down.
                language.LanguageDictionary = new XmlLanguageDictionary(paths, language.Culture.Name + ".xml", theLog);
                RegisterDictionary(language.Culture, language.LanguageDictionary);

                if (String.Compare(language.Culture.Name, cultureInfoByDefault.Name) == 0)
                {
                    bDefaultFound = true;
                }

                if (String.Compare(language.Culture.Name, cultureInfoSystem.Name) == 0)
                {
                    bOSFound = true;
                }

                if ("en-US".Equals(language.Culture.Name))
                {
                    bEnUsFound = true;
                }

                // Compares the language only; if several found cultures share the default's
                // language, the last one in the list wins. For example, a default of fr-CA with
                // only fr-FR files gives fr-FR.
                if (language.Culture.TwoLetterISOLanguageName == cultureInfoByDefault.TwoLetterISOLanguageName)
                {
                    foundCultureInfoByDefault = language.Culture;
                }
            }

            // The order of preference is: the exact default culture, then the operating system's
            // culture, then a culture with the same language as the default, then en-US, and last
            // Current.Culture. In append mode, a flag still set from an earlier call also counts
            // as found here.
            if (bDefaultFound == true)
            {
                LanguageContext.Instance.Culture = cultureInfoByDefault;
                theLog.Info("Default culture '" + cultureInfoByDefault + "'  found");
            }
            else
            {
                theLog.Info("Default culture '" + cultureInfoByDefault + "' not found");

                if (bOSFound == true)
                {
                    LanguageContext.Instance.Culture = cultureInfoSystem;
                    theLog.Info("Default culture '" + cultureInfoSystem + "'  found and set as default");
                }
                else if (foundCultureInfoByDefault != null)
                {
                    LanguageContext.Instance.Culture = foundCultureInfoByDefault;
                    theLog.Info("Culture '" + foundCultureInfoByDefault + "' found and set as default");
                }
                else if (bEnUsFound == true)
                {
                    LanguageContext.Instance.Culture = CultureInfo.GetCultureInfo("en-US");
                    theLog.Info("Culture 'en-US' found and set as default");
                }
                else
                {
                    // Reached only when none of the earlier cases applies; the culture is taken
                    // from Current.Culture unchanged.
                    LanguageContext.Instance.Culture = Current.Culture;
                    theLog.Info("Culture 'en-US' not found. Culture '" + LanguageContext.Instance.Culture + "' set as default");
                }
            }

            // Only the chosen culture's dictionary is loaded here; the other registered
            // dictionaries stay unloaded until something loads them.
            LanguageDictionary ld = GetDictionary(LanguageContext.Instance.Culture);
            ld.Load();

            // add the found culture infos.
            if (appendCultureFound == true)
            {
                // In append mode, cultures already in the list from earlier calls are kept, and no
                // duplicate check is made.
                listCultureFound.AddRange(cultureList);
            }
            else
            {
                // Clearing before adding raises the collection's change notifications, so anything
                // bound to LocalizableCultures sees the new list.
                listCultureFound.Clear();
                listCultureFound.AddRange(cultureList);
            }
            return true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlLanguageDictionary"/> class.
        /// </summary>
        /// <param name="paths">Paths to the dictionaries</param>
        /// <param name="languageInfo">languageInfo</param>
        /// <param name="log">The logger</param>
        public XmlLanguageDictionary(string[] paths, string languageInfo, ILogger log)
        {
            // IsDebugEnabled is read from the logger that was passed in, while the message goes to
            // the child logger.
            this.log = log.CreateChildLogger("XmlLanguageDictionary");

            if (log.IsDebugEnabled)
            {
                this.log.DebugFormat("XmlLanguageDictionary({0})", languageInfo);
            }

            foreach (string path in paths)
            {
                DirectoryInfo di = new DirectoryInfo(path);
                if (di.Exists)
                {
                    // For example, languageInfo fr-FR.xml gives the pattern *.fr-FR.xml. Files
                    // from folders listed earlier come first, which matters because
                    // LoadXmlDictionaries uses the first non-custom file as the base.
                    FileInfo[] fileInfoTemp = di.GetFiles("*." + languageInfo);

                    if (fileInfoTab == null)
                    {
                        fileInfoTab = new List<FileInfo>(fileInfoTemp);
                    }
                    else
                    {
                        fileInfoTab.AddRange(fileInfoTemp);
                    }
                }
            }

            int countLanguage = 0;
            if (fileInfoTab != null)
            {
                countLanguage = fileInfoTab.Count;
            }

            // en-US default dictionary will be loaded when the dictionnary does not exit, to
            // take into account added messages in en-US not translated. 
            int count = 0;
            // The comparison ignores case; for the en-US dictionary itself no fallback list is
            // built, so OnLoad skips the default merge for it.
            if (string.Compare("*.en-US.xml", "*." + languageInfo, true) != 0)
            {
                foreach (string path in paths)
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    if (di.Exists)
                    {
                        FileInfo[] fileInfoTemp = di.GetFiles("*.en-US.xml");

                        if (fileInfoTab_enUS == null)
                        {
                            fileInfoTab_enUS = new List<FileInfo>(fileInfoTemp);
                        }
                        else
                        {
                            fileInfoTab_enUS.AddRange(fileInfoTemp);
                        }
                    }
                }
            }

            if (fileInfoTab_enUS != null)
            {
                count = fileInfoTab_enUS.Count;
            }

            if ((countLanguage + count) > 0)
            {
                // _paths is recorded only when some file was found; OnLoad reads the file lists,
                // not this property.
                _paths = paths;
            }
        }

        /// <summary>
        /// Initialize the Language Dictionary 
        /// </summary>
        /// <param name="path">path to the folder containing the dictionaries</param>
        /// <param name="log">The logger</param> 
        public XmlLanguageDictionary(string path, ILogger log)
        {
            this.log = log.CreateChildLogger("XmlLanguageDictionary");

            // path names a file such as a folder plus fr-FR.xml; the file itself need not exist,
            // since only its directory is searched for names ending in a dot plus its name.
            FileInfo file = new FileInfo(path);
            string currentDir = file.DirectoryName;
            DirectoryInfo di = new DirectoryInfo(currentDir);
            FileInfo[] fileInfoTemp = di.GetFiles("*." + file.Name);

            // Unlike the paths constructor, this list is never null, because GetFiles returns an
            // empty array when nothing matches.
            fileInfoTab = new List<FileInfo>(fileInfoTemp);

            if (log.IsDebugEnabled)
            {
                this.log.DebugFormat("XmlLanguageDictionary({0})", file.Name);
            }


            int countLanguage = fileInfoTab.Count;
            int countEnUS = 0;
            // This follows the same rule as the paths constructor: an en-US.xml name, in any case,
            // gets no fallback list.
            if (string.Compare("*.en-US.xml", "*." + file.Name, true) != 0)
            {
                fileInfoTab_enUS = new List<FileInfo>(di.GetFiles("*.en-US.xml"));
                countEnUS = fileInfoTab_enUS.Count;
            }

            if ((countLanguage + countEnUS) > 0)
            {
                _path = path;
            }
        }

		/// <summary>
		/// Loads dictionaries
		/// </summary>
		protected override void OnLoad()
		{
            // When no listed file has a Dictionary root, the result has no DocumentElement and
            // this whole block is skipped.
            XmlDocument mergedDoc = LoadXmlDictionaries(fileInfoTab);

            if ((mergedDoc != null) && (mergedDoc.DocumentElement != null))
            {
                if (mergedDoc.DocumentElement.Name != "Dictionary")
                {
                    throw new XmlException("Invalid root element. Must be Dictionary");
                }

                XmlAttribute refAttribute;
                refAttribute = mergedDoc.DocumentElement.Attributes["EnglishName"];

                if (refAttribute != null)
                {
                    _englishName = refAttribute.Value;
                }

                refAttribute = mergedDoc.DocumentElement.Attributes["CultureName"];

                if (refAttribute != null)
                {
                    _cultureName = refAttribute.Value;
                }

                // Only direct Value children are read, and their attributes are handled in
                // document order. An attribute placed before Id goes into a new entry that is
                // dropped if that Id already exists. Later values overwrite earlier ones, so for
                // Id Ok a custom file's Content of Fine replaces a base file's Content of OK.
                foreach (XmlNode node in mergedDoc.DocumentElement.ChildNodes)
                {
                    if (node.Name == "Value")
                    {
                        Dictionary<string, string> dataTemp = new Dictionary<string, string>();

                        foreach (XmlAttribute attr in node.Attributes)
                        {
                            if (attr.Name == "Id")
                            {
                                if (!_data.ContainsKey(attr.Value))
                                {
                                    _data[attr.Value] = dataTemp;
                                }
                                else
                                {
                                    dataTemp = _data[attr.Value];
                                }
                            }
                            else
                            {
                                dataTemp[attr.Name] = attr.Value;
                            }
                        }
                    }
                }
            }

            // en-US values are merged after the culture's own values and fill only the attribute
            // names still missing. For example, a fr-FR entry with Content gains a ToolTip from
            // en-US, but keeps its French Content.
            XmlDocument mergedDefaultDoc = LoadXmlDictionaries(fileInfoTab_enUS);

            if ((mergedDefaultDoc != null) && (mergedDefaultDoc.DocumentElement != null))
            {
                if (mergedDefaultDoc.DocumentElement.Name != "Dictionary")
                {
                    throw new XmlException("Default:Invalid root element. Must be Dictionary");
                }

                foreach (XmlNode node in mergedDefaultDoc.DocumentElement.ChildNodes)
                {
                    if (node.Name == "Value")
                    {
                        Dictionary<string, string> data = new Dictionary<string, string>();

                        foreach (XmlAttribute attr in node.Attributes)
                        {
                            if (attr.Name == "Id")
                            {
                                if (!_data.ContainsKey(attr.Value))
                                {
                                    _data[attr.Value] = data;
                                }
                                else
                                {
                                    data = _data[attr.Value];
                                }
                            }
                            else if (!data.ContainsKey(attr.Name))
                            {
                                data[attr.Name] = attr.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a null list, and an empty XmlDocument when no file has a Dictionary
        /// root.
        /// </summary>
        private static XmlDocument LoadXmlDictionaries(IList<FileInfo> fileInfos )
        {
            if (fileInfos == null)
            {
                return null;
            }

            List<XmlDocument> queueCustomDictionaries = new List<XmlDocument>();
            List<XmlDocument> queueDictionaries = new List<XmlDocument>();

            // the list of dictionaries should be ordered. The first declared will be the default dictionary.
            // the first dictionary in list, is the default dictionary, others are loaded as well and dictionaries values are merged
            bool defaultDictionaryIsSet = false;
            XmlNode defaultDictionaryOfficialDictionary = null;

            XmlDocument mergedDoc = new XmlDocument();

            for (int i = 0; i < fileInfos.Count; i++)
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the loader from fetching external DTDs or entities
                // referenced by a dictionary file.
                doc.XmlResolver = null;
                doc.Load(fileInfos[i].FullName);

                // Finds the root element only when it is named Dictionary; a file with any other
                // root is left out without a message.
                XmlNode dictionaryNode = doc.SelectSingleNode("Dictionary");
                if (dictionaryNode != null)
                {
                    XmlAttribute customAttribute = dictionaryNode.Attributes["CustomDictionary"];

                    if (customAttribute != null)
                    {
                        // if dictionary contains attribute named "CustomDictionary" and his value is "true" then it become a more important dictionary and his new values override the default dictionary and his custom values
                        if (customAttribute.Value.ToLower() == "true")
                        {
                            queueCustomDictionaries.Add(doc);
                        }
                        else
                        {
                            queueDictionaries.Add(doc);
                        }
                    }
                    else
                    {
                        queueDictionaries.Add(doc);
                    }
                }
            }

            // Custom dictionaries go after all normal ones, so their Value nodes end up last and
            // their values win when OnLoad overwrites earlier entries.
            foreach (XmlDocument doc in queueCustomDictionaries)
            {
                queueDictionaries.Add(doc);
            }

            foreach (XmlDocument doc in queueDictionaries)
            {
                // in the case of default dictionary (the first declared in the list of dictionaries); it will serve as the official dictionary, containing all default values
                if (defaultDictionaryIsSet == false )
                {
                    // The first queued document itself becomes the merge target; if every file is
                    // custom, the first custom file becomes the base.
                    mergedDoc = doc;
                    defaultDictionaryIsSet = true;
                    defaultDictionaryOfficialDictionary = mergedDoc.SelectSingleNode("Dictionary");
                }
                else 
                {
                    // all values of each custom dictionary are added to the official default dictionary.
                    foreach (XmlNode node in doc.SelectNodes("Dictionary/Value"))
                    {
                        // ImportNode makes a deep copy owned by mergedDoc so it can be appended.
                        // Nodes are appended, not merged, so repeated Ids stay in the XML until
                        // OnLoad resolves them.
                        defaultDictionaryOfficialDictionary.AppendChild(mergedDoc.ImportNode(node, true));
                    }
                }
            }

            return mergedDoc;
        }
 
        /// <summary>
        /// Unloads dictionaries
        /// </summary>
        protected override void OnUnload()
        {
            // Only the values are cleared; _englishName and _cultureName keep what the last load
            // set, and the next OnLoad fills _data again from scratch.
            _data.Clear();
        }

        /// <summary>
        /// Looks up a localized value.
        /// </summary>
        /// <param name="uid">The element key.</param>
        /// <param name="vid">The property name.</param>
        /// <param name="defaultValue">The default value</param>
        /// <param name="type">The object type.</param>
        /// <returns>The localized object, is found; otherwise null.</returns>
        protected override object OnTranslate(string uid, string vid, object defaultValue, Type type)
        {
            // It is asked with a null default, so any non-null answer from the rebranding
            // dictionary takes priority over this dictionary's own values.
            object overrideValue = RebrandingDictionary.Current.Translate(uid, vid, null, type);
            if (overrideValue != null)
            {
                return overrideValue;
            }
			
			// A missing element key or property name returns the caller's default without looking
			// anything up.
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

            Dictionary<string, string> dict = _data[uid];
            if (!dict.ContainsKey(vid))
            {
                return defaultValue;
            }

            string str = dict[vid];
            try
            {
                // A requested type of object gets the raw string, with no conversion.
                if (type == typeof(object)) return str;

                // For example, type int and text 12 give 12, but text abc throws and the catch
                // below returns null rather than defaultValue; a null type also ends there.
                TypeConverter tc = TypeDescriptor.GetConverter(type);
                if (tc != null)
                {
                    return tc.ConvertFromString(str);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
	}
}
