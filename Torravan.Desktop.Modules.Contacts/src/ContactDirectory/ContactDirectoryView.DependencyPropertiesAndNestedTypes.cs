/*
 * Declares the static dependency-property registrations, nested helper types and delegate
 * signatures for the partial WPF UserControl ContactDirectoryView. Each Register call runs once,
 * in the static initializer, and registers its name against the owner type passed to it. Each
 * control instance keeps its own values in its DependencyObject store. The properties fall into
 * three groups: Visibility flags for contact actions, paging and search state for the contact
 * list, and layout values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.ContactInformation;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    /// <summary>
    ///     Interaction logic for ContactDirectoryView.xaml
    /// </summary>
    public partial class ContactDirectoryView : UserControl,IContactDirectoryView
    {
        #region ContactDirectory Members

        /// <summary>
        /// Pairs an action wrapper for a contact with one contact attribute info object. As a
        /// struct it is copied by value on assignment, but both fields are references, so every
        /// copy points at the same underlying objects.
        /// </summary>
        private struct SmsInformationContextMenu
        {
            public StructActionContact StructActionContact;
            public IContactAttributeInfo ContactAttributInfo;
        }

        /* Les delegates */
        private delegate void InitRoleDelegate();
        /// <summary>
        /// This delegate and the two below take a single object argument. A state value of any type
        /// can therefore be passed through, and the target method must cast it back to the type it
        /// expects.
        /// </summary>
        private delegate void LoadListDelegate(object Info);
        private delegate void ActionEventHandlerDelegate(object EventObject);
        private delegate void ShowInformationSelectedContactDelegate(object state);

        #endregion

        ///////////////////////////////////////////////////////
        //////// DEBUT DES DEPENDENCIES OBJETS
        ///////////////////////////////////////////////////////
        private static DependencyProperty LabelEmtpyForIdProperty = DependencyProperty.Register("LabelEmtpyForId",
            typeof(string), typeof(ContactDirectoryView));

        /// <summary>
        /// Starts at Double.NaN rather than 0 until a value is set, and WrapPanelWidth below does
        /// the same. NaN compares unequal to every number, itself included, so code testing these
        /// values must use double.IsNaN rather than ==.
        /// </summary>
        private static DependencyProperty AdvancedSearchMaxHeightProperty =
            DependencyProperty.Register("AdvancedSearchMaxHeight", typeof(double), typeof(ContactDirectoryView),
                new UIPropertyMetadata(Double.NaN));

        private static DependencyProperty WrapPanelWidthProperty =
            DependencyProperty.Register("WrapPanelWidth", typeof(double), typeof(ContactDirectoryView),
                new UIPropertyMetadata(Double.NaN));

        /// <summary>
        /// Explicit metadata makes this start at ScrollBarVisibility.Disabled rather than the
        /// enum's default value.
        /// </summary>
        private static DependencyProperty VisibilityWidthScrollProperty = DependencyProperty.Register(
            "VisibilityWidthScroll", typeof(ScrollBarVisibility), typeof(ContactDirectoryView),
            new UIPropertyMetadata(ScrollBarVisibility.Disabled));

        /// <summary>
        /// Defaults to Visibility.Collapsed, so anything bound to Space is hidden and takes no
        /// layout room until the property is set to Visible.
        /// </summary>
        private static DependencyProperty SpaceProperty =
            DependencyProperty.Register("Space", typeof(Visibility), typeof(ContactDirectoryView),
                new UIPropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// No metadata is supplied for the Visibility flags from here through
        /// CanShowSplitButtonShowHidePanel2. Each therefore starts at the enum's default,
        /// Visibility.Visible, and an element bound to it stays shown until the control sets the
        /// flag to Hidden or Collapsed.
        /// </summary>
        private static DependencyProperty CanMergeContactProperty = DependencyProperty.Register(
            "CanMergeContact", typeof(System.Windows.Visibility), typeof(ContactDirectoryView));

        private static DependencyProperty CanDeleteContactProperty = DependencyProperty.Register(
            "CanDeleteContact", typeof(System.Windows.Visibility), typeof(ContactDirectoryView));

        private static DependencyProperty CanCreateContactProperty = DependencyProperty.Register(
            "CanCreateContact", typeof(System.Windows.Visibility), typeof(ContactDirectoryView));

        private static DependencyProperty ActionSeparatorVisibilityProperty = DependencyProperty.Register(
            "ActionSeparatorVisibility", typeof(System.Windows.Visibility), typeof(ContactDirectoryView));

        private static DependencyProperty CanShowSplitButtonMoreActionProperty = DependencyProperty.Register(
            "CanShowSplitButtonMoreAction", typeof(System.Windows.Visibility), typeof(ContactDirectoryView));

        private static DependencyProperty CanMakeCallVoiceProperty = DependencyProperty.Register(
            "CanMakeCallVoice", typeof(System.Windows.Visibility),typeof(ContactDirectoryView));

        private static DependencyProperty CanMakeCallSmsProperty = DependencyProperty.Register(
            "CanMakeCallSms", typeof(System.Windows.Visibility), typeof(ContactDirectoryView));

        private static DependencyProperty CanMakeNewEmailProperty = DependencyProperty.Register(
            "CanMakeNewEmail", typeof(System.Windows.Visibility), typeof(ContactDirectoryView));

        private static DependencyProperty CanShowSplitButtonShowHidePanel2Property =
            DependencyProperty.Register("CanShowSplitButtonShowHidePanel2", typeof(System.Windows.Visibility),
                typeof(ContactDirectoryView));

        /// <summary>
        /// A bool registered without metadata, so it starts false.
        /// </summary>
        private static DependencyProperty ModeAdvancedSearchActivedProperty =
            DependencyProperty.Register("ModeAdvancedSearchActived", typeof(bool), typeof(ContactDirectoryView));

        /// <summary>
        /// Holds an array reference that defaults to null, so readers must handle null before the
        /// columns are assigned. Replacing an element inside the array raises no property change;
        /// only assigning a different array through SetValue notifies bindings.
        /// </summary>
        private static DependencyProperty ValidDirectoryDisplayedColumnsProperty =
            DependencyProperty.Register("ValidDirectoryDisplayedColumns", typeof(IContactAttributeField[]),
                typeof(ContactDirectoryView));

        private static DependencyProperty ModeContactDirectoryViewProperty = DependencyProperty.Register(
            "ModeContactDirectoryView", typeof(ModeContactDirectory), typeof(ContactDirectoryView));

        /// <summary>
        /// Typed as object with no metadata, so it starts null and accepts any value without type
        /// checking beyond object. The same holds for ListConditionToSearch and MyDataContext
        /// below.
        /// </summary>
        private static DependencyProperty ListViewDataContextProperty =
            DependencyProperty.Register("ListViewDataContext", typeof(object), typeof(ContactDirectoryView));

        // Pour savoir si on est en mode creation ou consultation
        private static DependencyProperty CreateNewContactActivedProperty =
            DependencyProperty.Register("CreateNewContactActived", typeof(bool), typeof(ContactDirectoryView),new PropertyMetadata(false));

        private static DependencyProperty TypeContactDirectoryProperty =
            DependencyProperty.Register("TypeContactDirectory", typeof(TypeContactView),
                typeof(ContactDirectoryView));

        private static DependencyProperty ModeListViewProperty = DependencyProperty.Register(
            "ModeListView", typeof(ModeListView), typeof(ContactInformationView));

        /// <summary>
        /// Both collection properties default to null. The ObservableCollection itself reports
        /// added and removed items to bindings. The property only notifies when a different
        /// collection instance is assigned, so replacing the instance and mutating it reach
        /// bindings by different routes.
        /// </summary>
        private static DependencyProperty ObservableCollectionContactDirectoryProperty =
            DependencyProperty.Register("ObservableCollectionContactDirectory",
                typeof(ObservableCollection<IIWContact>),
                typeof(ContactDirectoryView));

        private static DependencyProperty ObservableCollectionContactPrimaryDetailProperty =
            DependencyProperty.Register("ObservableCollectionContactPrimaryDetail",
                typeof(ObservableCollection<IIWContact>), typeof(ContactDirectoryView));

        private static DependencyProperty ListConditionToSearchProperty =
            DependencyProperty.Register("ListConditionToSearch", typeof(object),
                typeof(ContactDirectoryView));

        private static DependencyProperty MyDataContextProperty = DependencyProperty.Register(
            "MyDataContext", typeof(object), typeof(ContactDirectoryView));

        /////////////////////////////////////////////////////////////
        /// Variables Contact Search 
        /////////////////////////////////////////////////////////////
        private static DependencyProperty ComboBoxMaxRowsProperty =
            DependencyProperty.Register("ComboBoxMaxRows", typeof(SelectorListStr),
                typeof(ContactDirectoryView));

        /// <summary>
        /// An int with no metadata, so it starts at 0 until a search result sets it.
        /// </summary>
        private static DependencyProperty TotalContactFoundProperty =
            DependencyProperty.Register("TotalContactFound", typeof(int), typeof(ContactDirectoryView));

        /// <summary>
        /// The explicit false default matches bool's own default, so this behaves like the other
        /// bool properties registered without metadata.
        /// </summary>
        private static DependencyProperty UCSConnectionOnProperty =
            DependencyProperty.Register("UCSConnectionOn", typeof(bool), typeof(ContactDirectoryView),
                new PropertyMetadata(false));

        /// <summary>
        /// MaxRows and IndexPage start at 0, and HasNext and IsTotalCountAvailable start false. The
        /// control therefore holds zeroed paging state until these are assigned.
        /// </summary>
        private static DependencyProperty MaxRowsProperty =
            DependencyProperty.Register("MaxRows", typeof(int), typeof(ContactDirectoryView));

        private static DependencyProperty IndexPageProperty =
            DependencyProperty.Register("IndexPage", typeof(int), typeof(ContactDirectoryView));

        private static DependencyProperty IsTotalCountAvailableProperty =
            DependencyProperty.Register("IsTotalCountAvailable", typeof(bool), typeof(ContactDirectoryView));

        /// <summary>
        /// Visibility with no metadata, so it starts as Visible.
        /// </summary>
        private static DependencyProperty LastPageAvailableProperty =
            DependencyProperty.Register("LastPageAvailable", typeof(Visibility), typeof(ContactDirectoryView));

        private static DependencyProperty HasNextProperty =
            DependencyProperty.Register("HasNext", typeof(bool), typeof(ContactDirectoryView));

        /// <summary>
        /// The registered name is "NbPageProperty", including the word Property, so a XAML binding
        /// must use that exact path rather than NbPage. NbPageDetail below is registered as
        /// "NbPageDetailProperty" in the same way.
        /// </summary>
        private static DependencyProperty NbPageProperty = DependencyProperty.Register("NbPageProperty",
            typeof(int), typeof(ContactDirectoryView));

        private static DependencyProperty NbPageDetailProperty = DependencyProperty.Register("NbPageDetailProperty",
            typeof(string), typeof(ContactDirectoryView));

        /// <summary>
        /// Holds the sorted column as a string that starts null. SortDirectionAscending below
        /// starts false.
        /// </summary>
        private static DependencyProperty ColumnSortedProperty =
            DependencyProperty.Register("ColumnSorted", typeof(string), typeof(ContactDirectoryView));

        private static DependencyProperty SortDirectionAscendingProperty =
            DependencyProperty.Register("SortDirectionAscending", typeof(bool), typeof(ContactDirectoryView));

        /// <summary>
        /// MatchAllCondition and MatchAnyCondition are two separate bools, both false by default.
        /// Their registrations attach no callback linking them, so setting one leaves the other
        /// unchanged.
        /// </summary>
        private static DependencyProperty MatchAllConditionProperty =
            DependencyProperty.Register("MatchAllCondition", typeof(bool), typeof(ContactDirectoryView));

        private static DependencyProperty MatchAnyConditionProperty =
            DependencyProperty.Register("MatchAnyCondition", typeof(bool), typeof(ContactDirectoryView));

        /// <summary>
        /// Orientation with no metadata, so it starts at Orientation.Horizontal.
        /// </summary>
        private static DependencyProperty PanelOrientationProperty =
            DependencyProperty.Register("PanelOrientation", typeof(Orientation),
                typeof(ContactDirectoryView));

        private static DependencyProperty SummaryFoundProperty =
            DependencyProperty.Register("SummaryFound", typeof(string), typeof(ContactDirectoryView));

        private static DependencyProperty IsInformationViewVisibleProperty =
            DependencyProperty.Register("IsInformationViewVisible", typeof(bool),
                typeof(ContactDirectoryView));

        /// <summary>
        /// Size is a struct, so with no metadata this starts at a 0 by 0 size rather than null.
        /// </summary>
        private static DependencyProperty MinSizeBaseProperty =
            DependencyProperty.Register("MinSizeBase", typeof(Size), typeof(ContactDirectoryView));

        /// <summary>
        /// Static, so one list is shared by every ContactDirectoryView instance in the process. It
        /// is null until assigned, so readers must check for null first.
        /// </summary>
        private static List<ModeListView> enabledListViewModes = null;
        ///////////////////////////////////////////////////////
        //////// FIN DES DEPENDENCIES OBJETS
        ///////////////////////////////////////////////////////


        protected class DefButtonAction
        {
            /// <summary>
            /// Describes one generic media button through plain public fields: a binding, a click
            /// handler, and strings for type, tooltip path, icon URI, converter parameter and the
            /// CanMakeGenricMedia name. Reference fields start null and AllowTask starts false, so
            /// each field must be set before the instance is used. Being protected, it is also
            /// reachable from classes derived from ContactDirectoryView.
            /// </summary>
            public Binding BindingGenericMediaIsCorrect;
            public bool AllowTask;
            public String StringType;
            public String PathToolTip;
            public String StrUriIcon;
            public String ConverterParameterFormatOption;
            public String CanMakeGenricMedia;
            public RoutedEventHandler ClickHandlerGenericMedia;
        }
    }
}
