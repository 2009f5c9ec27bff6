/*
 * Keeps an observable list of media status items for the agent's place and lets the user change
 * each channel's state from context menus. The list is rebuilt by clearing and refilling it
 * whenever the agent's place, the place's media list, or a voice medium's "DR" property changes.
 * SetContextMenu and SetForwardContextMenu fill a menu supplied by the view with entries wired to
 * this class's commands, using the clicked status item as the command parameter. State-change
 * handlers run the media call on a new thread. Forward and cancel-forward handlers open modal
 * dialogs through the view manager. Header is translated again when the language context's Culture
 * or Dictionary changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Microsoft.Practices.Composite.Wpf.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus.Forward;
using Tomers.WPF.Localization;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Desktop.Modules.Windows.Views.Login.MediaInformation;

using Torravan.Desktop.WPFCommon;



namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
    /// <summary>
    /// Represent the view-model for a PlaceStatusView
    /// </summary>
    internal class PlaceStatusViewModel : IPlaceStatusViewModel, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Resolves a new IMediaStatusItem for every row on each rebuild, an IMediaExtension by
        /// media type name for row images, and an IFormattedCfgActionCode for every not-ready
        /// action-code menu entry.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        /// <summary>
        /// Passed to WindowsOptions.Default.MyChannelCommandMenu in SetContextMenu. The array that
        /// call returns, not this one directly, decides which entries the channel menu gets and in
        /// what order.
        /// </summary>
        private static readonly string[] defaultCommands = { StateMenuCommand.ReadyCommand, StateMenuCommand.NotReadyCommand, StateMenuCommand.NotReadyReasonCommand, StateMenuCommand.AfterCallWorkCommand, StateMenuCommand.DndCommand, StateMenuCommand.LogOnCommand, StateMenuCommand.LogOffCommand };

        private readonly IAgent agent;
        private readonly IViewManager viewManager;
        /// <summary>
        /// Assigned once in the constructor and never replaced; rebuilds clear and refill this same
        /// instance, so views bound to MediaStatusItemList keep a valid reference.
        /// </summary>
        private ObservableCollection<IMediaStatusItem> mediaStatusItemList = null;


        /// <summary>
        /// All commands below are created once in the constructor with an execute handler only. The
        /// menu builders set IsEnabled on each menu item themselves rather than relying on a
        /// can-execute check.
        /// </summary>
        private DelegateCommand<Object> mediaLogOnCommand = null;
        private DelegateCommand<Object> mediaLogOffCommand = null;
        private DelegateCommand<Object> mediaStatusReadyCommand = null;
        private DelegateCommand<Object> mediaStatusNotReadyCommand = null;
        private DelegateCommand<Object> mediaStatusNotReadyActionCodeCommand = null;
        private DelegateCommand<Object> mediaStatusDndOnCommand = null;
        private DelegateCommand<Object> mediaStatusDndOffCommand = null;
        private DelegateCommand<Object> mediaStatusNotReadyAfterCallWorkCommand = null;
        private DelegateCommand<Object> mediaForwardCommand = null;
        private DelegateCommand<Object> mediaCancelForwardCommand = null;
        #endregion

        #region Constructors / Destructor
        /// <summary>
        /// Order matters: the item list must exist before GetMediaStatusItem adds to it, and
        /// agent.Place must already be non-null because its ListOfMedia is subscribed and
        /// enumerated here.
        /// </summary>
        public PlaceStatusViewModel(IAgent agent, IUnityContainer container, ILogger log, IViewManager viewManager)
        {
            this.agent = agent;
            this.container = container;
            this.log = this.log = log.CreateChildLogger("PlaceStatusViewModel");
            this.log.Debug("PlaceStatusViewModel()");
            this.viewManager = viewManager;
            mediaLogOnCommand = new DelegateCommand<Object>(MediaLogOnCommandHandler);
            mediaLogOffCommand = new DelegateCommand<Object>(MediaLogOffCommandHandler);
            mediaStatusReadyCommand = new DelegateCommand<object>(MediaStatusReadyCommandHandler);
            mediaStatusNotReadyCommand = new DelegateCommand<object>(MediaStatusNotReadyCommandHandler);
            mediaStatusNotReadyActionCodeCommand = new DelegateCommand<object>(MediaStatusNotReadyActionCodeCommandHandler);
            mediaStatusDndOnCommand = new DelegateCommand<object>(MediaStatusDndOnCommandHandler);
            mediaStatusDndOffCommand = new DelegateCommand<object>(MediaStatusDndOffCommandHandler);
            mediaStatusNotReadyAfterCallWorkCommand = new DelegateCommand<object>(MediaStatusNotReadyAfterCallWorkCommandHandler);
            mediaForwardCommand = new DelegateCommand<object>(MediaForwardCommandCommandHandler);
            mediaCancelForwardCommand = new DelegateCommand<object>(MediaCancelForwardCommandCommandHandler);
           
            // Created before the subscriptions and the first fill below, since every handler that
            // follows writes into it.
            mediaStatusItemList = new DispatchedObservableCollection<IMediaStatusItem>();
            
            ((INotifyPropertyChanged)agent).PropertyChanged += Agent_PropertyChanged;
            // Any change to the place's media list triggers a full rebuild through
            // ListOfMedia_CollectionChanged.
            agent.Place.ListOfMedia.CollectionChanged += ListOfMedia_CollectionChanged;
                                    
            // Fills the list with the media present now. Later changes arrive through the handlers
            // subscribed above.
            GetMediaStatusItem();
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            // Sets Header once at construction. Afterwards it is refreshed only by language
            // context changes.
            InitHeader();
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor from the agent, from the media list of
        /// the place the agent holds at this moment, and from the language context.
        /// </summary>
        ~PlaceStatusViewModel()
        {
            ((INotifyPropertyChanged)agent).PropertyChanged -= Agent_PropertyChanged;
            agent.Place.ListOfMedia.CollectionChanged -= ListOfMedia_CollectionChanged;
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Reacts only to the "Culture" and "Dictionary" property names. Any other language context
        /// change leaves Header as it is.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                InitHeader();
            }
        }

        /// <summary>
        /// When the agent reports a new non-null Place, subscribes to that place's media list and
        /// rebuilds through UpdateMediaList, which moves the work to the dispatcher thread. A
        /// "Place" change to null does nothing.
        /// </summary>
        void Agent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("Place".Equals(e.PropertyName) && agent.Place != null)
            {
                agent.Place.ListOfMedia.CollectionChanged += ListOfMedia_CollectionChanged;
                UpdateMediaList();
            }
        }

        /// <summary>
        /// Ignores what the event args say changed. Any add, remove or reset clears every row and
        /// rebuilds from the whole media list on the thread that raised the event.
        /// </summary>
        void ListOfMedia_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            mediaStatusItemList.Clear();
            GetMediaStatusItem();
        }

        /// <summary>
        /// Goes through the private Header setter so that PropertyChanged fires and bound views
        /// pick up the new text.
        /// </summary>
        private void InitHeader()
        {
            Header = LanguageDictionary.Current.Translate<string>("Windows.PlaceStatusView.Header", "Header");
        }
        #endregion

        #region IPresenter Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given property name. It does nothing when no handler is
        /// attached.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the agent for the <see cref="PlaceStatusView"/>.
        /// </summary>
        /// <value>The agent.</value>
        public IAgent Agent
        {
            get
            {
                return agent;
            }
        }

        /// <summary>
        /// Backing field for Header. It stays null until InitHeader runs at the end of the
        /// constructor.
        /// </summary>
        private string header;
        public string Header
        {
            get { return header; }
            // The setter is private, so only InitHeader changes the header.
            private set { header = value; OnPropertyChanged("Header"); }
        }

        public ICommand MediaLogOnCommand
        {
            get
            {
                return mediaLogOnCommand;
            }
        }

        public ICommand MediaLogOffCommand
        {
            get
            {
                return mediaLogOffCommand;
            }
        }

        public ICommand MediaStatusReadyCommand
        {
            get
            {
                return mediaStatusReadyCommand;
            }
        }

        public ICommand MediaStatusNotReadyCommand
        {
            get
            {
                return mediaStatusNotReadyCommand;
            }
        }

        public ICommand MediaStatusNotReadyActionCodeCommand
        {
            get
            {
                return mediaStatusNotReadyActionCodeCommand;
            }
        }

        public ICommand MediaStatusDndOnCommand
        {
            get
            {
                return mediaStatusDndOnCommand;
            }
        }

        public ICommand MediaStatusDndOffCommand
        {
            get
            {
                return mediaStatusDndOffCommand;
            }
        }

        public ICommand MediaStatusNotReadyAfterCallWorkCommand
        {
            get
            {
                return mediaStatusNotReadyAfterCallWorkCommand;
            }
        }

        public ICommand MediaForwardCommand
        {
            get
            {
                return mediaForwardCommand;
            }
        }

        public ICommand MediaCancelForwardCommand
        {
            get
            {
                return mediaCancelForwardCommand;
            }
        }

        /// <summary>
        /// Returns the same collection instance for the lifetime of the object. Consumers see
        /// rebuilds as a Clear followed by Adds.
        /// </summary>
        public ObservableCollection<IMediaStatusItem> MediaStatusItemList
        {
            get
            {
                return mediaStatusItemList;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Leaves the menu untouched when the parameter is not an IMediaStatusItem, the menu is
        /// null, or the item's media state is not active. Otherwise it clears the menu, then walks
        /// the configured command names in order, comparing each case-insensitively against the
        /// known commands. A name that matches none is skipped, and a name that appears twice adds
        /// its entry twice.
        /// </summary>
        public void SetContextMenu(System.Windows.Controls.ContextMenu contextMenu, object parameter)
        {
            IMediaStatusItem item = parameter as IMediaStatusItem;
            if (item == null || contextMenu == null || item.Media.MediaState.IsActive == false)
            {
                return;
            }

            // One binding is shared by every icon. Each SetBinding creates its own expression, and
            // the FindAncestor source resolves to the icon's own MenuItem, so each image's
            // MagicMode follows that item's IsHighlighted through MagicModeConverter.
            Binding highlightBinding = new Binding("IsHighlighted");
            highlightBinding.Converter = new MagicModeConverter();
            highlightBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(MenuItem), 1);

            // Clearing first means opening the menu again replaces the earlier entries instead of
            // adding to them.
            contextMenu.Items.Clear();

            // The order of this array is the order in which entries are added to the menu.
            string[] myChannelCommandMenu = WindowsOptions.Default.MyChannelCommandMenu(defaultCommands);

            foreach (string stateCommand in myChannelCommandMenu)
            {
                IWMenuItem menuItem = null;
                MagicImage menuImage = null;

                //=================================================
                // READY
                //=================================================
                if (StateMenuCommand.ReadyCommand.Equals(stateCommand, StringComparison.OrdinalIgnoreCase))
                {
                    menuItem = new IWMenuItem();
                    menuItem.Command = mediaStatusReadyCommand;
                    menuItem.CommandParameter = parameter;
                    menuItem.Header = LanguageDictionary.Current.TranslateFormat("State.Channel.Ready", "Header");

                    menuImage = new MagicImage();
                    menuImage.SetBinding(MagicImage.MagicModeProperty, highlightBinding);
                    menuImage.Height = 16;
                    menuImage.Width = 16;

                    // This same rule gates NotReady, AfterCallWork, every action-code entry and
                    // LogOff. For example, IsPossibleLogOff true with IsOutOfService true gives a
                    // disabled entry with the ".Disabled" icon.
                    menuItem.IsEnabled = item.IsPossibleLogOff && !item.Media.IsOutOfService;
                    if (menuItem.IsEnabled == false)
                    {
                        menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready.Disabled", "Source");
                        menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready.Disabled", "ResourceKey");
                    }
                    else
                    {
                        menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready", "Source");
                        menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready", "ResourceKey");
                    }
                    menuItem.Icon = menuImage;
                    contextMenu.Items.Add(menuItem);
                }
                //=================================================
                // NOTREADY
                //=================================================
                else if (StateMenuCommand.NotReadyCommand.Equals(stateCommand, StringComparison.OrdinalIgnoreCase))
                {
                    menuItem = new IWMenuItem();
                    menuItem.Command = this.mediaStatusNotReadyCommand;
                    menuItem.CommandParameter = parameter;
                    
                    menuItem.Header = LanguageDictionary.Current.TranslateFormat("State.Channel.NotReady", "Header");

                    menuImage = new MagicImage();
                    menuImage.SetBinding(MagicImage.MagicModeProperty, highlightBinding);
                    menuImage.Height = 16;
                    menuImage.Width = 16;

                    menuItem.IsEnabled = item.IsPossibleLogOff && !item.Media.IsOutOfService;
                    if (menuItem.IsEnabled == false)
                    {
                        menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady.Disabled", "Source");
                        menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady.Disabled", "ResourceKey");
                    }
                    else
                    {
                        menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", "Source");
                        menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", "ResourceKey");
                    }
                    menuItem.Icon = menuImage;
                    contextMenu.Items.Add(menuItem);
                }
                //=================================================
                // DND
                //=================================================
                else if (StateMenuCommand.DndCommand.Equals(stateCommand, StringComparison.OrdinalIgnoreCase))
                {
                    // Added only for media that support DND. Unlike the other state entries, it is
                    // enabled solely by not being out of service, and IsPossibleLogOff is not
                    // checked. This entry always carries the DND-on command.
                    if (item.Media.IsItCapableDnd)
                    {
                        menuItem = new IWMenuItem();
                        menuItem.Header = LanguageDictionary.Current.TranslateFormat("State.Channel.Dnd", "Header");
                        menuItem.Command = mediaStatusDndOnCommand;
                        menuItem.CommandParameter = parameter;

                        menuImage = new MagicImage();
                        menuImage.SetBinding(MagicImage.MagicModeProperty, highlightBinding);
                        menuImage.Height = 16;
                        menuImage.Width = 16;

                        // The entry is enabled exactly when the media is not out of service.
                        menuItem.IsEnabled = item.Media.IsOutOfService ? false : true;
                        if (!menuItem.IsEnabled)
                        {
                            menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb.Disabled", "Source");
                            menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb.Disabled", "ResourceKey");
                        }
                        else
                        {
                            menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb", "Source");
                            menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb", "ResourceKey");
                        }
                        menuItem.Icon = menuImage;
                        contextMenu.Items.Add(menuItem);
                    }
                }
                //=================================================
                // ACW
                //=================================================
                else if (StateMenuCommand.AfterCallWorkCommand.Equals(stateCommand, StringComparison.OrdinalIgnoreCase))
                {
                    // Added only when the media supports after-call work. It uses the same enable
                    // rule as Ready.
                    if (item.Media.IsItCapableAfterCallWork)
                    {
                        menuItem = new IWMenuItem();
                        menuItem.Command = mediaStatusNotReadyAfterCallWorkCommand;
                        menuItem.CommandParameter = parameter;
                        menuItem.Header = LanguageDictionary.Current.TranslateFormat("State.Channel.AfterCallWork", "Header");

                        menuImage = new MagicImage();
                        menuImage.SetBinding(MagicImage.MagicModeProperty, highlightBinding);
                        menuImage.Height = 16;
                        menuImage.Width = 16;

                        menuItem.IsEnabled = item.IsPossibleLogOff && !item.Media.IsOutOfService;
                        if (menuItem.IsEnabled == false)
                        {
                            menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork.Disabled", "Source");
                            menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork.Disabled", "ResourceKey");
                        }
                        else
                        {
                            menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork", "Source");
                            menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork", "ResourceKey");
                        }
                        menuItem.Icon = menuImage;
                        contextMenu.Items.Add(menuItem);
                    }
                }
                //=================================================
                // NOTREADYREASON
                //=================================================
                else if (StateMenuCommand.NotReadyReasonCommand.Equals(stateCommand, StringComparison.OrdinalIgnoreCase))
                {
                    // Supplies the configured action-code names and their order. It is replaced
                    // below when it is null or empty.
                    string[] stateCommandMenuActionCode = WindowsOptions.Default.StateCommandMenuActionCode;

                    // Collects every not-ready action code on the agent, in the agent's order,
                    // both as a list of names and as a name-to-object lookup.
                    string[] actionCodes = new string[agent.NotReadyActionCodes.Count];
                    // Keyed by action-code name. Hashtable.Add throws ArgumentException if two of
                    // the agent's codes share a name.
                    Hashtable hashTable = new Hashtable();
                    int index = 0;
                    foreach (CfgActionCode cfgActionCode in agent.NotReadyActionCodes)
                    {
                        hashTable.Add(cfgActionCode.Name, cfgActionCode);
                        actionCodes[index] = cfgActionCode.Name;
                        index++;
                    }
                    // Example: configured {"Break","Lunch"} with agent codes Lunch and Meeting
                    // adds only Lunch and logs a warning for Break. If nothing is configured,
                    // Lunch and Meeting are both added.
                    if (stateCommandMenuActionCode == null || (stateCommandMenuActionCode != null && stateCommandMenuActionCode.Length == 0))
                    {
                        stateCommandMenuActionCode = actionCodes;
                    }
                    foreach (string actionName in stateCommandMenuActionCode)
                    {
                        // The Hashtable indexer returns null for an unknown key, so names missing
                        // from the agent fall through to the warning branch.
                        CfgActionCode cfgActionCode = (CfgActionCode)hashTable[actionName];
                        if (cfgActionCode != null)
                        {
                            // Name and AnnexValue are set before FormattedString is read. The
                            // formatter is released once the header text has been taken.
                            IFormattedCfgActionCode formattedCfgActionCode = container.Resolve<IFormattedCfgActionCode>();
                            formattedCfgActionCode.Name = cfgActionCode.Name;
                            formattedCfgActionCode.AnnexValue = formattedCfgActionCode.GetAnnexValue(cfgActionCode.UserProperties);
                            string header = formattedCfgActionCode.FormattedString;
                            formattedCfgActionCode.Release();
                            menuItem = new IWMenuItem();

                            menuItem.Header = LanguageDictionary.Current.TranslateFormat("State.Channel.NotReadyActionCode", "Header", new Object[] { header });
                            menuItem.Command = mediaStatusNotReadyActionCodeCommand;
                            // Carries a two-element array of the status item and the action code's
                            // Code. MediaStatusNotReadyActionCodeCommandHandler unpacks it in that
                            // order.
                            menuItem.CommandParameter = new object[] { parameter, cfgActionCode.Code };
                            menuImage = new MagicImage();
                            menuImage.SetBinding(MagicImage.MagicModeProperty, highlightBinding);
                            menuImage.Height = 16;
                            menuImage.Width = 16;
                            menuItem.IsEnabled = item.IsPossibleLogOff && !item.Media.IsOutOfService;
                            if (menuItem.IsEnabled == false)
                            {
                                menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady.Disabled", "Source");
                                menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady.Disabled", "ResourceKey");
                            }
                            else
                            {
                                menuImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", "Source");
                                menuImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", "ResourceKey");
                            }
                            menuItem.Icon = menuImage;
                            contextMenu.Items.Add(menuItem);
                        }
                        else
                        {
                            log.Warn("not found the ActionCode '" + actionName + "'");
                        }
                    }
                }
                //=================================================
                // LOGON
                //=================================================
                else if (StateMenuCommand.LogOnCommand.Equals(stateCommand, StringComparison.OrdinalIgnoreCase))
                {
                    // LogOn is enabled by IsPossibleLogOn alone. Out-of-service state is not
                    // checked, and the entry gets no icon.
                    menuItem = new IWMenuItem();
                    menuItem.Command = mediaLogOnCommand;
                    menuItem.CommandParameter = parameter;
                    menuItem.VerticalAlignment = VerticalAlignment.Center;
                    menuItem.Header = LanguageDictionary.Current.TranslateFormat("Menu.Channel.LogOn", "Header");
                    menuItem.IsEnabled = item.IsPossibleLogOn;
                    contextMenu.Items.Add(menuItem);
                }
                //=================================================
                // LOGOFF
                //=================================================
                else if (StateMenuCommand.LogOffCommand.Equals(stateCommand, StringComparison.OrdinalIgnoreCase))
                {
                    menuItem = new IWMenuItem();
                    menuItem.Command = mediaLogOffCommand;
                    menuItem.CommandParameter = parameter;
                    menuItem.VerticalAlignment = VerticalAlignment.Center;
                    menuItem.Header = LanguageDictionary.Current.TranslateFormat("Menu.Channel.LogOff", "Header");
                    // LogOff uses the same enable rule as Ready but has no icon.
                    menuItem.IsEnabled = item.IsPossibleLogOff && !item.Media.IsOutOfService;
                    contextMenu.Items.Add(menuItem);
                }
            }
            // The menu can end up empty, for example when it is configured with only DND and
            // AfterCallWork and the media supports neither. In that case it is collapsed so no
            // empty popup appears.
            if (contextMenu.Items.IsEmpty)
            {
                contextMenu.Visibility = Visibility.Collapsed;
            }
            else
            {
                contextMenu.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Does not check whether the media state is active, unlike SetContextMenu. Only media of
        /// type "MediaVoice" get entries. Other types leave the menu cleared and empty, with its
        /// visibility unchanged.
        /// </summary>
        public void SetForwardContextMenu(System.Windows.Controls.ContextMenu contextMenu, object parameter)
        {
            IMediaStatusItem item = parameter as IMediaStatusItem;
            if (item == null || contextMenu == null)
            {
                return;
            }

            contextMenu.Items.Clear();

            IMedia media = item.Media;
            if (media.Type == "MediaVoice")
            {
                IWMenuItem menuItemForward = new IWMenuItem();
                menuItemForward.Header = LanguageDictionary.Current.TranslateFormat("Windows.PlaceStatusView.ContextMenu.Forward", "Header");
                menuItemForward.Command = mediaForwardCommand;
                menuItemForward.CommandParameter = parameter;
                menuItemForward.VerticalAlignment = VerticalAlignment.Center;
                // IsEnabled is bound to the item's Media.IsItPossibleSetForward rather than set
                // once, so the entry follows changes while the menu stays open.
                Binding binding = new Binding("Media.IsItPossibleSetForward");
                binding.Source = item;
                menuItemForward.SetBinding(UIElement.IsEnabledProperty, binding);

                contextMenu.Items.Add(menuItemForward);

                // Cancel Forward is added only when the item already has a non-empty Forward value
                // at the moment the menu is built.
                if (!String.IsNullOrEmpty(item.Forward))
                {
                    IWMenuItem menuItemCancelForward = new IWMenuItem();
                    menuItemCancelForward.Header = LanguageDictionary.Current.TranslateFormat("Windows.PlaceStatusView.ContextMenu.CancelForward", "Header");
                    menuItemCancelForward.Command = mediaCancelForwardCommand;
                    menuItemCancelForward.CommandParameter = parameter;
                    menuItemCancelForward.VerticalAlignment = VerticalAlignment.Center;
                    binding = new Binding("Media.IsItPossibleCancelForward");
                    binding.Source = item;
                    menuItemCancelForward.SetBinding(UIElement.IsEnabledProperty, binding);

                    contextMenu.Items.Add(menuItemCancelForward);
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Fills the media status item list from the media of the agent's place.
        /// </summary>
        protected void GetMediaStatusItem()
        {
            // Walks the place's media in order and adds one top-level row per medium. Voice media
            // have their PropertyChanged handler detached and reattached, which leaves exactly one
            // subscription across repeated rebuilds, and are skipped when their state is not
            // active. Media of other types are added whatever their state. This method never
            // clears the list; callers clear it first.
            IMediaStatusItem mediaItem = null;
            foreach (IMedia media in agent.Place.ListOfMedia)
            {
                if (media.Type == "MediaVoice")
                {
                    ((INotifyPropertyChanged)media).PropertyChanged -= media_PropertyChanged;
                    ((INotifyPropertyChanged)media).PropertyChanged += media_PropertyChanged;

                    log.DebugFormat("mediaStatusItemList::MediaVoice {0} adding ...", media.LongName);
                    // A skipped voice medium keeps its subscription, so a later "DR" change on it
                    // rebuilds the list and can bring the row back.
                    if (!media.MediaState.IsActive)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("Media {0} in passive \"Disaster Recovery\" state and wont be displayed", media.LongName);
                        }

                        continue;
                    }
                }

                // A fresh item is resolved for every row on each rebuild. Rows from earlier builds
                // are discarded by the caller's Clear.
                mediaItem = container.Resolve<IMediaStatusItem>();
                mediaItem.Media = media;

                // The extension is looked up by the media type name. The image key is assigned
                // only when the lookup yields an extension.
                IMediaExtension extMedia = container.Resolve<IMediaExtension>(media.Type);
                if (extMedia != null)
                {
                    mediaItem.ImageSourceMediaKey = extMedia.GetMediaImageDefinitionKey(media);
                }

                mediaStatusItemList.Add(mediaItem);
                
                // For a bundle, every contained medium becomes a child row under the parent's
                // Child. Children are not filtered by type or state and are not subscribed to.
                IMediaBundle mediaBundle = media as IMediaBundle;
                if (mediaBundle != null)
                {
                    foreach (IMedia m in mediaBundle.Medias)
                    {
                        IMediaStatusItem mediaItem2 = container.Resolve<IMediaStatusItem>();
                        mediaItem2.Media = m;
                        
                        extMedia = container.Resolve<IMediaExtension>(m.Type);
                        if (extMedia != null)
                        {
                            if (extMedia != null)
                            {
                                mediaItem2.ImageSourceMediaKey = extMedia.GetMediaImageDefinitionKey(m);
                            }
                        }
                        mediaItem.Child.Add(mediaItem2);
                    }
                }
                
            }
        }

        /// <summary>
        /// Only the "DR" property triggers a rebuild. Every other property change on a voice medium
        /// is ignored here.
        /// </summary>
        private void media_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DR":
                    {
                        UpdateMediaList();
                        break;
                    }
            }
        }

        /// <summary>
        /// When called off the dispatcher thread, it re-invokes itself synchronously on the
        /// dispatcher and returns, so the caller waits until the rebuild finishes. On the
        /// dispatcher thread it clears and refills the list.
        /// </summary>
        private void UpdateMediaList()
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(UpdateMediaList));
                return;
            }

            mediaStatusItemList.Clear();
            GetMediaStatusItem();
        }


        //================================================
        // MEDIA LOGON
        //================================================
        private void MediaLogOnCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaLogOnCommandHandler()");
            }
            // The cast throws InvalidCastException unless the parameter is an IMediaStatusItem.
            // SetContextMenu passes the item itself.
            IMediaStatusItem mediaParam = (IMediaStatusItem)parameter;
            // When both flags are set, a modal media-information dialog runs first and its shell
            // is removed afterwards. Log-on then proceeds regardless of how the dialog was closed.
            if (mediaParam.Media.IsNeedToConfirmLoginInformation && mediaParam.Media.IsPromptInformation)
            {
                Dictionary<string, object> param = new Dictionary<string, object>() { { "Medias", new List<IMedia>() { mediaParam.Media } } };

                // The param dictionary hands the dialog a one-element "Medias" list containing
                // this item's media.
                IMediaView mediaInformationView = viewManager.InstantiateShell("RootMediaInformationRegion", "MediaInformationView", "mediaInformation", param).View as IMediaView;
                
                Window dialog = mediaInformationView as Window;
                if (dialog != null)
                {
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    dialog.Owner = Application.Current.MainWindow;

                    dialog.ShowDialog();
                }
                viewManager.RemoveShell("mediaInformation");
            }

            // The media is captured in a local before the lambda is built, so the worker thread
            // uses exactly this media object.
            var media = mediaParam.Media;

            // LogOnSource is set to "Channel" before LogOn, on the same worker thread, so the call
            // sees the source.
            Action action = new Action(() =>
            {
                media.LogOnSource = "Channel";
                media.LogOn();
            });
            // Each click starts a new thread so the UI thread does not block on LogOn. A new
            // Thread defaults to foreground, so a pending call keeps the process alive until it
            // returns.
            Thread t = new Thread(new ThreadStart(action));
            t.Start();
        }

        //================================================
        // MEDIA LOGOFF
        //================================================
        private void MediaLogOffCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaLogOffCommandHandler()");
            }
            // Same pattern as log-on, without a dialog: cast the item, capture its media, and call
            // LogOff on a new thread.
            IMediaStatusItem mediaParam = (IMediaStatusItem)parameter;
            var media = mediaParam.Media;
            Action action = new Action(() =>
            {                
                media.LogOff();
            });
            Thread t = new Thread(new ThreadStart(action));
            t.Start();
        }

        //================================================
        // MEDIA STATUS READY
        //================================================
        private void MediaStatusReadyCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaStatusReadyCommandHandler()");
            }
            // Calls Ready on the item's media from a new thread, after the same cast as the other
            // handlers.
            IMediaStatusItem mediaParam = (IMediaStatusItem)parameter;
            var media = mediaParam.Media;
            Action action = new Action(() =>
            {
                media.Ready();
            });
            Thread t = new Thread(new ThreadStart(action));
            t.Start();
        }

        //================================================
        // MEDIA STATUS NOT READY
        //================================================
        private void MediaStatusNotReadyCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaStatusNotReadyCommandHandler()");
            }
            // Calls NotReady without a reason code from a new thread.
            IMediaStatusItem mediaParam = (IMediaStatusItem)parameter;
            var media = mediaParam.Media;
            Action action = new Action(() =>
            {
                media.NotReady();
            });
            Thread t = new Thread(new ThreadStart(action));
            t.Start();
        }

        //================================================
        // MEDIA STATUS NotReady ActionCode 
        //================================================
        private void MediaStatusNotReadyActionCodeCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaStatusNotReadyActionCodeCommandHandler()");
            }
            // Expects the [status item, action code] array built in SetContextMenu. Any non-array
            // parameter is ignored without logging.
            object[] parameters = parameter as object[];
            if (parameters != null)
            {
                IMediaStatusItem mediaParam = (IMediaStatusItem)parameters[0];
                var media = mediaParam.Media;
                Action action = new Action(() =>
                {
                    // The second element is cast to string inside the worker thread, so a mismatch
                    // surfaces there, not on the UI thread.
                    media.NotReady((string)parameters[1]);
                });
                Thread t = new Thread(new ThreadStart(action));
                t.Start();
            }
        }

        //================================================
        // MEDIA STATUS DND ON
        //================================================
        private void MediaStatusDndOnCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaStatusDndOnCommandHandler()");
            }
            // Calls DndOn on the item's media from a new thread.
            IMediaStatusItem mediaParam = (IMediaStatusItem)parameter;
            var media = mediaParam.Media;
            Action action = new Action(() =>
            {
                media.DndOn();
            });
            Thread t = new Thread(new ThreadStart(action));
            t.Start();
        }

        //================================================
        // MEDIA STATUS DND OFF
        //================================================
        private void MediaStatusDndOffCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaStatusDndOffCommandHandler()");
            }
            // Calls DndOff on the item's media from a new thread, using the same pattern as DndOn.
            IMediaStatusItem mediaParam = (IMediaStatusItem)parameter;
            var media = mediaParam.Media;
            Action action = new Action(() =>
            {
                media.DndOff();
            });
            Thread t = new Thread(new ThreadStart(action));
            t.Start();
        }

        //================================================
        // MEDIA STATUS AfterCallWork
        //================================================
        private void MediaStatusNotReadyAfterCallWorkCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaStatusNotReadyAfterCallWorkCommandHandler()");
            }
            // Calls NotReadyAfterCallWork on the item's media from a new thread.
            IMediaStatusItem mediaParam = (IMediaStatusItem)parameter;
            var media = mediaParam.Media;
            Action action = new Action(() =>
            {
                media.NotReadyAfterCallWork();
            });
            Thread t = new Thread(new ThreadStart(action));
            t.Start();
        }

        //================================================
        // MEDIA STATUS Forward
        //================================================
        private void MediaForwardCommandCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaForwardCommandCommandHandler()");
            }

            // The dialog is created under the shell key "forward", which RemoveShell below must
            // match. The media is handed over only when the view and its model both exist.
            IForwardView forwardView = viewManager.InstantiateShell("RootForwardRegion", "ForwardView", "forward", null).View as IForwardView;

            if (forwardView != null && forwardView.Model != null)
            {
                // Tests for the concrete MediaStatusItem class, not the interface. Other
                // IMediaStatusItem implementations leave MediaVoice unset.
                MediaStatusItem medaiStatusItem = parameter as MediaStatusItem;
                if (medaiStatusItem != null)
                {
                    forwardView.Model.MediaVoice = medaiStatusItem.Media;
                }
            }

            Window dialog = forwardView as Window;
            if (dialog != null)
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                dialog.Owner = Application.Current.MainWindow;

                dialog.ShowDialog();
            }
            // Runs after ShowDialog returns, and also when the view is not a Window, so the shell
            // is removed on every path.
            viewManager.RemoveShell("forward");
        }

        //================================================
        // MEDIA STATUS Cancel Forward
        //================================================
        private void MediaCancelForwardCommandCommandHandler(Object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("MediaCancelForwardCommandCommandHandler()");
            }

            // Mirrors the forward handler under the shell key "CancelForward", which the
            // RemoveShell call below repeats.
            ICancelForwardView cancelForwardView = viewManager.InstantiateShell("RootCancelForwardRegion", "CancelForwardView", "CancelForward", null).View as ICancelForwardView;

            if (cancelForwardView != null && cancelForwardView.Model != null)
            {
                MediaStatusItem medaiStatusItem = parameter as MediaStatusItem;
                if (medaiStatusItem != null)
                {
                    cancelForwardView.Model.MediaVoice = medaiStatusItem.Media;
                }
            }

            Window dialog = cancelForwardView as Window;
            if (dialog != null)
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                dialog.Owner = Application.Current.MainWindow;

                dialog.ShowDialog();
            }

            // Runs once the modal dialog has closed, or straight away when the view is not a
            // Window.
            viewManager.RemoveShell("CancelForward");
        }

        #endregion
    }
}
