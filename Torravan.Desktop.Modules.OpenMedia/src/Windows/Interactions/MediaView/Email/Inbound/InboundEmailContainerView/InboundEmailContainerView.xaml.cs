/*
 * A WPF user control that hosts the views of an inbound email interaction in
 * "InboundEmailContainerRegion" and adds a forward view there while the interaction is forwarding.
 * The constructor stores the view model as DataContext, and Model and its Interaction are read
 * back through it. Create needs Context set beforehand: it reads the interaction from the context
 * dictionary, fills the region, sets visibility, subscribes to the interaction's PropertyChanged
 * and then calls Load. Later IsForwarding changes reach UpdateVisibility through that subscription
 * on the UI thread, and Destroy detaches the handler and empties the region.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InboundEmailContainerView
{
    /// <summary>
    /// Interaction logic for InboundEmailContainerView.xaml
    /// </summary>
    public partial class InboundEmailContainerView : UserControl, IInboundEmailContainerView, IView, IMin, ISortableItem, INotifyPropertyChanged
    {
        private readonly ILogger log;
        private readonly IViewManager viewManager;

        #region Constructors and Destructors

        public InboundEmailContainerView(IInboundEmailContainerViewModel inboundEmailContainerViewModel,
                                         IViewManager viewManager,
                                         ILogger log)
        {
            this.viewManager = viewManager;
            Model = inboundEmailContainerViewModel;
            this.log = log.CreateChildLogger("InboundEmailContainerView");
            this.log.Debug("InboundEmailContainerView()");

            InitializeComponent();
            // Exposed through IMin; the setter raises PropertyChanged for MinSize.
            MinSize = new MSize() {Height = 200, Width = 50};
            // NaN clears any fixed size, so WPF sizes the control from its content and the
            // surrounding layout.
            this.Width = double.NaN;
            this.Height = double.NaN;
        }

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes the property name to each
        /// subscriber.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region Public Properties

        public int SortIndex
        {
            // A fixed sort position exposed through ISortableItem.
            get { return 10; }
        }

        /// <summary>
        /// Инфо на форме
        /// </summary>
        public IInboundEmailContainerViewModel Model
        {
            // Returns null when DataContext holds anything other than an
            // IInboundEmailContainerViewModel, and the members below that dereference Model would
            // then throw a NullReferenceException.
            get { return DataContext as IInboundEmailContainerViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Интерфейс добавления вида в регион
        /// </summary>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Read by Create. It should be a string-to-object dictionary; any other value leaves
        /// Model.Interaction as it was.
        /// </summary>
        public object Context { get; set; }

        #endregion

        #region Implemented Interfaces

        #region IView

        public void Create()
        {
            var context = Context as System.Collections.Generic.IDictionary<string, object>;
            if (context != null)
            {
                // The lookup result is cast with as, so an object of another type sets Interaction
                // to null.
                Model.Interaction = context.TryGetValue("Interaction") as IInteractionInboundEmail;
            }
            // The region is filled before UpdateVisibility runs, because UpdateVisibility looks up
            // the forward view in the same region so it is not added twice.
            viewManager.InstantiateViewsInRegion(this, "InboundEmailContainerRegion");
            UpdateVisibility();
            // Subscribing comes after the assignment, so the handler attaches to the interaction
            // just read from Context.
            SubscribeInteraction();
            this.Model.Load();
            }

        public void Destroy()
        {
            // Detaching depends on Model.Interaction still being the object that Create subscribed
            // to.
            UnsubscribeInteraction();
            viewManager.RemoveAllViewsInRegion(this, "InboundEmailContainerRegion");
        }

        #endregion

        #region IMin

        private MSize _MinSize;

        public MSize MinSize
        {
            get { return _MinSize; }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }
        #endregion

            #endregion

        #region Event Handling

        /// <summary>
        /// Adds the forward view at most once. When the interaction is forwarding and
        /// GetViewInRegion finds no "InteractionInboundEmailForwardView", a dynamic view with that
        /// name is instantiated. An existing one is left in place. When IsForwarding is false,
        /// nothing is added or removed. Visibility then depends only on whether an interaction is
        /// set.
        /// </summary>
        private void UpdateVisibility()
        {
            if (Model.Interaction != null)
            {
                if (Model.Interaction.IsForwarding)
                {
                    var previous = viewManager.GetViewInRegion(this, "InboundEmailContainerRegion", "InteractionInboundEmailForwardView");
                    if (previous == null)
                    {
                        log.Debug("[.email.fwd.] ... [main: " + Model.Interaction.ToString() + " IsForwarding] InboundEmailContainerView::UpdateVisibility... InstantiateDynamicView InteractionInboundEmailForwardView in Region InboundEmailContainerRegion");
                        viewManager.InstantiateDynamicViewInRegion(this, "InboundEmailContainerRegion", "InteractionInboundEmailForwardView", "InteractionInboundEmailForwardView");
                    }
                    else
                    {
                        log.Debug("[.email.fwd.] ... [main: " + Model.Interaction.ToString() + " IsForwarding] InboundEmailContainerView::UpdateVisibility... InteractionInboundEmailForwardView found... DO NOT InstantiateDynamicView InteractionInboundEmailForwardView in Region InboundEmailContainerRegion");
                    }
                }
                else
                {
                    log.Debug("[.email.fwd.] ... [main: " + Model.Interaction.ToString() + " !IsForwarding] InboundEmailContainerView::UpdateVisibility... DO NOT InteractionInboundEmailForwardView found... DO NOT InstantiateDynamicView InteractionInboundEmailForwardView in Region InboundEmailContainerRegion");
                }
            }

            // Collapsed rather than Hidden, so the control takes no layout space when there is no
            // interaction.
            if (Model.Interaction == null)
            {
                log.Debug("[.email.fwd.]... InboundEmailContainerView::UpdateVisibility... COLLAPSED");
                Visibility = Visibility.Collapsed;
            }
            else
            {
                log.Debug("[.email.fwd.]... InboundEmailContainerView::UpdateVisibility... VISIBLE");
                Visibility = Visibility.Visible;
            }
        }

        private void SubscribeInteraction()
        {
            // Only interactions that also implement INotifyPropertyChanged are observed; others
            // never reach UpdateVisibility after Create.
            if (Model.Interaction != null)
            {
                var interactionNotify = Model.Interaction as INotifyPropertyChanged;
                if (interactionNotify != null)
                {
                    interactionNotify.PropertyChanged +=
                        interaction_PropertyChanged_PropertyChanged;
                }
            }
        }

        private void UnsubscribeInteraction()
        {
            if (Model.Interaction != null)
            {
                var interactionNotify = Model.Interaction as INotifyPropertyChanged;
                if (interactionNotify != null)
                {
                    interactionNotify.PropertyChanged -=
                        interaction_PropertyChanged_PropertyChanged;
                }
            }
        }

        #endregion

        private void interaction_PropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An event raised off the UI thread is posted back to the Dispatcher with the same
            // sender and arguments and handled there asynchronously, because UpdateVisibility
            // changes view state.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new PropertyChangedEventHandler(interaction_PropertyChanged_PropertyChanged), new Object[] { sender, e });
                return;
            }
            if (Model == null || Model.Interaction == null)
            {
                return;
            }
            // The sender only has to be an IInteraction; UpdateVisibility reads Model.Interaction
            // itself.
            var interaction = sender as IInteraction;
            if (interaction == null)
            {
                return;
            }

            // Only IsForwarding changes are acted on; any other property name is ignored.
            if (e.PropertyName == "IsForwarding")
            {
                log.Debug("[.email.fwd.] interaction_PropertyChanged_PropertyChanged... PropertyName : " + e.PropertyName + "... calls UpdateVisibility");
                UpdateVisibility();
            }
        }

    }
}
