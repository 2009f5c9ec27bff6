/*
 * Registers the dependency properties that back ContactHistoryView's bindable state, and defines
 * the helper types its XAML and code use. These include a binding that pins converter culture, a
 * sort helper for advanced-search conditions, small action payload classes, and value converters
 * for the history list. Several converters hold a public contactHistoryView field that the owner
 * assigns. Through it they turn an interaction id into a type id or media type using
 * GetTypeIdForInteractionId and GetTypeForInteractionId. When that field is null, they fall back
 * to a collapsed, empty or raw-value result.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Data;

using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

using Tomers.WPF.Localization;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Common.DimSize;


using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
	#region ContactHistoryView
	public partial class ContactHistoryView : UserControl, IMyContactHistoryView, IView, ISubRoom, IMin, INotifyPropertyChanged, ISortableItem
	{
		#region Declarations

		// Method List
		private delegate void ShowDetailSelectedInteractionDelegate(Object state);
		/// <summary>
		/// Each delegate takes a single Object argument, so any state has to be packed into one
		/// object, such as the payload classes below, before it is passed.
		/// </summary>
		private delegate void ActionEventHandlerDelegate(Object EventObject);
		private delegate void StartTempoTimerSetSliderDelegate(Object state);

		#region Dependency Properties
		/// <summary>
		/// The default is NaN rather than 0. When the value is bound to a sizing property such as
		/// Width, NaN means automatic size until a real width is set.
		/// </summary>
		private static DependencyProperty WrapPanelWidthProperty =
		DependencyProperty.Register("WrapPanelWidth", typeof(System.Double), typeof(ContactHistoryView),
		new UIPropertyMetadata(Double.NaN));

		/// <summary>
		/// The default is NaN, so any code comparing or doing arithmetic with this value must
		/// expect NaN, which compares false with every number.
		/// </summary>
		private static DependencyProperty AdvancedSearchMaxHeightProperty =
		DependencyProperty.Register("AdvancedSearchMaxHeight", typeof(System.Double), typeof(ContactHistoryView),
		new UIPropertyMetadata(Double.NaN));

		private static DependencyProperty ListMaxHeightProperty =
		DependencyProperty.Register("ListMaxHeight", typeof(System.Double), typeof(ContactHistoryView),
		new UIPropertyMetadata(Double.NaN));

		/// <summary>
		/// No metadata is given, so the value starts as null. The registered name "helpScope" is
		/// lower-case and must be used exactly as written wherever the property is looked up by
		/// name.
		/// </summary>
		private static DependencyProperty helpScopeProperty =
		DependencyProperty.Register("helpScope", typeof(string), typeof(ContactHistoryView));

		/// <summary>
		/// Starts Disabled, so no horizontal scrolling is offered until the view changes it.
		/// </summary>
		private static DependencyProperty VisibilityWidthScrollProperty =
		DependencyProperty.Register("VisibilityWidthScroll", typeof(ScrollBarVisibility), typeof(ContactHistoryView),
		new UIPropertyMetadata(ScrollBarVisibility.Disabled));

		/// <summary>
		/// Starts Collapsed, so the spacer takes no layout room by default.
		/// </summary>
		private static DependencyProperty SpaceProperty =
		DependencyProperty.Register("Space", typeof(Visibility), typeof(ContactHistoryView),
		new UIPropertyMetadata(Visibility.Collapsed));

		/// <summary>
		/// The default is written as 0.0 because WPF requires the default value's type to match the
		/// registered type exactly; an int 0 here would make type initialization throw.
		/// </summary>
		private static DependencyProperty MinTopPanelProperty =
		DependencyProperty.Register("MinTopPanel", typeof(double), typeof(ContactHistoryView),
		new UIPropertyMetadata(0.0));

		private static DependencyProperty MinBottomPanelProperty =
		DependencyProperty.Register("MinBottomPanel", typeof(double), typeof(ContactHistoryView),
		new UIPropertyMetadata(0.0));

		/// <summary>
		/// Uses plain PropertyMetadata, unlike the UIPropertyMetadata above; the default is false.
		/// </summary>
		private static DependencyProperty UCSConnectionOnProperty =
		DependencyProperty.Register("UCSConnectionOn", typeof(bool), typeof(ContactHistoryView),
		new PropertyMetadata(false));

		/// <summary>
		/// No metadata is given, so the default is the enum's zero value, Visibility.Visible. The
		/// split button therefore shows until something sets this to Collapsed.
		/// </summary>
		private static DependencyProperty CanShowSplitButtonMoreActionProperty =
		DependencyProperty.Register("CanShowSplitButtonMoreAction", typeof(System.Windows.Visibility), typeof(ContactHistoryView));

		/// <summary>
		/// Like the entry above, this starts as Visible because no default is registered.
		/// </summary>
		private static DependencyProperty CanMarkDoneVoiceInteractionProperty =
		DependencyProperty.Register("CanMarkDoneVoiceInteraction", typeof(System.Windows.Visibility), typeof(ContactHistoryView));

		private static DependencyProperty CanShowSplitButtonShowHidePanel2Property =
		DependencyProperty.Register("CanShowSplitButtonShowHidePanel2", typeof(System.Windows.Visibility), typeof(ContactHistoryView));

		private static DependencyProperty ModeAdvancedSearchActivedProperty =
		DependencyProperty.Register("ModeAdvancedSearchActived", typeof(bool), typeof(ContactHistoryView));

		/// <summary>
		/// Maps interaction ids to type information as a Hashtable. It has no default, so it is
		/// null until assigned.
		/// </summary>
		private static DependencyProperty InteractionIdToTypeProperty =
		DependencyProperty.Register("InteractionIdToType", typeof(Hashtable), typeof(ContactHistoryView));

		private static DependencyProperty LabelEmtpyForIdProperty =
		DependencyProperty.Register("LabelEmtpyForId", typeof(string), typeof(ContactHistoryView));

		/// <summary>
		/// With no metadata, this starts at whichever eTimePeriod member has the value 0.
		/// </summary>
		private static DependencyProperty PeriodTimeSearchProperty =
		DependencyProperty.Register("PeriodTimeSearch", typeof(eTimePeriod), typeof(ContactHistoryView));

		//headers datagrid hitory
		private static DependencyProperty ValidHistoryDisplayedColumnsProperty =
		DependencyProperty.Register("ValidHistoryDisplayedColumns", typeof(IContactAttributeField[]), typeof(ContactHistoryView));

		private static DependencyProperty ListViewDataContextProperty =
		DependencyProperty.Register("ListViewDataContext", typeof(Object), typeof(ContactHistoryView));

		/// <summary>
		/// Registered under the name "TypeContactDirectory" while its value type is
		/// TypeContactHistoryView; lookups by name must use the registered string.
		/// </summary>
		private static DependencyProperty TypeContactDirectoryProperty =
		DependencyProperty.Register("TypeContactDirectory", typeof(TypeContactHistoryView), typeof(ContactHistoryView));

		private static DependencyProperty ModeTreeViewProperty =
		DependencyProperty.Register("ModeTreeView", typeof(ModeListView), typeof(ContactHistoryView));

		// Collections of all items ...search, and 360
		private static DependencyProperty ObservableCollectionContactDirectoryProperty =
		DependencyProperty.Register("ObservableCollectionContactDirectory", typeof(ObservableCollection<IIWInteraction>), typeof(ContactHistoryView));

		// condition Advanced search
		private static DependencyProperty ListConditionGroupToSearchProperty =
		DependencyProperty.Register("ListConditionGroupToSearch", typeof(ObservableCollection<IAdvancedSearchContactGroup>), typeof(ContactHistoryView));

		/// <summary>
		/// Typed as Object, unlike the strongly typed group list above, so anything read from it
		/// needs a cast.
		/// </summary>
		private static DependencyProperty ListConditionToSearchProperty =
		DependencyProperty.Register("ListConditionToSearch", typeof(Object), typeof(ContactHistoryView));

		private static DependencyProperty MyDataContextProperty =
		DependencyProperty.Register("MyDataContext", typeof(Object), typeof(ContactHistoryView));

		private static DependencyProperty ComboBoxMaxRowsProperty =
		DependencyProperty.Register("ComboBoxMaxRows", typeof(SelectorListStr), typeof(ContactHistoryView));

		/// <summary>
		/// The Int32 paging values that follow all default to 0 because none of them has metadata.
		/// </summary>
		private static DependencyProperty TotalContactFoundProperty =
		DependencyProperty.Register("TotalContactFound", typeof(Int32), typeof(ContactHistoryView));

		private static DependencyProperty MaxRowsProperty =
		DependencyProperty.Register("MaxRows", typeof(Int32), typeof(ContactHistoryView));

		private static DependencyProperty IndexPageProperty =
		DependencyProperty.Register("IndexPage", typeof(Int32), typeof(ContactHistoryView));

		private static DependencyProperty IsTotalCountAvailableProperty =
		DependencyProperty.Register("IsTotalCountAvailable", typeof(bool), typeof(ContactHistoryView));

		private static DependencyProperty LastPageAvailableProperty =
		DependencyProperty.Register("LastPageAvailable", typeof(Visibility), typeof(ContactHistoryView));

		private static DependencyProperty HasNextProperty =
		DependencyProperty.Register("HasNext", typeof(bool), typeof(ContactHistoryView));

		/// <summary>
		/// Registered as "NbPageProperty" with the Property suffix included, so the name WPF knows
		/// for it differs from the naming used by the other registrations.
		/// </summary>
		private static DependencyProperty NbPageProperty =
		DependencyProperty.Register("NbPageProperty", typeof(Int32), typeof(ContactHistoryView));

		/// <summary>
		/// The registered name also carries the Property suffix here; the value is a string rather
		/// than a number.
		/// </summary>
		private static DependencyProperty NbPageDetailProperty =
		DependencyProperty.Register("NbPageDetailProperty", typeof(string), typeof(ContactHistoryView));

		// sort information
		private static DependencyProperty ColumnSortedProperty =
		DependencyProperty.Register("ColumnSorted", typeof(string), typeof(ContactHistoryView));

		/// <summary>
		/// Defaults to false, so a sort reads as descending until this is set.
		/// </summary>
		private static DependencyProperty SortDirectionAscendingProperty =
		DependencyProperty.Register("SortDirectionAscending", typeof(bool), typeof(ContactHistoryView));

		/// <summary>
		/// MatchAllCondition and MatchAnyCondition are two independent booleans; nothing in their
		/// registration makes one false when the other is set.
		/// </summary>
		private static DependencyProperty MatchAllConditionProperty =
		DependencyProperty.Register("MatchAllCondition", typeof(bool), typeof(ContactHistoryView));

		private static DependencyProperty MatchAnyConditionProperty =
		DependencyProperty.Register("MatchAnyCondition", typeof(bool), typeof(ContactHistoryView));

		// information label
		private static DependencyProperty SummaryFoundProperty =
		DependencyProperty.Register("SummaryFound", typeof(string), typeof(ContactHistoryView));

		private static DependencyProperty IsViewPanel2VisibleProperty =
		DependencyProperty.Register("IsViewPanel2Visible", typeof(bool), typeof(ContactHistoryView));

		/// <summary>
		/// With no default given, this starts at Orientation.Horizontal, which is the enum's zero
		/// value.
		/// </summary>
		private static DependencyProperty PanelOrientationProperty =
		DependencyProperty.Register("PanelOrientation", typeof(System.Windows.Controls.Orientation), typeof(ContactHistoryView));

		private static DependencyProperty VisibilityInformationProperty =
		DependencyProperty.Register("VisibilityInformation", typeof(System.Windows.Visibility), typeof(ContactHistoryView));

		private static DependencyProperty IsSearchInProgressProperty =
		DependencyProperty.Register("IsSearchInProgress", typeof(bool), typeof(ContactHistoryView));

		/// <summary>
		/// Both Size properties start at default(Size), meaning a width and height of 0.
		/// </summary>
		private static DependencyProperty MinSizeBaseProperty =
		DependencyProperty.Register("MinSizeBase", typeof(System.Windows.Size), typeof(ContactHistoryView));

		private static DependencyProperty ActualMinSizeProperty =
		DependencyProperty.Register("ActualMinSize", typeof(System.Windows.Size), typeof(ContactHistoryView));
		#endregion

		#endregion

	}
	#endregion

	#region moved

	#region CultureAwareBinding
	/// <summary>
	/// Binding whose converter uses the current culture
	/// </summary>
	public class CultureAwareBinding : System.Windows.Data.Binding
	{
		/// <summary>
		/// A plain Binding leaves ConverterCulture null, and WPF then uses the target element's
		/// Language, not the thread culture. Setting it here makes converters receive
		/// CultureInfo.CurrentCulture.
		/// </summary>
		public CultureAwareBinding()
			: base()
		{
			// The culture is captured when the binding is constructed, so a later change to
			// CurrentCulture does not reach bindings that already exist.
			this.ConverterCulture = System.Globalization.CultureInfo.CurrentCulture;
		}
	}
	#endregion

	#region SortHelper
	/// <summary>
	/// Keeps an ObservableCollection of advanced-search conditions in order, ranking by group field
	/// name and then by name field, using insertion rather than a list sort.
	/// </summary>
	internal static class SortHelper
	{
		/// <summary>
		/// The comparison orders by group selection name first and uses the name field selection
		/// only to break ties. If either side lacks a group field or selection, the group step
		/// counts as equal. If the name side is also missing, the result is 0. String.Compare is
		/// culture-sensitive; for example, groups "A" and "B" give a negative result, so the "A"
		/// item sorts first.
		/// </summary>
		public static System.Comparison<IAdvancedSearchContact> comparison = (s1, s2) =>
		{

            // Sort by GroupName
		    int result = 0;
            
            // Every link in both chains must be non-null before comparing; otherwise result keeps
            // 0 and the name comparison decides.
            if ((s1.GroupField != null) && (s2.GroupField != null) && (s1.GroupField.Selection != null) && (s2.GroupField.Selection != null))
            {
              result = String.Compare(s1.GroupField.Selection.FieldName, s2.GroupField.Selection.FieldName);
            }

			// A non-zero group result is final; equal groups fall through to the name comparison.
			if (result != 0)
				return result;

            // Sort by FieldName
            if ((s1.NameField != null) && (s2.NameField != null) && (s1.NameField.Selection != null) && (s2.NameField.Selection != null))
            {
              result = String.Compare(s1.NameField.Selection.FieldName, s2.NameField.Selection.FieldName);
            }

            // When either name chain is missing, this returns whatever the group step left, which
            // is 0 at this point.
            return result;

		};

        /// <summary>
        /// Scans from the front and inserts the item before the first element that compares greater
        /// than it. If none does, the item is appended. Equal items therefore land after existing
        /// equals. For example, with [A, C], inserting B gives compare(A,B)&lt;0 and
        /// compare(C,B)&gt;0 at i=1, so the result is [A, B, C].
        /// </summary>
        public static void InsertSorted(this ObservableCollection<IAdvancedSearchContact> collection, IAdvancedSearchContact item,
            Comparison<IAdvancedSearchContact> comparison)
		{
			// On an empty collection the loop would not run and the item would be appended anyway;
			// this returns early with the same result.
			if (collection.Count == 0)
			{
				collection.Add(item);
				return;
			}
			// itemAdded starts true and stays true only if no insert happened; it is then the
			// signal to append at the end.
			bool itemAdded = true;

			for (int i = 0; i < collection.Count; i++)
			{
				int result = comparison(collection[i], item);

				// A result of 1 or more is any positive int, meaning the existing element sorts
				// after the new item.
				if (result >= 1)
				{
					collection.Insert(i, item);
					itemAdded = false;
					break;
				}
			}
			if (itemAdded)
			{
				collection.Add(item);
			}
		}

        /// <summary>
        /// Rebuilds the collection by insertion sort, which takes O(n²) comparisons and keeps equal
        /// items in their original order. Clear raises one Reset, and each re-insert raises its own
        /// change notification to bound views.
        /// </summary>
        public static void Sort(this ObservableCollection<IAdvancedSearchContact> collection)
		{
            // The snapshot is required because the collection is cleared before re-inserting;
            // enumerating the collection itself while modifying it would throw.
            ObservableCollection<IAdvancedSearchContact> tmp = new ObservableCollection<IAdvancedSearchContact>(collection);
			collection.Clear();
			foreach (IAdvancedSearchContact item in tmp)
			{
				collection.InsertSorted(item, comparison);
			}
		}
	}
	#endregion

	#region ControlContactHistory
	/// <summary>
	/// Holds only static name strings, and being abstract it is never instantiated.
	/// </summary>
	public abstract class ControlContactHistory
	{
		public static readonly string Value = "Value";
		public static readonly string Operator = "Operator";
		public static readonly string DatePickerSingle = "DatePickerSingle";
		public static readonly string SearchAdvancedToList = "SearchAdvancedToList";
	}
	#endregion

	#region StructActionContact
	/// <summary>
	/// Bundles an action, the contact it targets and the called number into one object with public
	/// mutable fields, so the three can travel as a single argument.
	/// </summary>
	public class StructActionContact
	{
		public StructActionContact(Object action, IGraphicContact graphicContact, Object numberCalled)
		{
			this.action = action;
			this.graphicContact = graphicContact;
			this.numberCalled = numberCalled;
		}

		public Object action; 
		public IGraphicContact graphicContact;
		public Object numberCalled;
	}
	#endregion

	#region StructActionInteraction
	/// <summary>
	/// Same shape as StructActionContact, but carries an IGraphicInteraction instead of a contact.
	/// </summary>
	public class StructActionInteraction
	{
		public StructActionInteraction(Object action, IGraphicInteraction graphicInteraction, Object numberCalled)
		{
			this.action = action;
			this.graphicInteraction = graphicInteraction;
			this.numberCalled = numberCalled;
		}

		public Object action;
		public IGraphicInteraction graphicInteraction;
		public Object numberCalled;
	}
	#endregion

	#region StructActionFilterInteraction
	public class StructActionFilterInteraction
	{
        /// <summary>
        /// The eActionFilterContact argument is stored boxed in an Object field, so readers must
        /// cast it back to the enum.
        /// </summary>
        public StructActionFilterInteraction(eActionFilterContact action) 
		{
			this.action = action;
		}

        public Object action;
	}
	#endregion

    #region LevelToIndentConverter
    /// <summary>
    /// Turns a nesting level into a left margin of 19 units per level; for example, level 2 gives
    /// Thickness(38, 0, 0, 0). The value must be a boxed int, because the unboxing cast throws on
    /// null or on any other type. Only the forward direction is supported.
    /// </summary>
    public class LevelToIndentConverter : IValueConverter
    {
        private const double c_IndentSize = 19.0;

        public Object Convert(Object o, Type type, Object parameter, CultureInfo culture)
        {
            return new Thickness(((int)o) * c_IndentSize, 0.0, 0.0, 0.0);
        }

        public Object ConvertBack(Object o, Type type, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    #endregion

	#region BackgroundMultiConverter
	/// <summary>
	/// Produces alternating row backgrounds. It walks up the visual tree from the bound Border to
	/// the nearest ListBoxItem, asks the owning ListBox for that item's index, and returns White
	/// for even rows and a shaded brush for odd rows. Any unexpected input yields White.
	/// </summary>
	public class BackgroundMultiConverter : IMultiValueConverter
	{
		public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
		{
			// Two bindings are expected: the item in values[0] and the Border in values[1]. Fewer
			// values gives White.
			if (values == null || values.Length < 2)
			{
				return System.Windows.Media.Brushes.White;
			}

			// The first element of values is the GroupDescription
			if (!(values[0] is IGraphicContact))
			{
				// This should be the case when the ListView is grouped
				return System.Windows.Media.Brushes.White;
			}

			// The second element of values is the Border in which we draw the background
			if (!(values[1] is Border))
			{
				// This should not occur
				return System.Windows.Media.Brushes.White;
			}

			ListBox listBox = null;

			// Find the parent ListBox.
			Border border = values[1] as Border;
			// The walk stops as soon as a parent is not a UIElement, and listBox then stays null.
			UIElement root = VisualTreeHelper.GetParent(border) as UIElement;
			StackPanel sp = null;
			ListBoxItem itemContainer = null;

			while (root != null)
			{
				itemContainer = root as ListBoxItem;

				if (itemContainer != null)
				{
					listBox = ItemsControl.ItemsControlFromItemContainer(itemContainer) as
						ListBox;
					sp = VisualTreeHelper.GetParent(listBox) as StackPanel;
					foreach (UIElement u in sp.Children)
					{
					}
					// Only the nearest ListBoxItem ancestor matters, so the search ends at the
					// first one found.
					break;
				}

				root = VisualTreeHelper.GetParent(root) as UIElement;
			}

			if (listBox == null)
			{
				// This should not occur
				return System.Windows.Media.Brushes.White;
			}
			// IndexFromContainer returns -1 for an unknown container. In C#, -1 % 2 is -1, so such
			// a row gets the shaded brush rather than White.
			int nIndex = listBox.ItemContainerGenerator.IndexFromContainer(itemContainer);

			if ((nIndex%2) == 0)
				return System.Windows.Media.Brushes.White;

			// Odd rows get a brush with alpha 224 of 255, which is slightly translucent. A new
			// brush is allocated on every call.
			return new SolidColorBrush(System.Windows.Media.Color.FromArgb(224, 241, 242, 244));
		}

		/// <summary>
		/// One-way only; returning null means nothing is written back.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes,
			object parameter, CultureInfo culture)
		{
			return null;
		}
	}
	#endregion

	#region MemoSearch
	public class MemoSearch : IMemoSearch
	{
        public string TextToSearch { get; set; }
	}
	#endregion

    #region SwitchMultiTooltipByDefaultValid
    /// <summary>
    /// Builds the localized tooltip text for a default contact action from a MediaInfo. The media
    /// type picks a translation key with an English fallback format, and mediaInfo.Media fills {0}.
    /// For example, PhoneCall with Media "555" gives "Phone Call to 555" when no translation
    /// exists. Any other media type, or a non-MediaInfo value, yields null.
    /// </summary>
    public class SwitchMultiTooltipByDefaultValid : IMultiValueConverter
	{
		public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
		{
			if (values == null || values.Length < 1)
			{
				// This should not occur
				return null;
			}

			// The first element of values is the MediaInfo
			if (!(values[0] is MediaInfo))
			{
				// This should not occur
				return null;
			}

			string msg;
			// Translations come from LanguageContext.Instance.Culture, not from the culture
			// argument that the binding passes in.
			var translator = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

			if (values[0] is MediaInfo)
			{
				MediaInfo mediaInfo = (MediaInfo)values[0];
				if (mediaInfo != null)
				{
					switch (mediaInfo.MediaType)
					{
						case eMedia.PhoneCall:
							msg = translator.Translate("Contacts.ContactHistoryView.MenuItemPhoneCallByDefault", "String", "Phone Call to {0}", typeof(string)) as string;
							return string.Format(msg, mediaInfo.Media);
						case eMedia.Email:
							msg = translator.Translate("Contacts.ContactHistoryView.MenuItemNewEmailByDefault", "String", "Create a new E-mail to {0}", typeof(string)) as string;
							return string.Format(msg, mediaInfo.Media);
						case eMedia.Chat:
							msg = translator.Translate("Contacts.ContactHistoryView.MenuItemStartSessionChatByDefault", "String", "Start a Session Chat to {0}", typeof(string)) as string;
							return string.Format(msg, mediaInfo.Media);
						case eMedia.IM:
							msg = translator.Translate("Contacts.ContactHistoryView.MenuItemSendInstantMessageByDefault", "String", "Send an Instant Message to {0}", typeof(string)) as string;
							return string.Format(msg, mediaInfo.Media);
						case eMedia.Video:
							msg = translator.Translate("Contacts.ContactHistoryView.MenuItemStartVideoCallByDefault", "String", "Start a Video Call to {0}", typeof(string)) as string;
							return string.Format(msg, mediaInfo.Media);
						default:
							return null;
					}
				}
			}		

			return null;
		}

		public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
		{
			//This method should never be called 
			return null;
		}
	}
    #endregion

	#region VisibilityHistoryInboundIconConverter
	/// <summary>
	/// Shows the inbound icon only when the interaction's type id, looked up through
	/// contactHistoryView, equals "inbound" ignoring case. With no view assigned or an empty id,
	/// the result is Collapsed.
	/// </summary>
	[ValueConversion(typeof(string), typeof(System.Windows.Visibility))]
	public class VisibilityHistoryInboundIconConverter : IValueConverter
	{
		/// <summary>
		/// This field has to be assigned by the owner before bindings evaluate; while it is null,
		/// every call returns Collapsed.
		/// </summary>
		public ContactHistoryView contactHistoryView;

		public object Convert(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			string interaction = value as string;

			if (contactHistoryView == null)
			{
				return Visibility.Collapsed;
			}

			if (string.IsNullOrEmpty(interaction))
			{
				return Visibility.Collapsed;
			}

			if (contactHistoryView != null)
			{
				interaction = contactHistoryView.GetTypeIdForInteractionId(interaction);
			}

			if (interaction.ToLowerInvariant() == "inbound")
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			return null;
		}
	}
	#endregion

	#region InteractionTypeToAutomationNameConverter
	/// <summary>
	/// Builds the accessibility name from the localized "Type: {0} {1}" pattern, with the type id
	/// in {0} and the media type in {1}. With no view or an empty id, both parts are empty strings,
	/// so the pattern is returned with blanks rather than null.
	/// </summary>
	[ValueConversion(typeof(string), typeof(string))]
	public class InteractionTypeToAutomationNameConverter : IValueConverter
	{
		public ContactHistoryView contactHistoryView;

		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			string msg = (Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Contacts.ContactHistoryView.InteractionType", "Name", "Type: {0} {1}", typeof(string)) as string);
			string validatedInteraction = value as string;
			string type = "";
			string typeId = "";


			if (contactHistoryView == null)
			{
				return string.Format(msg, typeId, type);
			}

			if (string.IsNullOrEmpty(validatedInteraction))
			{
				return string.Format(msg, typeId, type);
			}

			if (contactHistoryView != null)
			{
				type = contactHistoryView.GetTypeForInteractionId(validatedInteraction);
                typeId = contactHistoryView.GetTypeIdForInteractionId(validatedInteraction);
			}

			return string.Format(msg, typeId, type);
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			return null;
		}
	}
	#endregion

	#region VisibilityHistoryOutboundIconConverter
	/// <summary>
	/// This mirrors the inbound converter but matches "outbound" ignoring case, and it also returns
	/// Collapsed when no view is set.
	/// </summary>
	[ValueConversion(typeof(string), typeof(System.Windows.Visibility))]
	public class VisibilityHistoryOutboundIconConverter : IValueConverter
	{
		public ContactHistoryView contactHistoryView;

		public object Convert(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			string interaction = value as string;

			if (contactHistoryView == null)
			{
				return Visibility.Collapsed;
			}

			if (string.IsNullOrEmpty(interaction))
			{
				return Visibility.Collapsed;
			}

			if (contactHistoryView != null)
			{
				interaction = contactHistoryView.GetTypeIdForInteractionId(interaction);
			}

			if (interaction.ToLowerInvariant() == "outbound")
			{
                return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			return null;
		}
	}
	#endregion

	#region MediaToIconConverter
	/// <summary>
	/// Maps an interaction id to an image URL taken from the "ImageUrl" entry of the language
	/// dictionary. The switch is case-sensitive, so only the exact lower-case type names hit the
	/// fixed cases, and the three SMS-like types share one image. Anything else tries a work-item
	/// key per type, then the work-item Default key, then the generic WorkItem image.
	/// </summary>
	public class MediaToIconConverter : IValueConverter
	{
        private string WorkItemKey = "Contacts.ContactHistoryView.InteractionWorkItem";
		public ContactHistoryView contactHistoryView;

		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// The value is a string
			if (!(value is string))
			{
				return null;
			}

			string typeMediaInteractionWorkBin = value as string;

            // Without a view the raw value is treated as the media type itself, so the id must
            // already be a type name to match a case.
            if (contactHistoryView != null)
            {
                typeMediaInteractionWorkBin = contactHistoryView.GetTypeForInteractionId(value as string);
            }

			switch (typeMediaInteractionWorkBin)
			{
				case "voice":
					return LanguageDictionary.Current.Translate<String>("Contact.Images.Media.Voice", "ImageUrl");
				case "email":
					return LanguageDictionary.Current.Translate<String>("Contact.Images.Media.Email", "ImageUrl");
				case "chat":
					return LanguageDictionary.Current.Translate<String>("Contact.Images.Media.Chat", "ImageUrl");
				case "sms":
				case "smssession":
				case "mms":
					return LanguageDictionary.Current.Translate<String>("Contact.Images.Media.SMS", "ImageUrl");
				case "webcallback":
					return LanguageDictionary.Current.Translate<String>("Contact.Images.Media.WebCallback", "ImageUrl");
				default:
					{
					    // For example, a type "task" becomes the key
					    // "Contacts.ContactHistoryView.InteractionWorkItem.task".
					    var key = string.Format("{0}.{1}", WorkItemKey, typeMediaInteractionWorkBin);
						var url = LanguageDictionary.Current.Translate<String>( key, "ImageUrl");

					    if(!String.IsNullOrEmpty(url))
					        return url;

                        // This is the second fallback; if the Default entry is also empty, the
                        // generic WorkItem image URL is returned.
                        url = LanguageDictionary.Current.Translate<String>(string.Format("{0}.{1}", WorkItemKey, "Default"), "ImageUrl");
                        if(String.IsNullOrEmpty(url))
					        return LanguageDictionary.Current.Translate<String>("Contact.Images.Media.WorkItem", "ImageUrl");
                        else
					        return url;
					}
			}
		}
		public object ConvertBack(object value, Type targetType,
		  object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
	#endregion

    /// <summary>
    /// Uses the same type mapping as MediaToIconConverter but returns dictionary key names instead
    /// of URLs, so the caller resolves the image itself. For unlisted types it returns the per-type
    /// work-item key when that key has either an ImageUrl or a ResourceKey entry. Otherwise it
    /// returns the Default key without checking whether the Default entry exists.
    /// </summary>
    public class MediaToIconKeyConverter : IValueConverter
    {
        private string WorkItemKey = "Contacts.ContactHistoryView.InteractionWorkItem";
        public ContactHistoryView contactHistoryView;

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The value is a string
            if (!(value is string))
            {
                return null;
            }

            string typeMediaInteractionWorkBin = value as string;

            if (contactHistoryView != null)
            {
                typeMediaInteractionWorkBin = contactHistoryView.GetTypeForInteractionId(value as string);
            }

            switch (typeMediaInteractionWorkBin)
            {
                case "voice":
                    return "Contact.Images.Media.Voice";
                case "email":
                    return "Contact.Images.Media.Email";
                case "chat":
					return "Contact.Images.Media.Chat";
                case "sms":
                case "smssession":
                case "mms":
                    return "Contact.Images.Media.SMS";
                case "webcallback":
                    return "Contact.Images.Media.WebCallback";
                default:
                {
                        var key = string.Format("{0}.{1}", WorkItemKey, typeMediaInteractionWorkBin);
                        var url = LanguageDictionary.Current.Translate<String>(key, "ImageUrl");
                        // Either entry is enough to accept the per-type key, so a work item can be
                        // defined by a resource key alone, with no URL.
                        var resourceKey = LanguageDictionary.Current.Translate<String>(key, "ResourceKey");

                        if (!String.IsNullOrEmpty(url) || !String.IsNullOrEmpty(resourceKey))
                            return key;

                        else
                            return string.Format("{0}.{1}", WorkItemKey, "Default");
                }
            }
        }
        public object ConvertBack(object value, Type targetType,
          object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

	#endregion
}
