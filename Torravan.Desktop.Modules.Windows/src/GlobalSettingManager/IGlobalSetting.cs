/*
 * Name-keyed store of untyped setting values that declares its own PropertyChanged event without
 * implementing INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
namespace Torravan.Desktop.Modules.Windows.GlobalSettingManager
{
    public interface IGlobalSetting
    {
        event PropertyChangedEventHandler PropertyChanged;

        void Set(string name, Object value);
        Object Get(string name);
    }
}
