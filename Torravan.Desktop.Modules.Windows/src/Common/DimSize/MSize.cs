using System.ComponentModel;


namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    /// <summary>
    /// Représence taille liée à des Composants Visuel // Donnée logique Min virtuel
    /// </summary>
    public class MSize : IMSize, INotifyPropertyChanged
    {
        #region propriétés
        double _Width;
        public double Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
                OnPropertyChanged("Width");
            }
        }

        /// <summary>
        /// Utilise avec discrétion
        /// </summary>
        /// <param name="val"></param>
        public void SetWidthSilence(double val)
        {
            _Width = val;
        }

        double _Height;
        public double Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
                OnPropertyChanged("Height");
            }
        }

        /// <summary>
        /// Utilise avec discrétion
        /// </summary>
        /// <param name="val"></param>
        public void SetHeightSilence(double val)
        {
            _Height = val;
        }
        #endregion


        #region Operators
        /// <summary>
        /// Surcharge de l'operator +
        /// Cet operator nécessite les 2 élements MSize pré existants.
        /// </summary>
        /// <param name="mSize1"></param>
        /// <param name="mSize2"></param>
        /// <returns></returns>
        public static MSize operator +(MSize mSize1, MSize mSize2)
        {
            // Returns a new instance that sums each dimension, for example (300,40) + (10,5) =
            // (310,45).
            return new MSize { Width = mSize1.Width + mSize2.Width, Height = mSize1.Height + mSize2.Height };
        }
        /// <summary>
        /// Permet de comparer deux éléments pour savoir s'ils sont différents, 
        /// surtout utilisé dans le cas ou une barre de titre se retire et n'est plus visuellement prise en compte dans le calcul des internes.
        /// </summary>
        /// <returns></returns>
        public static MSizeEqual Compare(MSize mSize1, MSize mSize2)
        {
            // Uses exact double equality, so results of different rounding count as different.
            if (mSize1.Width == mSize2.Width && mSize1.Height == mSize2.Height)
            {
                return MSizeEqual.WidthAndHeightEqual;
            }
            if (mSize1.Width != mSize2.Width && mSize1.Height == mSize2.Height)
            {
                return MSizeEqual.OnlyHeightEqual;
            }
            if (mSize1.Width == mSize2.Width && mSize1.Height != mSize2.Height)
            {
                return MSizeEqual.OnlyWidthEqual;
            }
            return MSizeEqual.WidthAndHeightNoEqual;
        }
        #endregion


        public bool SetMinSizeSilent(double width, double height)
        {
            bool changedWidth, changedHeight;
            SetMinSizeSilent(width, height, out changedWidth, out changedHeight);

            return (changedWidth || changedHeight);
        }

        /// <summary>
        /// Writes both fields without raising PropertyChanged, so several changes can be batched;
        /// the out flags tell the caller which axis to publish afterwards (SetMinSize or
        /// AutoRefresh). The result is true if either dimension changed.
        /// </summary>
        public bool SetMinSizeSilent(double width, double height, out bool widthChanged, out bool heightChanged)
        {
            widthChanged = false;
            heightChanged = false;

            if (_Width != width)
            {
                SetWidthSilence(width);
                widthChanged = true;
            }
            if (Height != height)
            {
                SetHeightSilence(height);
                heightChanged = true;
            }

            return (widthChanged || heightChanged);
        }

        public bool SetMinSize(double width, double height)
        {
            bool widthChanged, heightChanged;
            SetMinSizeSilent(width, height, out widthChanged, out heightChanged);

            if (widthChanged == true)
            {
                OnPropertyChanged("Width");
            }
            if (heightChanged == true)
            {
                OnPropertyChanged("Height");
            }

            return (widthChanged || heightChanged);
        }

        /// <summary>
        /// Redonner à notifier certaines liaisons
        /// </summary>
        public void RefreshWidth()
        {
            OnPropertyChanged("Width");
        }

        public void RefreshHeight()
        {
            OnPropertyChanged("Height");
        }

        /// <summary>
        /// Re-raises notifications without changing any value, to push current values to bindings.
        /// </summary>
        public void AutoRefresh(bool refreshWidth, bool refreshHeight)
        {
            if (refreshWidth == true)
            { 
                RefreshWidth(); 
            }
            if (refreshHeight == true)
            { 
                RefreshHeight(); 
            }
        }

        public override string ToString()
        {
            // Used in the size log lines, for example "Width:'800' Height:'600' ". Doubles are
            // formatted with the current culture, so a fraction may print with a comma.
            return string.Format("Width:'{0}' Height:'{1}' ", Width, Height);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
