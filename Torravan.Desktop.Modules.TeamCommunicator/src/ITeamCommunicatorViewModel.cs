/*
 * Contract for the Team Communicator view model. It covers the selector filter, show mode and
 * grouping, the agent and interaction context, saving and loading a memo, and opening the contact
 * directory. It also covers contact lookup by id, active consultations, the last error alert and a
 * table of persons.
 */
using System.Collections;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface ITeamCommunicatorViewModel
    {
        /// <summary>
        /// These initial values are separate from the Get and Set methods below, which handle the
        /// current filter, mode and grouping.
        /// </summary>
        string InitialSelectorFilter { get; set; }

        ModeTeamCommunicator InitialShowMode { get; set; }

        bool InitialShowByGroup { get; set; }

        string GetSelectorFilter();
        void SetSelectorFilter(string value);

        ModeTeamCommunicator GetShowMode();
        void SetShowMode(ModeTeamCommunicator value);

        bool GetShowByGroup();
        void SetShowByGroup(bool value);

        bool IsModelInteraction { get; set; }

    	void SaveMemo(bool isActiveConsultationActive);

    	void LoadMemo();

        IAgent Agent { get; }

        string InteractionId { get; set; }

        IInteraction Interaction { get; set; }

        IInteractionsBundle InteractionsBundle { get; set; }

        void OpenContactDirectoryView(string strToSearch);

        Contact getUCSRecord(string contactId);

        IActiveConsultations GetActiveConsultation();

        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }

        object Context { get; set; }

        Hashtable GetHashTablePerson();
    }
}
