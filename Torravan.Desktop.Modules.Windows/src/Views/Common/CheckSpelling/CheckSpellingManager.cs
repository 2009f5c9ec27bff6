/*
 * Keeps the list of available dictionaries and the active one, and loads word lists into the
 * engine that backs it. The constructor registers the Hunspell engine. LoadDictionaries asks every
 * registered engine for dictionaries. SetDictionary then activates one and loads corporate and
 * personal words into its engine. The personal word list lives in memory and reaches
 * WindowsOptions only through SavePersonalDictionary, which does nothing until SetDictionary has
 * loaded the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling
{
	public class CheckSpellingManager : ICheckSpellingManager
	{
		private readonly IUnityContainer container;
		private readonly ILogger log;
		
		private bool isDictionariesLoaded = false;
		private bool isPersonalDictionaryLoaded = false;
		AbstractDictionary currentDictionary;
		ISpellCheckerEngine spellCheckerEngine;
		List<ISpellCheckerEngine> spellCheckers = new List<ISpellCheckerEngine>();
		List<AbstractDictionary> dictionaries = new List<AbstractDictionary>();

		public CheckSpellingManager(IUnityContainer container, ILogger log)
		{
			this.container = container;
			this.log = log.CreateChildLogger("CheckSpellingManager");
			spellCheckers.Add(new HunspellSpellCheckerEngine());
		}

		private List<String> personalDictionary = new List<String>();
		public List<String> PersonalDictionary
		{
			get
			{
				return personalDictionary;
			}
		}

		public void SavePersonalDictionary()
		{
			// Keeps an empty list from being written over the stored words when no dictionary was
			// ever set.
			if (isPersonalDictionaryLoaded)
			{
				var personalDictionaryReBlow = new List<String>();
				foreach (var word in PersonalDictionary)
				{
					// Each word is stored as its UTF-7 form read back as ASCII, so "café" is saved
					// as "caf+AOk-"; SetDictionary reverses this.
					byte[] bytes = Encoding.UTF7.GetBytes(word);
					String asciiWord = Encoding.ASCII.GetString(bytes);
					personalDictionaryReBlow.Add(asciiWord);
				}

				WindowsOptions.Default.SpellCheckerPersonalDictionary = personalDictionaryReBlow.ToArray();
			}
		}

		public bool SetDictionary(AbstractDictionary dictionary)
		{
			// Setting the same instance again, or a dictionary its engine rejects, returns false
			// and changes nothing.
			if (dictionary != currentDictionary)
			{
				if (dictionary.SpellCheckerEngine.SetDictionary(dictionary))
				{
					spellCheckerEngine = dictionary.SpellCheckerEngine;
					currentDictionary = dictionary;

					// The stored list is read only while the in-memory list is empty, so words
					// added during the session survive switching dictionaries.
					if (PersonalDictionary.Count == 0)
					{
						var wordBlow = new List<String>();
						foreach (var word in WindowsOptions.Default.SpellCheckerPersonalDictionary)
						{
							bool isUnblown = false;
							// A word with any character above 127 cannot be in the encoded form
							// and is kept as is; an all-ASCII word is decoded from UTF-7, turning
							// "caf+AOk-" back into "café".
							foreach (var l in word)
							{
								if (l > 127)
								{
									isUnblown = true;
									break;
								}
							}
							if (isUnblown)
							{
								wordBlow.Add(word);
							}
							else
							{
								byte[] bytes = Encoding.ASCII.GetBytes(word);
								String wordUn = Encoding.UTF7.GetString(bytes);
								wordBlow.Add(wordUn);
							}
						}
						foreach (var word in wordBlow)
						{
							PersonalDictionary.Add(word);
						}
					}
					isPersonalDictionaryLoaded = true;

					// Corporate words come from the options list plus each non-empty line of the
					// optional corporate file; a read failure is logged and only the file's words
					// are skipped.
					var corporates = new List<String>();
					corporates.AddRange(WindowsOptions.Default.SpellCheckerCorporateDictionary);

                    String corporateFilePath = WindowsOptions.Default.SpellCheckerCorporateDictionaryFile;
                    if (!String.IsNullOrEmpty(corporateFilePath.Trim()))
					{
						try
						{
							using (var sr = new StreamReader(corporateFilePath))
							{
                                corporates.AddRange(sr.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
							}
						}
						catch (Exception ex)
						{
							log.ErrorFormat("Cannot read the '{1}' file ({0})", ex.Message, corporateFilePath);
						}
					}
					// The engine's dictionary was just reloaded, so both word sets are added again
					// on every successful switch.
					foreach (var item in corporates)
					{
						spellCheckerEngine.Add(item);
					}
					foreach (var item in PersonalDictionary)
					{
						spellCheckerEngine.Add(item);
					}
					log.DebugFormat("{0} words loaded from the corporate dictionary", corporates.Count);
					log.DebugFormat("{0} words loaded from in the personal dictionary", PersonalDictionary.Count);

					WindowsOptions.Default.SpellCheckerCurrentDictionary = dictionary.Name;

					return true;
				}
			}
			return false;
		}

		public AbstractDictionary GetDictionary()
		{
			return currentDictionary;
		}

		public IList<AbstractDictionary> Dictionaries
		{
			get { return dictionaries; }
		}

		public void LoadDictionaries(string path)
		{
			// Only the first call scans; later calls ignore their path.
			if (!isDictionariesLoaded)
			{
				foreach (var sce in spellCheckers)
				{
					dictionaries.AddRange(sce.FindDictionaries(path));
				}
				isDictionariesLoaded = true;
			}
		}

		public ISpellCheckerEngine SpellCheckerEngine
		{
			get { return spellCheckerEngine; }
		}
	}
}
