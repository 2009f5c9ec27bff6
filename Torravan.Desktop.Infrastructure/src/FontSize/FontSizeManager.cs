/*
 * Scales the application's font size by a ratio relative to a base size taken from the main window
 * the first time a ratio is applied. ApplyFontSizeRatio sets CurrentFontSizeRatio, whose setter
 * captures InitialFontSize if it is still zero, derives CurrentFontSize as InitialFontSize times
 * the ratio, and pushes that size to the main window and to the default font size of text
 * elements, text blocks and windows. Each of the three properties raises PropertyChanged only when
 * its value actually changes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.FontSize
{
    internal class FontSizeManager : IFontSizeManager, INotifyPropertyChanged
    {
        #region Members
        /// <summary>
        /// Starting value of currentFontSize, which stays the current size until a base size has
        /// been captured from the main window.
        /// </summary>
        public const double REFERENCE_FONT_SIZE = 11.0;

        /// <summary>
        /// Stays zero until a ratio is set while a main window exists; zero means no base size is
        /// known yet.
        /// </summary>
        private double initialFontSize;
        private double currentFontSizeRatio = 1.0;
        private double currentFontSize = REFERENCE_FONT_SIZE;
        private readonly ILogger log;
        private readonly IUnityContainer container;
        #endregion

		/// <summary>
		/// FontSizeManager Constructor
		/// </summary>
        public FontSizeManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("FontSizeManager");
            this.log.Debug("FontSizeManager()");
        }

		/// <summary>
		///  Gets InitialFontSize
		/// </summary>
        public double InitialFontSize
        {
            get
            {
                return this.initialFontSize;
            }
            private set
            {
                if (this.initialFontSize != value)
                {
                    this.initialFontSize = value;
                    this.OnPropertyChanged("InitialFontSize");
                }
            }
        }

		/// <summary>
		///  Gets CurrentFontSizeRatio
		/// </summary>
        public double CurrentFontSizeRatio
        {
            get
            {
                return this.currentFontSizeRatio;
            }
            // Only zero is rejected here. An unchanged ratio still runs the capture, recompute and
            // apply steps below, so setting the same ratio again can apply it once the main window
            // exists.
            private set
            {
                if (value == 0.0)
                    return;

                if (this.currentFontSizeRatio != value)
                {
                    log.Debug("[.FontSize.] FontSizeManager::SetCurrentFontSizeRatio()... CurrentFontSizeRatio = " + value);

                    this.currentFontSizeRatio = value;
                    this.OnPropertyChanged("CurrentFontSizeRatio");
                }

                if (InitialFontSize == 0.0 && Application.Current.MainWindow != null)
                {
                    InitialFontSize = Application.Current.MainWindow.FontSize;
                    log.Debug("[.FontSize.] FontSizeManager::SetCurrentFontSizeRatio()... InitialFontSize = " + InitialFontSize);
                }

                if (InitialFontSize != 0.0)
                {
                    // For example, a base size of 12 and a ratio of 1.5 give 18; without a base
                    // size the previous CurrentFontSize is kept.
                    CurrentFontSize = InitialFontSize * this.currentFontSizeRatio;
                    log.Debug("[.FontSize.] FontSizeManager::SetCurrentFontSizeRatio()... CurrentFontSize = " + CurrentFontSize);
                }

                if (Application.Current.MainWindow != null && Application.Current.MainWindow.FontSize != CurrentFontSize)
                {
                    log.Debug("[.FontSize.] FontSizeManager::SetCurrentFontSizeRatio()... Apply CurrentFontSize(="+ CurrentFontSize + ") it to Application.Current.MainWindow.FontSize, TextElement.FontSize and TextBlock.FontSize and Window");

                    Application.Current.MainWindow.FontSize = CurrentFontSize;
                    // Replaces the default value these types use when no font size is set or
                    // inherited, so content outside the main window's element tree picks up the
                    // new size too.
                    TextElement.FontSizeProperty.OverrideMetadata(typeof(TextElement), new FrameworkPropertyMetadata(CurrentFontSize));
                    TextBlock.FontSizeProperty.OverrideMetadata(typeof(TextBlock), new FrameworkPropertyMetadata(CurrentFontSize));
                    Control.FontSizeProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata(CurrentFontSize));
                }
            }
        }

		/// <summary>
		///  Gets CurrentFontSize
		/// </summary>
        public double CurrentFontSize
        {
            get
            {
                return this.currentFontSize;
            }
            private set
            {
                if (this.currentFontSize != value)
                {
                    this.currentFontSize = value;
                    this.OnPropertyChanged("CurrentFontSize");
                }
            }
        }

		/// <summary>
		///  Apply font size ratio
		/// </summary>
        public bool ApplyFontSizeRatio(double ratio)
        {
            // Returns true only when a main window exists and its font size now matches
            // CurrentFontSize; with no main window nothing is applied and the result is false.
            CurrentFontSizeRatio = ratio;
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.FontSize == CurrentFontSize)
                return true;
            return false;
        }

		/// <summary>
		///  Implement INotifyPropertyChanged.PropertyChanged
		/// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		///  OnPropertyChanged
		/// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
