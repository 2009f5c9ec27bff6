using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Contacts.InteractionContainer
{
    /// <summary>
    /// Side button of a popup case view: opens the case in the main toolbar with the contact
    /// container shown.
    /// </summary>
    public partial class InteractionContainerPopupSideButtonView : UserControl, IInteractionContainerPopupSideButtonView, IView, ISortableItem
    {
        private readonly IUnityContainer container;

        public InteractionContainerPopupSideButtonView(IUnityContainer container, IInteractionContainerPopupSideButtonViewModel viewModel)
        {
            this.container = container;
            Model = viewModel;
            InitializeComponent();
            Width = Double.NaN;
            Height = Double.NaN;
        }

        public object Context { get; set; }

        public void Create()
        {
            Model.Case = (Context as IDictionary<string, object>).TryGetValue("Case") as ICase;
        }

        public void Destroy()
        {
            Model.Case = null;
        }

        public IInteractionContainerPopupSideButtonViewModel Model
        {
            get { return DataContext as IInteractionContainerPopupSideButtonViewModel; }
            set { DataContext = value; }
        }

        public int SortIndex
        {
            get { return 10; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            container.Resolve<IManagerInteractionContainer>().ShowCaseViewInMainToolBar(Model.Case.CaseId, "InteractionContainerView");
        }

        /// <summary>
        /// The button only opens the case; it never stays checked.
        /// </summary>
        private void contactSideButton_Checked(object sender, RoutedEventArgs e)
        {
            if (contactSideButton.IsChecked == true)
            {
                contactSideButton.IsChecked = false;
            }
        }
    }
}
