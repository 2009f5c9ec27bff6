/*
 * Create fills the view from a dictionary context: it reads the "Case" entry and an optional
 * "Orientation" name, gives the case and its main interaction to the model, and asks the view
 * manager for one dynamic view per bundle, the main bundle in one region and each consultation
 * bundle in another. Every child view gets a copy of the context plus its own "Bundle" entry.
 * Destroy empties both regions and clears the model's main interaction, so it is the counterpart
 * of Create. StartFlash and StopFlash only raise events; subscribers decide what the flashing
 * looks like.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// One case of the interaction bar: the main bundle and the consultation bundles of the case
    /// in the context's "Case" entry, each in its own region.
    /// </summary>
    public partial class InteractionBarCaseView : UserControl, IInteractionBarCaseView
    {
        private readonly IViewManager viewManager;

        public InteractionBarCaseView(IInteractionkBarCaseViewModel model, IViewManager viewManager, ICaseViewStatus caseViewStatus)
        {
            Model = model;
            this.viewManager = viewManager;
            CaseViewStatus = caseViewStatus;
            InitializeComponent();
            // NaN means automatic size in WPF; set after InitializeComponent, it overrides any
            // fixed size the XAML gave, so the case sizes to its bundles.
            Width = Double.NaN;
            Height = Double.NaN;
        }

        public object Context { get; set; }

        public void Create()
        {
            var context = Context as IDictionary<string, object>;
            var @case = context.TryGetValue("Case") as ICase;
            // Enum.Parse throws on a missing entry (null) or an unknown name, and this overload is
            // case-sensitive; the empty catch keeps the current value, Horizontal by default.
            // Example: "Vertical" gives Orientation.Vertical, while "vertical" or no entry leaves
            // Horizontal.
            try
            {
                Orientation = (Orientation)Enum.Parse(typeof(Orientation), context.TryGetValue("Orientation") as string);
            }
            catch
            { }
            // Without a case no bundle view is built and CaseId stays unset; the orientation above
            // is still applied.
            if (@case == null)
                return;
            CaseId = @case.CaseId;
            Model.Case = @case;
            Model.MainInteraction = @case.MainInteraction;
            if (@case.MainInteractionsBundle != null)
            {
                // The copied dictionary leaves the caller's context unchanged, so each child sees
                // only its own bundle under "Bundle".
                viewManager.InstantiateDynamicViewInRegion(this, "InteractionBarMainBundleRegion", "InteractionBarMainBundle", @case.MainInteractionsBundle.BundleId,
                    new Dictionary<string, object>(context) { { "Bundle", @case.MainInteractionsBundle } });
            }
            foreach (var bundle in @case.ConsultationInteractionsBundles)
            {
                viewManager.InstantiateDynamicViewInRegion(this, "InteractionBarConsultationBundlesRegion", "InteractionBarConsultationBundle", bundle.BundleId,
                    new Dictionary<string, object>(context) { { "Bundle", bundle } });
            }
        }

        public void Destroy()
        {
            // These are the two regions Create fills, so calling Destroy after Create removes
            // every bundle view it made.
            viewManager.RemoveAllViewsInRegion(this, "InteractionBarMainBundleRegion");
            viewManager.RemoveAllViewsInRegion(this, "InteractionBarConsultationBundlesRegion");
            Model.MainInteraction = null;
        }

        public IInteractionkBarCaseViewModel Model { get; set; }

        /// <summary>
        /// The default, Horizontal, applies whenever the context gives no orientation that parses.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(InteractionBarCaseView), new UIPropertyMetadata(Orientation.Horizontal));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool IsFirstCase { get; set; }

        public bool IsLastCase { get; set; }

        public CornerRadius CornerRadiusOut { get; set; }

        public CornerRadius CornerRadiusIn { get; set; }

        public ICaseViewStatus CaseViewStatus { get; set; }

        public string CaseId { get; set; }

        public event EventHandler<EventArgs> FlashStarted;

        public event EventHandler<EventArgs> FlashStopped;

        public event EventHandler<EventArgs> AlarmStarted;

        public event EventHandler<EventArgs> AlarmStopped;

        /// <summary>
        /// The bar listens to these to make its case button flash while this case is out of sight.
        /// </summary>
        public void StartFlash()
        {
            // With no subscriber the event is null and nothing happens.
            if (FlashStarted != null)
                FlashStarted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Counterpart of StartFlash: raises FlashStopped so listeners end the flashing.
        /// </summary>
        public void StopFlash()
        {
            if (FlashStopped != null)
                FlashStopped(this, EventArgs.Empty);
        }
    }
}
