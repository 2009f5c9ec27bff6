/*
 * Three multi-value converters decide, for a contact row marked as a favorite, whether the
 * favorite is corporate or personal. Each expects values as [element, eFavoritePerson,
 * ListCategory] and requires the canViewFavorites task. Each walks the visual tree from the
 * element to find the owning ContactTCView and the CollectionViewGroup of the row's panel, then
 * passes both to FavoriteUtils.IsEditable. When IsEditable returns false the favorite is
 * corporate, and when it returns true it is personal. The first converter returns a frozen image,
 * the second a localization key and the third a translated display name used as an automation id.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.TeamCommunicator.Magic;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;

using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// CorporateFavoritesMultiConverter
    /// </summary>
    public class CorporateFavoritesMultiConverter : System.Windows.Data.IMultiValueConverter
    {
        #region IMultiValueConverter implementation
        /// <summary>
        /// Convert method to get image source of the icon corporate favorites <br/>
        /// With a tooltip corporate favorites or private favorites
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The input contract: fewer than three values, a non-element first value, or wrong
            // types in slots 1 and 2 all return null, so the binding target gets no image.
            if (values == null || values.Length < 3)
                return null;

            FrameworkElement frameworkElement = values[0] as FrameworkElement;
            if (frameworkElement == null)
                return null;

            if (!(values[1] is eFavoritePerson))
            {
                return null;
            }

            if (!(values[2] is ListCategory))
            {
                return null;
            }

            // The task flag acts as a permission gate. When it is false, no favorite icon is
            // produced, whatever the row holds.
            if (!TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
                return null;

            // Only the Favorite value produces an icon. Any other eFavoritePerson value falls
            // through to the null at the end.
            if (((eFavoritePerson)values[1]) == eFavoritePerson.Favorite)
            {
                ContactTCView contactTCView = Utils.FindParent<ContactTCView>(frameworkElement);
                System.Windows.Data.CollectionViewGroup groupCollection = null;

                if (contactTCView != null)
                {
                    bool grouping = contactTCView.Grouping;
                }

                // The "ImageFavorite" child is located under the row element. Its enclosing
                // VirtualizingStackPanel carries a CollectionViewGroup as DataContext when the
                // list is grouped. If no such panel or group is found, groupCollection stays null,
                // and IsEditable then skips its group-name test.
                Image imageFavorite = Utils.FindVisualChildByName<Image>(frameworkElement, "ImageFavorite");
                ListCategory categories = values[2] as ListCategory;
                
                VirtualizingStackPanel sp = Utils.FindParent<VirtualizingStackPanel>(imageFavorite);
                if (sp != null)
                {
                    groupCollection = sp.DataContext as System.Windows.Data.CollectionViewGroup;
                }

                LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                BitmapImage img = null;
                // obtain corporate or private favorite
                String source = "";
                // In IsEditable, a group whose name is corporate in categories gives false. In
                // default or historic mode, or favorites mode without a group, any corporate
                // category also gives false. For example, a row in a group named X, where
                // categories.IsCorporate("X") is true, gets the corporate image.
                bool isEditable = FavoriteUtils.IsEditable(contactTCView, groupCollection, categories);

                // obtain corporate favorite image, first by dictionnary
                if (!isEditable)
                {
                    // The image path comes from the ImageUrl value of the current language
                    // dictionary entry, not from a fixed path.
                    source = LanguageDictionary.Current.Translate<string>("TeamCommunicator.ContactTCView.CorporateFavorites", "ImageUrl");
                }
                // editable, obtain personal favorite image
                else
                {
                    source = LanguageDictionary.Current.Translate<string>("TeamCommunicator.ContactTCView.PersonalFavorites", "ImageUrl");
                }

                // RelativeOrAbsolute lets the translated value be either a full pack URI or a
                // relative path.
                img = new BitmapImage(new Uri(source, UriKind.RelativeOrAbsolute));

                // A frozen bitmap cannot be modified and can be shared across threads. CanFreeze
                // is checked because calling Freeze on an object that cannot be frozen throws.
                if (img != null && img.CanFreeze)
                {
                    img.Freeze();
                }

                return img;
            }

            return null;
        }



        /// <summary>
        /// Convert back method
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) 
        {
            // The converter is one-way, and nothing is converted back to the source values.
            return null;
        }
        #endregion
    }

    /// <summary>
    /// The checks are the same as in the image converter, but this one returns the localization key
    /// itself, leaving translation to whatever consumes the value.
    /// </summary>
    public class CorporateFavorites85MultiConverter : System.Windows.Data.IMultiValueConverter
    {
        #region IMultiValueConverter implementation
        /// <summary>
        /// Convert method to get image source of the icon corporate favorites <br/>
        /// With a tooltip corporate favorites or private favorites
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 3)
                return null;

            FrameworkElement frameworkElement = values[0] as FrameworkElement;
            if (frameworkElement == null)
                return null;

            if (!(values[1] is eFavoritePerson))
            {
                return null;
            }

            if (!(values[2] is ListCategory))
            {
                return null;
            }

            if (!TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
                return null;

            if (((eFavoritePerson)values[1]) == eFavoritePerson.Favorite)
            {
                ContactTCView contactTCView = Utils.FindParent<ContactTCView>(frameworkElement);
                System.Windows.Data.CollectionViewGroup groupCollection = null;
                // Here the named child is looked up as a MagicFavorite rather than an Image. Its
                // parent panel supplies the group in the same way.
                MagicFavorite imageFavorite = Utils.FindVisualChildByName<MagicFavorite>(frameworkElement, "ImageFavorite");
                ListCategory categories = values[2] as ListCategory;

                VirtualizingStackPanel sp = Utils.FindParent<VirtualizingStackPanel>(imageFavorite);
                if (sp != null)
                {
                    groupCollection = sp.DataContext as System.Windows.Data.CollectionViewGroup;
                }

                LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                // return the corporate or private favorite tooltip
                bool isEditable = FavoriteUtils.IsEditable(contactTCView, groupCollection, categories);
                // For example, a row in a corporate group yields
                // "TeamCommunicator.ContactTCView.CorporateFavorites". A row that IsEditable
                // accepts yields the PersonalFavorites key.
                if (!isEditable)
                    return "TeamCommunicator.ContactTCView.CorporateFavorites";

                return "TeamCommunicator.ContactTCView.PersonalFavorites";
            }

            return null;
        }



        /// <summary>
        /// Convert back method
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    /// <summary>
    /// The checks are the same as in the other two converters, but this one returns the translated
    /// DisplayName of the corporate or personal entry as an automation id.
    /// </summary>
    public class CorporateFavoritesAutomationIdMultiConverter : System.Windows.Data.IMultiValueConverter
    {
        #region IMultiValueConverter implementation
        /// <summary>
        /// Convert method to get image source of the icon corporate favorites <br/>
        /// With a tooltip corporate favorites or private favorites
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 3)
                return null;

            FrameworkElement frameworkElement = values[0] as FrameworkElement;
            if (frameworkElement == null)
                return null;

            if (!(values[1] is eFavoritePerson))
            {
                return null;
            }

            if (!(values[2] is ListCategory))
            {
                return null;
            }

            if (!TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
                return null;

            if (((eFavoritePerson)values[1]) == eFavoritePerson.Favorite)
            {
                ContactTCView contactTCView = Utils.FindParent<ContactTCView>(frameworkElement);
                System.Windows.Data.CollectionViewGroup groupCollection = null;

                if (contactTCView != null)
                {
                    bool grouping = contactTCView.Grouping;
                }

                Image imageFavorite = Utils.FindVisualChildByName<Image>(frameworkElement, "ImageFavorite");
                ListCategory categories = values[2] as ListCategory;
                
                VirtualizingStackPanel sp = Utils.FindParent<VirtualizingStackPanel>(imageFavorite);
                if (sp != null)
                {
                    groupCollection = sp.DataContext as System.Windows.Data.CollectionViewGroup;
                }

                LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                // obtain corporate or private favorite automation id
                bool isEditable = FavoriteUtils.IsEditable(contactTCView, groupCollection, categories);
                if (!isEditable)
                {
                    // The text returned here depends on the active language dictionary, so the
                    // automation id differs between cultures.
                    return LanguageDictionary.Current.Translate<string>("TeamCommunicator.ContactTCView.CorporateFavorites", "DisplayName");
                }

                return LanguageDictionary.Current.Translate<string>("TeamCommunicator.ContactTCView.PersonalFavorites", "DisplayName");
            }

            // Unlike the other two converters, a non-Favorite value gives the string "None" rather
            // than null. The earlier failed checks still return null.
            return "None";
        }



        /// <summary>
        /// Convert back method
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) 
        {
            return null;
        }
        #endregion
    }
}
