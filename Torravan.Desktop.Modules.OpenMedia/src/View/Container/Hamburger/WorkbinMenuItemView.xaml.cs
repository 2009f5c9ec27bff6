namespace Torravan.Desktop.Modules.OpenMedia.View.Container.Hamburger
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Practices.Unity;
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.WPFCommon.Controls;

    /// <summary>
    /// Menu item that opens a workbin view.
    /// </summary>
    public partial class WorkbinMenuItemView : MenuItem, IWorkbinMenuItemView, IView, INotifyPropertyChanged, ISortableItem, ISetSortableIndex
    {
        /// <summary>
        /// The container.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// The sort index.
        /// </summary>
        private int sortIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkbinMenuItemView" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public WorkbinMenuItemView(IUnityContainer container, IWorkbinMenuItemViewModel viewModel)
        {
            // The model becomes the DataContext before the XAML is loaded, so bindings resolve
            // against it from the start.
            this.container = container;
            this.Model = viewModel;
            this.InitializeComponent();
            // NaN is WPF's auto size, so the item sizes itself to its content.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }

        public object Context
        {
            get;
            set;
        }

        /// <summary>
        /// Create and Destroy map to the model's Initialize and Release and are expected to come in
        /// pairs.
        /// </summary>
        public void Create()
        {
            this.Model.Initialize();
        }

        public void Destroy()
        {
            this.Model.Release();
        }

        /// <summary>
        /// Gets or sets the MWB view model.
        /// </summary>
        /// <value>The MWB view model.</value>
        public IWorkbinMenuItemViewModel Model
        {
            get
            {
                // Returns null if the DataContext holds anything other than this view model.
                return this.DataContext as IWorkbinMenuItemViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Gets the sort index.
        /// </summary>
        /// <value>The sort index.</value>
        public int SortIndex
        {
            // Stays 0 until SetSortIndex is called.
            get
            {
                return this.sortIndex;
            }
        }

        /// <summary>
        /// Sets the index of the sort.
        /// </summary>
        /// <param name="iSortIndex">Index of the sort.</param>
        public void SetSortIndex(
            int iSortIndex)
        {
            // Notifies on every call, even when the value is unchanged.
            this.sortIndex = iSortIndex;
            this.OnPropertyChanged("SortIndex");
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Handles the Click event of the MenuItem control.
        /// bounded with xaml
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The manager is resolved at click time; the name passed decides whether an explorer
            // or a single workbin is opened.
            this.container.Resolve<IWorkbinMenuItemManager>().ShowWorkbinsView(this.Model.WorkbinViewName);
        }
    }
}
