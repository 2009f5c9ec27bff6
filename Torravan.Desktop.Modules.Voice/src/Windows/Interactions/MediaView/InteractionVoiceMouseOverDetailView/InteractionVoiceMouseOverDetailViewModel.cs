/*
 * A view model that holds one interaction and a localized label naming its media, raising
 * PropertyChanged so bound views refresh. The label has no backing field and is recomputed on each
 * read, so the Interaction setter also raises a change for the label.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Tomers.WPF.Localization;

// ReSharper disable CheckNamespace
namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceMouseOverDetailView
// ReSharper restore CheckNamespace
{
	public class InteractionVoiceMouseOverDetailViewModel : IInteractionVoiceMouseOverDetailViewModel, INotifyPropertyChanged
	{
        private IInteraction interaction;

		#region Constructor, Destructor
        public InteractionVoiceMouseOverDetailViewModel()
		{
		}
		#endregion
		#region Public properties



        /// <summary>
        /// Gets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        public IInteraction Interaction
        {
            get
            {
                return interaction;
            }
            set
            {
                // Assigning the same instance raises no events, but a different instance that
                // compares equal still does.
                if (!ReferenceEquals(interaction, value))
                {
                    interaction = value;
                    NotifyPropertyChanged("Interaction");
                    // Without this, a bound label would keep showing the previous media name.
                    NotifyPropertyChanged("PropertiesNameInteractionType");
                }
            }
        }

	    public string PropertiesNameInteractionType
	    {
	        get
	        {
	            // The translated format falls back to "Interaction: {0}" and is filled with the
	            // media Name, or "?" when there is no interaction, giving "Interaction: ?".
	            return string.Format((string)LanguageDictionary.Current.Translate("Windows.BundleViewParty.InteractionType", "Name", "Interaction: {0}", typeof(string)), Interaction == null ? "?" : Interaction.Media.Name);
	        }
	    }

        #endregion

        #region IInteractionVoiceMouseOverDetailViewModel Members


        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private void NotifyPropertyChanged(string info)
        {
            // Skips raising when there are no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
	}
}
