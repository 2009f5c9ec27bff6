/*
 * Finds Hunspell dictionaries in a folder and spell-checks words with whichever one is active.
 * FindDictionaries scans the top level of the folder for .oxt and .zip archives and for loose .dic
 * files. It returns HunspellDictionary descriptors that point back at this engine. SetDictionary
 * loads one of them, either from disk or from inside its archive, into the single Hunspell
 * instance that Add, Spell and Suggest then use. Failures while scanning are logged and skipped,
 * so one bad archive does not hide the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using NHunspell;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling
{
    public class HunspellSpellCheckerEngine : ISpellCheckerEngine
    {
		/// <summary>
		/// Static, so one child logger is resolved from the container on first use and shared by
		/// every engine instance.
		/// </summary>
		private static ILogger log;
		public ILogger Log
		{
			get
			{
				if (log == null)
				{
					log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("HunspellSpellCheckerEngine");
				}
				return log;
			}
		}

		/// <summary>
		/// Returns false for dictionaries of another type and for archive load errors, leaving the
		/// previous Hunspell instance in place; on success the old instance is replaced.
		/// </summary>
		public bool SetDictionary(AbstractDictionary dict)
        {
            var dictionary = dict as HunspellDictionary;
            if (dictionary != null)
            {
                if (string.IsNullOrEmpty(dictionary.ZIPFilePath))
                {
                    // Without an archive, AffixFile and DictionaryFile are paths on disk.
                    hunspell = new Hunspell(dictionary.AffixFile, dictionary.DictionaryFile);
                    return true;
                }
                else
                {
                    try
                    {
                        // Inside an archive they are entry names; both entries are read into
                        // memory, each buffer sized by the entry's uncompressed Size, and Hunspell
                        // is built from the bytes.
                        using (ZipFile zf = new ZipFile(dictionary.ZIPFilePath))
                        {
                            ZipEntry ze = zf.GetEntry(dictionary.AffixFile);
                            Stream s = zf.GetInputStream(ze);
                            byte[] data = new byte[ze.Size];
                            int size = s.Read(data, 0, (int)ze.Size);
                            s.Close();

                            ze = zf.GetEntry(dictionary.DictionaryFile);
                            s = zf.GetInputStream(ze);
                            byte[] data2 = new byte[ze.Size];
                            size = s.Read(data2, 0, (int)ze.Size);
                            s.Close();

                            hunspell = new Hunspell(data, data2);
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // debug is false and never set in this class, so exceptions are swallowed
                        // silently and the method reports false.
                        if (debug)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                }
            }
            return false;
        }

        private bool debug = false;
        private Hunspell hunspell;

        /// <summary>
        /// Results list archive dictionaries first, in archive order, followed by loose files; a
        /// search that cannot list the folder yields only a warning and no entries.
        /// </summary>
        public AbstractDictionary[] FindDictionaries(string path)
        {
            List<AbstractDictionary> result = new List<AbstractDictionary>();

            List<string> zips = new List<string>();
            try
            {
                // Only the top directory is searched; subfolders are ignored.
                zips.AddRange(Directory.GetFiles(path, "*.oxt", SearchOption.TopDirectoryOnly));
            }
            catch (Exception ex)
            {
                Log.Warn("Directory.GetFiles *.oxt Exception", ex);
            }
            try
            {
                zips.AddRange(Directory.GetFiles(path, "*.zip", SearchOption.TopDirectoryOnly));
            }
            catch (Exception ex)
            {
                Log.Warn("Directory.GetFiles *.zip Exception", ex);
            }
            foreach (string z in zips)
            {
                try
                {
                    using (ZipFile zip = new ZipFile(z))
                    {
                        // An archive carrying dictionaries.xcu is read through that manifest; one
                        // without it is scanned for matching .dic and .aff pairs.
                        ZipEntry ze = zip.GetEntry("dictionaries.xcu");
                        if (ze != null)
                        {
                            Stream s = zip.GetInputStream(ze);
                            StreamReader reader = new StreamReader(s);
                            XmlDocument doc = new XmlDocument();
                            doc.Load(s);

                            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                            nsmgr.AddNamespace("oor", "http://openoffice.org/2001/registry");
                            //use an XmlElement as a means to select the XmlNodeList from XmlDocument
                            XmlElement root = doc.DocumentElement;
                            // Selects every child node of the Dictionaries node under
                            // ServiceManager; each child describes one dictionary, named by its
                            // oor:name attribute.
                            XmlNodeList nodes = root.SelectNodes("/oor:component-data/node[@oor:name='ServiceManager']/node[@oor:name='Dictionaries']/node", nsmgr);
                            foreach (XmlNode node in nodes)
                            {
                                if (debug)
                                {
                                    Console.WriteLine(node.OuterXml);
                                }
                                string id = null;
                                var oor_name = node.SelectSingleNode("@oor:name", nsmgr);
                                if (null != oor_name)
                                    id = oor_name.Value;

                                string locations = null;
                                var loca = node.SelectSingleNode("prop[@oor:name='Locations']/value", nsmgr);
                                if (null != loca)
                                    locations = loca.InnerText;

                                string format = null;
                                var fmt = node.SelectSingleNode("prop[@oor:name='Format']/value", nsmgr);
                                if (null != fmt)
                                    format = fmt.InnerText;

                                string locales = null;
                                var loc = node.SelectSingleNode("prop[@oor:name='Locales']/value", nsmgr);
                                if (null != loc)
                                    locales = loc.InnerText;
                                // Only entries whose Format equals DICT_SPELL, ignoring case, and
                                // that have Locations are taken; entries of other formats are
                                // skipped.
                                if (String.Compare(format, "DICT_SPELL", StringComparison.InvariantCultureIgnoreCase) == 0 && locations != null && locations != null)
                                {
                                    // For "%origin%/en_US.aff %origin%/en_US.dic" the prefix is
                                    // dropped and the split gives en_US.aff as affix and en_US.dic
                                    // as dictionary, so the affix path must come first. Locales is
                                    // split the same way, so "en-US en-GB" gives two codes.
                                    string[] locationsParts = locations.Replace("%origin%/", "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    result.Add(new HunspellDictionary()
                                    {
                                        Name = id,
                                        ZIPFilePath = z,
                                        AffixFile = locationsParts[0],
                                        DictionaryFile = locationsParts[1],
                                        SpellCheckerEngine = this,
                                        Format = format,
                                        Locales = locales != null ? locales.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : null
                                    });
                                }
                            }
                            s.Close();
                        }
                        else
                        {
                            // Without a manifest, a .dic entry counts as a dictionary only when an
                            // entry with the same base name and .aff exists, matched ignoring
                            // case; "de_DE.dic" with "de_DE.aff" yields a dictionary named de_DE
                            // whose only locale is that name.
                            foreach (ZipEntry entry in zip)
                            {
                                string extension = Path.GetExtension(entry.Name);
                                if (extension.ToLower() == ".dic")
                                {
                                    string name = Path.GetFileNameWithoutExtension(entry.Name);
                                    int affixindex = zip.FindEntry(name + ".aff", true);
                                    if (affixindex >= 0)
                                    {
                                        ZipEntry affixEntry = zip[affixindex];
                                        if (affixEntry != null)
                                        {
                                            result.Add(new HunspellDictionary()
                                            {
                                                Name = name,
                                                ZIPFilePath = z,
                                                AffixFile = name + ".aff",
                                                DictionaryFile = name + ".dic",
                                                SpellCheckerEngine = this,
                                                Format = "DICT_SPELL",
                                                Locales = new string[] { name }
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in one archive, such as a file that is not a readable zip, is
                    // logged and the loop moves on to the next archive.
                    Log.Error("FindDictionaries CompresesedFiles Exception", ex);
                    if (debug)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
            }
            {
                // Loose files are recorded by full path with ZIPFilePath null, so SetDictionary
                // loads them from disk.
                List<string> dictionaries = new List<string>();
                try
                {
                    dictionaries.AddRange(Directory.GetFiles(path, "*.dic", SearchOption.TopDirectoryOnly));
                }
                catch (Exception ex)
                {
                    Log.Warn("Directory.GetFiles *.dic Exception", ex);
                }
                foreach (string dic in dictionaries)
                {
                    try
                    {
                        string name = Path.GetFileNameWithoutExtension(dic);
                        string dir = Path.GetDirectoryName(dic);
                        // The affix file is looked for beside the .dic under the same base name;
                        // when it does not exist, AffixFile is left null rather than the
                        // dictionary being skipped.
                        string aff = Path.Combine(dir, name + ".aff");
                        result.Add(new HunspellDictionary()
                        {
                            Name = name,
                            ZIPFilePath = null,     //n/a for files
                            AffixFile = File.Exists(aff) ? aff : null,
                            DictionaryFile = dic,
                            SpellCheckerEngine = this,
                            Format = "DICT_SPELL",
                            Locales = new string[] { name }
                        });
                    }
                    catch (Exception ex)
                    {
                        Log.Error("FindDictionaries UncompresesedFiles Exception", ex);
                        if (debug)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                }

                return result.ToArray();
            }
        }

		/// <summary>
		/// Adds to dictionary.
		/// </summary>
		/// <param name="word">The word.</param>
		/// <returns><c>true</c> if the word was added, <c>false</c> otherwise.</returns>
        public bool Add(string word)
        {
            // Add and Spell use the instance loaded by the last successful SetDictionary; until
            // one succeeds hunspell is null and these calls throw NullReferenceException.
            return hunspell.Add(word);
        }
		/// <summary>
		/// Spells the word.
		/// </summary>
		/// <param name="word">The word.</param>
		/// <returns><c>true</c> if the word is spelled correctly, <c>false</c> otherwise.</returns>
        public bool Spell(string word)
        {
            return hunspell.Spell(word);
        }
        /// <summary>
        /// Get the suggestions for word.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <returns>System.Collections.Generic.List&lt;System.String&gt;.</returns>
        public List<string> Suggest(string word)
        {
            try
            {
                // Unlike Spell, errors here, including a missing dictionary, are logged and turn
                // into an empty suggestion list.
                return hunspell.Suggest(word);
            }
            catch (Exception ex)
            {
                Log.Error("Suggest word:'" + word + "', Exception", ex);
                return new List<string>();
            }
        }

        /// <summary>
        /// Describes one Hunspell dictionary; when ZIPFilePath is null, AffixFile and
        /// DictionaryFile are disk paths, otherwise they are entry names inside that archive.
        /// </summary>
        public class HunspellDictionary : AbstractDictionary
        {
            public string ZIPFilePath { get; set; }
            public string AffixFile { get; set; }
            public string DictionaryFile { get; set; }
            public string Format { get; set; }
        }
    }
}
