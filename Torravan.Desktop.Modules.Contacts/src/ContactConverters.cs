/*
 * WPF binding converters for the contacts module that turn view state into display values: panel
 * visibility flags and orientations, list display modes, merge modes and interaction table rows
 * become icon names, images, localized tooltip and button text, accessible names or a boolean.
 * Most text comes from Tomers.WPF.Localization's LanguageDictionary for
 * LanguageContext.Instance.Culture, looked up again on every Convert call, so a culture change
 * shows the next time a binding re-evaluates. Each Translate call passes a key, a property name
 * and a default text, and the result is cast to string. Every ConvertBack except FormatAction's
 * returns null, so these converters serve one-way bindings, and the classes share no state.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Expects values[0] to be a bool show flag and values[1] the current Orientation, and returns
    /// a string naming the icon for the opposite action. With the panel shown, either orientation
    /// gives the OnceView name; when it is hidden, Horizontal gives the Vertical name and Vertical
    /// gives the Horizontal name.
    /// </summary>
    public class InverseModeHideOrShowPanelToIconMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {            
            // When either value is missing or has the wrong type, the first value is handed back
            // unchanged instead of an icon name.
            if ((values == null) || (values.Length < 2))
            {
                return values[0];
            }
            if ((values[0] == null) || !(values[0] is bool))
            {
                return values[0];
            }
            if ((values[1] == null) || !(values[1] is Orientation))
            {
                return values[0];
            }
            
            bool show = (bool)values[0];
            Orientation Orientation = (Orientation)values[1];
          

            // Example: show false with Orientation.Vertical returns the Horizontal name, the
            // inverse of the current layout.
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    if (show)
            {
              return "Contact.Images.Common.OnceView";
            }
            else
            {
              return "Contact.Images.Common.Vertical";
            }
                case Orientation.Vertical:
                      if (show)
            {
              return "Contact.Images.Common.OnceView";
            }
            else
            {
              return "Contact.Images.Common.Horizontal";
            }
                // Orientation has only the two members handled above, so this branch is reached
                // only for a value cast from some other number.
                default:
                    return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }



    /// <summary>
    /// Takes the same inputs and applies the same checks as the icon converter, but returns
    /// localized menu text. A shown panel always gets the Hide Details Panel header, while a hidden
    /// panel gets a Show header whose placement depends on the orientation.
    /// </summary>
    public class InverseModeHideOrShowPanelToToolTipMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if ((values == null) || (values.Length < 2))
            {
                return values[0];
            }
            if ((values[0] == null) || !(values[0] is bool))
            {
                return values[0];
            }
            if ((values[1] == null) || !(values[1] is Orientation))
            {
                return values[0];
            }
            bool show = (bool)values[0];
            Orientation Orientation = (Orientation)values[1];
            // The dictionary is fetched once before the switch and shared by every branch. Each
            // translation is passed to string.Format with no arguments, so the text must contain
            // no format placeholders.
            LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            switch (Orientation)
            {
                // Horizontal while hidden offers to show the panel on the right.
                case Orientation.Horizontal:
                    if (show)
                        return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemHideDetailsPanel", "Header", "Hide Details Panel", typeof(string)) as string), new object[0]);
                    else
                        return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanelRight", "Header", "Show Details Panel on Right", typeof(string)) as string), new object[0]);
                case Orientation.Vertical:
                    // For Vertical while hidden, any non-null ConverterParameter, whatever its
                    // value, replaces the on Bottom text with the plain Show Details Panel header.
                    if (show)
                        return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemHideDetailsPanel", "Header", "Hide Details Panel", typeof(string)) as string), new object[0]);
                    else if (parameter == null)
                        return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanelBottom", "Header", "Show Details Panel on Bottom", typeof(string)) as string), new object[0]);
                    else
                        return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanel", "Header", "Show Details Panel", typeof(string)) as string), new object[0]);
                default:
                    return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Same two-value input and checks as the other panel tooltip converters, for the history view.
    /// </summary>
    public class InverseModeHideOrShowPanelHistoryToToolTipMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if ((values == null) || (values.Length < 2))
            {
                return values[0];
            }
            if ((values[0] == null) || !(values[0] is bool))
            {
                return values[0];
            }
            if ((values[1] == null) || !(values[1] is Orientation))
            {
                return values[0];
            }

            bool show = (bool)values[0];
            Orientation orientation = (Orientation)values[1];

            LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            // Only the show flag picks the text here: true gives the Hide Details Panel header,
            // false the plain Show Details Panel header with no placement.
            if (show)
                return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemHideDetailsPanel", "Header", "Hide Details Panel", typeof(string)) as string), new object[0]);
            else
                return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanel", "Header", "Show Details Panel", typeof(string)) as string), new object[0]);
           
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }


  /// <summary>
  /// Tooltip for a button that switches between list and grid: the text names the mode that is not
  /// currently active.
  /// </summary>
  public class InverseModeListViewToToolTipConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Anything that is not a ModeListView, null included, yields null, so no tooltip is shown.
      if (!(value is ModeListView))
      {
        return null;
      }
      ModeListView modeListView = (ModeListView)value;
      switch (modeListView)
      {
        // ListView offers grid and GridView offers list. Any other ModeListView member falls to
        // default and gets null. The dictionary is fetched inside each case, so nothing is looked
        // up for those other modes.
        case ModeListView.ListView:
          LanguageDictionary LanguageDictionary1 = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
          return string.Format((LanguageDictionary1.Translate("Contacts.ContactDirectoryView.TooltipButtonSwitchToModeGrid", "ToolTip", "Show Contacts in Grid View", typeof(string)) as string), new object[0]);
        case ModeListView.GridView:
          LanguageDictionary LanguageDictionary2 = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
          return string.Format((LanguageDictionary2.Translate("Contacts.ContactDirectoryView.TooltipButtonSwitchToModeList", "ToolTip", "Show Contacts in List View", typeof(string)) as string), new object[0]);
                    
        default:
          return null;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }


  /// <summary>
  /// The same inverse pattern for the history view, pairing TreeView with GridView under
  /// ContactHistoryView keys.
  /// </summary>
  public class InverseModeTreeViewToToolTipConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is ModeListView))
      {
        return null;
      }
      LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      ModeListView modeListView = (ModeListView)value;
      switch (modeListView)
      {
        case ModeListView.TreeView:
          return string.Format((languageDictionary.Translate("Contacts.ContactHistoryView.TooltipButtonSwitchToModeGrid", "ToolTip", "Show Contacts in Grid View", typeof(string)) as string), new object[0]);

        case ModeListView.GridView:
          return string.Format((languageDictionary.Translate("Contacts.ContactHistoryView.TooltipButtonSwitchToModeTree", "ToolTip", "Show Contacts in Tree View", typeof(string)) as string), new object[0]);

        // CardView is listed with default, so it gets null. The dictionary has already been
        // fetched by then.
        case ModeListView.CardView:
        default:
          return null;
      }
    }
   
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }


    /// <summary>
    /// Maps a bool detail-panel flag to a hide or show header, and anything that is not a bool to
    /// null.
    /// </summary>
    public class InverseHideOrShowDetailToToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
            {
                return null;
            }
            bool showInteractionDetail = (bool)value;

            LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            if (showInteractionDetail)
                return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemHideDetailsPanel", "Header", "Hide Details Panel", typeof(string)) as string), new object[0]);
            else
                return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.MenuItemShowDetailsPanel", "Header", "Show Details Panel", typeof(string)) as string), new object[0]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

  /// <summary>
  /// Returns the image for switching away from the current layout: ListView gets blockView.png and
  /// CardView gets listView.png. Both are pack URIs into this assembly's Resources folder, and
  /// GridView or any other mode gets null.
  /// </summary>
  public class InverseModeLayoutInformationViewToIconConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is ModeListView))
      {
        return null;
      }
      ModeListView modeListView = (ModeListView)value;
      switch (modeListView)
      {
        case ModeListView.ListView:
          // A new BitmapImage is created on every call. Nothing is cached between bindings.
          return new BitmapImage(new Uri("pack://application:,,,/Torravan.Desktop.Modules.Contacts;component/Resources/blockView.png"));
        case ModeListView.CardView:
          return new BitmapImage(new Uri("pack://application:,,,/Torravan.Desktop.Modules.Contacts;component/Resources/listView.png"));
        case ModeListView.GridView:
        default:
          return null;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }

  /// <summary>
  /// Builds a localized label from two boxed ints, values[0] and values[1]. Mismatched input is
  /// handed back as values[0], as in the panel converters.
  /// </summary>
  public class InteractionTypeStatusToDisplayMultiConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
	    if ((values == null) || (values.Length < 2))
	    {
		    return values[0];
	    }

	    if ((values[0] == null) || !(values[0] is int))
	    {
		    return values[0];
	    }

	    if ((values[1] == null) || !(values[1] is int))
	    {
		    return values[0];
	    }

	    // Example: 3 and 7 give the key Contacts.ContactHistoryView.InteractionType3Status7.
	    string key = string.Format("Contacts.ContactHistoryView.InteractionType{0}Status{1}", values[0].ToString(), values[1].ToString());

        LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
        // The first lookup reads the String property and passes an empty default text.
        string label = string.Format((ld.Translate(key, "String", "", typeof(string)) as string), new object[0]);

        // When that lookup yields null or empty, the same key is looked up again with the pair,
        // for example "3,7", as its default text.
        if (string.IsNullOrEmpty(label))
        {
          // Try with values pair
          string valuesKey = values[0].ToString() + "," + values[1].ToString();
          label = string.Format((ld.Translate(key, "String", valuesKey, typeof(string)) as string), new object[0]);
        }

	    return label;
    }
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      return null;
    }
  }

    /// <summary>
    /// Builds action button text for the contact string in value. ConverterParameter chooses the
    /// template: MakeCall, MakeSms or CreateNewOutboundEmail.
    /// </summary>
    public class FormatAction : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string targetContact = value as string;

            // A null or empty contact yields null, so no label is produced.
            if (string.IsNullOrEmpty(targetContact))
                return null;

            string actionParam = parameter as string;

            if (!string.IsNullOrEmpty(actionParam))
            {
                // The parameter is compared case-sensitively, and an unrecognised parameter falls
                // through to null. Example: value "reception" with MakeCall gives "Call to
                // reception" from the default template, where {0} receives the contact.
                if (actionParam == "MakeCall")
                {
                    LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.ButtonMakeCallTo", "String", "Call to {0}", typeof(string)) as string), targetContact);
                }
                if (actionParam == "MakeSms")
                {
                    LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.ButtonMakeSmsTo", "String", "SMS to {0}", typeof(string)) as string), targetContact);
                }
                if (actionParam == "CreateNewOutboundEmail")
                {
                    LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    return string.Format((languageDictionary.Translate("Contacts.ContactDirectoryView.ButtonNewEmailTo", "String", "New E-mail to {0}", typeof(string)) as string), targetContact);
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the other converters here, ConvertBack returns the value's string form.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToString();
        }

        #endregion IValueConverter Members
    }

    /// <summary>
    /// Returns true when at least one channel is both visible and has a non-empty address. Convert
    /// is virtual, so a subclass can replace the rule.
    /// </summary>
    public class PhoneCallOrEmailConverter : IMultiValueConverter
    {

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            // The six values come in pairs: voice visibility and phone, email visibility and
            // email, SMS visibility and SMS. Any other count gives false.
            if (values == null || values.Length != 6)
                return false;

            // Only the first four values are type-checked, so the SMS pair is optional. A
            // non-Visibility values[4] counts as Collapsed, and a non-string values[5] becomes
            // null.
            if (values[0] is Visibility &&
                values[2] is Visibility &&
                values[1] is string &&
                values[3] is string)
            {
                Visibility voiceVisibility = (Visibility)values[0];
                Visibility emailVisibility = (Visibility)values[2];
                Visibility smsVisibility = values[4] is Visibility ? (Visibility)values[4] : Visibility.Collapsed;
                string phone = (string)values[1];
                string email = (string)values[3];
                string sms = values[5] as string;

                // The channels are checked in order voice, email, SMS, and the first match returns
                // true. Example: Visible with an empty phone fails, then Visible with a non-empty
                // email succeeds.
                if (voiceVisibility == Visibility.Visible && !string.IsNullOrEmpty(phone))
                {
                    return true;
                }
                if (emailVisibility == Visibility.Visible && !string.IsNullOrEmpty(email))
                {
                    return true;
                }
                if (smsVisibility == Visibility.Visible && !string.IsNullOrEmpty(sms))
                {
                    return true;
                }
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }


  /// <summary>
  /// The attribute declares the conversion from MergeMode to string for tools and designers.
  /// </summary>
  [ValueConversion(typeof(ContactMerge.MergeMode), typeof(string))]
  public class MergeButtonTextConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The nullable cast yields null for any value that is not a MergeMode.
      var veriphone = value as ContactMerge.MergeMode?;

      // Only MergeMode.Interaction shows the Change text. Every other mode, and null, shows Merge.
      // Both come from LanguageDictionary.Current rather than a culture lookup.
      if (veriphone.HasValue && veriphone.Value == ContactMerge.MergeMode.Interaction)
      {
        return LanguageDictionary.Current.Translate<string>("Contacts.ContactMergeWindow.ButtonChange", "Content");
      }

      return LanguageDictionary.Current.Translate<string>("Contacts.ContactMergeWindow.ButtonMerge", "Content");
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
  
    /// <summary>
    /// Builds an accessible name for a history table row from a DataRowView and the
    /// ContactHistoryView that owns it.
    /// </summary>
    public class InteractionToAutomationPropertyNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array or a wrong value count falls back to the generic InteractionRow name.
            if (values == null || values.Length != 2)
                return LanguageDictionary.Current.Translate("Contacts.ContactHistoryView.InteractionRow", "Name", "", typeof(string)) as string;

            DataRowView row = values[0] as DataRowView;
            ContactHistory.ContactHistoryView view = values[1] as ContactHistory.ContactHistoryView;

            // Column 0 must exist, because it holds the interaction id that the view resolves into
            // a type id and a type.
            if (row != null && row.Row != null && row.Row.ItemArray != null && row.Row.ItemArray.Length > 0)
            {
                string ret = "";
                // Without a view the prefix stays empty, so the text starts at the first non-empty
                // column.
                if (view != null)
                    ret = string.Format("{0} {1}", view.GetTypeIdForInteractionId(row.Row.ItemArray[0] as string), view.GetTypeForInteractionId(row.Row.ItemArray[0] as string));

                string str = "";
                // Columns from 1 on are appended when they are non-empty strings. A non-string
                // column becomes null through as and is skipped. A separator goes in only when
                // text is already present: ": " before column 1 and ", " before later columns.
                // Example: prefix "2 Email", column 1 "Inbound", column 2 null and column 3 "Open"
                // give "2 Email: Inbound, Open".
                for (int val = 1 ; val < row.Row.ItemArray.Length; val++)
                {
                    str = row.Row.ItemArray[val] as string;
                    if (!string.IsNullOrEmpty(str))
                    {
                        if (!string.IsNullOrEmpty(ret))
                        {
                            if (val == 1)
                                ret += ": ";
                            else
                                ret += ", ";
                        }
                        ret += str;
                    }
                }
                // If the prefix and every column are empty, the generic row name below is used
                // instead.
                if (!string.IsNullOrEmpty(ret))
                    return ret;
            }

            return LanguageDictionary.Current.Translate("Contacts.ContactHistoryView.InteractionRow", "Name", "", typeof(string)) as string;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }



}
