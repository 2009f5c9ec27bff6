/*
 * Code-behind for a control whose context menu lists emoticons for picking. Create must run first:
 * it takes the IEmoticonManager from the Context dictionary and subscribes to EmoticonsLoaded. A
 * left click, Return or Space then requests emoticons and opens the menu. The loaded handler fills
 * the view model and collapses the menu when the list is empty. Picking an item records it and
 * closes a menu, and the menu's Closed handler raises SelectedSmileChanged with the pick. Destroy
 * unsubscribes and clears Context.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.Emoticons
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using Torravan.Desktop.Infrastructure;

  using Microsoft.Practices.Unity;

  using Torravan.Platform.Commons.Logging;
  using System.Collections.ObjectModel;

  /// <summary>
  /// Interaction logic for EmoticonsView.xaml
  /// </summary>
  public partial class EmoticonsView : IEmoticonsView
  {

    public event EventHandler<SmileEventArgs> SelectedSmileChanged;

    /// <summary>
    /// Holds the picked emoticon from selection until the menu closes, then is reset to null after
    /// SelectedSmileChanged is raised.
    /// </summary>
    private Emoticon selectedSmile = null;

    private readonly ILogger log;

    private readonly IUnityContainer container;

    /// <summary>
    /// Set by the menu's Opened and Closed handlers; while true, clicks and keys do not request or
    /// reopen the menu.
    /// </summary>
    private bool isContexMenuOpened = false;

    /// <summary>
    /// Stays null until Create finds an "EmoticonManager" entry; the click and key handlers call it
    /// without a check, so Create must run before user input.
    /// </summary>
    IEmoticonManager emoticonManager = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="EmoticonsView"/> class.
    /// </summary>
    public EmoticonsView(
            IEmoticonsViewModel emoticonsViewModel,
            IUnityContainer container,
            ILogger logger)
    {
      this.container = container;

      this.Model = emoticonsViewModel;
      this.log = logger.CreateChildLogger("EmoticonsView");
      this.log.Debug("EmoticonsView()");
      InitializeComponent();
      //please set the width and heigth to NaN
      this.Height = double.NaN;
      // NaN lets WPF size the control to its content.
      this.Width = double.NaN;
    }

    #region Event Handler

    private void b_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (isContexMenuOpened == false
                && this.ContextMenu != null
                && !this.ContextMenu.IsOpen)
      {
        // The request is made before opening, but results arrive through Dispatcher.BeginInvoke,
        // so the menu opens first and is filled, or closed if empty, afterwards.
        emoticonManager.RequestEmoticons(Model.AlertSection);
        this.ContextMenu.PlacementTarget = this;
        this.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;

        System.Windows.Controls.ContextMenuService.SetPlacement(this,
            System.Windows.Controls.Primitives.PlacementMode.Bottom);
        this.ContextMenu.IsOpen = true;
      }

    }

    private void ContextMenu_Opened(object sender, RoutedEventArgs e)
    {
      isContexMenuOpened = true;
    }

    /// <summary>
    /// Raises the event only for a real pick. A menu closed without selection, or the close forced
    /// by an empty load, leaves selectedSmile null and raises nothing.
    /// </summary>
    private void ContextMenu_Closed(object sender, RoutedEventArgs e)
    {
      if (this.ContextMenu != null
                && !this.ContextMenu.IsOpen
                && selectedSmile != null)
      {
        if (SelectedSmileChanged != null)
        {
          SelectedSmileChanged(this, new SmileEventArgs(selectedSmile));
        }
        selectedSmile = null;
      }
      isContexMenuOpened = false;
    }

    /// <summary>
    /// Resetting SelectedIndex to -1 lets the same emoticon be picked again. The reset re-enters
    /// this handler with no selected item, which skips the recording step and only repeats the
    /// close walk.
    /// </summary>
    private void DefaultPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (SmilePicker.SelectedItem != null)
      {
        var em = SmilePicker.SelectedItem as Emoticon;
        if (em != null)
        {
          selectedSmile = em;
        }
        SmilePicker.SelectedIndex = -1;
      }

      // close context menu
      FrameworkElement parent = this;
      // Climbs logical parents from this control and closes the first ContextMenu found; it stops
      // at the root or at a non-FrameworkElement parent.
      while (parent != null)
      {
        if (parent is ContextMenu)
        {
          ((ContextMenu)parent).IsOpen = false;
          break;
        }
        if (parent.Parent == null)
        {
          break;
        }
        parent = parent.Parent as FrameworkElement;
      }
    }

    #endregion Event Handler

    #region Models

    public IEmoticonsViewModel Model
    {
      get
      {
        return this.DataContext as IEmoticonsViewModel;
      }

      set
      {
        this.DataContext = value;
      }
    }

    #endregion Models

    #region IView members

    public object Context { get; set; }

    public void Create()
    {
      IDictionary<string, object> context = Context as IDictionary<string, object>;
      if (context != null && context.ContainsKey("EmoticonManager"))
      {
        this.emoticonManager = context["EmoticonManager"] as IEmoticonManager;
        if (emoticonManager != null)
        {
          emoticonManager.EmoticonsLoaded += emoticonManager_EmoticonsLoaded;
        }
      }
    }

    public void Destroy()
    {
      if (this.emoticonManager != null)
      {
        emoticonManager.EmoticonsLoaded -= emoticonManager_EmoticonsLoaded;
      }
      this.Context = null;
    }

    #endregion IView members

    #region Emoticon Manager Handlers

    /// <summary>
    /// Runs on the UI thread via the manager's dispatcher call. An empty or null list forces the
    /// menu shut and collapses it; the next non-empty load makes it visible again.
    /// </summary>
    private void emoticonManager_EmoticonsLoaded(object sender, EventArgs<ObservableCollection<IEmoticon>> e)
    {
      this.Model.Emoticons = e.Value;
      if (this.Model.Emoticons == null
                || this.Model.Emoticons.Count == 0)
      {
        this.ContextMenu.IsOpen = false;
        isContexMenuOpened = false;
        this.ContextMenu.Visibility = Visibility.Collapsed;
      }
      else
      {
        this.ContextMenu.Visibility = Visibility.Visible;
      }
    }

    #endregion Emoticon Manager Handlers

    /// <summary>
    /// Keyboard equivalent of the left-click handler, with the same guard and placement.
    /// </summary>
    private void AddSmileButton_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return || e.Key == Key.Space)
      {
        if (isContexMenuOpened == false
                  && this.ContextMenu != null
                  && !this.ContextMenu.IsOpen)
        {
          emoticonManager.RequestEmoticons(Model.AlertSection);
          this.ContextMenu.PlacementTarget = this;
          this.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;

          System.Windows.Controls.ContextMenuService.SetPlacement(this,
              System.Windows.Controls.Primitives.PlacementMode.Bottom);
          this.ContextMenu.IsOpen = true;
        }
      }

    }

  }

  /// <summary>
  /// Carries the emoticon picked in the menu to SelectedSmileChanged subscribers.
  /// </summary>
  public class SmileEventArgs : EventArgs
  {
    public Emoticon emoticon;

    public SmileEventArgs(Emoticon em)
    {
      this.emoticon = em;
    }
  }
}
