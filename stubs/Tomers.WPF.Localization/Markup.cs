// Stand-in for the Tomers.WPF.Localization XAML parts the views use: {Loc Key=..,Target=..},
// {Translate} with the Translate.Uid attached property, and LanguageConverter. Each gives a
// binding to LanguageContext.Dictionary, so the text follows a change of culture.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Tomers.WPF.Localization
{
  public class LanguageConverter : IValueConverter
  {
    private readonly string uid;
    private readonly string vid;
    private readonly object defaultValue;

    public LanguageConverter(string uid, string vid, object defaultValue)
    {
      this.uid = uid;
      this.vid = vid;
      this.defaultValue = defaultValue;
    }

    /// <summary>value is the bound LanguageContext.Dictionary.</summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return ((LanguageDictionary)value).Translate(uid, vid, defaultValue, targetType);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    internal object ProvideBinding(IServiceProvider serviceProvider)
    {
      return new Binding("Dictionary") { Source = LanguageContext.Instance, Converter = this }.ProvideValue(serviceProvider);
    }
  }

  /// <summary>{Loc Key=uid, Target=vid}</summary>
  public class LocExtension : MarkupExtension
  {
    public string Key { get; set; }

    public string Target { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return new LanguageConverter(Key, Target, null).ProvideBinding(serviceProvider);
    }
  }

  /// <summary>{Translate}: the key is the element's Translate.Uid, the property name is the one
  /// being set.</summary>
  public class TranslateExtension : MarkupExtension
  {
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      IProvideValueTarget target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
      DependencyObject element = target?.TargetObject as DependencyObject;
      DependencyProperty property = target?.TargetProperty as DependencyProperty;
      // Inside a template there is no element yet; the extension is applied again on each copy.
      if (element == null || property == null) return this;
      return new LanguageConverter(Translate.GetUid(element), property.Name, null).ProvideBinding(serviceProvider);
    }
  }

  public static class Translate
  {
    public static readonly DependencyProperty UidProperty =
      DependencyProperty.RegisterAttached("Uid", typeof(string), typeof(Translate));

    public static string GetUid(DependencyObject element) { return (string)element.GetValue(UidProperty); }

    public static void SetUid(DependencyObject element, string value) { element.SetValue(UidProperty, value); }
  }
}
