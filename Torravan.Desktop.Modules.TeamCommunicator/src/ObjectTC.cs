using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Configuration;
using System.Windows.Documents;
using System.Windows;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Platform.Commons.Protocols;
using System.Net.Sockets;
using System.Linq;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using PresenceOptions = Torravan.Desktop.Modules.Core.SDK.Presence.PresenceOptions;
using WindowsOptions = Torravan.Desktop.Modules.Windows.WindowsOptions;
using MediaStatus = Torravan.Enterprise.Services.Model.MediaStatus;
using System.Collections;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// ObjetTC is the central object of the Team Communicator.
    /// All person item are an instance of this class.
    /// </summary>
    public class ObjectTC : IObjectTC , INotifyPropertyChanged
    {

        /// <summary>
        /// Flags indicating destruction of this object, to prevent Access after destruction.
        /// </summary>
        protected bool IsDestroyed { get; set; }




        #region Members
        private string recentDateTime;

        /// <summary>
        /// Recent mediat start date field used to displayed in the tooltip
        /// </summary>
        private string recentMediaStartDate;

        /// <summary>
        /// Recent media type field used to displayed in the tooltip
        /// </summary>
        private string recentMediaType;

        /// <summary>
        /// Recent media state field used to displayed in the tooltip
        /// </summary>
        private string recentMediaState;

        /// <summary>
        /// Recent media direction field used to displayed in the tooltip
        /// </summary>
        private string recentMediaDirection;

        /// <summary>
        /// Recent media status field used to displayed in the tooltip
        /// </summary>
        private string recentMediaStatus;

        /// <summary>
        /// Flag to display of not recent data
        /// </summary>
        private bool showRecentData = false;

        private string levelType;
        private string levelDbid;
        private string displayCategory;
        private string displayName;
        #endregion
        #region Override Methods
        /// <summary>
        /// Put a Object to another
        /// </summary>
        /// <param name="destination"></param>
        public virtual void Clone(ObjectTC destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            // Both objects must have the exact same runtime type, so that reflection finds the
            // same properties on each.
            if (destination.GetType() != this.GetType())
            {
                throw new ArgumentException("Type mismatch");
            }
            // Copies every public property that can be read and written, so reference values such
            // as Category, Categories and DisplayObject end up shared with the destination rather
            // than duplicated.
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                if (pi.CanRead && pi.CanWrite)
                {
                    pi.SetValue(destination, pi.GetValue(this, null), null);
                }
            }

            #region TCRecentMediaInformations
            //Set information for the recent tooltip
            destination.RecentDateTime = this.RecentDateTime;
            destination.RecentMediaDirection = this.RecentMediaDirection;
            destination.RecentMediaStartDate = this.RecentMediaStartDate;
            destination.RecentMediaState = this.RecentMediaState;
            destination.RecentMediaStatus = this.RecentMediaStatus;
            destination.RecentMediaType = this.RecentMediaType;
            destination.ShowRecentData = this.ShowRecentData;
            // Medias has no setter, so the reflection pass skips it. Rebuilding it here also
            // discards anything the DisplayName setter added during that pass. AddMedia drops
            // media types that are not allowed.
            destination.Medias.Clear();
            foreach (MediaInfo media in this.Medias)
            {
                MediaInfo mediaInfo =  destination.AddMedia(media.MediaType, media.MediaName, media.Media);
                if (mediaInfo != null)
                {
                    // AddMedia creates entries in the Ready state, so the source state is copied
                    // over.
                    mediaInfo.MediaState = media.MediaState;
                }
            }
            #endregion End TCRecentMediaInformations
        }
        #endregion
        #region TCAddMedia
        public virtual IAgent Agent { get; private set; }
        
        /// <summary>
        /// Compare if the object has a valid Media
        /// </summary>
        /// <param name="mediaType"></param>
        /// <returns></returns>
        public bool IsMediaTypeAllowed(eMedia mediaType)
        {
            // Allowed types come from the global options, not from the agent; the agent's own
            // capacities are checked in IsMediaReachableByAgent.
            foreach (eMedia mediaTypeInList in TeamCommunicatorOptions.Default.MediaTypeAllowed)
            {
                if (mediaType == mediaTypeInList)
                {
                    return true;
                }
            }
            return false;
        }

        //List of all the media no categorized
        protected ObservableCollection<MediaInfo> listMedias = new ObservableCollection<MediaInfo>();

        #endregion      
       
        #region Constructor/Destructor
        /// <summary>
        /// Constructor used just for the inherit class
        /// </summary>
        public ObjectTC()
        {

        }


        /// <summary>
        /// Constructor using an Id and an agent context
        /// </summary>
        /// <param name="id">Id of the object</param>
        /// <param name="agent">Agent context (contains settings availables for the categories and display/therapy)</param>
        public ObjectTC(string id,IAgent agent)
        {
            // Category starts with a null selection and no choices.
            this.id = id;
            this.Category = new SelectorListString(null);
            this.Agent = agent;
            
        }
        #endregion
        #region Update List Media
        public virtual void RefreshMediaList()
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Object bound to SearchPad object
        /// </summary>
        public IFormattedObject DisplayObject { get; set; }

        /// <summary>
        /// Last contact date, always present if CallInfo is present 
        /// and when there is a no corporate data.
        /// </summary>
        [ReadOnly(true)]
        public virtual string RecentDateTime
        {
            get
            {
                return recentDateTime;
            }
            set
            {
                recentDateTime = value;
                OnPropertyChanged("RecentDateTime");
            }
        }

        /// <summary>
        /// Start date for the most recent interaction of this object
        /// </summary>
        [ReadOnly(true)]
        public virtual string RecentMediaStartDate
        {
            get
            {
                return recentMediaStartDate;
            }
            set
            {
                recentMediaStartDate = value;
                OnPropertyChanged("RecentMediaStartDate");
            }
        }
        /// <summary>
        /// Media type for the most recent interaction of this object
        /// </summary>
        [ReadOnly(true)]
        public virtual string RecentMediaType
        {
            get
            {
                return recentMediaType;
            }
            set
            {
                recentMediaType = value;
                OnPropertyChanged("RecentMediaType");
            }
        }
        /// <summary>
        /// Current status for  the most recent interaction of this object
        /// </summary>
        [ReadOnly(true)]
        public virtual string RecentMediaState
        {
            get
            {
                return recentMediaState;
            }
            set
            {
                recentMediaState = value;
                OnPropertyChanged("RecentMediaState");
            }
        }
        /// <summary>
        /// Direction for the most recent interaction of this object
        /// </summary>
        [ReadOnly(true)]
        public virtual string RecentMediaDirection
        {
            get
            {
                return recentMediaDirection;
            }
            set
            {
                recentMediaDirection = value;
                OnPropertyChanged("RecentMediaDirection");
            }
        }
        /// <summary>
        /// Status for the most recent interaction of this object
        /// </summary>
        [ReadOnly(true)]
        public virtual string RecentMediaStatus
        {
            get
            {
                return recentMediaStatus;
            }
            set
            {
                {
                    recentMediaStatus = value;
                    OnPropertyChanged("RecentMediaStatus");
                }
            }
        }

        [ReadOnly(true)]
        public virtual bool ShowRecentData
        {
            get
            {
                return showRecentData;
            }
            set
            {
                showRecentData = value;
                OnPropertyChanged("ShowRecentData");
            }
        }

        [ReadOnly( true )]
        public virtual string LevelType
        {
            get
            {
                return levelType;
            }
            set
            {
                levelType = value;
                OnPropertyChanged("LevelType");
            }
        }

        [ReadOnly(true)]
        public virtual string LevelDbid
        {
            get
            {
                return levelDbid;
            }
            set
            {
                levelDbid = value;
                OnPropertyChanged("LevelDbid");
            }
        }

        [ReadOnly( true )]
        public virtual string DisplayCategory
        {
            get
            {
                return displayCategory;
            }
            set
            {
                displayCategory = value;

                OnPropertyChanged("DisplayCategory");
            }
        }

        [ReadOnly(true)]
        public virtual string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                Type type = this.GetType();
                displayName = value;
                // Only for the plain ObjectTC type, and only for a non-empty name: the new name is
                // analysed into media once it is stored.
                if (type.Name == "ObjectTC" && !string.IsNullOrEmpty(this.DisplayName))
                {
                    AddToMedia(this.DisplayName);
                }
                
                OnPropertyChanged("DisplayName");
            }
        }
        
        protected virtual MediaInfo AddToMedia(string analyse)
        {
            Type type = this.GetType();
            // For the plain ObjectTC type with a name, earlier media are cleared, so the list then
            // holds only what this value yields.
            if (type.Name == "ObjectTC" && !string.IsNullOrEmpty(this.DisplayName))
            {
                listMedias.Clear();
            }
            //Analyse the value to see if it's a valid media
            MediaInfo mediaInfo = null;
            // Empty input adds nothing and leaves DefaultMedia unchanged. Agent must be set, since
            // capacities are read from it directly.
            if (!string.IsNullOrEmpty(analyse))
            {
                //First the email address
                if (MediaInfo.IsStringValidEmailAddress(analyse)  && this.Agent.HasMediaCapacity("email") )
                {
                    mediaInfo = AddMedia(eMedia.Email, "EmailAddress", analyse); 
                }
                //Then the phone number
                if (MediaInfo.IsStringValidPhoneNumberTeamCommunicator(analyse))
                {
                    
                    // A phone number may yield both an SMS entry and a voice entry. Voice is added
                    // last, so with voice capacity it is the entry returned and made the default.
                    // A value that passes both the email and the phone check gets every entry, and
                    // the phone entry wins.
                    if (this.Agent.HasMediaCapacity("sms"))
                    {
                        mediaInfo = AddMedia(eMedia.Sms, "Sms", analyse);
                    }
                    
                    if (this.Agent.HasMediaCapacity("voice"))
                    {
                        mediaInfo = AddMedia(eMedia.Voice, "PhoneNumber", analyse);
                    }
                       
                }
            }
            // DefaultMedia changes only when something was added; types refused by
            // IsMediaTypeAllowed come back as null.
            if (mediaInfo != null)
            {
                this.DefaultMedia = mediaInfo; //Add this value in the DefaultMedia
            }
            return mediaInfo;
        }

        
        /// <summary>
        ///  id in the form TypeTC:Dbid, id is the combinaison between
        /// the .NET Type and the unique DBid of the object.
        /// </summary>
        string id;
        [ReadOnly(true)]
        public virtual string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        SelectorListString category;
        /// <summary>
        /// Category define the criteria for the therapy of the object.
        /// There are two types :
        /// *Corporate is stored on the SCS (Contact Server)
        /// *Personal is stored on the Agent Annex.
        /// </summary>
        public SelectorListString Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;               
                OnPropertyChanged("Category");
            }
        }
        /// <summary>
        /// Add a selected category 
        /// </summary>
        /// <param name="selection"></param>
        /// <param name="isCorporate"></param>
        
        public void SetCategorySelection(string selection, bool isCorporate = false)
        {
            Category.Selection = selection;
            // The selection is set even when it is empty or null. Only a non-empty name is added
            // to Categories, where duplicates are judged by name and flag.
            if (!string.IsNullOrEmpty(selection))
            {
                Categories.Add(selection,  isCorporate);
            }
        }

        ListCategory categories = new ListCategory();

        /// <summary>
        /// List of categories (Personal and Corporate)
        /// </summary>
        public ListCategory Categories
        {
            get
            {
                return categories;
            }
            set
            {
                categories = value;
                OnPropertyChanged("Categories");
            }
        }

        eFavoritePerson favorite;
        /// <summary>
        /// Favorite define the the object is in the Agent servers
        /// Filteres (Off is not favorite and On is this person is).
        /// </summary>
        [ReadOnly(false)]
        public eFavoritePerson Favorite
        {
            get
            {
                return favorite;
            }
            set
            {
                favorite = value;
                OnPropertyChanged("Favorite");
            }
        }

        /// <summary>
        /// Starts as a None placeholder rather than null.
        /// </summary>
        MediaInfo defaultMedia = new MediaInfo("", "", eMedia.None);
        /// <summary>
        /// DefaultMedia define the type of media used to display in the container.
        /// </summary>
        [ReadOnly(true)]
        public MediaInfo DefaultMedia
        {
            get
            {
                // Never returns null. A null or disallowed default yields a fresh None
                // placeholder, so each read returns a different instance.
                if (defaultMedia != null)
                {
                    // One am the medias may contain the default media
                    if (IsMediaTypeAllowed(defaultMedia.MediaType))
                    {
                        return defaultMedia;
                    }
                }
                return new MediaInfo("", "", eMedia.None);                
            }
            set
            {
                // This is a reference comparison, so an equal but distinct MediaInfo still counts
                // as a change and notifies.
                if (defaultMedia != value)
                {
                    defaultMedia = value;
                    OnPropertyChanged("DefaultMedia");
                }
            }
        }
        /// <summary>
        /// This function name is explicit and update the "inside the contact object"
        ///the default and primary media on the same value
        /// </summary>
        /// <param name="mediaType">type of media</param>
        /// <param name="mediaValue">value for this type</param>
        public MediaInfo ChangeDefaultAndPrimaryMedia(eMedia mediaType,string mediaValue)
        {
            ObservableCollection<MediaInfo> collectionOfMedia = GetOnlyListMedia(mediaType);
            foreach (MediaInfo mediaInfo in collectionOfMedia)
            {
                // Matches the first media of that type with exactly the same value. The primary is
                // synchronised in every case, but the default is replaced only when it is already
                // of this type. Returns null when nothing matches.
                if (mediaInfo.Media == mediaValue)
                {
                    SynchronizedPrimaryMedia(mediaInfo);
                    if (this.DefaultMedia.MediaType == mediaType)
                    {
                        DefaultMedia = mediaInfo;
                    }
                    return mediaInfo;
                }
            }    
            return null;
        }

        [ReadOnly(true)]
        public virtual TypeTC TypeTC
        {
            get
            {
                // Built once and cached. The Queue class is named ACDQueue, so its translation key
                // and filter position use that name.
                if (typeTC == null)
                {
                   string categorie = GetType().Name.ToString();
                   if (categorie == "Queue")
                   {
                       categorie = "ACDQueue";
                   }
                    typeTC = new TypeTC(categorie);                
                }
                return typeTC;
            }
        }

        /// <summary>
        ///  Collection of media
        /// </summary>
        [ReadOnly(true)]
        public virtual ObservableCollection<MediaInfo> Medias
        {
            get
            {
                return listMedias;
            }
        }

        #endregion
        #region PropertyChanged implementation

        /// <summary>
        /// Handles the PropertyChanged events
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
     
        protected TypeTC typeTC = null;

        #region Public Methods  

        /// <summary>
        ///  Add a media to the object
        /// </summary>
        /// <param name="mediaType">type of media : email,voice , im etc...</param>
        /// <param name="mediaName">The name under which the media will be displayed, thus the form is better a "email address" style than the address itself</param>
        /// <param name="mediaAdded">The value of the media, an email address in case of eMedia.Email, a phone number in case of eMedia.Voice</param>
        /// <returns></returns>
        public virtual MediaInfo AddMedia(eMedia mediaType, string mediaName, string mediaAdded)
        {
            // Returns null and adds nothing when the options do not allow the type or the value is
            // empty. Duplicates are not checked.
            if (!IsMediaTypeAllowed(mediaType))
                return null;

            if (!string.IsNullOrEmpty(mediaAdded))
            {
                MediaInfo aMediaInfo = new MediaInfo(mediaName, mediaAdded, mediaType);
                //Add in the Collection of strings the media added
                listMedias.Add(aMediaInfo);
                return aMediaInfo;
            }
            return null;
        }

        /// <summary>
        /// The WhatIsDefaultMedia function selects automatically the type of media displayed in the container list.
        /// This function scans the medias on the contact and then selects, in the order of the media enumeration,
        /// the first media that is available and reachable.
        /// </summary>
        /// <param name="Analyse"></param>
        /// <returns></returns>
        public virtual MediaInfo WhatIsDefaultMedia(string Analyse = null)
        {
            IAgentTC agentTC = this as IAgentTC;
            if (!string.IsNullOrEmpty(Analyse))
            {
                // With input, only that value is analysed. If it yields nothing, the None
                // placeholder from the getter is returned, not null.
                DefaultMedia = this.AddToMedia(Analyse);
                return DefaultMedia;
            }
            // Scans types in enum order (Voice, Email, Chat, IM, Video, Sms, Workitem) and takes
            // the first reachable media of the earliest type. Example: an IM entry and a voice
            // entry give the voice entry.
            foreach (int mediaInt in Enum.GetValues(typeof(eMedia)))
            {
                eMedia media = (eMedia)Enum.Parse(typeof(eMedia), mediaInt.ToString(), true);
                foreach (MediaInfo mediaInfo in listMedias)
                {
                    // Presence is consulted only for agent entries, and only when presence
                    // evaluation is enabled; otherwise every media passes this test.
                    if (agentTC == null || PresenceOptions.Default == null || !PresenceOptions.Default.EvaluatePresence || agentTC.HasMediaAvailable(mediaInfo))
                    {
                        if (media != eMedia.None && mediaInfo.MediaType == media)
                        {
                            if (IsMediaReachableByAgent(mediaInfo.MediaType))
                            {
                                DefaultMedia = mediaInfo;
                                return DefaultMedia;
                            }
                        }
                    }
                }
            }
            // No media is available

            DefaultMedia = null;  
            // The default has just been set to null, so reading DefaultMedia now yields the None
            // placeholder while this method returns null.
            return null;
        }

        public bool IsMediaReachableByAgent(eMedia mediaType)
        {
            //Return if the media is Reachable for the Agent in the context
            if (Agent == null) // Patch if the context is null -> use the application tasks
            {
                // Without an agent, only voice and IM can be reachable, through the application
                // task permissions; every other type gives false.
                if (WindowsOptions.Default != null)
                {
                    if (mediaType == eMedia.Voice)
                        return WindowsOptions.Default.Task["InteractionWorkspace.Voice.canUse"];
                    if (mediaType == eMedia.IM)
                        return WindowsOptions.Default.Task["InteractionWorkspace.IM.canUse"];
                }
                return false;
            }

            // With an agent, Video and None also count as reachable through the default branch.
            switch (mediaType)
            {
                case eMedia.Voice:
                    return Agent.HasMediaCapacity("voice");
                case eMedia.IM:
                    return Agent.HasMediaCapacity("im");
                case eMedia.Email:
                    return Agent.HasMediaCapacity("email");

                case eMedia.Chat:
                    return Agent.HasMediaCapacity("chat");
                case eMedia.Sms:
                    return Agent.HasMediaCapacity("sms");
                default:
                    // Workitem is always possible
                    return true;
            }
        }


        public virtual ObservableCollection<MediaInfo> GetOnlyListMedia(eMedia mediaType)
        {
            // A new collection holding the same MediaInfo instances, so changes to an entry also
            // show in Medias.
            ObservableCollection<MediaInfo> mediaList = new ObservableCollection<MediaInfo>();
            foreach (MediaInfo m in listMedias)
            {
                if (m.MediaType == mediaType)
                {
                    mediaList.Add(m);
                }
            }
            return mediaList;
        }


        /// <summary>
        /// Clone all the allocated member of this object, used to manipulate a copy of the
        /// original to prevent display breaking when display the tooltip.
        /// </summary>
        /// <param name="destination"></param>
        public void CopyObjectTCContent(ObjectTC destination)
        {
            // Writes fields directly, so no PropertyChanged is raised and the DisplayName side
            // effects do not run. Only media, category, default media, favourite, id, level fields
            // and recent date are copied; Categories, the display name and the other recent fields
            // are left as they are.
            if (destination != null)
            {
                // First the media
                destination.Medias.Clear();
                // Media are rebuilt through AddMedia, so their state resets to Ready and
                // disallowed types are dropped.
                foreach (MediaInfo media in Medias)
                {
                    destination.AddMedia(media.MediaType, media.MediaName, media.Media);
                }
                // The selector is shared with the source, not duplicated.
                destination.category = this.category;
                // The default is the source's own instance, not one of the media just rebuilt on
                // the destination.
                destination.defaultMedia = this.defaultMedia;
                destination.favorite = this.favorite;
                destination.id = this.id;
                destination.levelDbid = this.levelDbid;
                destination.levelType = this.levelType;
                destination.recentDateTime = this.recentDateTime;
            }
        }


        /// <summary>
        /// Merge the Corporate list with the personal category
        /// </summary>
        /// <param name="personalCategory"></param>
        /// <param name="corporateCategories"></param>
        /// <returns></returns>
        public void MergeCategories(string personalCategory, ListCategory corporateCategories)
        {
            // The personal category is stored as non-corporate and becomes the current selection.
            // Corporate entries are only added to the list and are never selected.
            if (!string.IsNullOrEmpty(personalCategory))
            {
                this.SetCategorySelection(personalCategory, false);
            }

            if (corporateCategories != null && corporateCategories.Count > 0)
            {
                foreach (Category cat in corporateCategories)
                    this.Categories.Add(cat);
            }

            
        }


        #endregion
        #region Methods to override

        /// <summary>
        /// Sychronize the primary media on the default for the object inherits 
        /// </summary>
        /// <param name="mediaInfo"></param>
        public virtual void SynchronizedPrimaryMedia(MediaInfo mediaInfo)
        { 
        }
    
        /// <summary>
        /// Gets the object's primary media. This information is used to check if default media is relevant to the step the object participated in.
        /// </summary>
        /// <param name="mediaType"> The most relevant media. If null, "primary" media will be used first. If no exact match, the a media that is reachable by agent will be proposed.</param>
        /// <returns></returns>
        public virtual string GetPrimaryMedia(eMedia mediaType)
        {    
            // Base objects report no primary media, so callers that put the primary first find no
            // match.
            return null;
        }

        #endregion

        #region ToDestroy
        /// <summary>
        /// Clean up member variables, to be called explicitly from the Model that is used to created this object.
        /// </summary>
        public virtual void Destroy()
        {
            IsDestroyed = true;
            //Clean up member variables, necessary to prevent memory leak!
            if (DisplayObject != null) DisplayObject.Release();
        }
