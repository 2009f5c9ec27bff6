// Stand-in for the NHunspell calls the spell checker makes (Hunspell: open a dictionary from
// files or bytes, Add, Spell, Suggest), handing the work on to the served WeCantSpell.Hunspell.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WeCantSpell.Hunspell;

namespace NHunspell
{
  public class Hunspell
  {
    private readonly WordList words;

    public Hunspell(string affFile, string dictFile)
    {
      words = WordList.CreateFromFiles(dictFile, affFile);
    }

    public Hunspell(byte[] affixFileData, byte[] dictionaryFileData)
    {
      words = WordList.CreateFromStreams(new MemoryStream(dictionaryFileData), new MemoryStream(affixFileData));
    }

    /// <summary>Adds a word to this instance only, not to the dictionary files.</summary>
    public bool Add(string word) { return words.Add(word); }

    public bool Spell(string word) { return words.Check(word); }

    public List<string> Suggest(string word) { return words.Suggest(word).ToList(); }
  }
}
