/*
 * Shows the disposition code list of a case's main interaction as a tree of folders and codes,
 * with a search box, a panel naming the chosen code, and a button that clears it. Create reads the
 * case from Context, binds the model to the case's main interaction, hooks case, interaction and
 * model events, subscribes to DispositionCodeEvent alerts and builds the tree; Destroy undoes this
 * hooking. CreateTreeItems turns each value's Path into nested DCFolder nodes through
 * CreateFolders and GetFolder, and search text is debounced by a one-second timer before
 * ShowFreshDC hands the items to the searcher. A click or Enter on a code writes its name to the
 * interaction, and the model's SelectionChanged feeds names back into
 * UpdateSelectedDispositionCode. The fields dispositionCode, myCase, the subscription token and
 * the timer are shared by these paths, and every tree or search change is done on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    /// <summary>
    /// Interaction logic for DispositionCodeView.xaml
    /// </summary>
    public partial class DispositionCodeView : UserControl, IDispositionCodeView, ISortableItem
    {
        #region Private Fields
        /// <summary>
        /// Child logger named "DispositionCodeView", created in the constructor.
        /// </summary>
        private readonly ILogger log;

        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Token of the DispositionCodeEvent subscription, or null while there is none;
        /// interaction_PropertyChanged checks it for null before subscribing again.
        /// </summary>
        private SubscriptionToken subscriptionTokenDispositionCodeEvent;

        /// <summary>
        /// The code list the tree shows. Create and case_PropertyChanged set it, and
        /// interaction_PropertyChanged sets it only when the interaction is not in a call; the
        /// tree, search and selection lookups read it.
        /// </summary>
        private IDispositionCode dispositionCode = null;
        /// <summary>
        /// Search helper, reloaded with the full value list on every tree rebuild and asked to
        /// rebuild the tree items for the current search text.
        /// </summary>
        IDispositionCodeLuceneSearch searcher = null;
        /// <summary>
        /// Case taken from Context in Create, kept so Destroy can detach case_PropertyChanged.
        /// </summary>
        ICase myCase = null;

        /// <summary>
        /// One-shot debounce timer for the search box, created on the first non-empty keystroke and
        /// restarted on each later one.
        /// </summary>
        Timer DCTimer;

        #endregion

        #region C'tor
        /// <summary>
        /// The model is stored as the DataContext through the Model property, so XAML bindings and
        /// this code share one object; Create must run before the view is bound to an interaction.
        /// </summary>
        public DispositionCodeView(
            IDispositionCodeViewModel dispositionCodePresentationModel,
            IViewManager viewManager,
            IEventAggregator eventAggregator,
            ILogger log, IDispositionCodeLuceneSearch iSearch)
        {

            this.eventAggregator = eventAggregator;
            this.viewManager = viewManager;

            this.Model = dispositionCodePresentationModel;

            this.log = log.CreateChildLogger("DispositionCodeView");
            this.log.Debug("DispositionCodeView()");
            searcher = iSearch;
            this.InitializeComponent();
            // BUG 404318: View does not extend to size defined
            this.Width = Double.NaN;
            // A Width and Height of NaN mean Auto in WPF, so the control is sized by layout
            // instead of by a fixed value.
            this.Height = Double.NaN;

        }

        /// <summary>
        /// Handles the SelectionChanged event of the model Control.
        /// </summary>
        private void DispositionCodeView_SelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model reports the chosen code's name in PropertyName, not a property name; a
            // null or empty name resets the panel to "not selected".
            string selectedCode = e.PropertyName;
            UpdateSelectedDispositionCode(selectedCode);
        }

        /// <summary>
        /// Returns the first value whose Name equals selectedCode exactly (case-sensitive string
        /// equality), or null when nothing matches, when no code list is loaded, or when the list
        /// is empty.
        /// </summary>
        private IDispositionCodeValue GetValueFromName(string selectedCode)
        {
            if (dispositionCode != null && dispositionCode.ListOfDispositionCodeValue.Count > 0)
            {
                foreach (IDispositionCodeValue el in dispositionCode.ListOfDispositionCodeValue)
                {
                    if (el.Name == selectedCode)
                    {
                        return el as IDispositionCodeValue;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Updates the selected-code panel from a code name that came from the model rather than
        /// from the tree, and clears the tree highlight when it no longer matches that name.
        /// </summary>
        private void UpdateSelectedDispositionCode(string selectedCode)
        {
            if (!string.IsNullOrEmpty(selectedCode))
            {
                IDispositionCodeValue DCFound = GetValueFromName(selectedCode);

                NotSelectedDisposition.Visibility = Visibility.Collapsed;
                SelectedDisposition.Visibility = Visibility.Visible;

                var baPath = "";
                const string Attr = @"Attribute Values";
                var oFini = "";
                // A name missing from the current list is still shown as is, with "Unknown "
                // before it in the tooltip, and any highlighted tree item is cleared so the tree
                // does not suggest a different choice.
                if (DCFound == null)
                {
                    // Unknown code... so just display it.
                    SelectedDispositionName.Text = selectedCode;
                    SelectedDispositionName.ToolTip = "Unknown " + selectedCode;
                    if (DispositionCodeControl.SelectedItem != null)
                    {
                        RemoveSelection();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(DCFound.Path))
                    {
                        // Keeps the path part after "Attribute Values". For example,
                        // "...\Attribute Values\Sales\Won" yields "\Sales\Won", which is trimmed
                        // to "Sales\Won"; without the marker, baPath stays empty.
                        var oDebut = DCFound.Path.IndexOf(Attr);
                        if (oDebut >= 0)
                        {
                            baPath = DCFound.Path.Substring(oDebut + Attr.Length);
                        }
                        baPath = baPath.TrimStart('\\');
                    }
                    SelectedDispositionName.Text = DCFound.DisplayName.ToString();
                    // A description takes priority. Otherwise the tooltip is the folder path plus
                    // the display name, e.g. "Sales\Won\" plus the name, or just the name when
                    // baPath is empty.
                    if (!String.IsNullOrWhiteSpace(DCFound.Description))
                    {
                        SelectedDispositionName.ToolTip = DCFound.Description.ToString();
                    }
                    else
                    {
                        oFini = baPath + (!string.IsNullOrWhiteSpace(baPath) ? "\\" : "") + SelectedDispositionName.Text;
                        SelectedDispositionName.ToolTip = oFini;
                    }
                    // The highlight is cleared only when the highlighted item is a different code,
                    // so a selection just made by clicking in the tree stays highlighted.
                    if ((DispositionCodeControl.SelectedItem as DCCode) != null)
                    {
                        if (((DispositionCodeControl.SelectedItem as DCCode).Name != DCFound.Name) && (DispositionCodeControl.SelectedItem != null))
                        {
                            RemoveSelection();
                        }
                    }
                }
                // The clear button appears only while the tree is enabled, so the read-only idle
                // state set in interaction_PropertyChanged keeps it hidden.
                if (this.DispositionCodeControl.IsEnabled)
                {
                    DeleteDisposition.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // An empty name means no code is chosen: show the placeholder, hide the name panel
                // and the clear button, and blank the text.
                NotSelectedDisposition.Visibility = Visibility.Visible;
                SelectedDisposition.Visibility = Visibility.Collapsed;
                DeleteDisposition.Visibility = Visibility.Collapsed;
                SelectedDispositionName.Text = "";
            }
        }

        /// <summary>
        /// Rebuilds the tree after the code list changes. With no search text, the full tree is
        /// rebuilt; otherwise the searcher is reloaded and the current filter is applied at once,
        /// without the debounce timer.
        /// </summary>
        void UpdateTreeItems()
        {
            if (this.log.IsDebugEnabled)
            {
                // The dump is built only when debug logging is on, because PrintDispo concatenates
                // a line for every value.
                log.DebugFormat("[.Dispo.DC.]...Updating Tree Items due to DispositionCode propertyChanged:\n{0}", PrintDispo());
            }
            if (dispositionCode == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(this.DCSearch.Text))
            {
                CreateTreeItems(dispositionCode.ListOfDispositionCodeValue);
            }
            else
            {
                searcher.Load(dispositionCode.ListOfDispositionCodeValue);
                ShowFreshDC(this.DCSearch.Text);
            }
        }

        /// <summary>
        /// Produces one tab-separated line per value, marking default values, or "Empty" when there
        /// is no list or it has no entries.
        /// </summary>
        string PrintDispo()
        {
            string oRes = "Empty";
            if (dispositionCode != null && dispositionCode.ListOfDispositionCodeValue != null && dispositionCode.ListOfDispositionCodeValue.Count > 0)
            {
                oRes = "";
                foreach (IDispositionCodeValue odcValue in dispositionCode.ListOfDispositionCodeValue)
                {
                    oRes += String.Format("\tCODE:'{0}'\t DISPLAY:'{1}\t\t{2}\n", odcValue.Name, odcValue.DisplayName, odcValue.IsDefault ? "DefaultValue" : "");
                }
            }
            return oRes;
        }

        /// <summary>
        /// Clears the tree and refills it from list. The searcher is always loaded from
        /// dispositionCode's list, which every caller also passes as list. Values of the "none"
        /// type are skipped, codes without a folder path go to the root, and codes are appended in
        /// list order while folders are inserted in sorted position.
        /// </summary>
        private void CreateTreeItems(IList<IDispositionCodeValue> list)
        {
            searcher.Load(dispositionCode.ListOfDispositionCodeValue);

            if (DispositionCodeControl.Items.Count > 0)
            {
                DispositionCodeControl.Items.Clear();
            }
            foreach (IDispositionCodeValue odcValue in list)
            {
                if (!(odcValue is IDispositionCodeValueNone))
                {
                    DCCode DCode = new DCCode
                    {
                        Name = odcValue.Name,
                        DisplayName = odcValue.DisplayName,
                        Description = odcValue.Description,
                        Path = odcValue.Path,
                        IsDefault = odcValue.IsDefault
                    };
                    // The deepest folder of the code's path, with missing folders created on the
                    // way; null when the path has no usable "Attribute Values" part or a folder
                    // could not be made, and then the code goes to the root.
                    DCFolder myFolder = CreateFolders(odcValue.Path);

                    if (myFolder != null)
                    {
                        myFolder.Members.Add(DCode);
                    }
                    else
                    {
                        DispositionCodeControl.Items.Add(DCode);
                    }
                }
            }
        }

        /// <summary>
        /// Returns where a new folder goes among a folder's members: the index of the first code,
        /// or of the first folder whose DisplayName sorts at or after the new one's, or Count when
        /// neither exists. Folders thus stay ahead of codes and in DisplayName order. For example,
        /// with folders DisplayName "B", "D" and then a code, a new "C" gets index 1.
        /// </summary>
        int GetFolderTailIndexIndex(System.Collections.ObjectModel.ObservableCollection<object> col, DCFolder df)
        {
            int i = 0;

            for (i = 0; i < col.Count; i++)
            {
                if (col[i] is DCCode)
                {
                    return i;
                }

                if (col[i] is DCFolder && ((DCFolder)col[i]).DisplayName.CompareTo(df.DisplayName) >= 0)
                {
                    return i;
                }
            }
            return i;
        }

        /// <summary>
        /// Same placement rule as the overload above, applied to the tree's root items.
        /// </summary>
        int GetFolderTailIndexIndex(ItemCollection col, DCFolder df)
        {
            int i = 0;

            for (i = 0; i < col.Count; i++)
            {
                if (col[i] is DCCode)
                {
                    return i;
                }

                if (col[i] is DCFolder && ((DCFolder)col[i]).DisplayName.CompareTo(df.DisplayName) >= 0)
                {
                    return i;
                }
            }
            return i;
        }

        /// <summary>
        /// Finds a child folder by Name under folder, or among the root items when folder is null,
        /// and creates and inserts it at its sorted position if it is missing. The new folder's
        /// Path is FolderPath + "." + FolderName. Any exception is logged and null is returned,
        /// which stops CreateFolders.
        /// </summary>
        DCFolder GetFolder(DCFolder folder, string FolderName, string FolderPath)
        {


            string aNewPath;
            try
            {
                aNewPath = FolderPath;
                if (folder == null)
                {
                    foreach (object o in DispositionCodeControl.Items)
                    {
                        if (o is DCFolder && ((DCFolder)o).Name == FolderName)
                        {
                            return o as DCFolder;
                        }
                    }

                    // For example, FolderPath "BusinessAttribute.Reason" and FolderName "Sales"
                    // give the Path "BusinessAttribute.Reason.Sales".
                    aNewPath = aNewPath + "." + FolderName;
                    var newFolder = new DCFolder { Name = FolderName, Path = aNewPath };
                    DispositionCodeControl.Items.Insert(GetFolderTailIndexIndex(DispositionCodeControl.Items, newFolder), newFolder);
                    return newFolder;
                }

                foreach (object o in folder.Members)
                {
                    if (o is DCFolder && ((DCFolder)o).Name == FolderName)
                    {
                        return o as DCFolder;
                    }
                }
                aNewPath = aNewPath + "." + FolderName;
                var Folder = new DCFolder { Name = FolderName, Path = aNewPath };
                folder.Members.Insert(GetFolderTailIndexIndex(folder.Members, Folder), Folder);
                return Folder;

            }
            catch (Exception exc)
            {
                log.Error("Create DispositionCode folder Exception:", exc);
            }
            return null;
        }

        /// <summary>
        /// Worked example: for Path "X\Configuration\Business Attributes\Reason\Attribute
        /// Values\Sales\Won", folderpath becomes "\Sales\Won". The part between "\Configuration\"
        /// and the backslash before "Attribute Values" is "Business Attributes\Reason", which
        /// becomes "Business Attributes.Reason" and then "BusinessAttribute.Reason". The loop then
        /// finds or creates "Sales" (Path "BusinessAttribute.Reason.Sales") and inside it "Won"
        /// (Path "BusinessAttribute.Reason.Sales.Won"), and returns "Won".
        /// </summary>
        private DCFolder CreateFolders(string Path)
        {
            string Attr = "Attribute Values";
            string folderpath = "";
            string folderPaths = "";



            string Sep = @"\Configuration\";
            string value = @"Business Attributes";
            string repValue = @"BusinessAttribute";

            if (!string.IsNullOrEmpty(Path))
            {
                var oDebut = Path.IndexOf(Attr);
                if (oDebut >= 0)
                {
                    var oSep = Path.IndexOf(Sep);
                    oSep = oSep + Sep.Length;
                    // When "\Configuration\" (15 characters) is absent, IndexOf gives -1 and oSep
                    // becomes 14, which is below 15, so the prefix is taken from the start of
                    // Path.
                    if (oSep < Sep.Length)
                    {
                        oSep = 0;
                    }

                    folderpath = Path.Substring(oDebut + Attr.Length);
                    folderPaths = Path.Substring(oSep, oDebut - oSep - 1);
                    folderPaths = folderPaths.Replace('\\', '.');
                    folderPaths = folderPaths.Replace(value, repValue);
                }
            }
            if (string.IsNullOrEmpty(folderpath))
            {
                return null;
            }
            // RemoveEmptyEntries drops the empty segment left by the leading backslash and any
            // empty ones from doubled backslashes.
            var folders = folderpath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            DCFolder item = null;

            for (int i = 0; i < folders.Length; i++)
            {
                item = GetFolder(item, folders[i], folderPaths);
                // A null folder ends the walk, and CreateFolders then returns null, so the code is
                // placed at the root.
                if (item == null)
                {
                    break;
                }
                folderPaths = folderPaths + "." + folders[i];
            }
            return item;
        }

        /// <summary>
        /// Provides event handling for a <see cref="DispositionCodeEvent"/>.
        /// </summary>
        /// <param name="alert">The <see cref="DispositionCodeEvent"/> instance containing the event data.</param>
        /// <remarks>
        /// We listen for  alerts so that we can determine when to force display
        /// the disposition view with reason code. If IWE's in overlay mode and an external process sets 
        /// the reason code we want to make sure the Disposition Code view is activated in the region (InteractionDetailsDispositionsRegion) 
        /// so that users can select a value that is required/enforced.
        /// </remarks>
        private void DispositionCodeEventHandler(IDispositionCodeAlert alert)
        {
            // With no application object, as during shutdown, there is no dispatcher to show the
            // view on, so the alert is dropped.
            if (Application.Current == null)
            {
                return;
            }
            // The event is subscribed on the publisher's thread, so an alert from another thread
            // is queued to the UI thread at Send priority and handled there by this same method.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                //Log and retry on GUI thread
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                new DispositionCodeEventHandlerDelegate(DispositionCodeEventHandler), alert);
                return;
            }
            // Only alerts that ask to expand the view act here: the view is activated in the
            // dispositions region and the search box gets focus, so the user can type a code at
            // once.
            if (alert.ExpandView)
            {
                if (Model != null && Model.Interaction != null)
                {
                    this.log.Debug("[.Dispo.DC.]...[ " + Model.Interaction.ToString() + " ]DispositionCodeView::DispositionCodeEventHandler... alert.ExpandView ... ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
                }
                else
                {
                    this.log.Debug("[.Dispo.DC.]...[ NULL ]DispositionCodeView::DispositionCodeEventHandler... alert.ExpandView ... ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
                }
                this.viewManager.ActivateViewInRegion(this, "InteractionDetailsDispositionsRegion", "DispositionCodeView");
                this.DCSearch.Focus();
                System.Windows.Input.Keyboard.Focus(DCSearch);
            }
        }


        /// <summary>
        /// Delegate type used to queue DispositionCodeEventHandler onto the dispatcher.
        /// </summary>
        private delegate void DispositionCodeEventHandlerDelegate(IDispositionCodeAlert alert);


        #endregion

        /// <summary>
        /// Depth-first search of the visual tree for the first element whose runtime type is
        /// exactly type; subclasses do not match. Templates are applied first so that templated
        /// children exist, and null is returned when nothing matches.
        /// </summary>
        private static Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null)
            {
                return null;
            }
            if (element.GetType() == type)
            {
                return element;
            }
            Visual foundElement = null;
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type);
                if (foundElement != null)
                {
                    break;
                }
            }
            return foundElement;
        }

        #region IView create destroy people

        /// <summary>
        /// Gets or sets the region manager.
        /// </summary>
        /// <value>
        /// The region manager.
        /// </value>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Do what ever is necessary to build the view
        /// </summary>
        public void Create()
        {
            // Model selection changes are hooked only when the model supports the extended
            // hierarchy interface.
            var modelEvent = Model as IDispositionCodeViewModelExtendedHierachy;
            if (modelEvent != null)
                modelEvent.SelectionChanged += DispositionCodeView_SelectionChanged;

            // Everything else needs Context to be a dictionary holding an ICase under "Case";
            // otherwise no interaction is bound and the tree stays empty.
            var myContext = Context as IDictionary<string, object>;
            if (myContext != null)
            {
                myCase = myContext.TryGetValue("Case") as ICase;
                if (myCase != null)
                {
                    // The interaction must be set before UpdateVisibility and
                    // SubscribeInteraction, because both read Model.Interaction, and before
                    // Model.Load.
                    Model.Interaction = myCase.MainInteraction;

                    myCase.PropertyChanged += case_PropertyChanged;

                    UpdateVisibility();
                    SubscribeInteraction();
                    Model.Load();
                    if (this.Model.Interaction != null)
                    {
                        dispositionCode = Model.Interaction.DispositionCode;
                        // The tree is built at creation, on code list changes and on main
                        // interaction changes, so it always reflects the main interaction's code list.
                        if (dispositionCode != null)
                            CreateTreeItems(dispositionCode.ListOfDispositionCodeValue);
                    }
                }
            }
        }

        /// <summary>
        /// Collapses the view when the bound interaction has no disposition code and activates it
        /// in the dispositions region when it has one; with no interaction, the visibility is left
        /// unchanged.
        /// </summary>
        private void UpdateVisibility()
        {
            var interactionVoice = Model.Interaction;
            if (interactionVoice != null)
            {
                Visibility = interactionVoice.DispositionCode != null
                                 ? Visibility.Visible
                                 : Visibility.Collapsed;
                this.log.Debug("[.Dispo.DC.]... [" + Model.Interaction + "]DispositionCodeView :: UpdateVisibility... visibility : " + this.Visibility);
                if (this.Visibility == Visibility.Visible)
                {
                    this.log.Debug("[.Dispo.DC.]...[ " + Model.Interaction + " ]DispositionCodeView::UpdateVisibility... Visibility == Visibility.Visible...ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
                    this.viewManager.ActivateViewInRegion(this, "InteractionDetailsDispositionsRegion", "DispositionCodeView");
                }
            }
        }

        /// <summary>
        /// Hooks the bound interaction's PropertyChanged and, when it has a disposition code,
        /// subscribes to DispositionCodeEvent. The third argument keeps a strong reference to the
        /// handler, so UnsubscribeInteraction must run for the view to be released.
        /// </summary>
        private void SubscribeInteraction()
        {
            if (Model.Interaction != null)
            {
                // Track changes in the interaction so that we can update our visibility as needed.
                Model.Interaction.PropertyChanged += interaction_PropertyChanged;

                //We create a subscription to listen for the ExpandView alert 
                //so that we can display ourselves in the InteractionDetailsDispositionsRegion
                if (Model.Interaction.DispositionCode != null)
                {
                    // The id is copied into a local, so the filter keeps matching this interaction
                    // even after Model.Interaction changes.
                    var interactionId = Model.Interaction.InteractionId;
                    subscriptionTokenDispositionCodeEvent = eventAggregator.GetEvent<DispositionCodeEvent>()
                        .Subscribe(
                            DispositionCodeEventHandler,
                            Microsoft.Practices.Composite.Wpf.Events.ThreadOption.PublisherThread,
                            true,
                            alert => alert.InteractionId == interactionId);
                }
            }
        }

        /// <summary>
        /// Must run before Model.Interaction is replaced, since it detaches from whatever
        /// interaction is bound; the token is released only while an interaction is bound.
        /// </summary>
        private void UnsubscribeInteraction()
        {
            if (Model.Interaction != null)
            {
                Model.Interaction.PropertyChanged -= interaction_PropertyChanged;

                // The token is reset to null, so after a later interaction swap the check in
                // interaction_PropertyChanged can subscribe again.
                if (subscriptionTokenDispositionCodeEvent != null)
                {
                    eventAggregator.GetEvent<DispositionCodeEvent>().Unsubscribe(subscriptionTokenDispositionCodeEvent);
                    subscriptionTokenDispositionCodeEvent = null;
                }
            }
        }


        /// <summary>
        /// Do what ever is necessary to destroy the view
        /// </summary>
        public void Destroy()
        {
            // Undoes Create: the case handler, the model selection handler, the interaction
            // handler and the event subscription are removed, then the model is unloaded.
            if (myCase != null)
            {
                myCase.PropertyChanged -= case_PropertyChanged;
                myCase = null;
            }
            var myModelEvent = Model as IDispositionCodeViewModelExtendedHierachy;
            if (myModelEvent != null)
            {
                myModelEvent.SelectionChanged -= DispositionCodeView_SelectionChanged;
            }
            UnsubscribeInteraction();
            Model.Unload();
        }

        #endregion

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IDispositionCodeViewModel Model
        {
            // The model is simply the DataContext; the getter returns null when the DataContext
            // holds some other type.
            get
            {
                return this.DataContext as IDispositionCodeViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        #region ISortableItem Membres
        /// <summary>
        /// Fixed ordering value reported through ISortableItem.
        /// </summary>
        public int SortIndex { get { return 20; } }
        #endregion

        /// <summary>
        /// Reacts only to a change of the case's MainInteraction. Unlike the other handlers it
        /// marshals with a synchronous Invoke, so a background caller waits until the view has
        /// switched.
        /// </summary>
        void case_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var tmpCase = sender as ICase;
            if (tmpCase == null)
            {
                //Only handle interaction change.
                return;
            }

            if ("MainInteraction" == e.PropertyName)
            {
                if (System.Windows.Application.Current == null)
                {
                    return;
                }
                if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    //Log and retry on GUI thread
                    System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(case_PropertyChanged), sender, e);
                    return;
                }

                // The view switches only to a different, non-null main interaction; a null main
                // interaction keeps the current binding.
                if ("MainInteraction" == e.PropertyName && Model.Interaction != tmpCase.MainInteraction && tmpCase.MainInteraction != null)
                {
                    // Order matters: detach from the old interaction first, then bind the new one,
                    // update visibility, subscribe, load the model, and finally rebuild the tree
                    // from the new code list.
                    UnsubscribeInteraction();
                    this.log.Debug("[.Dispo.DC.]... [Model.interaction: from " + Model.Interaction + " to " + tmpCase.MainInteraction + "]DispositionCodeView :: case_PropertyChanged");
                    Model.Interaction = tmpCase.MainInteraction;
                    UpdateVisibility();
                    SubscribeInteraction();
                    Model.Load();
                    if (this.Model.Interaction != null)
                    {
                        dispositionCode = Model.Interaction.DispositionCode;
                    }
                    // UpdateTreeItems respects any search text already typed, so the filter
                    // survives the switch.
                    UpdateTreeItems();
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the interaction control.
        /// </summary>
        void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Because the collection we're iterating through in this method can be updated from a worked thread and this method is attached to the interaction property changed event
            // we need verify that we're on the gui thread before proceeding or an exception will occur due to the fact that the collection will be updated by the worker/background
            // thread and not the gui/main thread
            if (!this.Dispatcher.CheckAccess())
            {
                // Re-queued at the dispatcher's default priority, and the method returns so the
                // rest runs only on the UI thread.
                this.Dispatcher.BeginInvoke(new PropertyChangedEventHandler(interaction_PropertyChanged), sender, e);
                return;
            }

            // Without a model or a bound interaction there is nothing to update; only the reason
            // is logged.
            if (this.Model == null || Model.Interaction == null)
            {
                if (Model == null)
                {
                    log.Debug("[.Dispo.DC.]...[ model is Null ]DispositionCodeView::interaction_PropertyChanged... DO NOT ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
                }
                else
                {
                    if (Model.Interaction == null)
                    {
                        log.Debug("[.Dispo.DC.]...[ model.interaction is Null ]DispositionCodeView::interaction_PropertyChanged... DO NOT ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
                    }
                }
                return;
            }
            var interactionVoice = sender as Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
            if (interactionVoice == null)
            {
                //Only handle interaction sender.
                return;
            }
            // A disposition code change updates visibility and the subscription every time, and
            // updates the tree and the enabled state only as the checks below allow.
            if (e.PropertyName == "DispositionCode")
            {
                UpdateVisibility();

                InteractionStateType state = interactionVoice.State;
                // While the interaction is presented (in or out) or connected, the code list is
                // not reloaded into the tree, so the list shown stays stable during the call.
                bool isInCall = ((state == InteractionStateType.PresentedOut) || (state == InteractionStateType.Connected) || (state == InteractionStateType.PresentedIn));

                if (!isInCall)
                {
                    dispositionCode = interactionVoice.DispositionCode;
                    UpdateTreeItems();
                }
                // Subscribes when the interaction gains a code after SubscribeInteraction ran.
                // This filter reads Model.Interaction when each alert arrives, unlike the captured
                // id in SubscribeInteraction.
                if (interactionVoice.DispositionCode != null && subscriptionTokenDispositionCodeEvent == null)
                {
                    subscriptionTokenDispositionCodeEvent = eventAggregator.GetEvent<DispositionCodeEvent>()
                        .Subscribe(
                            DispositionCodeEventHandler,
                            Microsoft.Practices.Composite.Wpf.Events.ThreadOption.PublisherThread,
                            true,
                            alert => alert.InteractionId == Model.Interaction.InteractionId);
                }
                // In the idle state of a non-child interaction, a read-only code disables the tree
                // and search (search dimmed to 0.3) and hides the clear button. Otherwise editing
                // is enabled, and the view is brought forward when no code has been chosen yet.
                if (interactionVoice.DispositionCode != null && interactionVoice.DispositionCode.IsIdle && !interactionVoice.IsChildInteraction)
                {
                    if (interactionVoice.DispositionCode.IsReadOnlyOnIdle)
                    {
                        this.DispositionCodeControl.IsEnabled = false;
                        this.DCSearch.IsEnabled = false;
                        this.DCSearch.Opacity = 0.3;
                        DeleteDisposition.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.DispositionCodeControl.IsEnabled = true;
                        this.DCSearch.IsEnabled = true;
                        this.DCSearch.Opacity = 1;
                        if (interactionVoice.DispositionCode.SelectedDispositionCodeValue == null)
                        {
                            if (this.log.IsDebugEnabled)
                            {
                                this.log.Debug("[.Dispo.DC.]...[ " + interactionVoice.ToString() + " ]DispositionCodeView::interaction_PropertyChanged... ActivateView DispositionCodeView in Region InteractionDetailsDispositionsRegion");
                            }
                            this.viewManager.ActivateViewInRegion(this, "InteractionDetailsDispositionsRegion", "DispositionCodeView");
                        }
                    }
                }
            }
            else if ("IsRestoring" == e.PropertyName || "IsEmailActionInProgress" == e.PropertyName)
            {
                //Case data is not complete... => no modification allowed !
                if (interactionVoice.IsRestoring || interactionVoice.IsEmailActionInProgress)
                {
                    // Restoring or an email action in progress disables editing. The clear button
                    // is disabled rather than hidden, so its visibility set elsewhere is kept for
                    // when editing resumes.
                    this.DispositionCodeControl.IsEnabled = false;
                    this.DCSearch.IsEnabled = false;
                    this.DCSearch.Opacity = 0.3;
                    this.DeleteDisposition.IsEnabled = false;
                }
                else
                {
                    this.DispositionCodeControl.IsEnabled = true;
                    this.DCSearch.IsEnabled = true;
                    this.DCSearch.Opacity = 1;
                    this.DeleteDisposition.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Applies the clicked code: the panel is filled the same way UpdateSelectedDispositionCode
        /// does it, and the name is written to the interaction. Clicks on folder headers, or with
        /// no bound interaction, change nothing and leave the event unhandled.
        /// </summary>
        private void treeViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var interactionVoice = Model.Interaction;
            DCCode code = null;
            if ((interactionVoice != null))
            {
                String newDCSelected = null;
                var elt = sender as TreeViewItem;
                if (elt != null)
                {
                    code = elt.Header as DCCode;
                }
                if (code != null)
                    {
                        var baPath = "";
                        const string Attr = @"Attribute Values";
                        if (!string.IsNullOrEmpty(code.Path))
                        {
                            var oDebut = code.Path.IndexOf(Attr);
                            if (oDebut >= 0)
                            {
                                baPath = code.Path.Substring(oDebut + Attr.Length);
                            }
                            baPath = baPath.TrimStart('\\');
                        }
                        // A code with a null name is shown but is not written to the interaction,
                        // because the write below requires a non-empty name.
                        newDCSelected = code.Name != null ? code.Name : "";
                        NotSelectedDisposition.Visibility = Visibility.Collapsed;
                        SelectedDisposition.Visibility = Visibility.Visible;
                        SelectedDispositionName.Text = code.DisplayName;
                        if (!String.IsNullOrWhiteSpace(code.Description))
                        {
                            SelectedDispositionName.ToolTip = code.Description;
                        }
                        else
                        {
                            SelectedDispositionName.ToolTip = baPath + (!string.IsNullOrWhiteSpace(baPath) ? "\\" : "") + SelectedDispositionName.Text;
                        }
                        DeleteDisposition.Visibility = Visibility.Visible;
                        this.log.Debug("[.DC.] " + Model.Interaction + " TreeNodeSelected... " + newDCSelected);
                        if (!string.IsNullOrEmpty(code.Name))
                        {
                            interactionVoice.SelectDispositionCodeSetAttachedData(newDCSelected);
                        }
                        e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Keyboard twin of the click handler: only the Enter key on a code item applies that code.
        /// </summary>
        private void treeViewItem_KeyUp(object sender, KeyEventArgs e)
        {
            var interactionVoice = Model.Interaction;
            DCCode code = null;
            if ((e.Key == Key.Return) && (interactionVoice != null))
            {
                String newDCSelected = null;
                var elt = sender as TreeViewItem;
                if (elt != null)
                {
                    code = elt.Header as DCCode;
                }
                if (code != null)
                    {
                        var baPath = "";
                        const string Attr = @"Attribute Values";
                        if (!string.IsNullOrEmpty(code.Path))
                        {
                            var oDebut = code.Path.IndexOf(Attr);
                            if (oDebut >= 0)
                            {
                                baPath = code.Path.Substring(oDebut + Attr.Length);
                            }
                            baPath = baPath.TrimStart('\\');
                        }
                        newDCSelected = code.Name != null ? code.Name.ToString() : "";
                        NotSelectedDisposition.Visibility = Visibility.Collapsed;
                        SelectedDisposition.Visibility = Visibility.Visible;
                        SelectedDispositionName.Text = code.DisplayName.ToString();
                        if (!String.IsNullOrWhiteSpace(code.Description))
                        {
                            SelectedDispositionName.ToolTip = code.Description.ToString();
                        }
                        else
                        {
                            SelectedDispositionName.ToolTip = baPath + (!string.IsNullOrWhiteSpace(baPath) ? "\\" : "") + SelectedDispositionName.Text;
                        }
                        DeleteDisposition.Visibility = Visibility.Visible;
                        this.log.Debug("[.DC.] " + Model.Interaction + " TreeNodeSelected... " + newDCSelected);
                        if (!string.IsNullOrEmpty(code.Name))
                        {
                            interactionVoice.SelectDispositionCodeSetAttachedData(newDCSelected);
                        }
                        e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Passes null to the interaction to clear its code, resets the panel to "not selected",
        /// removes the tree highlight, and returns focus to the search box for a new choice.
        /// </summary>
        private void DeleteDisposition_Click(object sender, RoutedEventArgs e)
        {
            var interactionVoice = Model.Interaction;
            if ((interactionVoice != null))
            {
                String newDCSelected = null;
                NotSelectedDisposition.Visibility = Visibility.Visible;
                SelectedDisposition.Visibility = Visibility.Collapsed;
                DeleteDisposition.Visibility = Visibility.Collapsed;
                SelectedDispositionName.Text = "";

                this.log.Debug("[.DC.] " + Model.Interaction + " TreeNodeSelected... " + newDCSelected);
                interactionVoice.SelectDispositionCodeSetAttachedData(newDCSelected);
                if (DispositionCodeControl.SelectedItem != null)
                {
                    RemoveSelection();
                }
                this.DCSearch.Focus();
                System.Windows.Input.Keyboard.Focus(DCSearch);
            }
        }

        /// <summary>
        /// Clears IsSelected on every code in the tree, recursing into folder members; any item
        /// that is not a folder is cast to DCCode.
        /// </summary>
        private void RemoveSelection()
        {
            foreach (object item in DispositionCodeControl.Items)
            {
                if (item is DCFolder)
                {
                    RemoveSelection(((DCFolder)item).Members);
                    continue;
                }
                ((DCCode)item).IsSelected = false;
            }
        }

        /// <summary>
        /// Recursive step of RemoveSelection for a folder's members, with the same folder-or-code
        /// rule.
        /// </summary>
        private void RemoveSelection(System.Collections.ObjectModel.ObservableCollection<object> its)
        {
            foreach (object item in its)
            {
                if (item is DCFolder)
                {
                    RemoveSelection(((DCFolder)item).Members);
                    continue;
                }
                ((DCCode)item).IsSelected = false;
            }
        }

        /// <summary>
        /// Emptied text rebuilds the full tree at once; any other text waits for the debounce
        /// timer.
        /// </summary>
        private void DCSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    CreateTreeItems(dispositionCode.ListOfDispositionCodeValue);
                }
                else
                {
                    TimerShowSelectedContact(textBox.Text);
                }
            }
        }

        /// <summary>
        /// Due time 1000 ms with period 0 makes one call, and each keystroke restarts the
        /// countdown, so the search runs one second after the last keystroke. The text is not
        /// handed to the callback; ShowFreshDC reads the box when it fires.
        /// </summary>
        void TimerShowSelectedContact(string text)
        {
            if (DCTimer == null)
            {
                this.DCTimer = new Timer(new TimerCallback(ShowFreshDC));
            }
            DCTimer.Change(1000, 0);
        }

        /// <summary>
        /// Runs on a thread-pool thread when the timer fires, so it first re-queues itself to the
        /// UI thread. It reads the current box text, so it always filters by the latest input; text
        /// of only whitespace rebuilds the full tree.
        /// </summary>
        void ShowFreshDC(object param)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null &&
                !Application.Current.Dispatcher.CheckAccess())
            {
                //Log and retry on GUI thread
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Send,
                    new ShowFreshDCDelegate(ShowFreshDC), param);
                return;
            }
            string text = DCSearch.Text;
            if (text != null)
            {
                if (String.IsNullOrWhiteSpace(text))
                {
                    CreateTreeItems(dispositionCode.ListOfDispositionCodeValue);
                }
                else
                {
                    searcher.RebuildDispositionCodes(DispositionCodeControl.Items, text);
                    // Forces a layout pass so the rebuilt items are measured and shown right away.
                    this.DispositionCodeControl.UpdateLayout();
                }

            }

        }
        /// <summary>
        /// Delegate type used to queue ShowFreshDC onto the dispatcher.
        /// </summary>
        private delegate void ShowFreshDCDelegate(object param);

        /// <summary>
        /// Emptying the text raises TextChanged, which rebuilds the full tree at once.
        /// </summary>
        private void DCSearch_Clear(object sender, RoutedEventArgs e)
        {
            this.DCSearch.Text = "";
        }
    }
}
