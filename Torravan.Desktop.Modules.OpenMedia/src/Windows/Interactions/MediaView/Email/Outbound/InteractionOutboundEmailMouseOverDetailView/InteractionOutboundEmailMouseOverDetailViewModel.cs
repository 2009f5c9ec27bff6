/*
 * Backs an outbound email hover detail with the interaction being shown and a localized label
 * naming its media. Assigning a different Interaction raises PropertyChanged both for Interaction
 * and for the derived label, so bindings on either refresh.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Outbound.InteractionOutboundEmailMouseOverDetailView
{
    public class InteractionOutboundEmailMouseOverDetailViewModel : IInteractionOutboundEmailMouseOverDetailViewModel, INotifyPropertyChanged
    {
        private IInteraction interaction;
           

        #region Implementation of IInteractionOutboundEmailMouseOverDetailViewModel

        /// <summary>
        /// Gets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        public IInteraction Interaction
        {
            get { return this.interaction; }
            set
            {
                if (this.interaction != value)
                {
                    this.interaction = value;
                    OnPropertyChanged("Interaction");
                    OnPropertyChanged("PropertiesNameInteractionType");
                }
            }
        }

        public string PropertiesNameInteractionType
        {
            get
            {
                // Uses the translated format, or "Interaction: {0}" when no translation exists,
                // and fills it with the media name, or "?" when no interaction is set.
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.BundleViewParty.InteractionType", "Name", "Interaction: {0}", typeof(string)), (Interaction == null ? "?" : Interaction.Media.Name));
            }
        }
        #endregion           

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
