using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Tomers.WPF.Localization;
using Xunit;

namespace Stubs.Libraries.Tests
{
  public class LocalizationTests
  {
    private class Dictionary : LanguageDictionary
    {
      private readonly string greeting;
      public bool Loaded;

      public Dictionary(string greeting) { this.greeting = greeting; }

      protected override void OnLoad() { Loaded = true; }

      protected override object OnTranslate(string uid, string vid, object defaultValue, Type type)
      {
        return Loaded && uid == "Windows.Greeting" && vid == "Text" ? greeting : defaultValue;
      }
    }

    [Fact]
    public void StringIsLookedUpByKeyInTheCurrentCulture()
    {
      var english = new Dictionary("Hello");
      var french = new Dictionary("Bonjour");
      LanguageDictionary.RegisterDictionary(CultureInfo.GetCultureInfo("en-US"), english);
      LanguageDictionary.RegisterDictionary(CultureInfo.GetCultureInfo("fr-FR"), french);
      var changes = new List<string>();
      PropertyChangedEventHandler handler = (s, e) => changes.Add(e.PropertyName);
      LanguageContext.Instance.PropertyChanged += handler;
      try
      {
        LanguageContext.Instance.Culture = CultureInfo.GetCultureInfo("fr-FR");
        Assert.Equal("Bonjour", LanguageDictionary.Current.Translate<string>("Windows.Greeting", "Text"));
        Assert.False(english.Loaded);

        LanguageContext.Instance.Culture = CultureInfo.GetCultureInfo("en-US");
        Assert.Equal("Hello", LanguageContext.Instance.Dictionary.Translate("Windows.Greeting", "Text", null, typeof(string)));
        Assert.Equal("Bye", LanguageDictionary.Current.Translate<string>("Windows.Farewell", "Text", "Bye"));
        Assert.Equal(new[] { "Culture", "Dictionary", "Culture", "Dictionary" }, changes);
      }
      finally
      {
        LanguageContext.Instance.PropertyChanged -= handler;
      }
    }
  }
}
