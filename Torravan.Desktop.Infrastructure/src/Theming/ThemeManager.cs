/*
 * Keeps the list of known themes, the current theme and the framework elements to skin. Changing
 * theme removes the old theme's resource dictionaries from every registered element and swaps
 * CurrentTheme, raising PropertyChanged. It then adds the theme to ThemeCollection if it is
 * missing, merges the new dictionaries into every element and restarts the rebranding dictionary
 * with the theme's XML dictionaries. Register and Unregister add elements to and remove them from
 * the set that these swaps reach.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Rebranding;

namespace Torravan.Desktop.Infrastructure.Theming
{
    class ThemeManager : IThemeManager, INotifyPropertyChanged
    {
        #region Declaration
        private Theme currentTheme;

        /// <summary>
        /// Every element here receives the dictionary swaps and is held until Unregister;
        /// registering an element twice lists it twice.
        /// </summary>
        private List<FrameworkElement> listOfWindowToSkin = new List<FrameworkElement>();
        #endregion

        #region Constructor

        public ThemeManager()
        {
            ThemeCollection = new DispatchedObservableCollection<Theme>();
        }

        #endregion

        #region Propertys

        public ObservableCollection<Theme> ThemeCollection
        {
            get;
            private set;
        }

        public Theme CurrentTheme
        {
            get
            {
                return currentTheme;
            }

            private set
            {
                // PropertyChanged fires only when the reference changes.
                if (currentTheme != value)
                {
                    currentTheme = value;
                    OnPropertyChanged("CurrentTheme");
                }
            }
        }

        #endregion

        #region Methodes Public

        ///<summary>
        ///Method who change the theme 
        ///</summary>
        public bool ChangeTheme(string themeName)
        {
            // Takes the first theme whose name matches exactly; if none matches, nothing changes
            // and false is returned.
            Theme theme = ThemeCollection.FirstOrDefault(themeItem => themeItem.Name == themeName);
            return theme != null && ChangeTheme(theme);
        }

        public bool ChangeTheme(int themeIndex)
        {
            return ChangeTheme(ThemeCollection[themeIndex]);
        }

        public bool ChangeTheme(Theme theme)
        {
            var themeName = (string)null; 
            if (CurrentTheme != null) 
            {
                themeName = CurrentTheme.Name;
            }

            // The comparison is by name, so passing another Theme object with the current theme's
            // name returns false and applies nothing.
            if (theme.Name != themeName)
            {
                if (CurrentTheme != null)
                {
                    // Removal must come before CurrentTheme is replaced, because afterwards the
                    // old dictionary list is no longer reachable.
                    foreach (ResourceDictionary rd in CurrentTheme.SourceDictionaries)
                    {
                        foreach (FrameworkElement fe in listOfWindowToSkin)
                        {
                            fe.Resources.MergedDictionaries.Remove(rd);
                        }
                    }
                }

                CurrentTheme = theme;

                if (!ThemeCollection.Contains(CurrentTheme))
                {
                    ThemeCollection.Add(CurrentTheme);
                }


                foreach (ResourceDictionary rd in CurrentTheme.SourceDictionaries)
                {
                    foreach (FrameworkElement fe in listOfWindowToSkin)
                    {
                        fe.Resources.MergedDictionaries.Add(rd);
                    }
                }

                RebrandingDictionary.Stop();
                // XmlDictionaries must be non-null here, since ToArray throws on null.
                RebrandingDictionary.Start(CurrentTheme.XmlDictionaries.ToArray());

                return true;
            }

            return false;
        }

        ///<summary> Add the given FrameworkElement to ThemeManagement system </summary>
        public void Register(FrameworkElement windowToSkin)
        {
            listOfWindowToSkin.Add(windowToSkin);
            
            if (CurrentTheme != null)
            {
                foreach (ResourceDictionary rd in CurrentTheme.SourceDictionaries)
                {
                    windowToSkin.Resources.MergedDictionaries.Add(rd);
                }
            }
            else
            {
                // Without a current theme, the generic dictionary from the WPFCommon assembly is
                // merged instead; it is not part of any theme's SourceDictionaries, so a later
                // ChangeTheme leaves it in place.
                var resourceGeneric = new ResourceDictionary();
                resourceGeneric.Source = new Uri(@"/Torravan.Desktop.WPFCommon;component/themes/generic.xaml",
                                                    UriKind.Relative);
                windowToSkin.Resources.MergedDictionaries.Add(resourceGeneric);
            }
        }

        ///<summary>Delete the given FrameworkElement from ThemeManagement system </summary>
        public void Unregister(FrameworkElement windowToSkin)
        {
            // Clear drops every merged dictionary on the element, including ones this manager did
            // not add.
            windowToSkin.Resources.MergedDictionaries.Clear();
            listOfWindowToSkin.Remove(windowToSkin);
        }

        ///<summary> Reset the themeManager </summary>
        public void Reset()
        {
            ThemeCollection.Clear();
            // Registered elements keep their merged dictionaries, and with CurrentTheme null the
            // next ChangeTheme removes none of them.
            CurrentTheme = null;

            RebrandingDictionary.Stop();
        }
        #endregion

        #region Methodes Privates

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #endregion
    }
}
