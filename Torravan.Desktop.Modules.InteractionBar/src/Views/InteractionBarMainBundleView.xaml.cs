/*
 * Shows one interaction bundle inside an interaction bar. Create reads the bundle and orientation
 * from the Context dictionary, binds Header to the case's formatted string, and fills a region
 * with one dynamic view per interaction. MainBundleParty follows the bundle's first party. Changes
 * to the Parties and Interactions collections are re-posted to the UI dispatcher before they are
 * applied. Two dictionaries keyed by InteractionId record the interaction views that were created.
 * Destroy relies on the bundle that Create stored, so Create has to run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using VisibilityConverter = Torravan.Desktop.WPFCommon.Controls.BoolToVisibilityConverter;
using Torravan.Desktop.Modules.InteractionBar.Helper;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
	/// <summary>
	///   Represents a view for the interaction bar of a main bundle.
	/// </summary>
	public partial class InteractionBarMainBundleView : UserControl, IInteractionBarMainBundleView
	{
		#region Static Fields and Constant Definitions

		/// <summary>
		/// Counter read and incremented by CreateId to number each instance's id for log and trace
		/// messages.
		/// </summary>
		private static int lastId = 0;

		#endregion

		#region Fields

		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly IViewManager viewManager;
		/// <summary>
		/// Holds only interactions whose created view implements IInteractionBarInteractionView;
		/// Reset handling walks these values to decide what to remove.
		/// </summary>
		private readonly Dictionary<string, IInteraction> interactionByInteractionId =
			new Dictionary<string, IInteraction>();

		/// <summary>
		/// Kept in step with interactionByInteractionId: entries are added together in
		/// AddInteraction and removed together in RemoveInteraction.
		/// </summary>
		private readonly Dictionary<string, IInteractionBarInteractionView>
			interactionBarInteractionViewByInteractionId =
				new Dictionary<string, IInteractionBarInteractionView>();

		/// <summary>
		/// Set in Create from the "Bundle" context entry; the Case getter, Destroy and the party
		/// handler all read it.
		/// </summary>
		private IInteractionsBundle bundle;
		/// <summary>
		/// Resolved once in Create, and again lazily by the Case getter while it is still null.
		/// </summary>
		private ICase @case;
		private string id;
		/// <summary>
		/// Receives the load, unload, size and visibility trace messages, separately from log.
		/// </summary>
		private ITrackHelper traceHelper;

		#endregion

		#region Constructor

		/// <summary>
		///   Constructor
		/// </summary>
		public InteractionBarMainBundleView(IUnityContainer container, ILogger log, IViewManager viewManager, ITrackHelper traceHelper)
		{
			this.container = container;
			this.traceHelper = traceHelper;
			this.log = log.CreateChildLogger("InteractionBarMainBundleView");

			id = CreateId();

			if (log.IsDebugEnabled) this.log.DebugFormat("InteractionBarMainBundleView() [{0}]", id);

			this.viewManager = viewManager;
			this.InitializeComponent();

			// NaN lets WPF size the control to its content instead of a fixed size.
			Width = Double.NaN;
			Height = Double.NaN;

			// The toolbar stays hidden until UserControl_Loaded binds its visibility to the
			// selection state of the enclosing list item.
			interactionBarBundleToolbarContentControl.Visibility = Visibility.Hidden;
		}

		#endregion

		#region Methods

		protected string CreateId()
		{
			string result;
			// The field initializer for createIdSyncObject runs before the constructor body, so
			// the lock object already exists when the constructor calls this.
			lock (createIdSyncObject)
			{
				// D4 zero-pads the counter, so a lastId of 7 gives
				// "InteractionBarMainBundleView0007"; values above 9999 simply take more digits.
				result = String.Format("InteractionBarMainBundleView{0:D4}", lastId++);
			}

			return result;
		}

		#endregion

		#region Public Properties

		/// <summary>
		///   Gets or sets the context.
		/// </summary>
		/// <value> The context. </value>
		public object Context { get; set; }

		/// <summary>
		///  Creates this instance.
		/// </summary>
		public void Create()
		{
			if (log.IsDebugEnabled) log.DebugFormat("Create [{0}]", id);

			IDictionary<string, object> parameters = Context as IDictionary<string, object>;

			// Context is expected to be a string-keyed dictionary holding the bundle under
			// "Bundle".
			bundle = parameters.TryGetValue("Bundle") as IInteractionsBundle;

			// A missing or unrecognised "Orientation" entry makes Enum.Parse throw; the empty
			// catch keeps the current value, which is Horizontal by default.
			try
			{
				Orientation = (Orientation)Enum.Parse(typeof(Orientation), parameters.TryGetValue("Orientation") as string);
			}
			catch { }

			DataContext = bundle;

			@case = container.Resolve<IInteractionManager>().GetCaseById(bundle.CaseId);
			// The source is this control, so the path goes through the Case property below and its
			// lazy lookup.
			this.SetBinding(HeaderProperty, new Binding("Case.FormattedObject.FormattedString") { Source = this });

			// The first party in the bundle is treated as the main party; with no parties
			// MainBundleParty keeps its default null.
			if (bundle.Parties.Count > 0)
			{
				SetParty(bundle.Parties[0]);
			}

			// Subscribes to the bundle's Interactions collection and adds a view for each
			// interaction already present.
			SetBundle(bundle);

			(bundle.Parties as INotifyCollectionChanged).CollectionChanged += InteractionBarMainBundleView_CollectionChanged;

			viewManager.InstantiateViewsInRegion(this, "InteractionBarBundleToolbarRegion");

		}


		/// <summary>
		///  Destroys this instance.
		/// </summary>
		public void Destroy()
		{
			if (log.IsDebugEnabled) log.DebugFormat("Destroy [{0}]", id);
			// Removes the views Create and AddInteraction placed in both regions before detaching
			// from the bundle.
			viewManager.RemoveAllViewsInRegion(this, "InteractionBarBundleToolbarRegion");
			viewManager.RemoveAllViewsInRegion(this, "InteractionBarInteractionsRegion");
			(bundle.Parties as INotifyCollectionChanged).CollectionChanged -= InteractionBarMainBundleView_CollectionChanged;
			SetParty(null);
			// Passing null detaches the Interactions handler and clears MainBundle, so a later
			// SetBundle with a bundle subscribes again.
			SetBundle(null);
		}

		/// <summary>
		///   The orientation of the bundle.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		///   Gets or sets the bundle.
		/// </summary>
		/// <value> The main bundle. </value>
		private IInteractionsBundle MainBundle { get; set; }

		/// <summary>
		///   Gets or sets the party handled by the bundle.
		/// </summary>
		/// <value> The main bundle party. </value>
		public BundleParty MainBundleParty
		{
			get { return (BundleParty)GetValue(MainBundlePartyProperty); }
			set { SetValue(MainBundlePartyProperty, value); }
		}

		/// <summary>
		/// Gets the current case.
		/// </summary>
		/// <value>The case.</value>
		public ICase Case
		{
			get
			{
				// Covers the case where the lookup in Create returned null; each read retries
				// until a case is found.
				if (@case == null)
				{
					@case = container.Resolve<IInteractionManager>().GetCaseById(bundle.CaseId);
				}

				return @case;
			}
		}

		/// <summary>
		/// Bound in Create to Case.FormattedObject.FormattedString, so it tracks the case's display
		/// text.
		/// </summary>
		public string Header
		{
			get { return (string)GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		#endregion

		#region Private Methods

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (traceHelper.IsDebugEnabled) traceHelper.DebugFormat("Loaded [{0}]", id);
			// The binding is only added when none exists, so repeated Loaded events do not stack
			// bindings. It finds the nearest ListBoxItem ancestor and converts its IsSelected flag
			// to a Visibility.
			if (interactionBarBundleToolbarContentControl.GetBindingExpression(VisibilityProperty) == null)
			{
				interactionBarBundleToolbarContentControl.SetBinding(VisibilityProperty, new Binding("IsSelected")
				{
					RelativeSource =
						new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ListBoxItem), 1),
					Mode = BindingMode.OneWay,
					Converter = new VisibilityConverter()
				});

				if (log.IsDebugEnabled)
					log.DebugFormat("Loaded [{0}]", id);
			}
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (traceHelper.IsDebugEnabled) traceHelper.DebugFormat("[{0}] Unloaded", id);
			// Clearing the binding on unload lets the next Loaded event create it again.
			if (interactionBarBundleToolbarContentControl.GetBindingExpression(VisibilityProperty) != null)
			{
				BindingOperations.ClearBinding(interactionBarBundleToolbarContentControl, VisibilityProperty);
				if (log.IsDebugEnabled)
					log.DebugFormat("Unloaded [{0}]", id);
			}
		}


		private void InteractionBarMainBundleView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Parties may change off the UI thread. The call is re-queued on the dispatcher at
			// ContextIdle with the same sender and arguments, and the return makes the body run
			// only on the UI thread.
			if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new NotifyCollectionChangedEventHandler(InteractionBarMainBundleView_CollectionChanged), sender, new object[] { e });
				return;
			}
			if (log.IsDebugEnabled)
				log.DebugFormat("InteractionBarMainBundleView_CollectionChanged [{0}]", id);
			// Recomputes the main party from scratch whatever the change was, so an empty
			// collection sets it to null.
			if (bundle.Parties.Count > 0)
			{
				SetParty(bundle.Parties[0]);
			}
			else
			{
				SetParty(null);
			}
		}

		private void SetParty(BundleParty bundleParty)
		{
			// The property is only written when the party really changes.
			if (MainBundleParty != bundleParty)
			{
				MainBundleParty = bundleParty;
			}
		}

		private void SetBundle(IInteractionsBundle theBundle)
		{
			// Passing the current bundle again does nothing, which avoids subscribing twice and
			// adding its interactions twice.
			if (MainBundle != theBundle)
			{
				// Unsubscribing from the old bundle first keeps the handler attached to at most
				// one Interactions collection.
				if (MainBundle != null)
					(MainBundle.Interactions as INotifyCollectionChanged).CollectionChanged -= MainBundlePartyInteractions_CollectionChanged;

				MainBundle = theBundle;

				if (MainBundle != null)
				{
					(MainBundle.Interactions as INotifyCollectionChanged).CollectionChanged += MainBundlePartyInteractions_CollectionChanged;

					foreach (IInteraction interaction in MainBundle.Interactions)
					{
						AddInteraction(interaction);
					}
				}
			}
		}

		private void MainBundlePartyInteractions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new NotifyCollectionChangedEventHandler(MainBundlePartyInteractions_CollectionChanged), sender, new object[] { e });
				return;
			}
			if (log.IsDebugEnabled)
				log.DebugFormat("MainBundlePartyInteractions_CollectionChanged [{0}]", id);
			// Only Add, Remove and Reset are handled; Replace and Move events change no views.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (IInteraction interaction in e.NewItems)
					{
						AddInteraction(interaction);
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (IInteraction interaction in e.OldItems)
					{
						RemoveInteraction(interaction);
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					// Reset supplies no OldItems, so every tracked interaction is removed. The
					// values are copied first because RemoveInteraction changes the dictionary
					// during the loop.
					foreach (IInteraction interaction in new List<IInteraction>(interactionByInteractionId.Values))
					{
						RemoveInteraction(interaction);
					}
					break;
			}
		}

		private void AddInteraction(IInteraction interaction)
		{
			if (interaction == null){
				log.ErrorFormat("AddInteraction null interaction");
				return;
			}
				

			log.DebugFormat("AddInteraction {0}", interaction.ToString());

			// Views are keyed by InteractionId, so an interaction already shown is only logged.
			// This also stops the Dictionary.Add calls below from meeting a duplicate key.
			if (viewManager.GetViewInRegion(this, "InteractionBarInteractionsRegion", interaction.InteractionId) == null)
			{
				// This is the shared Context dictionary, changed in place: the two entries are
				// overwritten on each call and end up holding the last interaction added.
				IDictionary<string, object> parameters = Context as IDictionary<string, object>;

				if (parameters != null)
				{
					parameters["Interaction"] = interaction;
					parameters["InteractionBarBundleView"] = this;
				}

				InstantiatedView instantiatedView = viewManager.InstantiateDynamicViewInRegion(
					this, "InteractionBarInteractionsRegion", "InteractionBarInteraction", interaction.InteractionId, parameters);

				if (instantiatedView != null)
				{
					IInteractionBarInteractionView interactionBarInteractionView =
						instantiatedView.View as IInteractionBarInteractionView;
					if (interactionBarInteractionView != null)
					{
						// Interactions are only recorded when the created view implements
						// IInteractionBarInteractionView.
						interactionByInteractionId.Add(interaction.InteractionId, interaction);
						interactionBarInteractionViewByInteractionId.Add(interaction.InteractionId,
							interactionBarInteractionView);
					}

					// Each new view is appended, so the list is re-sorted to move it into place.
					SortableViewsCollection itemsSource = interactionsList.ItemsSource as SortableViewsCollection;
					if (itemsSource != null)
					{
						itemsSource.ManualSort();
					}
				}

			}
			else
			{
				if (log.IsDebugEnabled)
					log.DebugFormat("The view {0} is already exist in region InteractionBarInteractionsRegion", interaction.InteractionId);
			}
		}

		private void RemoveInteraction(IInteraction interaction)
		{
			log.DebugFormat("RemoveInteraction {0}", interaction.ToString());
			
			// Dictionary.Remove returns false for a missing key and does not throw, so an
			// untracked interaction still reaches the region removal.
			interactionByInteractionId.Remove(interaction.InteractionId);
			interactionBarInteractionViewByInteractionId.Remove(interaction.InteractionId);

			viewManager.RemoveViewInRegion(this, "InteractionBarInteractionsRegion", interaction.InteractionId);
		}

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Orientation defaults to Horizontal; Create only changes it when the context supplies a
		/// value that parses.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(System.Windows.Controls.Orientation), typeof(InteractionBarMainBundleView), new UIPropertyMetadata(Orientation.Horizontal));
		public static readonly DependencyProperty MainBundlePartyProperty = DependencyProperty.Register("MainBundleParty", typeof(BundleParty), typeof(InteractionBarMainBundleView), new UIPropertyMetadata(null));
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(InteractionBarMainBundleView), new UIPropertyMetadata(null));

		#endregion

		#region Style

		/// <summary>
		/// Lock taken by CreateId around the read and increment of lastId.
		/// </summary>
		private object createIdSyncObject = new object();

		/// <summary>
		/// The visibility and size handlers below only write trace messages and change no state.
		/// </summary>
		private void interactionBarBundleToolbarContentControl_IsVisibleChanged(object sender,
			DependencyPropertyChangedEventArgs e)
		{
			if (traceHelper.IsDebugEnabled)
				traceHelper.DebugFormat("[{0}] IsVisibleChanged {1}", id, e.NewValue);
		}

		private void interactionBarBundleToolbarContentControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (traceHelper.IsDebugEnabled)
				traceHelper.DebugFormat("[{0}] SizeChanged PreviousSize:{1} NewSize:{2} IsVisible:{3}",
					id, e.PreviousSize, e.NewSize, interactionBarBundleToolbarContentControl.IsVisible);
		}

		private void interactionsList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (traceHelper.IsDebugEnabled)
				traceHelper.DebugFormat("[{0}][InteractionList] IsVisibleChanged {1}", id, e.NewValue);
		}

		private void interactionsList_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (traceHelper.IsDebugEnabled)
				traceHelper.DebugFormat("[{0}][InteractionList] SizeChanged PreviousSize:{1} NewSize:{2} IsVisible:{3}",
					id, e.PreviousSize, e.NewSize, interactionsList.IsVisible);
		}

		#endregion
	}
}
