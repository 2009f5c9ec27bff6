using System.Windows;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    using System;
    /// <summary>
    /// Interaction logic for SplitButtonView.xaml
    /// </summary>
    public partial class SplitButtonView
    {
        private readonly SplitButtonViewModel viewModel;

        public SplitButtonView(SplitButtonViewModel viewModel)
        {
            this.InitializeComponent();
            this.viewModel = viewModel;

            /*
             *  Only way i found to set a resource dictionary 
             *  in the root ResourceDictionary.MergedDictionaries property
             */
            this.Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(new Uri("TeamCommunicator/Xaml/DictTC.xaml", UriKind.Relative)));

            // The handler is declared first and assigned in the same statement so the lambda can
            // refer to itself and unsubscribe, making the body run on the first Loaded only even
            // if the view is unloaded and loaded again.
            RoutedEventHandler SplitButtonLoaded = null;
            this.Loaded += SplitButtonLoaded = (o, e) =>
            {
                this.Loaded -= SplitButtonLoaded;
                // Model and the context menu's DataContext are set here rather than in the
                // constructor because the named parts only show the view-model's state once the
                // view has loaded.
                this.Button.Model = this.viewModel.ApplicationCore.ToolbarControlModel; // DataContext
                this.ContextMenuSplitButton.DataContext = this.viewModel.SplitContextMenu;

                // add command in context menu
                this.viewModel.SetContextMenuCommand();
            };
        }
    }
}
