/*
 * Declares the owner of spelling dictionaries. It loads dictionaries from a path, selects the
 * active one, keeps a personal word list with a save call, and exposes the engine that checks
 * words.
 */
using Torravan.Desktop.Modules.Core;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling
{
    public interface ICheckSpellingManager
    {
        IList<AbstractDictionary> Dictionaries { get; }
        List<string> PersonalDictionary { get; }

        void SavePersonalDictionary();
        void LoadDictionaries(string path);

        bool SetDictionary(AbstractDictionary dictionary);
        AbstractDictionary GetDictionary();

        ISpellCheckerEngine SpellCheckerEngine { get; }
    }
}
