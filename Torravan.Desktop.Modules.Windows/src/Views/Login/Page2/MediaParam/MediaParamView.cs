/*
 * User control that shows an IMedia taken from its view context, and collapses itself when that
 * media does not ask for prompt information. Create copies the "Media" entry of a dictionary
 * context into DataContext, and UserControl_DataContextChanged reacts to that change.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Windows.Views.Login.Page2.MediaParam
{
    /// <summary>
    /// Interaction logic for MediaParamView.xaml
    /// </summary>
    public partial class MediaParamView : UserControl, IMediaParamView
    {
        public MediaParamView()
        {
            this.InitializeComponent();

            // NaN width and height let the control size to its content, replacing any fixed size
            // set during InitializeComponent.
            Width = Double.NaN;
            Height = Double.NaN;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IMedia media = DataContext as IMedia;
            // A null or non-IMedia context leaves visibility as it is, and nothing here makes a
            // collapsed view visible again.
            if (media != null && !media.IsPromptInformation)
            {
                this.Visibility = Visibility.Collapsed;
            }
        }

        #region IView

        /// <summary>
        /// Get or Set the context of the view
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Create the view
        /// </summary>
        public void Create()
        {
            Dictionary<string, object> myContext = this.Context as Dictionary<string, object>;

            if (myContext != null)
            {
                // The dictionary indexer throws KeyNotFoundException when there is no "Media" key;
                // a value that is not IMedia becomes a null DataContext.
                IMedia media = myContext["Media"] as IMedia;
                this.DataContext = media;
            }
        }

        /// <summary>
        /// destroy the view
        /// </summary>
        public void Destroy()
        {
        }

        #endregion IView

        }
}
