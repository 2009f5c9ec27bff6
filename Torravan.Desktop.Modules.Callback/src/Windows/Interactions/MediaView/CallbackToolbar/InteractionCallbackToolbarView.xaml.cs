/*
 * Hosts the callback toolbar: a WPF ToolBar whose DataContext is the view model and whose call
 * button runs the call-contact routed command. The host sets Context to a dictionary and then
 * calls Create. Create takes the interaction and bundle from that dictionary, registers keyboard
 * bindings, sets the button style, hands the interaction to the model and initializes it, and may
 * place the call at once for auto-dial. Destroy undoes the key bindings and releases the model, so
 * it is meant to follow Create.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Inputs;
using System.Windows.Documents;
using Torravan.Desktop.Modules.Callback;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using System.Windows.Controls.Primitives;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar
{
  /// <summary>
  /// Logique d'interaction pour InteractionCallbackToolbarView.xaml
  /// </summary>
  public partial class InteractionCallbackToolbarView : ToolBar, IInteractionCallbackToolbarView
  {
    /// <summary>
    /// InteractionSortIndex refers to the interaction view order in the interaction collapsed panel (right list).
    /// </summary>
    public int SortIndex
    {
      get
      {
        return 30;
      }
    }

    /// <summary>
    /// Both commands are shared by every instance; the constructor binds only
    /// CallContactRoutedCommand, to the execute and can-execute handlers below.
    /// </summary>
    public static RoutedUICommand CallContactRoutedCommand = new RoutedUICommand() { Text = "InteractionCallbackToolbarView.CallContactCommand" };
    public static RoutedUICommand MarkDoneRoutedCommand = new RoutedUICommand() { Text = "InteractionCallbackToolbarView.MarkDoneCommand" };
    #region readonly fields and members

    readonly Microsoft.Practices.Unity.IUnityContainer container;
    readonly ILogger log;

    #endregion   

   
    IInteractionCallback interaction = null;    
    #region constructor

    public InteractionCallbackToolbarView(IInteractionCallbackToolbarViewModel viewModel,
      Microsoft.Practices.Unity.IUnityContainer container, ILogger logger)
    {
      log = logger.CreateChildLogger("InteractionCallbackToolbarView");
      log.Debug("InteractionCallbackToolbarView");
      this.container = container;
      Model = viewModel;
      InitializeComponent();
      
      // NaN lets WPF size the toolbar to its content.
      this.Width = Double.NaN;
      this.Height = Double.NaN;

      this.CommandBindings.AddRange(
          new List<CommandBinding>()
                {
                    new CommandBinding(CallContactRoutedCommand, ExecutedCallContactCommand, CanExecuteCallContactCommand)
                });
    }

    public IInteractionCallbackToolbarViewModel Model
    {
      // The model lives in DataContext so XAML bindings reach it; the getter yields null when
      // DataContext holds anything else.
      get { return this.DataContext as IInteractionCallbackToolbarViewModel; }      
      set { this.DataContext = value; }
    }

    #endregion

    public static readonly DependencyProperty IsInsideInteractionWindowProperty =
      DependencyProperty.Register("IsInsideInteractionWindow", typeof(bool), typeof(InteractionCallbackToolbarView), new UIPropertyMetadata(true));

    /// <summary>
    /// True if used inside the interaction window, false if not.
    /// </summary>
    public bool IsInsideInteractionWindow
    {
      get { return (bool)GetValue(IsInsideInteractionWindowProperty); }
      set { SetValue(IsInsideInteractionWindowProperty, value); }
    }

    /// <summary>
    /// Filled by the host before Create; when it is not an IDictionary&lt;string, object&gt;,
    /// Create does nothing.
    /// </summary>
    public object Context
    {
      get;
      set;
    }

    #region IInteractionCallbackToolbarView Members

    public void Create()
    {
      IDictionary<string, object> context = Context as IDictionary<string, object>;
      if (context != null)
      {
        interaction = (context.TryGetValue("Interaction") as IInteractionCallback);
        interaction.Bundle = (context.TryGetValue("Bundle") as IInteractionsBundle);
        // True only when the context carries a BundleView key, whatever its value.
        IsInsideInteractionWindow = context.ContainsKey("BundleView");
        container.Resolve<IKeyboardManager>()
          .RegisterCommandAndKeyBinding(this);
        HelperToolbarFramework.SetButtonStyle(context, Model);
          // The interaction must be set before Initialize, because Initialize subscribes to that
          // interaction's change events.
          Model.Interaction = interaction;
          Model.Initialize();

        #region Auto-call ?
        // Auto-dial needs a Ready interaction, no voice call already in progress, and AutoDial
        // set. CallCallbackContact clears AutoDial, so a later Create for the same interaction
        // does not call again.
        if ((interaction.EntrepriseInteractionCurrent.State == InteractionStateType.Ready)
        && (! interaction.IsCallInProgress())
        && (this.interaction.AutoDial))
        {
          log.Debug("[.callback.] Toolbar... SetInteraction... Call Not in progress + AutoDial... call CallCallbackContact");
          if (interaction.IsItPossibleToCallNumber)
          {
            // Calling the handler directly skips CanExecute, including its IsVisible check.
            ExecutedCallContactCommand(this.ButtonCallContact, null);
          }
          else
          {
            // When the number is flagged as not callable, the call is still placed if the agent
            // has voice capacity.
            IAgent agent = container.Resolve<IAgent>();
            if ((null != agent) && (agent.HasMediaCapacity("voice")))
            {
              Model.CallCallbackContact();
            }
          }
        }
        #endregion
      }
    }

    public void Destroy()
    {
      container.Resolve<IKeyboardManager>()
        .UnregisterCommandAndKeyBinding(this);
      Model.Release();
    }

    #endregion

    private void ButtonCallContact_Click(object sender, RoutedEventArgs e)
    {
      log.Debug("ButtonCallContact_Click");
      ExecutedCallContactCommand(sender, null);
    }
    
    #region Command

    public void ExecutedCallContactCommand(object sender, ExecutedRoutedEventArgs e)
    {
      Model.CallCallbackContact();
    }

    /// <summary>
    /// Enables the command only when a model and an interaction exist, the interaction allows
    /// calling its number, and the toolbar is visible; for example, a hidden toolbar disables the
    /// shortcut.
    /// </summary>
    public void CanExecuteCallContactCommand(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute =
        (Model != null)
          && (Model.Interaction != null)
          && (Model.Interaction.IsItPossibleToCallNumber)
          // Interaction toolbar visibility
          && (IsVisible);
    }

    #endregion
  }
}
