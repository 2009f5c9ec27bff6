using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    /// <summary>
    /// Dialog of the width of the table and of its selected columns; OK applies them through the
    /// model.
    /// </summary>
    public partial class TablePropertiesView : Window, ITablePropertiesView
    {
        private readonly IUnityContainer container;

        public TablePropertiesView(IUnityContainer container, ITablePropertiesViewModel model)
        {
            this.container = container;
            Model = model;
            InitializeComponent();
        }

        public ITablePropertiesViewModel Model
        {
            get { return DataContext as ITablePropertiesViewModel; }
            set { DataContext = value; }
        }

        public object Context { get; set; }

        public void Create()
        {
            Model.LastAlertErrorViewModel = container.Resolve<ILastAlertErrorViewModel>();
        }

        public void Destroy()
        {
        }
    }
}
