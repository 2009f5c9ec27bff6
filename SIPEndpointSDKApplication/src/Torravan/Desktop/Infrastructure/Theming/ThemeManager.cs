/*
 * Keeps a set of themes and a list of registered framework elements that receive the current
 * theme's styles. Register gives a new element the current theme's dictionaries, or generic.xaml
 * when no theme is chosen yet. ChangeTheme adds the new theme's dictionaries to every registered
 * element. It then restarts the rebranding dictionary and initializes the language dictionary from
 * the theme's XML dictionaries. Reset drops the themes and the current theme and stops rebranding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Rebranding;

namespace Torravan.Desktop.Infrastructure.Theming
{
    class ThemeManager : IThemeManager
    {
        public ThemeManager()
        {
            ThemeCollection = new DispatchedObservableCollection<Theme>();
        }

        public ObservableCollection<Theme> ThemeCollection { get; private set; }

        private Theme currentTheme;
        public Theme CurrentTheme
        {
            get { return currentTheme; }
            private set
            {
                if (currentTheme != value)
                {
                    currentTheme = value;
                    OnPropertyChanged("CurrentTheme");
                }
            }
        }

        public bool ChangeTheme(string themeName)
        {
            // Matches by Name and takes the first hit; an unknown name returns false without
            // touching anything.
            Theme theme = ThemeCollection.FirstOrDefault(themeItem => themeItem.Name == themeName);
            return theme != null ? ChangeTheme(theme) : false;
        }

        public bool ChangeTheme(int themeIndex)
        {
            // themeIndex must be within ThemeCollection's bounds, or the indexer throws
            // ArgumentOutOfRangeException.
            return this.ChangeTheme(this.ThemeCollection[themeIndex]);
        }

        public bool ChangeTheme(Theme theme)
        {
            var currentThemeName = null != CurrentTheme ? CurrentTheme.Name : null;

            // Themes are compared by Name, so passing the current theme, or another instance with
            // the same name, returns false and changes nothing.
            if (theme.Name != currentThemeName)
            {
                CurrentTheme = theme;
                // A theme passed in directly joins the collection, so later name or index lookups
                // can find it.
                if (!ThemeCollection.Contains(CurrentTheme)) ThemeCollection.Add(CurrentTheme);

                foreach (var styleDictionary in CurrentTheme.SourceDictionaries)
                    foreach (FrameworkElement element in listOfWindowToSkin)
                        element.Resources.MergedDictionaries.Add(styleDictionary);

                // Stopped, then restarted with this theme's XML dictionaries, which are also
                // passed to the language dictionary.
                RebrandingDictionary.Stop();
                RebrandingDictionary.Start(currentTheme.XmlDictionaries.ToArray());
                SIPEndpointSDKApplication.LanguageDictionary.Initialize(currentTheme.XmlDictionaries.ToArray());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Elements that ChangeTheme updates, kept in registration order; an element registered
        /// twice appears twice.
        /// </summary>
        private List<FrameworkElement> listOfWindowToSkin = new List<FrameworkElement>();
        public void Register(FrameworkElement windowToSkin)
        {
            listOfWindowToSkin.Add(windowToSkin);

            if (CurrentTheme != null)
            {
                foreach (var elementStyleSource in CurrentTheme.SourceDictionaries)
                {
                    windowToSkin.Resources.MergedDictionaries.Add(elementStyleSource);
                }
            }
            else
            {
                // Load Generic.xaml
                ResourceDictionary styleSource = new ResourceDictionary();
                // Relative URI into the themes folder of the InteractionWorkspaceSIPEndpoint
                // assembly.
                styleSource.Source = new Uri("/InteractionWorkspaceSIPEndpoint;component/themes/generic.xaml", UriKind.Relative);
                windowToSkin.Resources.MergedDictionaries.Add(styleSource);
            }
        }

        public void Unregister(FrameworkElement windowToSkin)
        {
            // Clears every merged dictionary on the element, including any not added here, before
            // it stops receiving theme changes.
            windowToSkin.Resources.MergedDictionaries.Clear();
            listOfWindowToSkin.Remove(windowToSkin);
        }

        public void Reset()
        {
            // Registered elements keep whatever dictionaries were already merged into them.
            ThemeCollection.Clear();
            this.CurrentTheme = null;

            RebrandingDictionary.Stop();
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
