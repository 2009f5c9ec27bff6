/*
 * A WPF control that shows the disposition codes of a case's main interaction as radio buttons and
 * writes the chosen code back to the interaction. Create reads the case from Context, points the
 * model at the case's main interaction, hooks case and interaction change events, subscribes to
 * DispositionCodeEvent for that interaction's id, and loads the model. Destroy undoes all of this.
 * The change handlers move themselves onto the UI thread and then show or collapse the view,
 * enable or disable the buttons, and activate the view in its region. The model is the DataContext
 * and is set in the constructor, so it exists before Create runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using System.Windows.Threading;
using System.Diagnostics;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
  public partial class DispositionCodeRadioButtonsView : UserControl, IDispositionCodeView, ISortableItem
  {
    private readonly ILogger log;
    private readonly IViewManager viewManager;
    private readonly IEventAggregator eventAggregator;
    /// <summary>
    /// Null means there is currently no DispositionCodeEvent subscription;
    /// interaction_PropertyChanged checks this so it never subscribes twice.
    /// </summary>
    private SubscriptionToken subscriptionTokenDispositionCodeEvent;
    /// <summary>
    /// Kept so that Destroy can remove the handler it attached to this case.
    /// </summary>
    private ICase myCase;

    public DispositionCodeRadioButtonsView(IDispositionCodeViewModel dispositionCodePresentationModel, 
      IViewManager viewManager,
      IEventAggregator eventAggregator,
      ILogger log)
    {
      this.eventAggregator = eventAggregator;
      this.viewManager = viewManager;
      this.Model = dispositionCodePresentationModel;
      this.log = log.CreateChildLogger("DispositionCodeView");
      this.log.Debug("DispositionCodeView()");
      InitializeComponent();
      // NaN width and height let WPF size the control to its content and layout.
      Width = double.NaN;
      Height = double.NaN;
    }

    private delegate void DispositionCodeEventHandlerDelegate(IDispositionCodeAlert alert);
    private void DispositionCodeEventHandler(IDispositionCodeAlert alert)
    {
      // Without a running Application there is no dispatcher to use, so the alert is dropped.
      if (Application.Current == null)
      {
        return;
      }
      if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        // Posts the alert back to this same handler on the UI thread without blocking the
        // publisher, at Send priority, the highest dispatcher priority.
        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DispositionCodeEventHandlerDelegate(DispositionCodeEventHandler), alert);
        return;
      }
      if (alert.ExpandView)
      {
        if (Model != null && Model.Interaction != null)
        {
          log.Debug("[.Dispo.DC.]...[ " + Model.Interaction.ToString() + " ]DispositionCodeView::DispositionCodeEventHandler... alert.ExpandView ... ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
        }
        else
        {
          log.Debug("[.Dispo.DC.]...[ NULL ]DispositionCodeView::DispositionCodeEventHandler... alert.ExpandView ... ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
        }
        viewManager.ActivateViewInRegion(this, "InteractionDetailsDispositionsRegion", "DispositionCodeView");

        // After the view is activated, keyboard focus moves to the first radio button.
        // ContainerFromItem can return null when no container has been generated yet;
        // GetDescendantByType returns null for a null element, and then no focus is set.
        if (DispositionCodeControl.Items.Count > 0)
        {
          var itemFirst = DispositionCodeControl.ItemContainerGenerator.ContainerFromItem(DispositionCodeControl.Items[0]) as ContentPresenter;

          var exsRadioBtn = (RadioButton)GetDescendantByType(itemFirst, typeof(RadioButton));
          if (exsRadioBtn != null)
          {
            IInputElement iie = exsRadioBtn as IInputElement;
            if (iie != null)
              Keyboard.Focus(iie);
          }
        }
      }
    }

    /// <summary>
    /// Depth-first search that returns the first visual whose type equals the requested type
    /// exactly, so subclasses do not match. ApplyTemplate is called so that templated children
    /// exist before the children are walked.
    /// </summary>
    private static Visual GetDescendantByType(Visual element, Type type)
    {
      if (element == null)
        return null;
      if (element.GetType() == type)
        return element;
      Visual foundElement = null;
      if (element is FrameworkElement)
        (element as FrameworkElement).ApplyTemplate();
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
        foundElement = GetDescendantByType(visual, type);
        if (foundElement != null)
          break;
      }
      return foundElement;
    }

    public IRegionManager RegionManager { get; set; }

    public object Context { get; set; }

    /// <summary>
    /// Does nothing unless Context is a dictionary holding an ICase under "Case". The interaction
    /// must be assigned before UpdateVisibility and SubscribeInteraction, because both read
    /// Model.Interaction, and Load runs last.
    /// </summary>
    public void Create()
    {
      IDictionary<string, object> dicContext = Context as IDictionary<string, object>;
      if (dicContext != null)
      {
        myCase = dicContext.TryGetValue("Case") as ICase;
        if (myCase != null)
        {
          Model.Interaction = myCase.MainInteraction;
          myCase.PropertyChanged += case_PropertyChanged;
          UpdateVisibility();
          SubscribeInteraction();
          Model.Load();
        }
      }
    }

    private void UpdateVisibility()
    {
      if (Model.Interaction != null)
      {
        // The view is visible only while the interaction has a DispositionCode; with a null
        // interaction, the visibility is left unchanged.
        Visibility = (Model.Interaction.DispositionCode != null) ? Visibility.Visible : Visibility.Collapsed;
        log.Debug("[.Dispo.DC.]... [" + Model.Interaction + "]DispositionCodeView :: UpdateVisibility... visibility : " + this.Visibility);

        if (Visibility == System.Windows.Visibility.Visible)
        {
          log.Debug("[.Dispo.DC.]...[ " + Model.Interaction + " ]DispositionCodeView::UpdateVisibility... Visibility == Visibility.Visible...ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
          viewManager.ActivateViewInRegion(this, "InteractionDetailsDispositionsRegion", "DispositionCodeView");
        }
      }
    }

    private void SubscribeInteraction()
    {
      if (Model.Interaction != null)
      {
        var pc = Model.Interaction as INotifyPropertyChanged;
        if (pc != null)
        {
          pc.PropertyChanged += interaction_PropertyChanged;
        }
        if (Model.Interaction.DispositionCode != null)
        {
          var id = Model.Interaction.InteractionId;
          // The filter uses the id captured when subscribing. The third argument is Prism's
          // keepSubscriberReferenceAlive, so the event holds a strong reference until the token is
          // unsubscribed.
          subscriptionTokenDispositionCodeEvent = eventAggregator.GetEvent<DispositionCodeEvent>()
            .Subscribe(DispositionCodeEventHandler, ThreadOption.PublisherThread, true, (alert) => alert.InteractionId == id);
        }

      }
    }

    /// <summary>
    /// The token is cleared here, so after a later interaction swap the null check in
    /// interaction_PropertyChanged can subscribe again.
    /// </summary>
    private void UnsubscribeInteraction()
    {
      if (Model.Interaction != null)
      {
        var pc = Model.Interaction as INotifyPropertyChanged;
        if (pc != null)
        {
          pc.PropertyChanged -= interaction_PropertyChanged;
        }
        if (subscriptionTokenDispositionCodeEvent != null)
        {
          eventAggregator.GetEvent<DispositionCodeEvent>().Unsubscribe(subscriptionTokenDispositionCodeEvent);
          subscriptionTokenDispositionCodeEvent = null;
        }
      }
    }

    /// <summary>
    /// Must be called to release the handlers; without it, the strongly held event subscription and
    /// the case and interaction handlers keep this view reachable.
    /// </summary>
    public void Destroy()
    {
      if (myCase != null)
      {
        myCase.PropertyChanged -= case_PropertyChanged;
        myCase = null;
      }
      UnsubscribeInteraction();
      Model.Unload();
    }

    public IDispositionCodeViewModel Model
    {
      // Returns null if the DataContext is replaced by an object that is not an
      // IDispositionCodeViewModel.
      get { return DataContext as IDispositionCodeViewModel; }
      set { DataContext = value; }
    }

    public int SortIndex
    {
      get { return 20; }
    }

    /// <summary>
    /// Only the case's MainInteraction change is handled, and it is marshalled with a blocking
    /// Invoke. UnsubscribeInteraction runs before Model.Interaction is reassigned, because it
    /// detaches from whatever Model.Interaction points to at that moment. A null new interaction,
    /// or the one already bound, is ignored.
    /// </summary>
    private void case_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var myCase = sender as ICase;
      if (myCase == null)
      {
        return;
      }
      else if ("MainInteraction" == e.PropertyName)
      {
        if (Application.Current == null)
        {
          return;
        }
        else if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
        {
          Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new PropertyChangedEventHandler(case_PropertyChanged), sender, e);
          return;
        }
        else if ("MainInteraction" == e.PropertyName && Model.Interaction != myCase.MainInteraction && myCase.MainInteraction != null)
        {
          UnsubscribeInteraction();
          log.Debug("[.Dispo.DC.]... [Model.interaction: from " + Model.Interaction + " to " + myCase.MainInteraction + "]DispositionCodeView :: case_PropertyChanged");
          Model.Interaction = myCase.MainInteraction;
          UpdateVisibility();
          SubscribeInteraction();
          Model.Load();
        }
      }
    }

    private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!this.Dispatcher.CheckAccess())
      {
        // Posted asynchronously to this control's dispatcher; the handler runs again there with
        // the same arguments.
        this.Dispatcher.BeginInvoke(new PropertyChangedEventHandler(interaction_PropertyChanged), sender, e);
        return;
      }
      if (Model == null || Model.Interaction == null)
      {
        if (Model == null)
        {
          log.Debug("[.Dispo.DC.]...[ model is Null ]DispositionCodeView::interaction_PropertyChanged... DO NOT ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
          return;
        }
        if (Model.Interaction == null)
        {
          log.Debug("[.Dispo.DC.]...[ model.interaction is Null ]DispositionCodeView::interaction_PropertyChanged... DO NOT ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
        }
        return;
      }
      var interaction = sender as IInteraction;
      if (interaction == null)
      {
        return;
      }
      if (e.PropertyName == "DispositionCode")
      {
        log.Debug("[.Dispo.DC.]... [ " + interaction + "]DispositionCodeView :: interaction_PropertyChanged PropertyName : " + e.PropertyName);
        UpdateVisibility();
        // Subscribes when a DispositionCode first appears after Create. Unlike
        // SubscribeInteraction, this filter reads Model.Interaction each time an alert arrives
        // instead of using a captured id.
        if (interaction.DispositionCode != null && subscriptionTokenDispositionCodeEvent == null)
        {
          subscriptionTokenDispositionCodeEvent = eventAggregator.GetEvent<DispositionCodeEvent>()
            .Subscribe(DispositionCodeEventHandler, ThreadOption.PublisherThread, true, (alert) => alert.InteractionId == Model.Interaction.InteractionId);
        }
        // For an idle, non-child interaction, the buttons are disabled when the code is read-only
        // on idle. Otherwise they are enabled, and the view is activated if no value is selected
        // yet.
        if (interaction.DispositionCode != null && interaction.DispositionCode.IsIdle && !interaction.IsChildInteraction)
        {
          if (interaction.DispositionCode.IsReadOnlyOnIdle)
          {
            DispositionCodeControl.IsEnabled = false;
          }
          else
          {
            DispositionCodeControl.IsEnabled = true;

            if (interaction.DispositionCode.SelectedDispositionCodeValue == null)
            {
              log.Debug("[.Dispo.DC.]...[ " + interaction + " ]DispositionCodeView::interaction_PropertyChanged... ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
              viewManager.ActivateViewInRegion(this, "InteractionDetailsDispositionsRegion", "DispositionCodeView");
            }
          }
        }
      }
      else if (e.PropertyName == "IsRestoring" || e.PropertyName == "IsEmailActionInProgress")
      {
        // Restoring or an email action in progress always disables the buttons. When both have
        // ended, the enabled state is recomputed, but for an idle child interaction it is left as
        // it was.
        if (interaction.IsRestoring || interaction.IsEmailActionInProgress)
        {
          DispositionCodeControl.IsEnabled = false;
          return;
        }
        if (interaction.DispositionCode != null)
        {
          if (interaction.DispositionCode.IsIdle)
          {
            if (!interaction.IsChildInteraction)
            {
              if (interaction.DispositionCode.IsReadOnlyOnIdle)
              {
                DispositionCodeControl.IsEnabled = false;
              }
              else
              {
                DispositionCodeControl.IsEnabled = true;
              }
            }
          }
          else
          {
            DispositionCodeControl.IsEnabled = true;
          }
        }
      }
    }

    /// <summary>
    /// The checked radio button's Tag carries the code string. selectedCode is null when the sender
    /// is not a RadioButton or the Tag is not a string, and it is still passed to the interaction.
    /// </summary>
    private void TheRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      var interaction = Model.Interaction;
      if (interaction != null)
      {
        string selectedCode = null;
        RadioButton rb = sender as RadioButton;
        if (rb != null)
        {
          selectedCode = rb.Tag as string;
        }
        log.Debug("[.DC.] " + Model.Interaction + " TheRadioButton_Checked... " + selectedCode);
        interaction.SelectDispositionCodeSetAttachedData(selectedCode);
      }
    }
  }
}
