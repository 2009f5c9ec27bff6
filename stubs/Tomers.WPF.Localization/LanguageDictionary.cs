// Stand-in for the Tomers.WPF.Localization dictionary calls: one LanguageDictionary registered per
// culture (the project's XmlLanguageDictionary loads its "*.<culture>.xml" files), the current one
// chosen by LanguageContext, and strings looked up by key (uid) and property name (vid).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Tomers.WPF.Localization
{
  public class LanguageDictionary
  {
    private static readonly List<LanguageDictionary> registered = new List<LanguageDictionary>();
    private static readonly LanguageDictionary empty = new LanguageDictionary();

    private bool loaded;

    protected LanguageDictionary()
    {
    }

    /// <summary>The culture the dictionary was registered for.</summary>
    public CultureInfo Culture { get; private set; }

    public virtual string CultureName { get { return Culture?.Name; } }

    public virtual string EnglishName { get { return Culture?.EnglishName; } }

    /// <summary>The dictionary of LanguageContext's culture.</summary>
    public static LanguageDictionary Current
    {
      get { return GetDictionary(LanguageContext.Instance.Culture); }
    }

    /// <summary>A later dictionary for the same culture replaces the earlier one.</summary>
    public static void RegisterDictionary(CultureInfo culture, LanguageDictionary dictionary)
    {
      lock (registered)
      {
        registered.RemoveAll(d => d.Culture.Equals(culture));
        dictionary.Culture = culture;
        registered.Add(dictionary);
      }
    }

    /// <summary>The dictionary registered for the culture; else the first one registered; else an
    /// empty one, whose lookups give their default.</summary>
    public static LanguageDictionary GetDictionary(CultureInfo culture)
    {
      lock (registered)
      {
        return registered.FirstOrDefault(d => d.Culture.Equals(culture)) ?? registered.FirstOrDefault() ?? empty;
      }
    }

    /// <summary>Fills the dictionary once; later calls do nothing.</summary>
    public void Load()
    {
      if (loaded) return;
      OnLoad();
      loaded = true;
    }

    /// <summary>The value for the key and property, converted to type (raw text when type is
    /// left out); defaultValue when the dictionary has none.</summary>
    public object Translate(string uid, string vid, object defaultValue, Type type = null)
    {
      return OnTranslate(uid, vid, defaultValue, type ?? typeof(object));
    }

    public T Translate<T>(string uid, string vid, object defaultValue = null, Type type = null)
    {
      object value = OnTranslate(uid, vid, defaultValue, type ?? typeof(T));
      return value is T ? (T)value : default(T);
    }

    protected virtual void OnLoad()
    {
    }

    protected virtual void OnUnload()
    {
    }

    protected virtual object OnTranslate(string uid, string vid, object defaultValue, Type type)
    {
      return defaultValue;
    }
  }
}
