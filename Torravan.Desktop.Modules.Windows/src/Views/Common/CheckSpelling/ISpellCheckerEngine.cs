/*
 * Declares a spelling engine that lists dictionaries under a path, activates one, checks a word,
 * suggests replacements and adds words.
 */
using Torravan.Desktop.Modules.Core;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling
{
    public interface ISpellCheckerEngine
    {
        bool SetDictionary(AbstractDictionary dictionary);
        AbstractDictionary[] FindDictionaries(string path);

        bool Add(string word);
        bool Spell(string word);
        List<string> Suggest(string word);
    }
}
