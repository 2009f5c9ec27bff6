/*
 * Presents the state of one media channel to the UI as bindable, localized values. Assigning Media
 * fetches its information section and state, computes the forward label and raises MediaState. The
 * item's own handler for that name fills in the status image keys, labels, tooltip and name, and
 * then subscribes to change events on the media and on its state. Later state changes are
 * marshalled onto the WPF dispatcher and recompute the same values. A language change
 * re-translates them, and the finalizer removes the subscriptions. Child items stand for bundled
 * sub-channels, and their Ready states feed the partial-ready tooltip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core;
using System.Reflection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
    /// <summary>
    /// Most setters raise PropertyChanged only when the value actually differs, so recomputing
    /// every value after an event notifies bindings just for the values that changed.
    /// </summary>
    internal class MediaStatusItem : IMediaStatusItem
    {
        #region Fields

        private string name;
        private string statusLabel;
        private ImageSource imageSource;
        private ImageSource imageSourceStatus;
        protected string sourceStatus;
        protected string resourceKeyStatus;
        protected string imageSourceMediaKey;
        private string dndLabel;
        private string forwardValue;
        /// <summary>
        /// Captured in the Media setter and read by every status, label and tooltip calculation
        /// below.
        /// </summary>
        protected IMediaState mediaState;
        protected IMedia media;
        private IMediaInformationManager mediaInformationManager;
        /// <summary>
        /// Starts empty and is filled by other code through Child. Each child's own Media and state
        /// are read when the tooltip is built.
        /// </summary>
        private IList<IMediaStatusItem> child;
        protected readonly IUnityContainer container;
        private ObservableCollection<Infrastructure.Events.MediaInformation> information;
        private bool isVisibleChild;
        private string childStatusTooltipLabel;
        #endregion

        public MediaStatusItem(IMediaInformationManager mediaInformationManager, IUnityContainer container)
        {
            this.container = container;
            // Subscribing to its own event lets the Media setter start the full status computation
            // simply by raising MediaState.
            this.PropertyChanged += new PropertyChangedEventHandler(MediaStatusItem_PropertyChanged);
            // This goes through the WPF weak-event manager, so the global language context does
            // not keep this item alive. The empty property name means that every property change
            // on the context is delivered.
            PropertyChangedEventManager.AddHandler(LanguageContext.Instance, new EventHandler<PropertyChangedEventArgs>(Instance_PropertyChanged), string.Empty);
            child = new List<IMediaStatusItem>();
            this.mediaInformationManager = mediaInformationManager;
        }

        #region Properties

        public IList<IMediaStatusItem> Child
        {
            get { return child; }
        }

        public IMedia Media
        {
            set
            {
                // Assigning the media that is already set does nothing, so no subscriptions or
                // recomputations are repeated for it.
                if (media != value)
                {
                    media = value;
                    // The manager returns the information section kept for this media, creating
                    // one if needed, and the Information setter raises the change for bindings.
                    this.Information = mediaInformationManager.GetOrCreateSection(media);
                    mediaState = media.MediaState;
                    
                    // IsCapableForward inspects Media through reflection, so it must run after the
                    // field above has been assigned.
                    if (IsCapableForward)
                    {
                        this.Forward = GetLabelForward(media);
                    }
                    else
                    {
                        this.Forward = "";
                    }
                    // MediaState is not a property of this class. Raising it triggers
                    // MediaStatusItem_PropertyChanged, which finishes the setup.
                    OnPropertyChanged("MediaState");
                }
            }
            get
            {
                return media;
            }
        }

        public ImageSource ImageSourceStatus
        {
            set
            {
                if (imageSourceStatus != value)
                {
                    imageSourceStatus = value;
                    OnPropertyChanged("ImageSourceStatus");
                }
            }
            get
            {
                return imageSourceStatus;
            }
        }

        public ImageSource ImageSource
        {
            set
            {
                if (imageSource != value)
                {
                    imageSource = value;
                    OnPropertyChanged("ImageSource");
                }
            }
            get
            {
                return imageSource;
            }
        }

        public string SourceStatus
        {
            set
            {
                if (sourceStatus != value)
                {
                    sourceStatus = value;
                    OnPropertyChanged("SourceStatus");
                }
            }
            get { return sourceStatus; }
        }

        public string ResourceKeyStatus
        {
            set
            {
                if (resourceKeyStatus != value)
                {
                    resourceKeyStatus = value;
                    OnPropertyChanged("ResourceKeyStatus");
                }
            }
            get { return resourceKeyStatus; }
        }

        public string ImageSourceMediaKey
        {
            set
            {
                if (ImageSourceMediaKey != value)
                {
                    imageSourceMediaKey = value;
                    OnPropertyChanged("ImageSourceMediaKey");
                }
            }
            get { return imageSourceMediaKey; }
        }

        public string Name
        {
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
            get { return name; }
        }

        public string StatusLabel
        {
            set
            {
                if (statusLabel != value)
                {
                    statusLabel = value;
                    OnPropertyChanged("StatusLabel");
                }
            }
            get { return statusLabel; }
        }

        public string DndLabel
        {
            set
            {
                if (dndLabel != value)
                {
                    dndLabel = value;
                    OnPropertyChanged("DndLabel");
                }
            }
            get { return dndLabel; }
        }

        public string Forward
        {
            set
            {
                if (forwardValue != value)
                {
                    forwardValue = value;
                    OnPropertyChanged("Forward");
                }
            }
            get { return forwardValue; }
        }

        /// <summary>
        /// An optional IsItCapableForward property is read by reflection, so media types without it
        /// count as not capable. A getter that throws, or that returns null, also yields false,
        /// because the exception is swallowed.
        /// </summary>
        public bool IsCapableForward
        {
            get
            {
                bool result = false;
                PropertyInfo property = Media.GetType().GetProperty("IsItCapableForward");
                if (property != null)
                {
                    try
                    {
                        result = (bool)property.GetValue(Media, null);
                    }
                    catch
                    { }
                }
                return result;
            }
        }

        public ObservableCollection<Infrastructure.Events.MediaInformation> Information
        {
            set
            {
                if (information != value)
                {
                    information = value;
                    OnPropertyChanged("Information");
                }
            }
            get
            {
                return information;
            }
        }

        /// <summary>
        /// These two getters have no backing field. They read Media directly, which is why the
        /// state handler raises them by hand.
        /// </summary>
        public bool IsPossibleLogOff
        {
            get
            {
                return !Media.IsLogOff;
            }
        }

        public bool IsPossibleLogOn
        {
            get
            {
                return Media.IsPossibleLogOn;
            }
        }

        public bool IsVisibleChild
        {
            get
            {
                return isVisibleChild;
            }
            private set
            {
                // The value changes only while the ChannelBundleSplitEnable option is on. When it
                // is off, IsVisibleChild keeps its last value, which is false from construction.
                if (CoreOptions.Default.ChannelBundleSplitEnable && value != isVisibleChild)
                {
                    isVisibleChild = value;
                    OnPropertyChanged("IsVisibleChild");
                }
            }
        }

        public string ChildStatusTooltipLabel
        {
            get { return childStatusTooltipLabel; }
            set
            {
                if (childStatusTooltipLabel != value)
                {
                    childStatusTooltipLabel = value;
                    OnPropertyChanged("ChildStatusTooltipLabel");
                }
            }
        }
        #endregion

        #region "INotifyPropertyChanged Members"

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
                
        #region Private Methods

        /// <summary>
        /// This handler sees every property this item raises, but it acts only on MediaState, which
        /// the Media setter raises.
        /// </summary>
        private void MediaStatusItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("MediaState".Equals(e.PropertyName))
            {
                SourceStatus = this.GetStatus(this.mediaState, "Source");
                ResourceKeyStatus = this.GetStatus(this.mediaState, "ResourceKey");
                StatusLabel = MediaStatusItem.GetLabel(this.mediaState);
                ChildStatusTooltipLabel = this.GetBundleConditionallyReadyStatusTooltipLabel(this.mediaState);
                DndLabel = MediaStatusItem.GetDndStatus(this.mediaState.DndStatus);
                // Name is copied from the media here, and later renames arrive through
                // media_PropertyChanged.
                Name = media.Name;

                ((INotifyPropertyChanged)media.MediaState).PropertyChanged +=new PropertyChangedEventHandler(MediaState_PropertyChanged);
                ((INotifyPropertyChanged)media).PropertyChanged += new PropertyChangedEventHandler(media_PropertyChanged);
            }
        }

        /// <summary>
        /// Only Name and Forward changes on the media are tracked. Other media properties are
        /// ignored here.
        /// </summary>
        void media_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("Name".Equals(e.PropertyName))
            {
                Name = Media.Name;
            }
            else if ("Forward".Equals(e.PropertyName))
            {
                if (IsCapableForward)
                {
                    Forward = GetLabelForward(media);
                }
                else
                {
                    Forward = "";
                }
            }
        }

        private void MediaState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Without a running WPF application there is no dispatcher to marshal to, so the
            // change is dropped.
            if (System.Windows.Application.Current == null)
                return;

            if (System.Windows.Application.Current.Dispatcher != null)
            {
                // State events can arrive on another thread. The handler then re-posts itself to
                // the UI thread at Send priority and returns, so whenever a dispatcher exists the
                // bound values are set on its thread.
                if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                        new PropertyChangedEventHandler(MediaState_PropertyChanged), sender, e);
                    return;
                }
            }

            // Only these three state properties start a recompute. It performs the same steps as
            // the initial setup, adds the forward label and refreshes the log-on and log-off
            // availability.
            if ("ActionCode".Equals(e.PropertyName) ||
                "MediaStatus".Equals(e.PropertyName) ||
                "Dnd".Equals(e.PropertyName))
            {
                SourceStatus = this.GetStatus(this.mediaState, "Source");
                ResourceKeyStatus = this.GetStatus(this.mediaState, "ResourceKey");
                StatusLabel = MediaStatusItem.GetLabel(this.mediaState);
                ChildStatusTooltipLabel = this.GetBundleConditionallyReadyStatusTooltipLabel(this.mediaState);
                DndLabel = MediaStatusItem.GetDndStatus(this.mediaState.DndStatus);

                // The forward text is recomputed too, because IsCapableForward is evaluated again
                // on every read.
                if (IsCapableForward)
                {
                    Forward = GetLabelForward(media);
                }
                else
                {
                    Forward = "";
                }


                OnPropertyChanged("IsPossibleLogOff");
                OnPropertyChanged("IsPossibleLogOn");
            }
        }

        /// <summary>
        /// Any change on the language context re-translates the status label, tooltip, forward text
        /// and image values, using the current mediaState.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            StatusLabel = MediaStatusItem.GetLabel(mediaState);
            ChildStatusTooltipLabel = this.GetBundleConditionallyReadyStatusTooltipLabel(this.mediaState);

            if (IsCapableForward)
            {
                Forward = GetLabelForward(media);
            }
            else
            {
                Forward = "";
            }

            SourceStatus = GetStatus(mediaState, "Source");
            ResourceKeyStatus = GetStatus(mediaState, "ResourceKey");
        }


        /// <summary>
        /// Removal works with new delegate instances because delegates compare equal by target and
        /// method. The media handlers are removed only when a media was set.
        /// </summary>
        ~MediaStatusItem()
        {
            this.PropertyChanged -= new PropertyChangedEventHandler(MediaStatusItem_PropertyChanged);
            if (media != null)
            {
                ((INotifyPropertyChanged)media.MediaState).PropertyChanged -= new PropertyChangedEventHandler(MediaState_PropertyChanged);
                ((INotifyPropertyChanged)media).PropertyChanged -= new PropertyChangedEventHandler(media_PropertyChanged);
            }
        }

        /// <summary>
        /// Maps the DND state to the key Unknown, On or Off and translates it with the String
        /// resource. Any other value leaves the key empty; for example, DndOn gives the translation
        /// of "On".
        /// </summary>
        protected static string GetDndStatus(Torravan.Desktop.Modules.Core.Model.Agents.DndStatus state)
        {
            string result = "";
            switch (state)
            {
                case DndStatus.Unknown:
                    result = "Unknown";
                    break;
                case DndStatus.DndOn:
                    result = "On";
                    break;
                case DndStatus.DndOff:
                    result = "Off";
                    break;
            }
            return Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, result, "String", "");
        }

        /// <summary>
        /// Returns the translated image value for the state, and resource selects which one, Source
        /// or ResourceKey in this class. IsVisibleChild is updated as a side effect, so each call
        /// can also raise that property.
        /// </summary>
        protected string GetStatus(IMediaState state, string resource)
        {
            // An inactive state shows as out of service and returns before IsVisibleChild is
            // touched.
            if(!state.IsActive)
                return LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.OutOfService", resource);

            string result = null;

            switch (state.State)
            {
                case Status.Unknown:
                case Status.OutOfService:
                    result = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.OutOfService", resource);
                    break;
                case Status.Logout:
                    result = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.LoggedOff", resource);
                    break;
                case Status.Ready:
                    result = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready", resource);
                    break;
                case Status.NotReady:
                    result = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", resource);
                    break;
                // Not ready with an action code uses the same image as plain not ready.
                case Status.NotReadyActionCode:
                    result = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", resource);
                    break;
                case Status.NotReadyAfterCallWork:
                    result = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork", resource);
                    break;
                case Status.PartialReady:
                    result = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.PartiallyReady", resource);
                    break;
            }
            // Children become visible only for a partially ready bundle. Every other state hides
            // them, unless the option in the setter blocks the change.
            if (state.State == Status.PartialReady)
            {
                IsVisibleChild = true;
            }
            else
            {
                IsVisibleChild = false;
            }
            // DND overrides the image for every active state except logged off, and it hides the
            // children. Example: PartialReady with DndOn first sets IsVisibleChild to true, then
            // to false, and returns the DoNotDisturb image.
            if (DndStatus.DndOn.Equals(state.DndStatus) && !Status.Logout.Equals(state.State))
            {
                result = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb", resource);
                IsVisibleChild = false;
            }
            return result;
        }

        /// <summary>
        /// An empty or missing forward target gives the no-forward text. Otherwise the target is
        /// formatted into the activate-forward text, so "1234" appears inside that sentence.
        /// </summary>
        protected string GetLabelForward(IMedia theMedia)
        {
            string forward = GetForward(theMedia);
            if (string.IsNullOrEmpty(forward))
            {
                return LanguageDictionary.Current.Translate<string>
                    ("Windows.PlaceStatusView.NoActivateForward", "Text");
            }
            return Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, "Windows.PlaceStatusView.ActivateForward", "Text", forward);
        }

        /// <summary>
        /// An optional Forward property is read by reflection. A media type without it yields an
        /// empty string, and a non-string value yields null; both lead to the no-forward text.
        /// </summary>
        private string GetForward(IMedia media)
        {
            var forward = "";
            var forwardPropertyInfo = media.GetType().GetProperty("Forward");
            if (forwardPropertyInfo != null)
            {
                forward = forwardPropertyInfo.GetValue(media, null) as string;
            }
            return forward;
        }

        /// <summary>
        /// Lists the child channels that are Ready, but only while this item is PartialReady and
        /// has children. In any other case, or when no ready child has a translated name, the
        /// result is null. Each child's name comes from a key that ends with the child's first
        /// media capacity.
        /// </summary>
        private string GetBundleConditionallyReadyStatusTooltipLabel(IMediaState state)
        {
            var builder = new System.Text.StringBuilder();
            try
            {
                if (this.Child.Count > 0 && state.State == Status.PartialReady)
                {
                    var readyChildMediaDisplayNames = new List<string>();
                    foreach (var child in this.Child)
                    {
                        if (child.Media.MediaState.State == Status.Ready)
                        {
                            var language_key = string.Format("Windows.PlaceStatusView.Child.Ready.{0}", child.Media.MediaCapacities[0]);
                            var readyChildMediaDisplayName = Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, language_key, "ToolTipStatus", null);
                            if (!string.IsNullOrEmpty(readyChildMediaDisplayName))
                            {
                                readyChildMediaDisplayNames.Add(readyChildMediaDisplayName);
                            }
                        }
                    }

                    // One ready child uses the singular text. Two or more use the plural text,
                    // once per child, separated by line breaks; for example, children A Ready, B
                    // NotReady and C Ready give two lines. Zero names leave the builder empty, so
                    // the result is null.
                    if (readyChildMediaDisplayNames.Count == 1)
                    {
                        var tooltipValue = Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, "Windows.PlaceStatusView.Child.Ready", "ToolTipStatus", readyChildMediaDisplayNames[0]);
                        builder.Append(tooltipValue);
                    }
                    else
                    {
                        // The first value is already written. When we write the other values, we prefix them with a line break.
                        foreach (var readyChildMediaDisplayName in readyChildMediaDisplayNames)
                        {
                            var tooltipValue = Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, "Windows.PlaceStatusView.Children.Ready", "ToolTipStatus", readyChildMediaDisplayName);
                            if (builder.Length == 0)
                            {
                                builder.Append(tooltipValue);
                            }
                            else
                            {
                                builder.AppendLine();
                                builder.Append(tooltipValue);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a child without capacities for index 0, gives a null
                // tooltip instead of passing the exception on.
                System.Console.WriteLine("GetStatusTooltipLabel, Exception", ex.StackTrace);
                return null;
            }

            if (builder.Length == 0)
            {
                return null;
            }
            else
            {
                return builder.ToString();
            }
        }

        /// <summary>
        /// Formats the state's language key with the action code as its argument. For
        /// NotReadyActionCode, the raw code is first turned into a display string by a formatter
        /// resolved from the global container, which is released after use.
        /// </summary>
        protected static string GetLabel(IMediaState state)
        {
            if (state.State == Status.NotReadyActionCode)
            {
                var cfgActionCode = ContainerAccessPoint.Container.Resolve<IFormattedCfgActionCode>();
                cfgActionCode.Name = state.ActionCode;
                var label = cfgActionCode.FormattedString;
                cfgActionCode.Release();
                return Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, MediaStatusItem.GetLanguageKey(state), "Text", label);
            }
            else
            {
                return Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, MediaStatusItem.GetLanguageKey(state), "Text", state.ActionCode);
            }
        }

        /// <summary>
        /// The checks run in priority order: inactive, then out of service or unknown, then logged
        /// off with or without DND, then DND, then the plain state. So DND on a Ready channel gives
        /// State.Channel.Dnd, and on a logged-off channel gives State.Channel.LogOffDnd.
        /// </summary>
        protected static string GetLanguageKey(IMediaState state)
        {
            if (!state.IsActive)
            {
                return "State.Channel.PassiveDRSite";
            }
            if (Status.OutOfService.Equals(state.State) || Status.Unknown.Equals(state.State))
            {
                return "State.Channel.OutOfService";
            }
            if (Status.Logout.Equals(state.State))
            {
                if (DndStatus.DndOn.Equals(state.DndStatus))
                {
                    return "State.Channel.LogOffDnd";
                }
                return "State.Channel.LogOff";
            }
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
                // Any state not listed yields an empty key, which is then passed on for
                // translation unchanged.
                default:
                    return "";
            }
        }
        #endregion
    }
}
