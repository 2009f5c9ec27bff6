/*
 * Declares the contracts the standard response library module is built on: the responses view and
 * its view model, a side-button view, a service-facing handling interface, a size manager, a popup
 * side-button pair and a task name constant. The view model keeps search, tree, toolbar and detail
 * state as settable properties. It exposes loaders that return SortableObservableCollection trees
 * of ISRLItemViewModel. IStandardResponseHandling groups UCS connection, library lookup, search,
 * favorites, insertion parameters and usage recording. The module registers
 * IStandardResponseHandling as one shared instance per container, so everything that resolves it
 * works against the same object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.StandardResponse.Windows.SideButton;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Contact;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.StandardResponse
{
    /// <summary>
    /// Three-state connection flag. NotInitialized is 0, so a default-valued ConnectionStatus reads
    /// as NotInitialized.
    /// </summary>
    enum ConnectionStatus
    {
        NotInitialized = 0,
        Connection_OK = 1,
        Connection_NOK = 2
    };
    /// <summary>
    /// View contract for the responses panel. It also carries IMin and property change
    /// notification, and reaches its view model through Model.
    /// </summary>
    public interface IResponsesView : IView, IMin, System.ComponentModel.INotifyPropertyChanged
    {
        IResponsesViewModel Model { get; set;  }
    }

    /// <summary>
    /// View model contract shared by the responses view and the side-button view. Case and View
    /// link it to the current case and its view, and most other members are plain get/set state.
    /// </summary>
    public interface IResponsesViewModel
    {
         ICase Case { get; set;  }

         IResponsesView View { get; set; }

        #region UCS Connection
        /// <summary>
        /// Settable UCS flag. IsUcsConnectionOn and CheckUCSConnection below are the method-side
        /// query and check.
        /// </summary>
        bool UcsConnectionOn { get; set; }

        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }
        #endregion

        #region Search
        bool SearchEnabled { get; set; }
        bool SelectedViewEnabled { get; set; }
        /// <summary>
        /// The list of choices offered, with SelectedSearchType holding the current pick from it.
        /// </summary>
        string[] SearchTypeChoices { get; set; }
        string SelectedSearchType { get; set; }
        string SearchedString { get; set; }
        bool AdvanceSearch { get; set; }
        bool SearchInResponseName { get; set; }
        bool SearchInResponseBody { get; set; }
        #endregion
        /// <summary>
        /// Same pairing as the search type: a choices array plus the selected string.
        /// </summary>
        string[] ViewChoices { get; set; }
        string SelectedView { get; set; }
        #region Response Tree
        bool SwitchViewModeEnabled { get; set; }

        bool TreeViewMode { get; set; }
        /// <summary>
        /// Three separate sortable collections of the same item type are held side by side.
        /// </summary>
        SortableObservableCollection<ISRLItemViewModel> SrlItems { get; set; }
        SortableObservableCollection<ISRLItemViewModel> ResponsesItems { get; set; }
        SortableObservableCollection<ISRLItemViewModel> SuggestedResponsesItems { get; set; }
        #endregion

        //***** Tool Bar *****
        bool AddToFavoritesShown { get; set; }
        bool AddToFavoritesEnabled { get; set; }
        bool RemoveFromFavoritesShown { get; set; }
        bool RemoveFromFavoritesEnabled { get; set; }
        bool InsertResponseShown { get; set; }
        bool InsertResponseEnabled { get; set; }
        
        //***** Custom detail *****
        ISRLItemViewModel SelectedItem { get; set; }       
        /// <summary>
        /// Detail fields split out from SelectedItem; UpdateDetail is the method declared to
        /// refresh them.
        /// </summary>
        string SelectedResponseName { get; set;}
        string SelectedResponseSubject { get; set; }
        string SelectedResponseDescription { get; set; }
        bool SelectedResponseContainsHtml { get; set; }
        string SelectedResponseTextContent { get; set; }
        bool DetailShown { get; set; }
        bool NoData { get; set; }
        string LastFocusedInteractionId { get; set; }
        /// <summary>
        /// Attachments of the detail, with DetailAttachmentsTempFolder naming the folder that goes
        /// with them.
        /// </summary>
        ObservableCollection<IAttachmentGraphic> DetailAttachments { get; set; }
        string DetailAttachmentsTempFolder { get; set; }
        /// <summary>
        /// Category names mapped to a float score.
        /// </summary>
        IDictionary<string, float> SuggestedCategories { get; set; }
        bool IsSuggestedResponseEventReceived { get; set; }

        void Load();
        void Unload();

        bool IsUcsConnectionOn();
        void CheckUCSConnection();

        /// <summary>
        /// This overload takes one relevancy per category as a float array. The next takes a single
        /// relevancy for all, and the third drops the relevancy, the duplicate flag, the
        /// initial-call flag and the categories list.
        /// </summary>
        SortableObservableCollection<ISRLItemViewModel> LoadAllCategoriesItems(ICategory[] eSdkCategories,
            ISRLItemViewModel parent, string parentPath, string itemIdToSelect, float[] relevancies, bool allowCategoryDuplicates, bool isInitialCall, List<string> categories);
        SortableObservableCollection<ISRLItemViewModel> LoadAllCategoriesItems(ICategory[] eSdkCategories,
            ISRLItemViewModel parent, string parentPath, string itemIdToSelect, float relevancy, bool allowCategoryDuplicates, bool isInitialCall, List<string> categories);
        SortableObservableCollection<ISRLItemViewModel> LoadAllCategoriesItems(ICategory[] eSdkCategories,
            ISRLItemViewModel parent, string parentPath, string itemIdToSelect);
        SortableObservableCollection<ISRLItemViewModel> LoadAllStandardResponsesItems(IStandardResponse[] eSdkStandardResponses);
        /// <summary>
        /// Takes responses already paired with a float score, the same pairing the dictionary
        /// overload of SearchStandardResponsesInList returns.
        /// </summary>
        SortableObservableCollection<ISRLItemViewModel> LoadFilteredResponsesParentsItems(IDictionary<IStandardResponse, float> eSdkStandardResponsesToDisplay);
        SortableObservableCollection<ISRLItemViewModel> LoadFilteredCategoriesItems(ICategory[] eSdkAllCategories,
            IDictionary<IStandardResponse, float> standardResponses, string parentCategoryPath, List<string> excludeCategories);
        /// <summary>
        /// The leading comma sits on the continuation line; the signature is an array of responses
        /// plus the scored dictionary.
        /// </summary>
        SortableObservableCollection<ISRLItemViewModel> LoadFilteredStandardResponsesItems(IStandardResponse[] eSdkResponses
            , IDictionary<IStandardResponse, float> standardResponses);
        
        void LaunchSearch();

        //*** TREE VIEW MODE ***
        SortableObservableCollection<ISRLItemViewModel> DisplayAllLibrary(string itemIdToSelect);
        SortableObservableCollection<ISRLItemViewModel> DisplayFavorites();
        SortableObservableCollection<ISRLItemViewModel> DisplaySuggestedResponses();

        /// <summary>
        /// itemIdToSelect is passed along the same way DisplayAllLibrary takes it.
        /// </summary>
        void LoadSRLItems(string itemIdToSelect);

        void AddToFavorites();
        void RemoveFromFavorites();

        IStandardResponse GetSelectedStandardResponse();
        /// <summary>
        /// Two id getters: one for the desktop interaction and one with the ESDK prefix. The
        /// string-id overload of GetStandardResponseParametersToInsert takes such an id.
        /// </summary>
        string GetInteractionIdWhereToInsertResponse();
        string GetESDKInteractionIdWhereToInsertResponse();
        Dictionary<string, object> GetStandardResponseParametersToInsert(string interactionId);
        void UpdateDetail();
        void AddStdResponseUsage();

        /// <summary>
        /// During on deactivation or on unload
        /// </summary>
        void UpdateToolBarButtonsState();
    }
    /// <summary>
    /// Side-button view bound to the same IResponsesViewModel contract as the main responses view.
    /// </summary>
    public interface ISRLSideButtonView : IView
    {        
        IResponsesViewModel Model { get; set; }
    }
    /// <summary>
    /// Registered by the module with a container-controlled lifetime. Connection state opened by
    /// ConnectToUCS is therefore held by the same instance the logout path later calls
    /// DisconnectFromUCS on.
    /// </summary>
    public interface IStandardResponseHandling
    {
        #region Get from Services
        IProtocol GetProtocol();
        /// <summary>
        /// Two contact services of different types: one from the desktop SDK namespace and one from
        /// Enterprise.Services.
        /// </summary>
        IContactService GetContactServiceIW();
        Enterprise.Services.IContactService GetContactServiceESDK();
        string GetUcsAppName();
        #endregion
        #region UCS and Contacts Connection
        void ConnectToUCS();
        void DisconnectFromUCS();
        bool IsUCSConnectionOpened();
        #region Index Properties

        /// <summary>
        /// Read-only index property, paired with the IsUCSIndexSrlEnabled query.
        /// </summary>
        IndexPropertyValue UCSIndexSrl { get; }
        bool IsUCSIndexSrlEnabled();
        #endregion
        #endregion
       
        #region method to work with SRL
        #region Configuration get element
        ICategory GetCategory(string categoryId);
        IStandardResponse GetStandardResponse(string responseId);
        IStandardResponse GetStandardResponseFromFullPathName(string responseFullPathName);
        ICategory GetCategoryFromFullPathName(string categoryFullPathName);
        #endregion
        #region Configuration get multiple element
        /// <summary>
        /// Three overloads: filtered by language and root category lists, derived from an
        /// interaction, or unfiltered.
        /// </summary>
        ICategory[] GetAllCategories(List<string> languages, List<string> rootCategories);
        ICategory[] GetAllCategories(IInteraction interaction);
        ICategory[] GetAllCategories();
        /// <summary>
        /// Returns ICategory[], not IStandardResponse[], like the category getters.
        /// </summary>
        ICategory[] GetAllResponses();
        IStandardResponse[] GetAgentStandardResponseFavorites();
        #endregion
        #region Search
        IStandardResponse[] SearchStandardResponsesInAllLibrary(string queryString);
        IStandardResponse[] SearchStandardResponsesInAgentFavorites(string queryString);
        /// <summary>
        /// Both overloads narrow a given set rather than the whole library; the dictionary form
        /// keeps each response's float score.
        /// </summary>
        IStandardResponse[] SearchStandardResponsesInList(string queryString, IStandardResponse[] initialResponses);
        Dictionary<IStandardResponse, float> SearchStandardResponsesInList(string queryString, Dictionary<IStandardResponse, float> initialResponses);
        #endregion

        /// <summary>
        /// Both favorite operations report their outcome as a bool.
        /// </summary>
        bool AddStandardResponseToAgentFavorites(string responseId);
        bool RemoveStandardResponseFromAgentFavorites(string responseId);
        bool bAreSRLLoaded();
        #region Get Parameter to open the an outbound email with Insert SRL command 
        /// <summary>
        /// To inser a standard response in an outbound email - It doesn't mean immediately put this reponse in the email
        /// </summary>
        Dictionary<string, Object> GetStandardResponseParametersToInsert(IStandardResponse response);
        /// <summary>
        /// Overloads by response id or by response object, each with the ESDK interaction, the
        /// agent and a download directory path.
        /// </summary>
        Dictionary<string, Object> GetStandardResponseParametersToInsert(string responseId, Enterprise.Model.Interaction.IInteraction eSdkInteraction, IAgent eSdkAgent, string downloadDirectoryPath);
        Dictionary<string, Object> GetStandardResponseParametersToInsert(IStandardResponse response, Enterprise.Model.Interaction.IInteraction eSdkInteraction, IAgent eSdkAgent, string downloadDirectoryPath);
        #endregion
        #endregion
        
        #region Writing usage of standard response
        /// <summary>
        /// Records one use: agent id, response id, interaction id and a Contact Server response
        /// type.
        /// </summary>
        void AddStdResponseUsage (int agentId, string StandardResponseId, string interactionId, Platform.Contacts.Protocols.ContactServer.ResponseType responseType);
        #endregion
    }
}
namespace Torravan.Desktop.Modules.StandardResponse.Windows.DimSize
{
    /// <summary>
    /// Minimum-size manager. Init takes default minimum width and height, AddMinSize records a
    /// named container's size and visibility, and Refresh updates a container's visibility by name.
    /// </summary>
    public interface IStandardResponseSizeManager : ISizeManager, System.ComponentModel.INotifyPropertyChanged
    {
        IMSize MinSize { get; }
        void Init(double defaultMinWidth, double defaultMinHeight);
        void AddMinSize(string nameContainer, MSize mSize, System.Windows.Visibility isVisible);
        void Refresh(string nameContainer, bool visible);
    }
}
namespace Torravan.Desktop.Modules.StandardResponse.Windows.SideButton
{
    /// <summary>
    /// Popup variant of the side button, also sortable through ISortableItem.
    /// </summary>
    public interface ISRLPopupSideButtonView : IView, Torravan.Desktop.WPFCommon.Controls.ISortableItem
    {
        ISRLPopupSideButtonViewModel Model { get; set; }
    }
    /// <summary>
    /// The popup's model carries only the case.
    /// </summary>
    public interface ISRLPopupSideButtonViewModel
    {
        ICase Case { get; set; }
    }
}
namespace Torravan.Desktop.Modules.StandardResponse
{
    public static class StandardResponseTasks
    {        
        /// <summary>
        /// As a const, this string is copied into calling assemblies at compile time, so changing
        /// it requires those callers to be rebuilt.
        /// </summary>
        public const string SRLCanUseTask =  "InteractionWorkspace.SRL.canUse";        
    }
}
