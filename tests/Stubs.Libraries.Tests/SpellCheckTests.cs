using System;
using System.IO;
using NHunspell;
using Xunit;

namespace Stubs.Libraries.Tests
{
  public class SpellCheckTests
  {
    private static string Data(string name)
    {
      return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
    }

    [Fact]
    public void MisspeltWordIsFlaggedWithSuggestions()
    {
      Hunspell hunspell = new Hunspell(Data("test.aff"), Data("test.dic"));

      Assert.True(hunspell.Spell("hello"));
      Assert.False(hunspell.Spell("helo"));
      Assert.Contains("hello", hunspell.Suggest("helo"));
      Assert.True(hunspell.Add("helo"));
      Assert.True(hunspell.Spell("helo"));
    }
  }
}
