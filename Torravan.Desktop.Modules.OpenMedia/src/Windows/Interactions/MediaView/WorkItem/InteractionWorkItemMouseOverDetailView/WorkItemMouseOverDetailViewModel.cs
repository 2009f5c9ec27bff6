/*
 * Backs the mouse-over detail panel. It holds the current interaction and exposes a localized
 * caption naming that interaction's media. Change notifications let bound text refresh when the
 * view assigns a new interaction.
 */
using System.ComponentModel;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemMouseOverDetailView
{
	public class WorkItemMouseOverDetailViewModel : IWorkItemMouseOverDetailViewModel, INotifyPropertyChanged
	{
		#region Private Fields/Constants

		private IInteraction interaction;

		#endregion Private Fields/Constants

		#region Public Constructors

		public WorkItemMouseOverDetailViewModel()
		{
		}

		#endregion Public Constructors
		#region Public Properties

		public IInteraction Interaction
		{
			get
			{
				return interaction;
			}
			set
			{
				// Assigning the same instance raises nothing. A new value also raises
				// PropertiesNameInteractionType, because that caption is computed from Interaction
				// and has no setter of its own.
				if (interaction != value)
				{
					interaction = value;
					OnPropertyChanged("Interaction");
					OnPropertyChanged("PropertiesNameInteractionType");
				}
			}
		}
		#endregion Public Properties
		#region Типы локализации

		/// <summary>
		/// Fills the translated template with Interaction.Media.Name, or with "?" when no
		/// interaction is set. With the fallback template "Interaction: {0}" and a media named
		/// Email, the result is "Interaction: Email".
		/// </summary>
		public string PropertiesNameInteractionType
		{
			//  PropertySummary:
			//      Category = Group;
			//      Percent = 0%;
			//      Multilanguage = Dynamic;
			//  HelpToTranslator:
			//      Displays the name of interaction type on detail screen.

			get { return string.Format(
				LanguageDictionary.Current.Translate<string>("Windows.BundleViewParty.InteractionType", "Name", "Interaction: {0}", typeof(string)), 
				(Interaction == null ? "?" : Interaction.Media.Name)); }
		}

		#endregion

		#region INotifyPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion INotifyPropertyChanged implementation

	}
}
