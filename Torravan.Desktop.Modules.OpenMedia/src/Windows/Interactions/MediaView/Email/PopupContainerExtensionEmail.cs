/*
 * Supplies popup container settings for email interactions: the default width is always 750.
 */
using System.Diagnostics.CodeAnalysis;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email
{
    internal class PopupContainerExtensionEmail : IPopupContainerExtension
    {
        #region Implementation of IPopupContainerExtension

        /// <summary>
        /// Gets the default width.
        /// </summary>
        /// <value>The default width.</value>
        public int DefaultWidth
        {
            get { return 750; }
        }
        #endregion
    }
}
