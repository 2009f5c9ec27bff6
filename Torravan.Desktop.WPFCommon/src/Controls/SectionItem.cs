/*
 * Hosts one section of a vertically stacked SectionPanel: a headered content area with an optional
 * expander and a drag gripper that lets the user set the section's height. When the template is
 * applied, it removes its old hooks, hooks up the new template parts and the content's change
 * notifications, then asks the enclosing SectionPanel to work out which child is the last open,
 * resizable one. UpdatePanelLayout marks that child with IsLastOpenChild and clears its explicit
 * Height so the panel can hand it the surplus space, while the child that loses the mark gets back
 * any height saved by BackupHeight. Dragging the gripper sets Height, clamped to a minimum built
 * from the header, ContentMinHeight and gripper heights, and saves it for later restores.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Torravan.Desktop.WPFCommon.Controls
{
	/// <summary>
	/// A headered control which ajusts automatically its height.
	/// A content area, a splitter and eventually a expander can be defined.
	/// </summary>
	[TemplatePart( Name = "PART_Gripper", Type = typeof(Thumb) )]
	public class SectionItem : HeaderedContentControl
	{
		/// <summary>
		/// Set only by UpdatePanelLayout, where it becomes true on the open, non-fixed-size
		/// SectionItem with the highest index among the panel's children.
		/// </summary>
		public static readonly DependencyProperty IsLastOpenChildProperty = DependencyProperty.Register("IsLastOpenChild", typeof(bool), typeof(SectionItem),
			new UIPropertyMetadata(false));
		/// <summary>
		/// Defaults to true, so a section without an expander counts as open; only the expander's
		/// Expanded and Collapsed handlers change it.
		/// </summary>
		public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(SectionItem),
			new UIPropertyMetadata(true));

		/// <summary>
		/// True while Height holds a user-chosen value (set by BackupHeight or RestoreHeight) and
		/// false after EraseHeight; SectionPanel ignores ResizeInPriority for a child while this is
		/// true.
		/// </summary>
		public static readonly DependencyProperty IsHeightAjustedProperty = DependencyProperty.Register("IsHeightAjusted", typeof(bool), typeof(SectionItem),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Zero by default, which adds no content height to the minimum computed in
        /// ComputeMinHeight.
        /// </summary>
        public static readonly DependencyProperty ContentMinHeightProperty = DependencyProperty.Register("ContentMinHeight", typeof(double), typeof(SectionItem),
            new UIPropertyMetadata(0.0));

	    static SectionItem()
	    {
            // Ties the default style lookup to this type, so a theme style keyed by SectionItem
            // supplies the template with its PART_ elements.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SectionItem), new FrameworkPropertyMetadata(typeof(SectionItem)));
	    }

	    /// <summary>
	    /// When set, UpdateGripperVisibility, OnChildDesiredSizeChanged and ComputeMinHeight write
	    /// diagnostic lines to the console.
	    /// </summary>
	    bool debug = false;

	    private Thumb gripperThumb;
		private RowDefinition gripperRowDefinition;
        /// <summary>
        /// Visible height of the gripper row; replaced by the template's PART_GripperRow height
        /// when that part exists, and put back whenever the gripper is shown again after the row
        /// was collapsed to zero.
        /// </summary>
        private double gripperRowDefinitionHeight = 5;
        /// <summary>
        /// Last height the user set with the gripper; NaN until the first drag, and because NaN
        /// &gt; 0 is false, RestoreHeight never applies it before then.
        /// </summary>
        private double manualyAjustedHeight = double.NaN;
        private Grid grid;
		private FrameworkElement frameworkElement;
		private FrameworkElement headerFrameworkElement;
		private ISectionItemProfile sectionItemProfile;
		private Expander expander;
		/// <summary>
		/// Copied from the content's ISectionItemProfile; a fixed-size section is never picked as
		/// last open child and never shows the gripper.
		/// </summary>
		private bool isFixedSize = false;
        /// <summary>
        /// Makes OnGripperDragStarted compute the minimum height on the first drag only; after
        /// that, OnChildDesiredSizeChanged keeps minHeight current.
        /// </summary>
        bool firstPass = true;

		public SectionItem()
		{
		}

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call System.Windows.Controls.Control.ApplyTemplate().
        /// In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Runs after base.OnApplyTemplate so GetTemplateChild can find the new template parts;
            // HookupGripperEvents removes the earlier handlers first, so no handler is subscribed
            // twice.
            this.HookupGripperEvents();
            // With the parts now in place, the panel recomputes the last open child so the gripper
            // row matches this item's state.
            this.InvalidateParentLayout();
        }

        /// <summary>
        /// Gets a value indicating whether this SectionItem is the last open and resizable in the current context.
        /// <para>This property is "true" on only one SectionItem.</para>
        /// </summary>
        public bool IsLastOpenChild
        {
			get
			{
				return (bool)GetValue(IsLastOpenChildProperty);
			}
			private set
			{
				SetValue(IsLastOpenChildProperty, value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this SectionItem is open.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				return (bool)GetValue(IsOpenProperty);
			}
			private set
			{
				SetValue(IsOpenProperty, value);
			}
		}

        public bool IsHeightAjusted
        {
            get { return (bool)GetValue(IsHeightAjustedProperty); }
            private set { SetValue(IsHeightAjustedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimal height of the content area.
        /// <para>When it is zero, the minimal height of the whole SectionItem is ajusted to its content.</para>
        /// </summary>
        public double ContentMinHeight
        {
            get { return (double)GetValue(ContentMinHeightProperty); }
            set { SetValue(ContentMinHeightProperty, value); }
        }

	    /// <summary>
	    /// Starts at the parent, so dependencyObject itself is never tested; returns the first
	    /// visual ancestor of type T, or null when the root is reached without a match.
	    /// </summary>
	    private static T FindAncestor<T>(DependencyObject dependencyObject) where T : class
		{
			DependencyObject target = dependencyObject;
			do
			{
				target = VisualTreeHelper.GetParent(target);
			}
			while (target != null && !(target is T));

			return target as T;
		}

	    /// <summary>
	    /// Shows the localized hide tooltip while the expander is expanded and the show tooltip
	    /// while it is collapsed, and removes the tooltip when the expander is disabled; does
	    /// nothing without an expander.
	    /// </summary>
	    private void setExpenderHeaderToolTip()
	    {
	        if (expander == null)
	        {
	            return;
	        }

	        if (expander.IsEnabled)
	        {
	            if (expander.IsExpanded)
	            {
	                expander.ToolTip =
	                    Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(
	                        "Windows.CaseView.CaseInteractionPanelHideToolTip", "ToolTip");
	            }
	            else
	            {
	                expander.ToolTip =
	                    Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(
	                        "Windows.CaseView.CaseInteractionPanelShowToolTip", "ToolTip");
	            }
	        }
	        else
	        {
                expander.ToolTip = null;
	        }
	    }

		/// <summary>
		/// Gathers the content as FrameworkElement, the optional expander and its handlers, the
		/// content's Header and sizing profile, the gripper row and thumb with their drag handlers,
		/// and PART_Grid.
		/// </summary>
		private void HookupGripperEvents()
		{
			this.UnhookGripperEvents();

			// Find XAML elements
			this.frameworkElement = this.Content as FrameworkElement;
			this.expander = this.GetTemplateChild("PART_Expander") as Expander;
			if (expander != null)
			{
				expander.Expanded += this.expander_Expanded;
				expander.Collapsed += this.expander_Collapsed;
			    setExpenderHeaderToolTip();
			}

			if (this.Content != null)
			{
				// Try to get "Header" property from content
				PropertyInfo pi = this.Content.GetType().GetProperty("Header");
				if (pi != null)
				{
					object headerContent = pi.GetValue(this.Content, null);
					if (this.expander != null)
					{
						// Any failure on assignment is ignored, and the value is still kept as
						// headerFrameworkElement so ComputeMinHeight can measure it.
						try { this.expander.Header = headerContent; }
						catch { }
						this.headerFrameworkElement = headerContent as FrameworkElement;
					}
				}

				// Try to get geometry properties from content
				this.sectionItemProfile = this.Content as ISectionItemProfile;
				if (this.sectionItemProfile != null)
				{
					isFixedSize = sectionItemProfile.IsFixedSize;
				}

				// The cast is applied to frameworkElement rather than Content, so change
				// notifications are only subscribed when the content is a FrameworkElement.
				INotifyPropertyChanged notifyElement = this.frameworkElement as INotifyPropertyChanged;
				if (notifyElement != null)
				{
					notifyElement.PropertyChanged += this.frameworkElementPropertyChanged_PropertyChanged;
				}
			}

			this.gripperRowDefinition = this.GetTemplateChild("PART_GripperRow") as RowDefinition;
		    if (gripperRowDefinition != null)
		    {
		        // Read from the fresh template row before UpdateGripperVisibility can set it to
		        // zero, so the visible height can be restored later.
		        gripperRowDefinitionHeight = gripperRowDefinition.Height.Value;
		    }

		    this.gripperThumb = this.GetTemplateChild("PART_Gripper") as Thumb;
			if (gripperThumb != null)
			{
				gripperThumb.DragStarted += this.OnGripperDragStarted;
				gripperThumb.DragDelta += this.OnGripperDragDelta;
				gripperThumb.Cursor = Cursors.SizeNS;
			}

            this.grid = this.GetTemplateChild("PART_Grid") as Grid;
		}

		/// <summary>
		/// Removes the handlers added by HookupGripperEvents so a reapplied template leaves none on
		/// old parts; the expander field stays set but loses its handlers, while
		/// gripperRowDefinition and headerFrameworkElement are kept until they are replaced.
		/// </summary>
		private void UnhookGripperEvents()
		{
			if (gripperThumb != null)
			{
                gripperThumb.DragStarted -= this.OnGripperDragStarted;
                gripperThumb.DragDelta -= this.OnGripperDragDelta;
				gripperThumb = null;
			}

            grid = null;

            if (frameworkElement != null)
            {
                var notifyInterface = this.frameworkElement as INotifyPropertyChanged;
                if (notifyInterface != null)
                {
                    notifyInterface.PropertyChanged -= this.frameworkElementPropertyChanged_PropertyChanged;
                }

                sectionItemProfile = null;
                frameworkElement = null;
            }

			if (expander != null)
			{
				expander.Expanded -= this.expander_Expanded;
				expander.Collapsed -= this.expander_Collapsed;
			}
		}

		/// <summary>
		/// When the content becomes fixed size, the user height is saved and then cleared so the
		/// section takes its desired size; when it stops being fixed size, the saved height
		/// returns. isFixedSize is refreshed first because RestoreHeight checks it.
		/// </summary>
		private void frameworkElementPropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsFixedSize" && sectionItemProfile != null)
			{
				isFixedSize = sectionItemProfile.IsFixedSize;

				if (sectionItemProfile.IsFixedSize)
				{
					this.BackupHeight();
					this.EraseHeight();
				}
				else
				{
					this.RestoreHeight();
				}

				this.InvalidateParentLayout();
			}
		}

		/// <summary>
		/// Only a SectionPanel ancestor is looked for; outside one, nothing happens.
		/// </summary>
		public void InvalidateParentLayout()
		{
		    var parent = FindAncestor<SectionPanel>(this);
		    if (parent != null)
		    {
		        parent.InvalidateArrange();
                UpdatePanelLayout(parent);
		    }
		}

        /// <summary>
        /// The first pass finds the highest index of an open, non-fixed SectionItem, and the second
        /// pass marks it and clears the mark on the others. Example: children [A open, B closed, C
        /// open but fixed] give index 0, so A's height is erased so the panel can stretch it. If B
        /// had been last before, it gets its saved height back. With no qualifying child, the index
        /// stays -1 and no item is marked.
        /// </summary>
        internal static void UpdatePanelLayout(Panel panel)
        {
            UIElementCollection children = panel.Children;
            int count = children.Count;

            int lastOpenChildIndex = -1;

            // Find last open child
            for (int i = 0; i < count; i++)
            {
                UIElement child = children[i];
                SectionItem sectionItem = child as SectionItem;
                if (sectionItem != null && sectionItem.IsOpen && !sectionItem.isFixedSize)
                {
                    lastOpenChildIndex = i;
                }
            }

            for (int i = 0; i < count; i++)
            {
                UIElement child = children[i];
                SectionItem sectionItem = child as SectionItem;
                if (sectionItem != null)
                {
                    if (i == lastOpenChildIndex)
                    {
                        sectionItem.IsLastOpenChild = true;
                        sectionItem.EraseHeight();
                    }
                    else
                    {
                        // Only the item that loses the last-open mark gets its saved height back;
                        // the others keep the Height they already have.
                        if (sectionItem.IsLastOpenChild)
                        {
                            sectionItem.RestoreHeight();
                        }

                        sectionItem.IsLastOpenChild = false;
                    }

                    sectionItem.UpdateGripperVisibility();
                }
            }
        }

	    /// <summary>
	    /// Saves only a positive Height; NaN (auto) and zero both fail the test, so an unset height
	    /// never overwrites the saved one.
	    /// </summary>
	    internal void BackupHeight()
		{
			if (this.Height > 0)
			{
				manualyAjustedHeight = this.Height;
                IsHeightAjusted = true;
			}
		}

		internal void EraseHeight()
		{
		    // NaN returns Height to auto, so SectionPanel sizes this item from DesiredSize plus
		    // any surplus; the saved height stays for RestoreHeight.
		    this.Height = Double.NaN;
            IsHeightAjusted = false;
		}

		internal void RestoreHeight()
		{
			// Skipped while the section is fixed size, or before any drag has saved a height.
			if (manualyAjustedHeight > 0 && !this.isFixedSize)
			{
				this.Height = manualyAjustedHeight;
                IsHeightAjusted = true;
			}
		}

		void expander_Expanded(object sender, RoutedEventArgs e)
		{
		    setExpenderHeaderToolTip();

			// IsOpen must be true before the layout update so this item can be picked as last open
			// child, which then erases the height restored just below.
			this.IsOpen = true;
			this.RestoreHeight();
			this.InvalidateParentLayout();
		}

		void expander_Collapsed(object sender, RoutedEventArgs e)
		{
		    setExpenderHeaderToolTip();

			this.IsOpen = false;
			// The layout update runs before the height is erased; the collapsed section then
			// shrinks to its desired size, and the saved value is kept for the next expand.
			this.InvalidateParentLayout();
			this.EraseHeight();
		}

		private void UpdateGripperVisibility()
		{
			if (debug) Console.WriteLine("UpdateGripperVisibility(IsLastOpenChild={0}, IsOpen={1}, isFixedSize={2})", IsLastOpenChild, IsOpen, isFixedSize);

			if (gripperThumb != null)
			{
                // The last open child already absorbs the leftover space, so only other open,
                // non-fixed sections offer a gripper.
                if (!IsLastOpenChild &&      IsOpen && !isFixedSize)
                {
                    gripperThumb.Visibility = Visibility.Visible;
                    gripperRowDefinition.Height = new GridLength(gripperRowDefinitionHeight);
                }
				else
                {
                    gripperThumb.Visibility = Visibility.Hidden;
                    // The row is also collapsed to zero so a hidden gripper leaves no gap.
                    gripperRowDefinition.Height = new GridLength(0);
                }
            }
		}

		private void ShowGripper()
		{
		}

		private void HideGripper()
		{
		}

		protected override void OnChildDesiredSizeChanged(UIElement child)
		{
			if (debug) Console.WriteLine("OnChildDesiredSizeChanged()");
			// Keeps the drag minimum current whenever the content's desired size changes, before
			// the base class handles the change.
			ComputeMinHeight();
			base.OnChildDesiredSizeChanged(child);
		}

		/// <summary>
		/// Only printed in diagnostic output.
		/// </summary>
		private double oldHeight = 0;
        /// <summary>
        /// Lower bound for gripper drags; zero until ComputeMinHeight first runs, and left
        /// unchanged when the content is not a FrameworkElement.
        /// </summary>
        private double minHeight;

		/// <summary>
		/// Example: with the expander in use, a 20-pixel header, ContentMinHeight 50 and a 5-pixel
		/// gripper give 20 + 10 + 50 + 5 + 2 = 87. Without a header element, the header part is a
		/// flat 23. When the profile turns the expander off, the header part is left out.
		/// </summary>
		private void ComputeMinHeight()
		{
			if (frameworkElement != null)
			{
				double newMinHeight = 0;

				bool useExpander = true;
				ISectionItemProfile profile = this.frameworkElement as ISectionItemProfile;
				if (profile != null)
				{
					useExpander = profile.UseExpander;
				}

				if (useExpander)
				{
					double headerHeight = 23; // empty space height
					if (this.headerFrameworkElement != null)
					{
						headerHeight = this.headerFrameworkElement.ActualHeight + 10;
					}

					if (ContentMinHeight > 0)
					{
						newMinHeight = headerHeight + ContentMinHeight + this.gripperThumb.ActualHeight;
					}
					else
					{
						newMinHeight = headerHeight + this.gripperThumb.ActualHeight;
					}
				}
				else
				{
					if (ContentMinHeight > 0)
					{
						newMinHeight = ContentMinHeight + this.gripperThumb.ActualHeight;
					}
					else
					{
						newMinHeight = this.gripperThumb.ActualHeight;
					}
				}

				// A fixed 2-pixel margin is added in every case.
				newMinHeight += 2;

				if (debug) Console.WriteLine("Child newMinHeight: {0} (minHeight: {1}) (ActualHeight: {2})(oldHeight: {3})", newMinHeight, minHeight, this.ActualHeight, oldHeight);
				minHeight = newMinHeight;
			}
		}

		private void OnGripperDragStarted(object sender, DragStartedEventArgs e)
		{
			if (firstPass)
			{
				ComputeMinHeight();
				firstPass = false;
			}
		}

		private void OnGripperDragDelta(object sender, DragDeltaEventArgs e)
		{
			// Example: ActualHeight 200 with a drag of -30 gives 170, which stays above a
			// minHeight of 87; a drag of -150 gives 50, which is clamped to just above 87. The
			// tiny offset keeps the value above zero even when minHeight is zero, so BackupHeight
			// always saves it.
			double newHeight = this.ActualHeight + e.VerticalChange;
			this.Height = Math.Max(minHeight + 0.00001, newHeight);
			this.BackupHeight();
		}
	}
}
