// Stand-in for Tomers.WPF.Localization's LanguageContext: the one current culture, whose
// dictionary the views bind to and are told about through PropertyChanged.
using System.ComponentModel;
using System.Globalization;

namespace Tomers.WPF.Localization
{
  public sealed class LanguageContext : INotifyPropertyChanged
  {
    public static readonly LanguageContext Instance = new LanguageContext();

    private CultureInfo culture = CultureInfo.CurrentUICulture;

    private LanguageContext()
    {
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Setting another culture loads its dictionary, then raises "Culture" and
    /// "Dictionary".</summary>
    public CultureInfo Culture
    {
      get { return culture; }
      set
      {
        if (ReferenceEquals(culture, value)) return;
        culture = value;
        Dictionary.Load();
        OnPropertyChanged("Culture");
        OnPropertyChanged("Dictionary");
      }
    }

    public LanguageDictionary Dictionary
    {
      get { return LanguageDictionary.GetDictionary(culture); }
    }

    private void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
