/*
 * Holds ContactTCView's registered dependency properties and its static state shared by every
 * instance, plus several event handlers. The expander handlers keep CollapsedGroups in step with
 * which favorite groups the user has folded, and write the list to TeamCommunicatorOptions on each
 * real change. ComputeMaxHeight caps the found-persons list at about half the screen's working
 * area, less the space the surrounding panels take, and reruns whenever those panels change size
 * or visibility. The tooltip handlers find the Contact behind the hovered element and refresh it
 * from UCS before the tooltip shows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.TeamCommunicator.Extension;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Torravan.Desktop.Modules.TeamCommunicator.TCManager;
using Torravan.Desktop.WPFCommon;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    /// <summary>
    /// Interaction logic for ContactTCView.xaml
    /// </summary>
    public partial class ContactTCView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Public, static and writable, so one value is shared by every view.
        /// </summary>
        public static string IW_UNCATEGORIZED_FAVORITES = "_iw_uncategorized_favorites";
        /// <summary>
        /// Static, so every ContactTCView instance works on this same list.
        /// </summary>
        private static WPFPersonList _PersonListFound = new WPFPersonList();
        /// <summary>
        /// One static slot for the whole process; it is null until some code assigns a view to it.
        /// </summary>
        public static ContactTCView ActivedContactTCView = null;

        /// <summary>
        /// Four contact attribute names, readable by derived types.
        /// </summary>
        protected static readonly string[] AttributesToReturn = { "FirstName", "LastName", "PhoneNumber", "EmailAddress" };
        /// <summary>
        /// Each property is registered once for the type. Those given no PropertyMetadata take
        /// their type's default value: null for references, 0 for int, false for bool and
        /// Visibility.Visible for the Visibility ones.
        /// </summary>
        private static DependencyProperty ContextIProperty = DependencyProperty.Register("ContextI", typeof(Object), typeof(ContactTCView), new PropertyMetadata(null));
        private static DependencyProperty TCActionTargetProperty = DependencyProperty.Register("TCActionTarget", typeof(Object), typeof(ContactTCView), new PropertyMetadata(null));
        private static DependencyProperty ParentWindowProperty = DependencyProperty.Register("ParentWindow", typeof(Object), typeof(ContactTCView), new PropertyMetadata(null));
        private static DependencyProperty CanViewFavoritesProperty = DependencyProperty.Register("CanViewFavorites", typeof(Visibility), typeof(ContactTCView));
        private static DependencyProperty CanManageFavoritesProperty = DependencyProperty.Register("CanManageFavorites", typeof(Visibility), typeof(ContactTCView));
        private static DependencyProperty ListFilterProperty = DependencyProperty.Register("ListFilter", typeof(IComboListRefDico), typeof(ContactTCView));
        private static DependencyProperty CanViewRecentCallsProperty = DependencyProperty.Register("CanViewRecentCalls", typeof(Visibility), typeof(ContactTCView));
        private static DependencyProperty CanViewButtonShowAllProperty = DependencyProperty.Register("CanViewButtonShowAll", typeof(Visibility), typeof(ContactTCView));
        private static DependencyProperty SearchFilterProperty = DependencyProperty.Register("SearchFilter", typeof(string), typeof(ContactTCView), new PropertyMetadata(""));
        /// <summary>
        /// Starts as ModeTeamCommunicator.defaultMode until a value is set.
        /// </summary>
        private static DependencyProperty ShowModeProperty = DependencyProperty.Register("ShowMode", typeof(ModeTeamCommunicator), typeof(ContactTCView), new PropertyMetadata(ModeTeamCommunicator.defaultMode));
        private static DependencyProperty NBContactInternalFoundMatchingProperty = DependencyProperty.Register("NBContactInternalFoundMatching", typeof(int), typeof(ContactTCView));
        private static DependencyProperty NBContactExternalFoundMatchingProperty = DependencyProperty.Register("NBContactExternalFoundMatching", typeof(int), typeof(ContactTCView));
        private static DependencyProperty MoreFavoritesProperty = DependencyProperty.Register("MoreFavoritesProperty", typeof(int), typeof(ContactTCView));
        private static DependencyProperty SelectorFilterProperty = DependencyProperty.Register("SelectorFilter", typeof(string), typeof(ContactTCView));
        private static DependencyProperty GroupingProperty = DependencyProperty.Register("Grouping", typeof(bool), typeof(ContactTCView));
        private static DependencyProperty ContextContactTCProperty = DependencyProperty.Register("ContextContactTC", typeof(eContextContactTC), typeof(ContactTCView));
        private static DependencyProperty PhotoContactIsVisibleProperty = DependencyProperty.Register("PhotoContactIsVisible", typeof(bool), typeof(ContactTCView));
        private static DependencyProperty DataContextFoundProperty = DependencyProperty.Register("DataContextFound", typeof(Object), typeof(ContactTCView));
        /// <summary>
        /// The default collection is created once, at registration, so every view that never
        /// assigns its own value reads and changes that same collection.
        /// </summary>
        private static DependencyProperty ActiveConsultationsCollectionProperty = DependencyProperty.Register("ActiveConsultationsCollection", typeof(ObservableCollection<ObjectTC>), typeof(ContactTCView), new PropertyMetadata(new ObservableCollection<ObjectTC>()));
        private static DependencyProperty InteractionCurrentProperty = DependencyProperty.Register("InteractionCurrent", typeof(IInteraction), typeof(ContactTCView));
        /// <summary>
        /// A single publisher shared by all views.
        /// </summary>
        private static AsyncDelegatePublisher asyncDelegatePublisher = new AsyncDelegatePublisher(); 
        /// <summary>
        /// No default is registered, so this list is null until something assigns it; the expander
        /// handlers call Contains, Add and Remove on it.
        /// </summary>
        private static DependencyProperty CollapsedGroupsProperty = DependencyProperty.Register("CollapsedGroups", typeof(List<string>), typeof(ContactTCView));       
        private static DependencyProperty DataContextNotFoundProperty = DependencyProperty.Register("DataContextNotFound", typeof(Object), typeof(ContactTCView));
		private static DependencyProperty TCContextMenuOpeningProperty = DependencyProperty.Register("TCContextMenuOpening", typeof(bool), typeof(ContactTCView));

               
        /// <summary>
        /// A group's name travels in the Tag of the expander's header TextBlock. Expanding removes
        /// that name from CollapsedGroups, and the setting is written only when the name was
        /// actually present.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            var myExpander = sender as Expander;
            if (myExpander != null)
            {
                var myTextBlock = myExpander.Header as TextBlock;

                // Runs for any Expander sender, even one whose header is not a TextBlock.
                GetModel();
                if (myTextBlock != null)
                {
                    var groupName = myTextBlock.Tag as string;
                    if (!string.IsNullOrEmpty(groupName))
                    {
                        if (this.CollapsedGroups.Contains(groupName))
                        {
                            this.CollapsedGroups.Remove(groupName);
                            // Stores a fresh array of the whole list, not just the changed name.
                            // For example, with ["A","B"] and "A" expanded, the setting becomes
                            // ["B"].
                            TeamCommunicatorOptions.Default.TeamCommunicatorFavoriteCollapsedGroups = this.CollapsedGroups.ToArray();
                        }
                    }
                }

                // Focus() sets logical focus and Keyboard.Focus sets keyboard focus, so the
                // header's toggle button takes both after the click.
                var toggleButton = Utils.FindVisualChild<ToggleButton>(myExpander);
                if (toggleButton != null)
                {
                    toggleButton.Focus();
                    Keyboard.Focus(toggleButton);
                }
            }
        }
              
        /// <summary>
        /// Mirror of Expander_Expanded. The Contains check keeps a name from being added twice,
        /// which also stops repeat collapse events from rewriting the setting.
        /// </summary>
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            var myExpander = sender as Expander;
            if (myExpander != null)
            {
                var myTextBlock = myExpander.Header as TextBlock;

                GetModel();
                if (myTextBlock != null)
                {
                    var groupName = myTextBlock.Tag as string;
                    if (!string.IsNullOrEmpty(groupName))
                    {
                        if (!this.CollapsedGroups.Contains(groupName))
                        {
                            this.CollapsedGroups.Add(groupName);
                            TeamCommunicatorOptions.Default.TeamCommunicatorFavoriteCollapsedGroups = this.CollapsedGroups.ToArray();
                        }
                    }
                }

                // Same focus step as on expand, so keyboard users stay on the header.
                var toggleButton = Utils.FindVisualChild<ToggleButton>(myExpander);
                if (toggleButton != null)
                {
                    toggleButton.Focus();
                    Keyboard.Focus(toggleButton);
                }
            }
        }
        
        /// <summary>
        /// Clears two kinds of favorites cache: the global favorites index, then each
        /// per-interaction favorites index held by the team communicator manager.
        /// </summary>
        private void  EmptyCacheFromLuceneFavorites()
        {
            // The `as` cast gives null if the registered ILuceneFavorites is not a
            // LuceneFavorites, and then that cache is skipped.
            LuceneFavorites lf =container.Resolve<ILuceneFavorites>() as LuceneFavorites;
            if (lf != null)
            {
                lf.emptyCache();
            }

            ITeamCommunicatorManager manager = container.Resolve<ITeamCommunicatorManager>();
            if (manager != null)
            {
                foreach (KeyValuePair<string,ILuceneIxnFavorites> lu in manager.LuceneInteractionFavorites)
                {
                    ILuceneIxnFavorites luceneIxn = lu.Value;

                    // Null dictionary values are skipped rather than dereferenced.
                    if (luceneIxn != null)
                    {
                        luceneIxn.emptyCache();
                    }
                }
            }
        }

                
 

        /// <summary>
        /// Sizes lstPersonsFound so the panel fits in half the working area of its screen. Example:
        /// a 1080-pixel working area gives 540; with 120 pixels taken by visible siblings, the
        /// result is 540 - 120 - 10 = 410. Any result below 50, including a negative one, becomes
        /// 400.
        /// </summary>
        private void ComputeMaxHeight()
        {
            // Only the visible siblings count toward the space already taken; a hidden element
            // adds nothing even if it still has an ActualHeight.
            double occupSize = 0;

            if (lstPersonsNotFound.IsVisible)
            {
                occupSize = lstPersonsNotFound.ActualHeight;
            }

            if (StackPanelNBElements.IsVisible)
            {
                occupSize += StackPanelNBElements.ActualHeight;
            }

            if (borderButtonsAllFavoriteRecent.IsVisible)
            {
                occupSize += borderButtonsAllFavoriteRecent.ActualHeight;
            }

            // When ParentWindow is set it must be a FrameworkElement, or the cast throws; without
            // it, the screen is looked up from this control.
            System.Windows.Forms.Screen screen;
            if (ParentWindow != null)
            {
                screen = WindowHelper.GetScreen((FrameworkElement)ParentWindow);
            }
            else
            {
                screen = WindowHelper.GetScreen(this);
            }

            // WorkingArea.Height is an int, so this is integer division: 1081 / 2 gives 540, not
            // 540.5.
            double heigthList = screen.WorkingArea.Height / 2;

            heigthList = heigthList - occupSize - 10;

            if (heigthList < 50)
            {
                heigthList = 400;
            }

            // The round trip through uint rounds the height to a whole number, so tiny fractional
            // differences do not count as a change below.
            uint intHeightList = Convert.ToUInt32(heigthList);
            heigthList = Convert.ToDouble(intHeightList);

            // The list and the view are laid out again only when the cap really changes, which
            // keeps repeat size and visibility events from forcing layout passes.
            if (lstPersonsFound.MaxHeight != heigthList)
            {
                lstPersonsFound.MaxHeight = heigthList;
                lstPersonsFound.UpdateLayout();
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Any change in a sibling's visibility changes the space taken, so the cap is recomputed.
        /// </summary>
        private void ComputeMaxHeight_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ComputeMaxHeight();
        }

        /// <summary>
        /// Size changes alter ActualHeight or the screen area, so the cap is recomputed here too.
        /// </summary>
        private void ComputeMaxHeight_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputeMaxHeight();
        }

 
        /// <summary>
        /// The sender is either the contact Grid itself or an element inside it. In the second case
        /// the handler walks up to the ancestor Grid named "ContactGrid", and it does nothing when
        /// there is none.
        /// </summary>
        private void Grid_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var grid = sender as Grid;

            var element = sender as FrameworkElement;
            if (element != null)
            {
                if (grid == null)
                {
                    grid = Utils.FindParentByName<Grid>(element, "ContactGrid");
                }
            }
            if (grid == null)
            {
                return;
            }

            var contact = grid.DataContext as Contact;
            if (contact != null)
            {
                // Refreshes the contact just before its tooltip shows, so the tooltip reflects
                // current UCS data.
                UpdateContactFromUCSWithoutLock(contact);
            }
        }

        /// <summary>
        /// Same pattern as Grid_ToolTipOpening, but it looks for the photo Border named
        /// "BorderPhotoContact".
        /// </summary>
        private void Border_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var border = sender as Border;

            var element = sender as FrameworkElement;
            if (element != null)
            {
                if (border == null)
                {
                    border = Utils.FindParentByName<Border>(element, "BorderPhotoContact");
                }
            }
            if (border == null)
            {
                return;
            }

            var contact = border.DataContext as Contact;
            if (contact != null)
            {
                UpdateContactFromUCSWithoutLock(contact);
            }
        }
 

        /// <summary>
        /// Localized tooltip text for the split button, falling back to "Action menu" when the
        /// dictionary has no entry.
        /// </summary>
        public string ToolTipSplitButtonActionMenu
        {
            get
            {
                return (string)LanguageDictionary.Current.Translate("TeamCommunicator.TeamCommunicatorView.SplitButtonTooltipActionMenu", "ToolTip", "Action menu", typeof(string));
            }
        }
		
        #region ExternalSourceMatchingElementsItem
        public partial class ExternalSourceMatchingElementsItem : INotifyPropertyChanged
        {
			private int matchingElements;
			
            /// <summary>
            /// PropertyChanged is raised only when the count actually differs, so setting the same
            /// number again does not re-notify bindings.
            /// </summary>
            public int MatchingElements
            {
                get { return matchingElements; }
                set
                {
                    if (value != this.matchingElements)
                    {
                        this.matchingElements = value;
                        this.OnPropertyChanged("MatchingElements");
                    }
                }
            }

            /// <summary>
            /// The external source whose match count this item carries.
            /// </summary>
            public ITeamComExternalSourceExtension Extension
            {
                get;
                set;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                // Copying to a local keeps a handler removed between the null check and the call
                // from causing a null dereference.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
        #endregion
    }
}
