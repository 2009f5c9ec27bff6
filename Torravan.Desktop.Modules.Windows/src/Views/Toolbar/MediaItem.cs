/*
 * Presents one media channel as a bindable toolbar item by turning the channel's state into a
 * translated status label and into the translated Source and ResourceKey values of a status icon.
 * Assigning Media caches the channel's state and raises a Media change. The item handles that
 * change through its own PropertyChanged event: it fills the name and status properties, then
 * subscribes to change events of the channel and of its state. Later changes to ActionCode,
 * MediaStatus or Dnd, and any change of the language context, recompute the same properties
 * through the static GetStatus, GetLabel and GetLanguageKey helpers. State events raised off the
 * UI thread are re-posted to the application dispatcher before any property is set.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;

using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    /// <summary>
    /// Every derived property is computed from mediaState, so Media must be assigned before state
    /// or language events can produce values.
    /// </summary>
    internal class MediaItem : IMediaItem, INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// The agent status-label
        /// </summary>
        protected string name;
        /// <summary>
        /// Holds the translated channel text built by GetLabel, while the name field above holds
        /// the channel name copied from Media.Name.
        /// </summary>
        protected string statusLabel;
        /// <summary>
        /// The agent status-icon
        /// </summary>
        protected ImageSource imageSource;
        protected ImageSource imageSourceStatus;
        /// <summary>
        /// Translated values of the Source and ResourceKey properties of the current state icon, as
        /// returned by GetStatus; either one is null for a status that GetStatus does not map.
        /// </summary>
        protected string sourceStatus;
        protected string resourceKeyStatus;
        protected string imageSourceMediaKey;
        /// <summary>
        /// Translated once in the constructor; Instance_PropertyChanged does not refresh it when
        /// the language changes.
        /// </summary>
        protected string pendingLabel;
        public event PropertyChangedEventHandler PropertyChanged;

        protected IMedia media;
        protected readonly IUnityContainer container;
        /// <summary>
        /// The state captured when Media was assigned. The recompute paths read this field, while
        /// subscribing and unsubscribing read media.MediaState again.
        /// </summary>
        protected IMediaState mediaState;
        #endregion

        #region cTor

        public MediaItem(IUnityContainer container)
        {
            this.container = container;
            // Because the item listens to its own event, the Media setter starts the initial fill
            // and the subscriptions just by raising a Media change.
            PropertyChanged += Media_PropertyChanged;
            // A weak subscription, so the static language context does not keep the item alive.
            PropertyChangedEventManager.AddHandler(LanguageContext.Instance, new EventHandler<PropertyChangedEventArgs>(Instance_PropertyChanged), string.Empty);
            // Reads the Text property of the key and falls back to "(pending)" when no translation
            // is found.
            PendingLabel = (string)LanguageDictionary.Current.Translate("Windows.ToolbarView.ChannelState.Pending", "Text", "(pending)", typeof(string));
        }
        #endregion

        #region Custom Properties

        /// <summary>
        /// Gets or sets the status label of the agent
        /// </summary>
        /// <value>Agent status label</value>
        public string StatusLabel
        {
            get
            {
                return statusLabel;
            }
            set
            {
                if(statusLabel != value)
                {
                    statusLabel = value;
                    // Only a real change raises a notification; the setters below follow the same
                    // compare-then-notify pattern.
                    OnPropertyChanged("StatusLabel");
                }
            }
        }

        /// <summary>
        /// Gets or sets the status icon of the agent
        /// </summary>
        /// <value>Source of the agents status icon</value>

        public ImageSource ImageSource
        {
            get
            {
                return imageSource;
            }
            set
            {
                if(imageSource != value)
                {
                    imageSource = value;
                    OnPropertyChanged("ImageSource");
                }
            }
        }
        public ImageSource ImageSourceStatus
        {
            get
            {
                return imageSourceStatus;
            }
            set
            {
                if (imageSourceStatus != value)
                {
                    imageSourceStatus = value;
                    OnPropertyChanged("ImageSourceStatus");
                }
            }
        }

        public string SourceStatus
        {
            get
            {
                return sourceStatus;
            }
            set
            {
                if (sourceStatus != value)
                {
                    sourceStatus = value;
                    OnPropertyChanged("SourceStatus");
                }
            }
        }

        public string ResourceKeyStatus
        {
            get
            {
                return resourceKeyStatus;
            }
            set
            {
                if (resourceKeyStatus != value)
                {
                    resourceKeyStatus = value;
                    OnPropertyChanged("ResourceKeyStatus");
                }
            }
        }


        /// <summary>
        /// Gets or sets the status icon of the agent
        /// </summary>
        /// <value>Source of the agents status icon</value>
        public string ImageSourceMediaKey
        {
            get
            {
                return imageSourceMediaKey;
            }
            set
            {
                if(ImageSourceMediaKey != value)
                {
                    imageSourceMediaKey = value;
                    OnPropertyChanged("ImageSourceMediaKey");
                }
            }
        }

        public string Name
        {
            get { return name; }
            // Unlike the other properties, assigning Name raises no PropertyChanged.
            set { name = value; }
        }

        public string PendingLabel
        {
            get
            {
                return pendingLabel;
            }
            // Only this class and derived classes can change the pending text.
            protected set
            {
                if (pendingLabel != value)
                {
                    pendingLabel = value;
                    OnPropertyChanged("PendingLabel");
                }
            }
        }

        #endregion

        #region Office Integration


        public IMedia Media
        {
            get
            {
                return media;
            }
            set
            {
                if (media != value)
                {
                    media = value;
                    // The state is cached before notifying, because Media_PropertyChanged runs
                    // synchronously inside OnPropertyChanged and must already see the new state.
                    mediaState = media.MediaState;
                    OnPropertyChanged("Media");
                }
            }
        }


        #endregion
        #region helpers
        /// <summary>
        /// Fires the property changed event.
        /// </summary>
        /// <param name="info">The info.</param>
        protected void OnPropertyChanged(string info)
        {
            // Verify handler not null
            if(PropertyChanged != null)
            {
                // Fire the event
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region Core-EventHandling

        private void Media_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // All other property names pass through, including the item's own StatusLabel and
            // SourceStatus changes raised below.
            if("Media".Equals(e.PropertyName))
            {
                StatusLabel = GetLabel(mediaState);

                // Name is copied once here and is kept current afterwards by
                // media_PropertyChanged; both casts below require the channel and its state to
                // implement INotifyPropertyChanged.
                Name = media.Name;

                SourceStatus = GetStatus(mediaState, "Source");                
                ResourceKeyStatus = GetStatus(mediaState, "ResourceKey");

                StatusLabel = GetLabel(mediaState);

                ((INotifyPropertyChanged)(media.MediaState)).PropertyChanged += MediaState_PropertyChanged;
                ((INotifyPropertyChanged)media).PropertyChanged += media_PropertyChanged;
            }
        }

        private void MediaState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Without a running WPF application there is no dispatcher to marshal to, so the event
            // is dropped.
            if (Application.Current == null)
            {
                return;
            }
            if ((Application.Current.Dispatcher != null) && !Application.Current.Dispatcher.CheckAccess())
            {
                // Re-queues this same handler on the UI thread at Send priority with the original
                // sender and arguments, then returns so that no property is set from the calling
                // thread.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(MediaState_PropertyChanged), sender, new object[] { e });
                return;
            }

                // Only these three state properties affect the icon and the label; every other
                // name is ignored.
                switch (e.PropertyName)
                {
                    case "ActionCode":
                    case "MediaStatus":
                    case "Dnd":
                        {
                                SourceStatus = GetStatus(mediaState, "Source");
                                ResourceKeyStatus = GetStatus(mediaState, "ResourceKey");

                                StatusLabel = GetLabel(mediaState);
                        }
                        break;


                }

        }


        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
                // The weak handler was registered with an empty property name, so any change of
                // the language context lands here and re-translates the label and icon values.
                StatusLabel = GetLabel(mediaState);

                SourceStatus = GetStatus(mediaState, "Source");
                ResourceKeyStatus = GetStatus(mediaState, "ResourceKey");

        }

        private void media_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("Name".Equals(e.PropertyName))
            {
                Name = Media.Name;
            }
        }


        /// <summary>
        /// The resource argument names the translated property to read, such as "Source" or
        /// "ResourceKey", so one call yields one icon attribute. For example, Ready with DND off
        /// yields the Ready entry, while Ready with DND on yields the DoNotDisturb entry.
        /// </summary>
        protected static string GetStatus(IMediaState state, string resource)
        {
            // Stays null for any status the switch does not list, unless do-not-disturb applies.
            string key = null;

            if(!state.IsActive)
            {
                return LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.OutOfService", resource);
            }

            switch (state.State)
            {
                case Status.OutOfService:
                case Status.Unknown:
                    key = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.OutOfService", resource);
                    break;

                case Status.Logout:
                    key = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.LoggedOff", resource);
                    break;

                case Status.Ready:
                    key = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready", resource);
                    break;

                case Status.NotReady:
                    key = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", resource);
                    break;

                // Shares the NotReady icon; only the label tells the two apart, through GetLabel's
                // action-code formatting.
                case Status.NotReadyActionCode:
                    key = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", resource);
                    break;

                case Status.NotReadyAfterCallWork:
                    key = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork", resource);
                    break;
                
                case Status.PartialReady:
                    key = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.PartiallyReady", resource);
                    break;

            }


            // Do-not-disturb replaces every active-state icon except Logout, including the
            // out-of-service icon for OutOfService and Unknown. An inactive state returns earlier,
            // so it never shows the do-not-disturb icon.
            if (DndStatus.DndOn.Equals(state.DndStatus) && !Status.Logout.Equals(state.State))
            {
                key = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb", resource);
            }
            
            return key; 
        }

        /// <summary>
        /// Picks the text key from GetLanguageKey and formats it with one argument. For
        /// NotReadyActionCode that argument is the formatted action code; for every other status it
        /// is the raw ActionCode.
        /// </summary>
        protected static string GetLabel(IMediaState state)
        {
            if(Status.NotReadyActionCode.Equals(state.State))
            {
                // The formatter is resolved from the global container for each call, fed the raw
                // code, and released once its string has been read.
                var formattedActionCode = ContainerAccessPoint.Container.Resolve<IFormattedCfgActionCode>();
                formattedActionCode.Name = state.ActionCode;
                var formattedCode = formattedActionCode.FormattedString;
                formattedActionCode.Release();

                return LanguageDictionary.Current.TranslateFormat(GetLanguageKey(state), "Text", formattedCode);
            }
            return LanguageDictionary.Current.TranslateFormat(GetLanguageKey(state), "Text", state.ActionCode);
        }

        /// <summary>
        /// The checks run in a fixed order, so earlier ones win. For example, OutOfService with DND
        /// on gives "State.Channel.OutOfService" here, while GetStatus shows the DoNotDisturb icon
        /// for the same state.
        /// </summary>
        protected static string GetLanguageKey(IMediaState state)
        {
            if(!state.IsActive)
            {
                return "State.Channel.PassiveDRSite";
            }

            if (Status.OutOfService.Equals(state.State) || Status.Unknown.Equals(state.State))
            {
                return "State.Channel.OutOfService";
            }

            // Logout is the only status that keeps its own text under DND, through a separate
            // LogOffDnd key; this matches GetStatus, which keeps the LoggedOff icon.
            if (Status.Logout.Equals(state.State))
            {
                if (DndStatus.DndOn.Equals(state.DndStatus))
                {
                    return "State.Channel.LogOffDnd";
                }
                return "State.Channel.LogOff";
            }

            // From here on DND hides the status. For example, NotReadyAfterCallWork with DND on
            // gives "State.Channel.Dnd".
            if (DndStatus.DndOn.Equals(state.DndStatus))
            {
                return "State.Channel.Dnd";
            }

            switch (state.State)
            {
                case Status.Ready:
                    return "State.Channel.Ready";

                case Status.NotReady:
                    return "State.Channel.NotReady";

                case Status.NotReadyActionCode:
                    return "State.Channel.NotReadyActionCode";

                case Status.NotReadyAfterCallWork:
                    return "State.Channel.AfterCallWork";

                case Status.PartialReady:
                    return "State.Channel.PartiallyReady";

                // Statuses that are not listed get an empty key.
                default:
                    return "";
            }
        }

        #endregion

        /// <summary>
        /// Detaches the handlers added to this item, the channel and the channel's current state.
        /// </summary>
        ~MediaItem()
        {
            // Runs on the finalizer thread once the item is unreachable. The null check covers
            // items whose Media was never assigned.
            PropertyChanged -= Media_PropertyChanged;

            if (media != null)
            {
                ((INotifyPropertyChanged)(media)).PropertyChanged -= media_PropertyChanged;
                ((INotifyPropertyChanged)(media.MediaState)).PropertyChanged -= MediaState_PropertyChanged;
            }
        }
    }
}
