using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    /// <summary>
    /// Une propriete "Min Size" associée à un composant visuel
    /// Représente la min taille (W,H) d'un composant visuel ou d'un ensemble de composant visuels ou d'un série de composant' alternatif ou pas.
    /// Surchage un comportement minSize dissocié d'un composant visuel à une donnée.
    /// Cet objet affecté a une donnée par module appliqué à une region permet d'assigner une taille minimum de window à partir du plus grand min d'une donnée.
    /// </summary>
    public class GestPanelSize : IGestPanelSize
    {
        ObservableCollection<MSize> _ListMinSize;
        public ObservableCollection<MSize> ListMinSize
        {
            get
            {
                return _ListMinSize;
            }
            set
            {
                _ListMinSize = value;
                OnPropertyChanged("ListMinSize");
            }
        }

        MSize _EmptySize;
        public MSize EmptySize
        {
            get
            {
                return _EmptySize;
            }
            set
            {
                _EmptySize = value;
                OnPropertyChanged("EmptySize");
            }
        }

        MSize _OffsetSizeIsVisible;
        public MSize OffsetSizeIsVisible
        {
            get
            {
                return _OffsetSizeIsVisible;
            }
            set
            {
                _OffsetSizeIsVisible = value;
                OnPropertyChanged("OffsetSizeIsVisible");
            }
        }

        Visibility _IsVisible;
        public Visibility IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                _IsVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        object _NameObject;
        public object NameObject
        {
            get
            {
                return _NameObject;
            }
            set
            {
                _NameObject = value;
                OnPropertyChanged("NameObject");
            }
        }

        string _NameClass;
        public string NameClass
        {
            get
            {
                return _NameClass;
            }
            set
            {
                _NameClass = value;
                OnPropertyChanged("NameClass");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }


        #region Constructor
        /// <summary>
        /// The constructor fills all three sizes, so GetTheGreatestMinSize() gets non-null operands
        /// unless a setter later replaces them.
        /// </summary>
        public GestPanelSize()
        {
            Init();
        }
        #endregion


        public void Init()
        {
            // Init replaces the collection, so references callers already hold no longer see later
            // additions.
            ListMinSize = new ObservableCollection<MSize>();
            EmptySize = new MSize();
            OffsetSizeIsVisible = new MSize();
        }

        #region IGestPanelSize Members

        /// <summary>
        /// The offset and empty sizes are added on top of the largest listed size. The + operator
        /// returns a new MSize and leaves its operands unchanged.
        /// </summary>
        public MSize GetTheGreatestMinSize()
        {
            return ToolSize.GetTheGreatestMinSize(ListMinSize) + OffsetSizeIsVisible + EmptySize;
        }

        /// <summary>
        /// Width and height maxima are computed independently. coordName matches "width"
        /// case-insensitively, and any other value, including null, returns the height. For
        /// example, sizes (300,40) and (200,90) give 300 for "Width" and 90 for "height". An empty
        /// list gives 0, and negative values never beat 0.
        /// </summary>
        public double GetTheGreatestMinSize(string coordName)
        {
            double retval = 0.0;
            double valLocalWidth = 0.0;
            double valLocalHeight = 0.0;

            foreach (var element in ListMinSize)
            {
                // Pour W
                if (valLocalWidth < element.Width)
                {
                    valLocalWidth = element.Width;
                }

                // Pour H
                if (valLocalHeight < element.Height)
                {
                    valLocalHeight = element.Height;
                }
            }


            retval += (string.Compare(coordName, "width", true) == 0) ? valLocalWidth : valLocalHeight;
            return retval;
        }

        #endregion
    }
}
