using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Infrastructure.ObjectFormat
{
    /// <summary>
    /// An object shown through a "$Key.Property$" template read from the option OptionId.
    /// </summary>
    public interface IFormattedObject : INotifyPropertyChanged
    {
        IConfigManager ConfigManager { get; set; }
        string DefaultOptionFormat { get; set; }
        string OptionId { get; set; }
        string Key { get; }
        string Id { get; set; }
        string FormattedString { get; }
        IDictionary<string, string> UserData { get; }
        ArrayList List { get; }
        string GetFormattedString(string format);
        void AddFormattedObject(IFormattedObject formattedObject);
        void RemoveFormattedObject(IFormattedObject formattedObject);
        void Initialize();
        void Release();
        string GetAnnexValue(XElement cfgObject);
        string GetAnnexValue(KeyValueCollection userProperties);
    }

    /// <summary>
    /// An object that gives its token values by name instead of by its properties.
    /// </summary>
    public interface IFormattedObjectDynamic
    {
        string GetPropertyValue(string propertyName);
    }

    /// <summary>
    /// A shared formatted object that hands out a copy of itself.
    /// </summary>
    public interface IFormattedObjectClone
    {
        IFormattedObject Clone();
    }

    public interface IFormatManager
    {
        string GetFormattedString(IFormattedObject[] objects, string format);
    }
}
