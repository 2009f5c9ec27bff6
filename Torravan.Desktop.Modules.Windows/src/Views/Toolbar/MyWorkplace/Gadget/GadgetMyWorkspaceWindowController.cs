using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Wpf.Regions;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget
{
    /// <summary>
    /// Opens the views the gadget menus offer, each in its own window: a view is added under a
    /// name (its activator goes in GadgetMyWorkspaceViewRegion under that name) and shown once at a time.
    /// </summary>
    internal class GadgetMyWorkspaceWindowController : IGadgetMyWorkspaceWindowController
    {
        private readonly IViewManager viewManager;
        private readonly Dictionary<string, Window> windows = new Dictionary<string, Window>();

        public GadgetMyWorkspaceWindowController(IViewManager viewManager)
        {
            this.viewManager = viewManager;
        }

        public void AddView(Type type, string name)
        {
            AddView(new ViewActivator { ViewType = type, ViewName = name, ActivateView = true }, name);
        }

        public void AddView(ViewActivator viewActivator, string name)
        {
            if (viewActivator.ViewName == null) viewActivator.ViewName = name;
            ObservableCollection<ViewActivator> activators;
            if (!viewManager.ViewsByRegionName.TryGetValue(GadgetMyWorkspaceWindowView.ViewRegion, out activators)
                || !activators.Any(va => va.ViewName == viewActivator.ViewName))
                viewManager.AddViewsToRegion(GadgetMyWorkspaceWindowView.ViewRegion, new List<ViewActivator> { viewActivator });
        }

        public void ShowView(string view)
        {
            Window window;
            if (!windows.TryGetValue(view, out window))
            {
                window = viewManager.InstantiateShell("RootGadgetMyWorkspaceWindowRegion", "GadgetMyWorkspaceWindow", view,
                    new Dictionary<string, object> { { "ViewName", view } }).View as Window;
                if (window == null) return;
                windows[view] = window;
                window.Show();
            }
            WindowHelper.BringToFront(window);
        }

        public void CloseView(string view)
        {
            if (windows.Remove(view)) viewManager.RemoveShell(view);
        }

        public void ForceCloseView(string view)
        {
            CloseView(view);
        }
    }

    /// <summary>
    /// Window of one gadget view: it shows, in its GadgetMyWorkspaceViewRegion, the view of that name.
    /// </summary>
    public class GadgetMyWorkspaceWindowView : Window, IGadgetMyWorkspaceWindow
    {
        internal const string ViewRegion = "GadgetMyWorkspaceViewRegion";
        private readonly IViewManager viewManager;
        private MSize minSize;

        public GadgetMyWorkspaceWindowView(IViewManager viewManager, IGadgetMyWorkspaceWindowViewModel model)
        {
            this.viewManager = viewManager;
            Model = model;
            Width = 400;
            Height = 500;
            Closed += (sender, e) => Model.Close();
            var host = new ItemsControl { ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid))) };
            RegionManager.SetRegionName(host, ViewRegion);
            Content = host;
        }

        public IGadgetMyWorkspaceWindowViewModel Model
        {
            get { return DataContext as IGadgetMyWorkspaceWindowViewModel; }
            set { DataContext = value; }
        }

        public MSize MinSize
        {
            get { return minSize; }
            set { minSize = value; OnPropertyChanged("MinSize"); }
        }

        public object Context { get; set; }

        public void Create()
        {
            var context = Context as IDictionary<string, object>;
            object name;
            if (context != null && context.TryGetValue("ViewName", out name)) Model.ViewName = name as string;
            Model.Initialize();
            SetBinding(TitleProperty, "InteractionWorkspaceLabel");
            viewManager.InstantiateDynamicViewInRegion(this, ViewRegion, Model.ViewName, Model.ViewName, context);
        }

        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, ViewRegion);
            Model.Release();
            Close();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
