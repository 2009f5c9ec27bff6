/*
 * Code-behind for a banner showing the newest alert of a section. It builds on the last-alert view
 * model and forwards the close button to that model's command.
 */
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Modules.Windows.Views.Error.Last
{
    /// <summary>
    /// Logique d'interaction pour LastAlertErrorView.xaml
    /// </summary>
    public partial class LastAlertErrorView : UserControl, ILastAlertErrorView
    {
        public LastAlertErrorView(ILastAlertErrorViewModel lastAlertErrorViewModel)
        {
            // The model becomes the DataContext before InitializeComponent, so bindings resolve
            // against it as soon as they are built. The NaN width and height let the control size
            // to its content.
            Model = lastAlertErrorViewModel;
            InitializeComponent();
            Width = double.NaN;
            Height = double.NaN;
        }

        #region IView Members

        public object Context
        {
            get;
            set;
        }

        public void Create()
        {
            Model.Load();
        }

        public void Destroy()
        {
            // Unload closes a still-shown banner and frees the timer before the context is
            // dropped.
            Model.Unload();
            Context = null;
        }

        #endregion IView Members

        #region Public properties

        /// <summary>
        ///     Gets or sets the last alert view model.
        /// </summary>
        /// <value>The last alert view model.</value>
        public ILastAlertErrorViewModel Model
        {
            get { return DataContext as ILastAlertErrorViewModel; }
            set { DataContext = value; }
        }

        #endregion Public properties 

        private void CloseAlert_Click(object sender, RoutedEventArgs e)
        {
            // The command's handler is overridden in the view model, so this stops the timer,
            // removes the alert from the section and hides the banner.
            Model.CloseAlertCommand.Execute(Model.LastAlert);
        }
    }
}
