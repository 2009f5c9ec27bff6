using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Modules.Windows.Views.Error
{
    /// <summary>
    /// Logique d'interaction pour ErrorView.xaml
    /// </summary>
    public partial class ErrorView : UserControl, IErrorView
    {
        #region Member variables

        private double resizeWidth;

        private bool needScrolling = true;

        #endregion Member variables
        /// <summary>
        /// Model is set before InitializeComponent so the DataContext already exists when the XAML
        /// bindings are created.
        /// </summary>
        public ErrorView(IErrorViewModel errorViewModel)
        {
            Model = errorViewModel;
            InitializeComponent();
            // NaN is Auto in WPF, so the control sizes to its content and container rather than to
            // a fixed size.
            Width = double.NaN;
            Height = double.NaN;
        }

        #region IView Members

        public IRegionManager RegionManager
        {
            get;
            set;
        }

        public object Context
        {
            get;
            set;
        }

        public void Create()
        {
            // Load runs before the handler is attached, so a CountItem change raised during Load
            // is not seen here.
            Model.Load();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Forces a layout pass at once when the section becomes empty, so the emptied list is
            // re-measured.
            if (e.PropertyName == "CountItem" && this.Model.CountItem == 0)
            {
                this.UpdateLayout();
            }
        }

        public void Destroy()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.Unload();
        }

        #endregion IView Members

        #region Event Handler

        /// <summary>
        ///     Handles the Loaded event of the Error  control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ErrorView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion Event Handler
        #region Public properties

        /// <summary>
        ///     Gets or sets the error view model.
        /// </summary>
        /// <value>The error view model.</value>
        public IErrorViewModel Model
        {
            get { return DataContext as IErrorViewModel; }
            set { DataContext = value; }
        }

        #endregion Public properties 

        /// <summary>
        /// Only width changes are recorded; the message text block is bounded by this width.
        /// </summary>
        private void ErrorControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                this.resizeWidth = e.NewSize.Width;
            }
        }

        private void AlertMEssageTexTBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var tb = sender as TextBlock;
            if (tb != null)
            {
                // Keeps 32 pixels beside the message: in a control 400 wide, text wider than 368
                // gets a MaxWidth of 368.
                if (e.NewSize.Width + 32 > this.resizeWidth)
                {
                    tb.MaxWidth = this.resizeWidth - 32;
                }
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var sv = sender as ScrollViewer;
            if (sv != null)
            {
                //If scrollbar is at or moved to the bottom, 
                //follow the stack else unfollow the contents
                if (0.0 == e.ExtentHeightChange)
                {
                   if (sv.VerticalOffset == sv.ScrollableHeight)
                    {
                        needScrolling = true;
                    }
                    else
                    {
                        needScrolling = false;
                    }
                }
                // needScrolling keeps its value between calls, so a change of the extent height
                // scrolls to the bottom only while the contents are followed.
                if (needScrolling && 0.0 != e.ExtentHeightChange)
                {
                    sv.ScrollToVerticalOffset(sv.ExtentHeight);
                }
            }
        }
    }
}
