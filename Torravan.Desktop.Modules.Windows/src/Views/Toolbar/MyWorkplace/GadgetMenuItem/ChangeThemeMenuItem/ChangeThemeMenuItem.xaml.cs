/*
 * Builds a theme-selection submenu. When more than one theme exists, Create adds one checkable
 * child per theme; with zero or one theme the item is collapsed. Each child runs the application's
 * ChangeThemeCommand with the theme's Name as parameter and keeps the Theme object in Tag. When
 * the submenu opens, each child is checked only if its Tag is the current theme, so the check mark
 * tracks changes made elsewhere. On load, a high-contrast current theme switches the item's
 * foreground to a brush from resources.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangeThemeMenuItem
{
    /// <summary>
    /// Interaction logic for ChangeThemeMenuItem.xaml
    /// </summary>
    public partial class ChangeThemeMenuItem : MenuItem, IChangeThemeMenuItem
    {
        private readonly IUnityContainer container;
        private readonly IApplicationCore iApplicationCore;

        /// <summary>
        /// Resolved lazily through ContainerAccessPoint on the first read and then cached; a null
        /// result makes IsHighContrast false.
        /// </summary>
        private IThemeManager theManager;
        private bool IsHighContrast
        {
            get
            {
                if (theManager == null)
                {
                    theManager = ContainerAccessPoint.Container.Resolve<IThemeManager>();
                }
                return theManager != null && theManager.CurrentTheme.IsHighContrast;
            }
        }

        public ChangeThemeMenuItem(
            IApplicationCore oApplicationViewModel,
            IUnityContainer oContainer)
            : base()
        {
            iApplicationCore = oApplicationViewModel;
            container = oContainer;            
            InitializeComponent();
        }

        private void menuItemTheme_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            foreach (MenuItem childItem in menuItemTheme.Items)
            {
                // Tag is typed object, so this is a reference comparison: a child is checked only
                // when CurrentTheme is the same Theme instance stored in its Tag.
                childItem.IsChecked = (iApplicationCore.ThemeManager.CurrentTheme == childItem.Tag);
            }
        }

        public object Context { get; set; }

        public void Create()
        {
            // Example: three themes give three children under menuItemTheme; a single theme
            // collapses the whole item, so no one-option choice is offered.
            if (iApplicationCore.ThemeManager.ThemeCollection.Count > 1)
            {
                foreach (Theme theme in iApplicationCore.ThemeManager.ThemeCollection)
                {
                    MenuItem menuItemSubTheme = new MenuItem();
                    menuItemSubTheme.Header = theme.DisplayName;
                    menuItemSubTheme.Command = iApplicationCore.ChangeThemeCommand;
                    // The command gets the theme's Name, while Tag keeps the whole Theme for the
                    // check-mark comparison on opening.
                    menuItemSubTheme.CommandParameter = theme.Name;
                    menuItemSubTheme.IsCheckable = true;
                    menuItemSubTheme.Tag = theme;
                    menuItemTheme.Items.Add(menuItemSubTheme);
                }
            }
            else
            {
                this.Visibility = Visibility.Collapsed;
            }
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Default ordering value for this item.
        /// </summary>
        private int sortIndex = 900;
        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            OnPropertyChanged("SortIndex");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so an unsubscribe between the test and the call
            // cannot lead to a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void menuItemTheme_Loaded(object sender, RoutedEventArgs e)
        {
            //Set MenuItem foreground
            if (IsHighContrast)
            {
                // FindResource searches upward from menuItemTheme to application resources; the
                // as-cast leaves the foreground unchanged when the resource is not a
                // SolidColorBrush.
                SolidColorBrush solidColorBrush = menuItemTheme.FindResource("LightControlForegroundBrush") as SolidColorBrush;
                if (solidColorBrush != null)
                    this.Foreground = solidColorBrush;
            }
        }
    }
}
