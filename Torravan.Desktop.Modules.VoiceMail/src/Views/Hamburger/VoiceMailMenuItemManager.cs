/*
 * Builds the voicemail mailbox entries of a menu region as view activators registered with the
 * view manager, one per active mailbox that has media. Initialize, or InitializeWithRegion after
 * choosing the target region, resolves the voicemail monitor, subscribes to its changes and builds
 * the entries. Each later change is marshalled to the UI thread and calls UpdateView, which
 * removes the activators this class added and creates them again from the monitor's mailbox
 * bundle. All of this is gated by the voicemail task option, and the activator dictionary's
 * SyncRoot guards both removal and rebuilding. Each activator's callback, when invoked, creates
 * the menu item view and fills its header, icon, badge and visibility from its mailbox.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.Hamburger;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.VoiceMail.Views.Hamburger
{
    class VoiceMailMenuItemManager : IVoiceMailMenuItemManager
    {

        private readonly Microsoft.Practices.Unity.IUnityContainer container;

        private readonly Platform.Commons.Logging.ILogger log;

        private readonly Torravan.Desktop.Infrastructure.ViewManager.IViewManager viewManager;
        private readonly Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator;

        /// <summary>
        /// Activators this instance has put into the region, keyed by "MenuItem_" plus the mailbox
        /// access number, plus the separator entry; DeleteUnusedMenuItems uses it to know which
        /// entries of the shared region list are its own.
        /// </summary>
        private IDictionary<string, Torravan.Desktop.Infrastructure.ViewManager.ViewActivator> viewActivators;

        /// <summary>
        /// Assigned only by Initialize; RefreshMenu reads its bundle, so Initialize must run before
        /// UpdateView or RefreshMenu.
        /// </summary>
        private Torravan.Desktop.Modules.VoiceMail.Model.IVoiceMailMonitor monitor;
        private string RegionName;

        public VoiceMailMenuItemManager(Microsoft.Practices.Unity.IUnityContainer container,
                        Platform.Commons.Logging.ILogger log,
                        Torravan.Desktop.Infrastructure.ViewManager.IViewManager viewManager,
                        Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator)
        {
            this.container = container;
            this.log = log.CreateChildLogger("VoiceMailnMenuItemManager");
            this.log.Debug("VoiceMailMenuItemManager()");
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;
            // Default target region; InitializeWithRegion replaces it before building, so the same
            // class can fill the hamburger toolbar button or another region.
            this.RegionName = "ToolbarHamburgerButtonRegion";
            this.viewActivators = new Dictionary<string, Torravan.Desktop.Infrastructure.ViewManager.ViewActivator>();
        }

        public void InitializeWithRegion(string name)
        {
            this.RegionName = name;
            Initialize();
        }

        public void Initialize()
        {
            this.log.DebugFormat("Initialize in Region \"{0}\"", this.RegionName);

            monitor = this.container.Resolve<Torravan.Desktop.Modules.VoiceMail.Model.IVoiceMailMonitor>();
            this.monitor.PropertyChanged += monitor_PropertyChanged;

            RefreshMenu();
        }

        private void monitor_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (System.Windows.Application.Current == null)
            {
                return;
            }

            if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // Re-queues the handler on the dispatcher at Send priority and returns, so
                // UpdateView runs only on the UI thread.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.ComponentModel.PropertyChangedEventHandler(monitor_PropertyChanged), sender, new object[] { e });
                return;
            }

            UpdateView();
        }

        public void UpdateView()
        {
            // Clearing and then rebuilding means every update recreates all entries from the
            // current bundle instead of patching existing ones.
            DeleteUnusedMenuItems();
            RefreshMenu();
        }



        private void DeleteUnusedMenuItems()
        {
            // When the voicemail task option is off nothing is removed, and previously added
            // activators remain in the region.
            if (((Desktop.Infrastructure.Configuration.Options) Core.CoreOptions.Default).Task["InteractionWorkspace.VoiceMail.canUse"])
            {
                lock (((System.Collections.ICollection)this.viewActivators).SyncRoot)
                {
                    if (this.viewActivators.Count > 0)
                    {
                        // Only the activators recorded in viewActivators are taken out, so other
                        // views in the shared region list are left in place.
                        var items = this.viewManager.ViewsByRegionName[RegionName];
                        if (items != null)
                        {
                            foreach (var viewActivator in this.viewActivators.Values)
                            {
                                if (items.Contains(viewActivator))
                                {
                                    items.Remove(viewActivator);
                                }
                            }
                            // The dictionary is cleared only when the region list was found;
                            // otherwise the activators stay tracked and removal is tried again on
                            // the next call.
                            this.viewActivators.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a group name into a string usable as a WPF element Name. Null or empty input is
        /// returned unchanged, a leading non-letter gets an "_" prefix, and ASCII letters, digits
        /// and underscores are kept. Spaces and tabs become "_", and any other character becomes
        /// "_" followed by its decimal code. For example, "Sales Team-2" gives "Sales_Team_452"
        /// because '-' is 45, and "1st" gives "_1st".
        /// </summary>
        static string GenerateXamlName(string instring)
        {
            if (string.IsNullOrEmpty(instring))
            {
                return instring;
            }
            var formattedName = new System.Text.StringBuilder("");
            // char.IsLetter also accepts non-ASCII letters, so a name starting with "é" gets no
            // prefix while that character is still encoded as "_233".
            if (!char.IsLetter(instring[0]))// first character must be a letter or an _
            {
                formattedName = new System.Text.StringBuilder("_");
            }

            var rx = new System.Text.RegularExpressions.Regex("[a-zA-Z0-9_]");
            for (int i = 0; i < instring.Length; i++)
            {
                var instring_i = "" + instring[i];
                if (rx.IsMatch(instring_i))
                {
                    formattedName.Append(instring_i);
                }
                else if (instring[i] == ' ' || instring[i] == '\t')
                {
                    formattedName.Append("_");
                }
                else
                {
                    // Convert.ToInt16 throws OverflowException for characters above 32767, and
                    // that exception propagates out of the item callback.
                    formattedName.Append(string.Format("_{0}", System.Convert.ToInt16(instring[i])));
                }
            }
            return formattedName.ToString();
        }


        /// <summary>
        /// Rebuilds all activators from the monitor's bundle under the dictionary lock. The
        /// personal mailbox gets sort index 901, every other active mailbox takes the next value
        /// counting up from 910 in bundle order, and the hamburger separator takes the value after
        /// them. For example, a bundle of GroupA, Personal, GroupB yields 910, 901, 911, with the
        /// separator at 912.
        /// </summary>
        private void RefreshMenu()
        {
            int menuVoicePredefinedSortIndex = 910;
            int menuVoiceSortIndex = 0;
            string menuitemname = "";
            if (((Desktop.Infrastructure.Configuration.Options) Core.CoreOptions.Default).Task["InteractionWorkspace.VoiceMail.canUse"])
            {
                // When this deletion clears the dictionary, the ContainsKey check below rejects
                // only a second mailbox with the same access number in this pass, and the first
                // one wins.
                DeleteUnusedMenuItems();
                lock (((System.Collections.ICollection)this.viewActivators).SyncRoot)
                {
                    menuVoicePredefinedSortIndex = 910;
                    menuVoiceSortIndex = 0;
                    menuitemname = "";

                    foreach (var mb in this.monitor.VoiceMailBundle.Values)
                    {
                        // Need to create function in this way, so mb is enclosed properly
                        Func<object> executeFunction = null;

                        // Inactive mailboxes and ones without media get no entry and consume no
                        // sort index.
                        if (mb.IsActive && mb.media != null)
                        {
                            menuitemname = mb.GroupName; 
                            // Declared inside the loop body, so each callback captures its own
                            // copy of this flag.
                            bool isPersonalMailBox = false;
                            if (mb.GroupName != "Personal")
                            {
                                // The counter advances for every active non-personal mailbox, even
                                // when its activator is then skipped as a duplicate or because the
                                // region is missing, leaving a gap in the sequence.
                                menuVoiceSortIndex = menuVoicePredefinedSortIndex++;
                            }
                            else // pesonal mailbox alwasys at the top
                            {
                                menuVoiceSortIndex = 901;
                                // The personal entry's view name is the group name followed by its
                                // PersonalType, so it differs from group entries named by
                                // GroupName alone.
                                menuitemname += mb.PersonalType.ToString();
                                isPersonalMailBox = true;                                
                            }
                        
                            if (!viewActivators.ContainsKey(decorateForMenuItemName(mb.AccessNumber)))
                            {
                                var viewActivator = new Torravan.Desktop.Infrastructure.ViewManager.ViewActivator
                                {
                                    ViewName = menuitemname,
                                    ActivateView = true,
                                    SortIndexOrder = menuVoiceSortIndex,
                                    Callback = executeFunction
                                };
                                // executeFunction is null at this point, so every activator is
                                // given this callback.
                                if (viewActivator.Callback == null)
                                    viewActivator.Callback = () =>
                                    {
                                        // This code is separated from above ATM in order to have the mb variable included
                                        // within a inner lambda on which the delegate can operate properly
                                        var item = this.container.Resolve<IVoiceMailMenuItemView>() as VoiceMailMenuItemView;
                                        item.Model.HeaderKey = this.decorateForMenuItemName(mb.AccessNumber);
                                        
                                        item.Model.AssociatedMailBox = mb;
                                        item.IsPersonalBox = isPersonalMailBox;
                                        // This string header only holds until it is replaced by a
                                        // TextBlock further down.
                                        item.Model.Header = "MailBox: " + mb.GroupName;
                                        // Name must be a valid XAML identifier, hence the group
                                        // name is converted first.
                                        item.Name = GenerateXamlName(mb.GroupName);
                                        try
                                        {
                                            BitmapImage bitmapImage = new BitmapImage();
                                            bitmapImage.BeginInit();
                                            // MessageWaiting picks the icon: VMB.png when messages
                                            // wait, VMBr.png otherwise. A failure to load either
                                            // is logged at debug level, and the item is left
                                            // without an icon.
                                            if (mb.MessageWaiting)
                                            {
                                                bitmapImage.UriSource = new Uri("/Torravan.Desktop.Modules.VoiceMail;component/Images/VMB.png", UriKind.RelativeOrAbsolute);
                                            }
                                            else
                                            {
                                                bitmapImage.UriSource = new Uri("/Torravan.Desktop.Modules.VoiceMail;component/Images/VMBr.png", UriKind.RelativeOrAbsolute);
                                            }
                                            bitmapImage.EndInit();
                                            item.Model.Icon = new System.Windows.Controls.Image { Source = bitmapImage, Width = 16, Height = 16 };
                                        }
                                        catch(Exception ex)
                                        {
                                            log.Debug(ex.ToString());
                                        }

                                        System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();

                                        string menuheader = null;
                                        if (mb.GroupName != "Personal")
                                        {
                                            // A non-personal mailbox of type PERSON gets the
                                            // person header; any other group mailbox gets the
                                            // group header followed by a space and the formatted
                                            // group name.
                                            if(mb.PersonalType != Model.PersonalMailboxType.PERSON)
                                            {
                                                IFormattedCfgAgentGroup group = container.Resolve<IFormattedCfgAgentGroup>();
                                                group.Name = mb.GroupName;
                                                var mbstr = group.FormattedString;
                                                group.Release(); //ALWAYS Free IFormattedCfgAgentGroup once no more needed
                                                menuheader = string.Format(" {0}",mbstr);
                                                menuheader = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("VoiceMail.GroupMailBox", "Header") + menuheader;
                                                item.ToolTip = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("VoiceMail.GroupMailBox", "ToolTip");
                                            }
                                            else
                                            {
                                                menuheader = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("VoiceMail.PersonMailBox", "Header");
                                                item.ToolTip = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("VoiceMail.PersonMailBox", "ToolTip");
                                            }
                                        }
                                        else
                                        {
                                            menuheader = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("VoiceMail.PersonalMailBox", "Header");
                                            item.ToolTip = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("VoiceMail.PersonalMailBox", "ToolTip");
                                        }

                                        if (mb.MessageWaiting)
                                        {
                                            item.MWI.Visibility = Visibility.Visible;
                                            // The badge is shown only when MessageWaiting is set
                                            // and is capped like the gadget's: 42 unread shows
                                            // "42", 120 shows "99+".
                                            item.MsgsNumber.Content = mb.UnredMessages < 100 ? "" + mb.UnredMessages : "99+";
                                        }
                                        else
                                        {
                                            item.MWI.Visibility = Visibility.Collapsed;
                                        }

                                        // Header text is the chosen label plus the total of unread
                                        // and old messages; for example, 3 unread and 2 old append
                                        // " (5)".
                                        tb.Inlines.AddRange(new[] { new System.Windows.Documents.Run(string.Format("{0} ({1})",menuheader ,mb.UnredMessages + mb.OldMessages)) });

                                        item.Model.Header = tb;
                                        // Entries for a mailbox named "Personal" (ignoring case)
                                        // stay visible even when empty; any other mailbox is
                                        // hidden when it has no messages.
                                        if (mb.media != null && (
                                            mb.GroupName.Equals("Personal", StringComparison.InvariantCultureIgnoreCase) || (mb.OldMessages + mb.UnredMessages) > 0))
                                        {
                                            item.Visibility = Visibility.Visible;
                                        }
                                        else
                                        {
                                            item.Visibility = Visibility.Collapsed;
                                        }

                                        return item;
                                    };
                                
                                var activator = viewActivator as Torravan.Desktop.Infrastructure.ViewManager.ViewActivator;
                                // The activator is recorded only when the target region exists, so
                                // the dictionary holds only what was actually added to the region
                                // list.
                                if (viewManager.ViewsByRegionName.ContainsKey(RegionName))
                                {
                                    viewManager.ViewsByRegionName[RegionName].Add(activator);
                                    viewActivators[decorateForMenuItemName(mb.AccessNumber)] = activator;
                                    log.DebugFormat("Add {0}-{5}(/{2}) MenuItem to  {1} ({3}/{4}) ", mb.GroupName, RegionName, mb.IsActive ? "Active" : "Passive", mb.MessageWaiting ? "MessageWaiting!!" : "No msg Waiting", mb.UnredMessages, mb.PersonalType.ToString());
                                }
                                else
                                {
                                    log.DebugFormat("Impossible to find {0} Region", RegionName);
                                }
                            }
                        }
                    } // foreach 

                    // Append of Separator in the volatile Part of Hamburger Menu
                    if (RegionName == "ToolbarHamburgerButtonRegion")
                    {
                        if (!viewActivators.ContainsKey("SeparatorWorkbinPersonelSharedMenuItem"))
                        {
                            // The separator is added only when at least one activator is tracked,
                            // and its sort index follows the last group mailbox's.
                            if (this.viewActivators.Count > 0)
                            {
                                var sepviewActivator = new Torravan.Desktop.Infrastructure.ViewManager.ViewActivator
                                {
                                    ViewType = typeof(Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.Separator.ISeparatorMenuItem),
                                    ActivateView = true,
                                    ViewName = "SeparatorMailMessageMenuItem",
                                    SortIndexOrder = menuVoicePredefinedSortIndex++
                                };
                                viewManager.ViewsByRegionName[RegionName].Add(sepviewActivator);
                                viewActivators["SeparatorMailMessageMenuItem"] = sepviewActivator;
                            }
                        }
                        else
                        {
                            viewActivators["SeparatorMailMessageMenuItem"].SortIndexOrder = menuVoicePredefinedSortIndex++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the key used for the dictionary and HeaderKey; for example, access number "4001"
        /// becomes "MenuItem_4001".
        /// </summary>
        private string decorateForMenuItemName(string name)
        {
            var res = new System.Text.StringBuilder("MenuItem_");

            res.Append(name);

            return res.ToString();
        }

        /// <summary>
        /// Reverses decorateForMenuItemName by dropping the 9-character prefix; Substring throws
        /// for inputs shorter than that prefix.
        /// </summary>
        private string unDecorateForMenuItemName(string name)
        {
            return name.Substring("MenuItem_".Length);
        }

        public void CallMailBox(string mbName)
        {
        }

    }
}
