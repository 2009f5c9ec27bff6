using System.Collections.Generic;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    /// <summary>
    /// A bundle of interactions: its header, toolbar, parties and the views of its interactions,
    /// which the media extensions add to the InteractionsBundleRegion of the view they find as
    /// "BundleView" in the context.
    /// </summary>
    public partial class BundleView : UserControl, IBundleView
    {
        private static readonly string[] Regions = { "BundleToolbarContainerRegion", "BundlePartyRegion", "CustomInfoOnInteractionsBundleRegion", "InteractionsBundleRegion" };
        private readonly IViewManager viewManager;

        public BundleView(IBundleViewModel model, IBundleHeaderView header, IViewManager viewManager)
        {
            this.viewManager = viewManager;
            Model = model;
            Header = header;
            header.Model = model;
            InitializeComponent();
            headerControl.Content = header;
        }

        public IBundleViewModel Model
        {
            get { return DataContext as IBundleViewModel; }
            set { DataContext = value; }
        }

        public IBundleHeaderView Header { get; private set; }

        public ItemsControl InteractionsBundleItemsControl
        {
            get { return interactionsBundleItemsControl; }
        }

        public object Context { get; set; }

        public void Create()
        {
            var context = Context as IDictionary<string, object>;
            if (context != null)
            {
                context["BundleView"] = this;
                object bundle;
                if (context.TryGetValue("Bundle", out bundle)) Model.Bundle = bundle as IInteractionsBundle;
            }
            Model.Load();
            Header.Context = Context;
            Header.Create();
            foreach (var region in Regions) viewManager.InstantiateViewsInRegion(this, region, Context);
        }

        public void Destroy()
        {
            foreach (var region in Regions) viewManager.RemoveAllViewsInRegion(this, region);
            Header.Destroy();
            Model.Unload();
        }
    }

    /// <summary>
    /// The bundle a bundle view shows; closing it runs the "BundleClose" chain of commands.
    /// </summary>
    internal class BundleViewModel : IBundleViewModel
    {
        private readonly Torravan.Desktop.Infrastructure.Commands.ICommandManager commandManager;
        private IInteractionsBundle bundle;

        public BundleViewModel(Torravan.Desktop.Infrastructure.Commands.ICommandManager commandManager)
        {
            this.commandManager = commandManager;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public IInteractionsBundle Bundle
        {
            get { return bundle; }
            set
            {
                bundle = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new System.ComponentModel.PropertyChangedEventArgs("Bundle"));
            }
        }

        public void Load()
        {
        }

        public void Unload()
        {
        }

        public void CloseBundle()
        {
            commandManager.GetChainOfCommandByName("BundleClose").Execute(new Dictionary<string, object> { { "CommandParameter", bundle } });
        }
    }
}
