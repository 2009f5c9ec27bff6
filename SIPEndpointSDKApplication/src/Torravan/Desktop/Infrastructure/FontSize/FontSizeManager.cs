/*
 * Scales the application's font size by a ratio applied to the main window's font size. The ratio
 * setter does all the work. The first time a main window is available, it captures that window's
 * font size as a baseline. It then multiplies the baseline by the ratio and pushes the result onto
 * the main window and onto the default FontSize metadata of TextElement, TextBlock and Window.
 * ApplyFontSizeRatio sets the ratio and reports whether the main window ended up at the computed
 * size.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.FontSize
{
    class FontSizeManager : IFontSizeManager
    {
        /// <summary>
        /// Default for CurrentFontSize until a baseline is captured from the main window, so
        /// CurrentFontSize reads 11 before any ratio takes effect.
        /// </summary>
        public const double REFERENCE_FONT_SIZE = 11;

        private readonly ILogger log;
        private readonly IUnityContainer container;

        public FontSizeManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("FontSizeManager");

            this.log.Debug("FontSizeManager()");
        }

        /// <summary>
        /// Baseline read once from the main window; zero means not yet captured, which the ratio
        /// setter checks before reading the window.
        /// </summary>
        private double initialFontSize;
        public double InitialFontSize
        {
            get { return initialFontSize; }
            private set
            {
                if (initialFontSize != value)
                {
                    initialFontSize = value;
                    this.OnPropertyChanged("InitialFontSize");
                }
            }
        }

        /// <summary>
        /// Starts at 1 so the scaled size equals the baseline until another ratio is set.
        /// </summary>
        private double currentFontSizeRatio = 1;
        public double CurrentFontSizeRatio
        {
            get { return currentFontSizeRatio; }
            private set
            {
                // A zero ratio is ignored entirely: no notification, no baseline capture and no
                // font change.
                if (value == 0) return;

                if (currentFontSizeRatio != value)
                {
                    log.Debug("[.FontSize.] FontSizeManager::SetCurrentFontSizeRatio()... CurrentFontSizeRatio = " + value);
                    currentFontSizeRatio = value;
                    this.OnPropertyChanged("CurrentFontSizeRatio");
                }

                // Get Initial Font size from MainWindow
                if (InitialFontSize == 0 && Application.Current.MainWindow != null)
                {
                    // Read only while InitialFontSize is still zero, because the window's FontSize
                    // is overwritten below; re-reading it later would scale an already scaled
                    // size.
                    InitialFontSize = Application.Current.MainWindow.FontSize;
                    log.Debug("[.FontSize.] FontSizeManager::SetCurrentFontSizeRatio()... InitialFontSize = " + InitialFontSize);
                }

                // Example: baseline 12 and ratio 1.5 give CurrentFontSize 18. Without a baseline
                // CurrentFontSize keeps its previous value. This runs even when the ratio is
                // unchanged, so a repeated call can still apply a baseline captured late.
                if (InitialFontSize != 0)
                {
                    CurrentFontSize = InitialFontSize * currentFontSizeRatio;
                    log.Debug("[.FontSize.] FontSizeManager::SetCurrentFontSizeRatio()... CurrentFontSize = " + CurrentFontSize);
                }

                if (Application.Current.MainWindow != null)
                {
                    // Applied only when the window's size differs, so setting the same effective
                    // size again skips the metadata overrides.
                    if (Application.Current.MainWindow.FontSize != CurrentFontSize)
                    {
                        log.Debug("[.FontSize.] FontSizeManager::SetCurrentFontSizeRatio()... Apply CurrentFontSize(=" + CurrentFontSize + ") " +
                            "it to Application.Current.MainWindow.FontSize, TextElement.FontSize and TextBlock.FontSize and Window");

                        Application.Current.MainWindow.FontSize = CurrentFontSize;
                        // Overriding default metadata lets text elements and other windows that
                        // rely on the default pick up the scaled size, not just the main window.
                        TextElement.FontSizeProperty.OverrideMetadata(typeof(TextElement), new FrameworkPropertyMetadata(CurrentFontSize));
                        TextBlock.FontSizeProperty.OverrideMetadata(typeof(TextBlock), new FrameworkPropertyMetadata(CurrentFontSize));
                        Control.FontSizeProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata(CurrentFontSize));
                    }
                }
            }
        }

        private double currentFontSize = REFERENCE_FONT_SIZE;
        public double CurrentFontSize
        {
            get { return currentFontSize; }
            private set
            {
                if (currentFontSize != value)
                {
                    currentFontSize = value;
                    this.OnPropertyChanged("CurrentFontSize");
                }
            }
        }


        /// <summary>
        /// Returns true only when a main window exists and its FontSize equals CurrentFontSize
        /// after the ratio is set; otherwise false, including when no main window exists yet.
        /// </summary>
        public bool ApplyFontSizeRatio(double ratio)
        {
            CurrentFontSizeRatio = ratio;

            if (Application.Current.MainWindow != null)
            {
                if (Application.Current.MainWindow.FontSize == CurrentFontSize)
                {
                    return true;
                }
            }

            return false;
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
