/*
 * Holds one shared RebrandingDictionary behind a static Instance and a private constructor, and
 * raises PropertyChanged when the dictionary is replaced.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Infrastructure.Rebranding
{
    public sealed class RebrandingContext : INotifyPropertyChanged
    {
        public static readonly RebrandingContext Instance = new RebrandingContext();

        private RebrandingDictionary _dictionary = null;

        public RebrandingDictionary Dictionary
        {
            get { return _dictionary; }
            set
            {
                // Null and the dictionary already held are both ignored, so once set it never
                // returns to null and listeners hear only real replacements.
                if (null != value && _dictionary != value)
                {
                    _dictionary = value;
                    OnPropertyChanged("Dictionary");
                }
            }
        }

        private RebrandingContext()
        {
        }

        private void OnPropertyChanged(string property)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