#endregion
    }

    /// <summary>
    /// Media in DBEnum is an object so to get all the info we must create a structure that
    /// embed the media type but also the media name.
    /// </summary>
    public class MediaInfo
    {
        /// <summary>
        /// Constructor of the object MediaInfo
        /// </summary>
        /// <param name="mediaName"></param>
        /// <param name="media"></param>
        /// <param name="mediaType"></param>
        public MediaInfo(string mediaName, string media, eMedia mediaType)
        {
            this.MediaName = mediaName;
            this.Media = media;
            this.MediaType = mediaType;
            // Set explicitly, because the DefaultValue attribute below only informs designers and
            // serializers and assigns nothing.
            this.MediaState = MediaStatus.Ready;
        }
        public string MediaName { get; set; }

        public string Media { get; set; }

        public eMedia MediaType { get; set; } 

        #region Tooltip messages
        public string MediaToolTip
        {
            get
            {
                // Only voice and IM get a click hint; other types show an empty tooltip.
                switch(this.MediaType)
                {
                    case eMedia.Voice:
                        return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("TeamCommunicator.TeamCommunicatorView.HyperlinkTooltipClickThisMedia", "ToolTip");
                    case eMedia.IM:
                        return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("TeamCommunicator.TeamCommunicatorView.HyperlinkTooltipClickThisIMMedia", "ToolTip");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Translate labels
        /// </summary>
        public string MediaNameTranslated
        {
            get
            {
                if (String.IsNullOrEmpty(this.MediaName))
                    return "";
                // Only the labels "Phone number:" and "Email address:" are translated, after
                // trimming and in any case. Other names, such as "EmailAddress" or "PhoneNumber"
                // given by AddToMedia, are shown as stored.
                switch (this.MediaName.Trim().ToLower())
                {
                    case "phone number:":
                        return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("TeamCommunicator.TeamCommunicatorView.ContactLabelPhoneNumber", "Text"); 
                    case "email address:":
                        return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("TeamCommunicator.TeamCommunicatorView.ContactLabelEmailAddress", "Text"); 
                }

                return this.MediaName;
            }
        }
        #endregion

        /// <summary>
        ///  Property to store the media state
        /// </summary>
        [DefaultValue(MediaStatus.Ready)]
        public MediaStatus MediaState { get; set; }

        #region Add verification 11/07/11

        public static bool IsStringValidPhoneNumberTeamCommunicator(string phoneNumberStr)
        {
            try
            {
                Regex rx = null;
                // The pattern comes from the options and is compiled on every call. Missing
                // options, an invalid pattern or a null input all give false, the last two through
                // the caught exception.
                if (CoreOptions.Default != null)
                {
                    rx = new Regex(CoreOptions.Default.ExpressionPhoneNumberTeamCommunicator);
                }
                if (rx != null)
                {
                    if (rx.IsMatch(phoneNumberStr))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            { 
            }
            return false;
        }

        /// <summary>
        /// Used by internal TeamCommunicator CTI screen
        /// </summary>
        /// <param name="eMailAddressStr"></param>
        /// <returns></returns>
        public static bool IsStringValidEmailAddress(string eMailAddressStr)
        {
            try
            {
                if (!String.IsNullOrEmpty(eMailAddressStr))
                {
                    System.ComponentModel.DataAnnotations.EmailAddressAttribute at = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();
                    // Surrounding spaces are ignored before validation.
                    return at.IsValid(eMailAddressStr.Trim()); 
                    
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsStringValidEmailAddress(string eMailAddressStr,char[] separators)
        {     
            
            try
            {
                if (!String.IsNullOrEmpty(eMailAddressStr))
                {
                    if(separators != null && separators.Length>0)
                    {
                        string[] arrayEmailAddress = eMailAddressStr.Trim().Split(separators,StringSplitOptions.RemoveEmptyEntries);
                        foreach (string eMailAdr in arrayEmailAddress)
                        {
                            if (!IsStringValidEmailAddress(eMailAdr))
                            {
                                return false;
                            }
                        }
                        return true;
                        
                    }
                    else
                    {
                        return IsStringValidEmailAddress(eMailAddressStr);
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

       
        public static System.Net.Mail.MailAddress GetMailAddressObject(string eMailAddressStr)
        {
            try
            {
                // Returns null rather than throwing when the string cannot be parsed, including
                // null and empty input.
                System.Net.Mail.MailAddress mailAdr = new System.Net.Mail.MailAddress(eMailAddressStr);

                return mailAdr;
            }
            catch (Exception)
            {
                
            }

            return null;
        }
        #endregion
    }

    /// <summary>
    /// Class used to return the presence information of the attached services
    /// </summary>
    public class AgentMediaPresenceInfo
    {
        /// <summary>
        /// The DefaultValue attributes below assign nothing; these assignments are the only initial
        /// values.
        /// </summary>
        public AgentMediaPresenceInfo(string mediaName, IWMediaStatus mediaStatus,string mediaType)
        {
            MediaName = mediaName;
            MediaType = mediaType;
            MediaState = mediaStatus;
            
        }
        /// <summary>
        /// Name of the media
        /// </summary>
        [DefaultValue("")]
        public string MediaName { get; set; }
       
        /// <summary>
        ///  State of the media
        /// </summary>
        [DefaultValue(IWMediaStatus.Ready)]
        public IWMediaStatus? MediaState { get; set; }

        /// <summary>
        /// Type of the media : email , voice , im etc...
        /// </summary>
        [DefaultValue("")]
        public string MediaType { get; set; }  
    }
}
