/*
 * A window description that combines IFormattedObject with change notification and IComparable
 * ordering, and carries a title along with its title key.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Windows.DisplayFormat
{
    public interface IFormattedDisplayWindow :IFormattedObject, INotifyPropertyChanged, IComparable
    {
        string Title { get; set; }
        string TitleKey { get; set; }
    }
}
