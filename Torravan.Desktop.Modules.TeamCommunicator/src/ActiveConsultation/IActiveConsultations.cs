using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.TeamCommunicator;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation
{
	/// <summary>
	/// Tracks consultations opened from interactions, so the directory can show and release them.
	/// </summary>
	public interface IActiveConsultations
	{
		/// <summary>
		/// Gets or sets the list of active consultations.
		/// </summary>
		/// <value>The list of active consultations.</value>
		ObservableCollection<ObjectTC> ListActiveConsultations { get; set; }

		/// <summary>
		/// Releves this instance.
		/// </summary>
		void Release();

		/// <summary>
		/// Refreshes the active consultation.
		/// </summary>
		void RefreshActiveConsultation();

		/// <summary>
		/// Determines whether this instance is active consultation.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is active consultation; otherwise, <c>false</c>.
		/// </returns>
		bool IsActiveConsultation();

		/// <summary>
		/// Determines whether this instance is active consultation for the specified interaction.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns>
		///   <c>true</c> if this instance is active consultation for the specified interaction; otherwise, <c>false</c>.
		/// </returns>
		bool IsActiveConsultation(IInteraction interaction);

		/// <summary>
		/// Gets the list active consultations.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns>The list of active consultations</returns>
		ObservableCollection<ObjectTC> GetListActiveConsultations(IInteraction interaction);

		/// <summary>
		/// Releases the entries of a consultation list, for example one returned by
		/// GetListActiveConsultations.
		/// </summary>
		void ReleaseActiveConsultObjectTC(ObservableCollection<ObjectTC> activeConsults);
	}
}
