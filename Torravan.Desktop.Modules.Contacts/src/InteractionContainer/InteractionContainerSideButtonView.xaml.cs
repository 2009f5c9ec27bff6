/*
 * A side toggle button that shows or hides the interaction container panel for one case, and keeps
 * its checked state in step with that panel. Create takes the case from the Context dictionary
 * into the view model and subscribes to GenericViewEvent on the UI thread. Destroy unsubscribes
 * and clears the case, so Create must run before events can matter. A click publishes three events
 * for the case in order: lock the minimum size, show or hide the panel and activate or deactivate
 * it, then unlock the minimum size. Incoming UserControlLoaded actions set the toggle's checked
 * state.
 */
using System.Windows.Controls;
using System.Windows;

using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Contacts.InteractionContainer
{
    /// <summary>
    /// Interaction logic for InteractionContainerSideButtonView.xaml
    /// </summary>
    public partial class InteractionContainerSideButtonView : UserControl, IInteractionContainerSideButtonView, IView, ISortableItem
    {
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;

        public InteractionContainerSideButtonView(IInteractionContainerViewModel viewModel,IUnityContainer container,
            IEventAggregator eventAggregator)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;

            // The view model becomes the DataContext before InitializeComponent, so XAML bindings
            // resolve against it as soon as they are created.
            this.Model = viewModel;

            InitializeComponent();

            // NaN is WPF's Auto size, so the control takes its width and height from the layout
            // rather than from fixed values.
            this.Width = double.NaN;
            this.Height = double.NaN;

        }

        #region IView Members

        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Create and ActionEventHandler both read this as an IDictionary&lt;string, object&gt;,
        /// looking up the Case and SubRoom entries.
        /// </summary>
        public object Context { get; set; }

        public void Create()
        {
            // If the Case entry is not an ICase, the as-cast leaves Model.Case null.
            // ActionEventHandler then ignores every event, because it requires a non-null case.
            this.Model.Case = (this.Context as System.Collections.Generic.IDictionary<string, object>).TryGetValue("Case") as Modules.Core.Model.Interactions.ICase;

            // The third argument keeps a strong reference to this subscriber, so the Unsubscribe
            // call in Destroy is what releases the view from the aggregator.
            this.eventAggregator.GetEvent<GenericViewEvent>()
                .Subscribe(this.ActionEventHandler, ThreadOption.UIThread, true);
        }

        public void Destroy()
        {
            this.eventAggregator.GetEvent<GenericViewEvent>()
                .Unsubscribe(this.ActionEventHandler);
            // The case is cleared only after unsubscribing.
            this.Model.Case = null;
        }

        #endregion

        /// <summary>
        /// Model is backed by DataContext, not by a field, so replacing DataContext changes Model,
        /// and a DataContext of any other type reads as null.
        /// </summary>
        public IInteractionContainerViewModel Model
        {
            get { return this.DataContext as IInteractionContainerViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// An event is handled only when its Context equals this case's CaseId, its Target is
        /// ContainerView or null, and its TargetId equals the SubRoom from Context. For example, an
        /// event for another case or another sub room is dropped. Inside a matching event, only
        /// actions named UserControlLoaded have an effect.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
            GenericEvent myEvent = EventObject as GenericEvent;

            // The SubRoom is read from Context for every event. A null SubRoom matches only events
            // whose TargetId is also null.
            string subRoom = (this.Context as System.Collections.Generic.IDictionary<string, object>).TryGetValue("SubRoom") as string;

            if (myEvent != null &&
                 this.Model != null &&
                this.Model.Case != null &&
                  myEvent.Context == this.Model.Case.CaseId)
                if (myEvent.Target == "ContainerView" || myEvent.Target == null)
                    if (myEvent.TargetId == subRoom)
                        foreach (object item in myEvent.Action)
                        {
                            GenericAction uic = item as GenericAction;
                            if (uic != null)
                            {
                                string action = uic.Action as string;
                                if (action != null)
                                    switch (action)
                                    {

                                        case "UserControlLoaded":
                                            // The toggle is checked only when parameter 0 is
                                            // Visibility.Visible and parameter 1 is
                                            // InteractionContainerView. For example, {Visible,
                                            // "MyWorkplaceContainerView"} unchecks it. Fewer than
                                            // two parameters leave the toggle unchanged.
                                            if (((object[])uic.Parameters).Length>1)
                                            this.splitToggleButtonContact.IsChecked = ((System.Windows.Visibility)((object[])uic.Parameters)[0]) == System.Windows.Visibility.Visible && ((object[])uic.Parameters)[1] as string == "InteractionContainerView";
                                            break;

                                    }
                            }
                        }

        }

        #region Event Handling Control
        /// <summary>
        /// The three publishes bracket the visibility change with LockMinSize true and then false,
        /// both for InteractionContainerView. IsChecked true yields Visible plus ActivedThisPanel;
        /// false or null yields Collapsed plus DeactiveThisPanel.
        /// </summary>
        private void splitToggleButtonContact_Click(object sender, RoutedEventArgs e)
        {
            #region changeMinHeight
            this.eventAggregator.GetEvent<Modules.Windows.Event.GenericViewEvent>()
            .Publish(
            new Modules.Windows.Event.GenericEvent()
            {
                SourceId = null,
                Target = "ContainerView",
                Context = this.Model.Case.CaseId,
                TargetId = null,
                Action = 
                        new Modules.Windows.Event.GenericAction[] 
                        {                               
                                    new Modules.Windows.Event.GenericAction {Action ="LockMinSize", Parameters = new object[]{true,"InteractionContainerView"} }
                        }
            });
            #endregion

            this.eventAggregator.GetEvent<Modules.Windows.Event.GenericViewEvent>()
            .Publish(
            new Modules.Windows.Event.GenericEvent()
            {
                SourceId = null,
                Target = "ContainerView",
                Context = this.Model.Case.CaseId,
                TargetId = null,
                Action = 
                        new Modules.Windows.Event.GenericAction[] 
                        {
                                   new Modules.Windows.Event.GenericAction
                                   {  Action = "ShowHidePanelRight", 
                                     Parameters = new object[]{ this.splitToggleButtonContact.IsChecked == true ? Visibility.Visible:Visibility.Collapsed,"InteractionContainerView"} } ,
                                    new Modules.Windows.Event.GenericAction {Action = this.splitToggleButtonContact.IsChecked == true ? "ActivedThisPanel" : "DeactiveThisPanel", Parameters = new object[]{"InteractionContainerView"}}
                        }
            });

            #region changeMinHeight
            this.eventAggregator.GetEvent<Modules.Windows.Event.GenericViewEvent>()
            .Publish(
            new Modules.Windows.Event.GenericEvent()
            {
                SourceId = null,
                Target = "ContainerView",
                Context = this.Model.Case.CaseId,
                TargetId = null,
                Action = 
                        new Modules.Windows.Event.GenericAction[] 
                        {                               
                                    new Modules.Windows.Event.GenericAction {Action ="LockMinSize", Parameters = new object[]{false,"InteractionContainerView"} }
                        }
            });
            #endregion
        }
        #endregion
        #region ISortableItem Members

        public int SortIndex
        {
            // Fixed at 10; unlike the menu items, this view has no setter for its sort position.
            get { return 10; }
        }

        #endregion
    }
}
