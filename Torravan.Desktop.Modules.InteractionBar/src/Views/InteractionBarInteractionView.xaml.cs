/*
 * A WPF user control that shows one interaction in the interaction bar and hands the building of
 * its content to every registered IInteractionControlExtension. The constructor resolves those
 * extensions from the Unity container. Context must be set before Create, which reads the
 * interaction from the Context dictionary, stores this view back into it and asks each extension
 * to build its control. Destroy asks the same extensions to remove their controls. While the
 * control is loaded, the toolbar container's visibility follows the IsSelected state of the
 * enclosing ListBoxItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.InteractionBar.Helper;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using VisibilityConverter = Torravan.Desktop.WPFCommon.Controls.BoolToVisibilityConverter;
using Torravan.Platform.Commons.Logging;

using Microsoft.Practices.Unity;
using System.Windows.Input;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// Interaction logic for InteractionBarInteractionView.xaml
    /// </summary>
    public partial class InteractionBarInteractionView : UserControl, IInteractionBarInteractionView, ISortableItem
    {
        static InteractionBarInteractionView()
        {
        }

        private RelativeSizeUsingFontSizeRatioOptionConverter relativeSizeConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();
        /// <summary>
        /// Passes the size through the font-size-ratio converter with no parameter or culture and
        /// casts the boxed result, so the converter must return a double here or the cast throws.
        /// </summary>
        private double ConvertSizes(double originalSize)
        {
            double newSizeDouble = originalSize;
            var newSize = relativeSizeConverter.Convert(originalSize, null, null, null);
            newSizeDouble = (double)newSize;
            return newSizeDouble;
        }

        /// <summary>
        /// Each instance gets its own numbered id, which tags every debug and trace message it
        /// writes.
        /// </summary>
        public InteractionBarInteractionView(IUnityContainer container, ILogger log, ITrackHelper traceHelper)
        {
            this.container = container;
            this.traceHelper = traceHelper;
            this.log = log.CreateChildLogger("InteractionBarInteractionView");
            id = CreateId();

            if (log.IsDebugEnabled)
                this.log.DebugFormat("InteractionBarInteractionView() [{0}]", id);

            InitializeComponent();

            // NaN is WPF's Auto value, so the control sizes itself to its content instead of
            // keeping a fixed width or height.
            Width = Double.NaN;
            Height = Double.NaN;

            // Stays collapsed until UserControl_Loaded binds its visibility to the selection of
            // the enclosing ListBoxItem.
            bundleToolbarContainerContentControl.Visibility = Visibility.Collapsed;

            //make a list of all interaction extensions
            interactionControlExtensionList = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
        }

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private IInteraction interaction;
        private IList<IInteractionControlExtension> interactionControlExtensionList;

        private string id;
        #region object Context

        public object Context { get; set; }

        private object createIdSyncObject = new object();

        /// <summary>
        /// Numbers come from the static lastId, so they count across all instances: the first call
        /// yields "InteractionBarInteractionView0000" and the next "...0001". D4 pads to at least
        /// four digits, so 10000 prints as five.
        /// </summary>
        protected string CreateId()
        {
            lock (createIdSyncObject)
            {
                string result = string.Format("InteractionBarInteractionView{0:D4}", lastId++);
                return result;
            }
        }

        private ITrackHelper traceHelper;
        #endregion

        /// <summary>
        /// Shared by every instance, it is set to true when the select-not-open button selects its
        /// list item. Nothing in this class sets it back to false.
        /// </summary>
        public static bool isSelectNotOpenClicked = false;

        #region Create, Destroy
        /// <summary>
        /// If Context is not a string-keyed dictionary, the interaction stays null, DataContext is
        /// left alone and no extension is called.
        /// </summary>
        public void Create()
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Create [{0}]", id);
            var context = Context as IDictionary<string, object>;
            if (context != null)
            {
                interaction = context.TryGetValue("Interaction") as IInteraction;
                // Storing this view under the key lets the extensions, and Destroy later, find the
                // view through the same context.
                context["InteractionBarInteractionView"] = this;

                DataContext = interaction;

                //call each extension and create its interaction control
                foreach (IInteractionControlExtension interactionControlExtension in interactionControlExtensionList)
                    interactionControlExtension.CreateInteractionControl(interaction, Context);
            }

            // Only the last ISortableItem in the toolbar decides SortIndex. With no such item,
            // SortIndex keeps its earlier value, which starts at 0.
            foreach (var item in bundleToolbarContainerContentControl.Items)
            {
                var sortableItem = item as ISortableItem;
                if (sortableItem != null)
                    SortIndex = sortableItem.SortIndex;
            }
        }

        public void Destroy()
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("Destroy [{0}]", id);
            object context = Context;
            var contextDictionary = Context as IDictionary<string, object>;
            if (contextDictionary != null)
            {
                // If the shared context now names a different view, a copy of it is changed
                // instead. That way each extension removes the controls for this view without
                // overwriting the entry another view owns.
                var view = contextDictionary.TryGetValue("InteractionBarInteractionView") as IInteractionBarInteractionView;
                if (view != this)
                {
                    contextDictionary = new Dictionary<string, object>(contextDictionary);
                    contextDictionary["InteractionBarInteractionView"] = this;
                    context = contextDictionary;
                }
            }

            //call each extension and destroy its interaction control
            foreach (IInteractionControlExtension interactionControlExtension in interactionControlExtensionList)
                interactionControlExtension.RemoveInteractionControl(interaction, context);

            // Clearing DataContext releases the interaction from the bindings in this control's
            // XAML.
            DataContext = null;
        }
        #endregion

        #region Loaded, Unloaded

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] Loaded", id);

            // The binding is added only when none exists, so a control that is loaded again after
            // Unloaded cleared it gets it back, and a repeated Loaded does not add a second one.
            var bindingExpression = bundleToolbarContainerContentControl.GetBindingExpression(VisibilityProperty);
            if (bindingExpression == null)
            {
                bundleToolbarContainerContentControl.SetBinding(VisibilityProperty,
                    new Binding("IsSelected")
                    {
                        RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ListBoxItem), 1),
                        Mode = BindingMode.OneWay,
                        Converter = new VisibilityConverter()
                    });
            
                if (log.IsDebugEnabled)
                    log.DebugFormat("Loaded [{0}]", id);
            }
        }
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes. It can be set only inside
        /// this class, by Create.
        /// </summary>
        public int SortIndex
        {
            get { return sortIndex; }
            private set
            {
                if (sortIndex != value)
                {
                    sortIndex = value;
                    OnPropertyChanged("SortIndex");
                }
            }
        }
        private int sortIndex;
        private static int lastId;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] Unloaded", id);

            // Removing the binding on unload drops the link to the old ListBoxItem. The next
            // Loaded then binds to whatever container holds the control at that point.
            var bindingExpression = bundleToolbarContainerContentControl.GetBindingExpression(VisibilityProperty);
            if (bindingExpression != null)
            {
                BindingOperations.ClearBinding(bundleToolbarContainerContentControl, VisibilityProperty);
                if (log.IsDebugEnabled)
                    log.DebugFormat("Unloaded [{0}]", id);
            }
        }

        /// <summary>
        /// This and the next three handlers only write trace output and do not change any state.
        /// </summary>
        private void bundleToolbarContainerContentControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] [bundleToolbarContainerContentControl] IsVisibleChanged {1}", id, e.NewValue);
        }

        private void bundleToolbarContainerContentControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] [bundleToolbarContainerContentControl] SizeChanged PreviousSize:{1} NewSize:{2} IsVisible:{3}", id, e.PreviousSize, e.NewSize, bundleToolbarContainerContentControl.IsVisible);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] SizeChanged PreviousSize:{1} NewSize:{2} IsVisible:{3}", id, e.PreviousSize, e.NewSize, IsVisible);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (traceHelper.IsDebugEnabled)
                traceHelper.DebugFormat("[{0}] IsVisibleChanged {1}", id, e.NewValue);
        }

        /// <summary>
        /// PreviewMouseDown is a tunnelling event, so the list item is selected and the flag set
        /// before the button itself handles the press. Nothing happens if the sender is not a
        /// FrameworkElement or has no ListBoxItem above it.
        /// </summary>
        private void SelectNotOpenButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var obj = sender as FrameworkElement;
            if (obj != null)
            {
                ListBoxItem tsContainer = null;
                tsContainer = FindParent<ListBoxItem>(obj);
                if (tsContainer != null)
                {
                    isSelectNotOpenClicked = true;
                    tsContainer.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time through recursion and returns the nearest
        /// ancestor of type T, never the child itself. It returns null if the root is reached
        /// without a match, and the recursion depth equals the distance to the match or to the
        /// root.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject

        {
           
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            if (parent == null) return null;

            T result = parent as T;

            if (result != null) return result;

            return FindParent<T>(parent);

        }
        #endregion
    }
}
