/*
 * Menu item that lists each localizable culture by its native name as a checkable child bound to
 * that language's IsSelected flag. It is visible only when there is more than one culture and warm
 * language change is enabled. Create fills the submenu, and each time the submenu opens the check
 * marks are matched again against the current culture by comparing header text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Localization;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangeLanguageMenuItem
{
	/// <summary>
	/// Interaction logic for ChangeLanguageMenuItem.xaml
	/// </summary>
	public partial class ChangeLanguageMenuItem : MenuItem, IChangeLanguageMenuItem
	{
		private readonly IUnityContainer container;

		public ChangeLanguageMenuItem(IUnityContainer oContainer)
		{
			this.container = oContainer;
			InitializeComponent();
		}

		/// <summary>
		/// For each culture, the first child whose header equals the culture's native name is
		/// checked if that name is the current culture's, and unchecked otherwise; the inner loop
		/// then stops. For example, with English and French and French current, the French item is
		/// checked and the English one is not.
		/// </summary>
		private void menuItemChangeLanguage_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			//For each language, ensure that correct menu is checked.
			foreach (Language language in Torravan.Desktop.Infrastructure.Localization.Language.Current.LocalizableCultures)
			{
				foreach (System.Windows.Controls.MenuItem menuItem in this.menuItemChangeLanguage.Items)
				{
					if (menuItem.Header.ToString() == language.Culture.NativeName.ToString())
					{
						//if current language selected, check menu item.
						if (Torravan.Desktop.Infrastructure.Localization.Language.Current.Culture.NativeName.ToString() == menuItem.Header.ToString())
						{
							menuItem.IsChecked = true;
							break;
						}
						else
						{
							menuItem.IsChecked = false;
							break;
						}
					}
				}
			}
		}

		public Visibility MenuLanguageVisibility
		{
			get 
			{
				// Both conditions are needed: with only one culture, or with warm change disabled,
				// the item is collapsed.
				bool blnShow = Torravan.Desktop.Infrastructure.Localization.Language.Current.LocalizableCultures.Count > 1 &&
						   WindowsOptions.Default.ApplicationEnableWarmLanguageChange;
				if (!blnShow) return Visibility.Collapsed;
				return Visibility.Visible;
			}
		}

		#region ISortableItem Members

		/// <summary>
		/// Default position 1000 among sortable items until SetSortIndex changes it.
		/// </summary>
		private int sortIndex = 1000;

		public int SortIndex
		{
			get { return this.sortIndex; }
		}

		public void SetSortIndex(int iSortIndex)
		{
			this.sortIndex = iSortIndex;

			this.OnPropertyChanged("SortIndex");
		}

		#endregion

		#region INotifySortableItemChanged Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}

		#endregion

		#region IView Members

		public object Context
		{
			get;
			set;
		}

		/// <summary>
		/// Each call appends one child per culture, and Destroy leaves them in place.
		/// MenuItem.IsChecked binds two-way by default, so checking an item writes IsSelected on
		/// its Language.
		/// </summary>
		public void Create()
		{
            System.Windows.Controls.MenuItem newChild;


            //Populate the Language Options
            foreach (Language language in Torravan.Desktop.Infrastructure.Localization.Language.Current.LocalizableCultures)
            {
                newChild = new System.Windows.Controls.MenuItem();
                newChild.Header = language.Culture.NativeName;
                newChild.IsCheckable = true;

                //Bind to IsSelected
                newChild.SetBinding(System.Windows.Controls.MenuItem.IsCheckedProperty, new Binding("IsSelected") { Source = language });

                //Add to the Menu
                this.menuItemChangeLanguage.Items.Add(newChild);
            }
		}

		public void Destroy()
		{
		}

		#endregion
	}
}
