using System.Collections.Generic;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;

namespace Torravan.Desktop.Modules.TeamCommunicator.TCManager
{
    public interface ITeamCommunicatorManager
    {
        /// <summary>
        /// This method open the popup Team Communicator.
        /// </summary>
        /// <returns>Return true if the popup is opened.</returns>
        bool OpenPopup(IDictionary<string, object> parameters, string textToSearch);

        /// <summary>
        /// This method open the popup Team Communicator for E-mail address 
        /// selection.
        /// </summary>
        /// <returns>Return true if the popup is opened.</returns>
        bool OpenPopupForEmailAddressSelection(
                                             IDictionary<string, object> parameters);

        /// <summary>
        /// This method open the popup Team Communicator for action selection.
        /// </summary>
        /// <returns>Return true if the popup is opened.</returns>
        bool OpenPopupForActionFromWorkbin(IDictionary<string, object> parameters);

        /// <summary>
        /// This method open the popup Team Communicator for Interaction.
        /// </summary>
        /// <returns>Return true if the popup is opened.</returns>
        bool OpenPopupForInteractionSearch(IDictionary<string, object> parameters);

        /// <summary> 
        /// This method open the popup Team Communicator.
        /// </summary>
        /// <returns>Return true if the popup is opened.</returns>
        bool OpenLastPopupClosed(string textToSearch);

        /// <summary>
        /// Hidden the popup if it's open.
        /// </summary>
        void HiddenPopup();

        /// <summary>
        /// Pairs with CleanPopupReference; a reference kept here lets OpenLastPopupClosed reopen
        /// the same popup.
        /// </summary>
        void KeepPopupReference();

        /// <summary>
        /// This member is used to clean the popup reference.
        /// </summary>
        void CleanPopupReference();

        ITeamCommunicatorManagerModel Model { get; set; }
        /// <summary>
        /// Holds the text of the last search, which callers can pass back as textToSearch to repeat
        /// it.
        /// </summary>
        string LastSearch { get; set; }

        /// <summary>
        /// Interaction favourites are looked up per string key, each with its own index.
        /// </summary>
        IDictionary<string, ILuceneIxnFavorites> LuceneInteractionFavorites { get; set; }

        /// <summary>
        /// Initialize must run before any popup is opened, and Release undoes it when the module
        /// shuts down.
        /// </summary>
        void Initialize();

        void Release();
    }
}
