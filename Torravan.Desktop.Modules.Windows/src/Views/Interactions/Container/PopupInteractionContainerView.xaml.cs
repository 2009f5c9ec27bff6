/*
 * A WPF Popup that hosts the floating case view. Its width is fixed by setting MinWidth equal to
 * MaxWidth, and it widens to the largest configured width among the media of the case's
 * interactions. The IsOpen override finds the owning window, restores and activates it, and closes
 * the popup when that window moves or is deactivated. If the placement target has not loaded yet,
 * opening is deferred to its Loaded event. Create and Destroy attach and detach the theme
 * registration and the model and collection listeners, and should be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
	public partial class PopupInteractionContainerView : Popup, IPopupInteractionContainerView
    {
        private readonly IUnityContainer container;
	    /// <summary>
	    /// Signature used to queue RefreshMinMaxWidth on the dispatcher with a list of added
	    /// interactions.
	    /// </summary>
	    private delegate void RefreshMinMaxDelegate(IList<IInteraction> interactions);
		private RelativeSizeUsingFontSizeRatioOptionConverter sizeConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();

		public PopupInteractionContainerView(IUnityContainer container, IPopupInteractionContainerViewModel viewModel)
		{
            this.Model = viewModel;
		    this.container = container;

			InitializeComponent();

            // NaN means auto size; the effective width is then bounded only by MinWidth and
            // MaxWidth.
            this.Width = double.NaN;
            this.Height = double.NaN;
            this.borderCaseview.Margin = new Thickness(0);

            this.MinWidth = ConvertSizes(WindowsOptions.Default.FloatingWidth);
            // Equal min and max fix the width at the converted floating width; RefreshMinMaxWidth
            // may later raise both together.
            this.MaxWidth = this.MinWidth;

            if (!WindowsOptions.Default.InteractionBarAllowsFloatingTransparency)
            {
                AllowsTransparency = false;
                this.borderCaseview.Margin = new Thickness(0);
                this.borderCaseview.Padding = new Thickness(0);
            }
        }

		/// <summary>
		/// Scales a size through the font-size-ratio converter, passing no parameter or culture.
		/// The cast throws if the converter returns something other than a double.
		/// </summary>
		private double ConvertSizes(double originalSize)
		{
			double size = originalSize;
			object cv = sizeConverter.Convert(originalSize, null, null, null);
			size = (double)cv;

			return size;
		}

	    public object Context { get; set; }

	    public void Create()
		{
		    container.Resolve<IThemeManager>().Register(this);
            Model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
		}

	    /// <summary>
	    /// Removing a newly created delegate works because delegates compare equal by target and
	    /// method. Only the collection most recently stored in notifCaseInteractions is detached
	    /// here.
	    /// </summary>
	    public void Destroy()
	    {
		    container.Resolve<IThemeManager>().Unregister(this);
            Model.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
            if (notifCaseInteractions != null)
            {
                notifCaseInteractions.CollectionChanged -= notifCaseInteractions_CollectionChanged;
            }
		}

        public Window ParentWindow { get; private set; }

		/// <summary>
		/// This hides Popup.IsOpen with new, so a call through a Popup-typed reference sets
		/// base.IsOpen directly and skips all of this logic.
		/// </summary>
		new public bool IsOpen
		{
			get { return base.IsOpen; }
			set
			{
			    if (value)
			    {
			        if (PlacementTarget != null)
			        {
			            ParentWindow = Utils.FindAncestor<Window>(PlacementTarget);

			            if (ParentWindow != null)
			            {
			                if (ParentWindow.WindowState == WindowState.Minimized)
			                {
			                    // A minimized owner is maximized through the window command here,
			                    // whereas the deferred path in frameworkElement_Loaded restores it
			                    // instead.
			                    CustomWindowCommands.MaximizeWindow.Execute(null);
			                }

			                var applicationCore = container.Resolve<IApplicationCore>();
			                // With an auto-hide docked toolbar, the owner is activated first so
			                // that the IsActive check below can pass.
			                if (applicationCore.ToolbarIsAutoHide && applicationCore.ToolbarIsDocked)
			                {
                                ParentWindow.Activate();
			                }

                            if (WindowsOptions.Default.InteractionWindowPopupTopmost)
                            {
                                WindowHelper.BringToFront(ParentWindow);
                            }

			                // If the owner is still not active, the setter returns before
			                // base.IsOpen is set, so the popup stays closed.
			                if (!ParentWindow.IsActive) return;
                            ParentWindow.Activate();

			                // Moving or deactivating the owner closes the popup; closing through
			                // this setter removes these same handlers.
			                ParentWindow.LocationChanged += parentWindow_LocationChanged;
			                ParentWindow.Deactivated += parentWindow_Deactivated;
			            }
			            else
			            {
			                var frameworkElement = PlacementTarget as FrameworkElement;
			                // The target is not loaded yet, so opening waits for Loaded. A target
			                // that is loaded but has no window ancestor falls through and opens
			                // normally.
			                if (!frameworkElement.IsLoaded)
			                {
			                    frameworkElement.Loaded += frameworkElement_Loaded;
			                    return;
			                }
			            }
			        }
			    }
			    else
			    {
			        if (ParentWindow != null)
			        {
			            ParentWindow.LocationChanged -= parentWindow_LocationChanged;
			            ParentWindow.Deactivated -= parentWindow_Deactivated;
			        }
			    }

			    base.IsOpen = value;
			}
		}

        /// <summary>
        /// Finishes a deferred open. If the owner is not active, it returns early, leaving this
        /// handler attached and the popup closed.
        /// </summary>
        private void frameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            if (ParentWindow == null)
            {
                ParentWindow = Utils.FindAncestor<Window>(PlacementTarget);
            }

            if (ParentWindow != null)
            {
                if (ParentWindow.WindowState == WindowState.Minimized)
                {
                    WindowHelper.RestoreWindow(ParentWindow);
                }

                if (WindowsOptions.Default.InteractionWindowPopupTopmost)
                {
                    WindowHelper.BringToFront(ParentWindow);
                }

                if (!ParentWindow.IsActive) return;
                ParentWindow.Activate();

                ParentWindow.LocationChanged += parentWindow_LocationChanged;
                ParentWindow.Deactivated += parentWindow_Deactivated;
            }

            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement != null)
                frameworkElement.Loaded -= frameworkElement_Loaded;

            // The popup opens only when an owning window was found.
            if (ParentWindow != null)
                base.IsOpen = true;
        }

        void parentWindow_LocationChanged(object sender, System.EventArgs e)
		{
			System.Console.WriteLine("\n ********* Popup Close ********* ");
			// Assigning through the override detaches the owner's handlers as well as closing the
			// popup.
			this.IsOpen = false;
		}

		void parentWindow_Deactivated(object sender, System.EventArgs e)
		{
			System.Console.WriteLine("\n ********* Popup Close ********* ");
			this.IsOpen = false;
		}

        /// <summary>
        /// Backed by DataContext; returns null if DataContext holds another type.
        /// </summary>
        public IPopupInteractionContainerViewModel Model
        {
            get { return this.DataContext as IPopupInteractionContainerViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Attaches the owner's handlers only if no owner was found earlier, which avoids a second
        /// subscription after IsOpen has already found one.
        /// </summary>
        private void Popup_Loaded(object sender, RoutedEventArgs e)
        {
            if (ParentWindow == null)
            {
                ParentWindow = Utils.FindAncestor<Window>(PlacementTarget);
				
				if (ParentWindow != null)
				{
					ParentWindow.LocationChanged += parentWindow_LocationChanged;
					ParentWindow.Deactivated += parentWindow_Deactivated;
				}
            }
        }

        /// <summary>
        /// Kept so that Destroy can detach from the case's interaction collection.
        /// </summary>
        System.Collections.Specialized.INotifyCollectionChanged notifCaseInteractions;
        /// <summary>
        /// On a new non-null Case, listens for added interactions and widens the popup for those
        /// already present. Setting Case to null does nothing here.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Case" && Model.Case != null)
            {
                notifCaseInteractions = Model.Case.Interactions as System.Collections.Specialized.INotifyCollectionChanged;
                if (notifCaseInteractions != null)
                {
                    notifCaseInteractions.CollectionChanged += notifCaseInteractions_CollectionChanged;
                }

                var interactions = Model.Case.Interactions.ToList();

                foreach (var interaction in interactions)
                {
                    RefreshMinMaxWidth(interaction);
                }
            }
        }

        private void notifCaseInteractions_CollectionChanged(Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Only additions are handled, so the width never shrinks when interactions are
			// removed.
			switch (e.Action)
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
					if (Application.Current != null)
					{

						var items = new List<IInteraction>();
						foreach (IInteraction item in e.NewItems)
						{
							items.Add(item);
						}

						// Added items are copied into a list and their width refresh is queued on
						// the application dispatcher at Render priority rather than run inline.
						Application.Current.Dispatcher.BeginInvoke(
							System.Windows.Threading.DispatcherPriority.Render,
							new RefreshMinMaxDelegate(RefreshMinMaxWidth), items);
					}

					break;
			}
		}

	    private void RefreshMinMaxWidth(IList<IInteraction> interactions)
	    {
            if (interactions == null) return;

            foreach (var interaction in interactions)
            {
                RefreshMinMaxWidth(interaction);
            }
        }

        /// <summary>
        /// Maps the interaction to a media key: "InteractionVoice" gives "voice", "InteractionIM"
        /// gives "im", and any other type uses its SubMediaType when present.
        /// </summary>
        private void RefreshMinMaxWidth(IInteraction interaction)
        {
            if (interaction == null) return;

            if (interaction.Type == "InteractionVoice")
            {
                RefreshMinMaxWidth("voice");
                return;
            }
            if (interaction.Type == "InteractionIM")
            {
                RefreshMinMaxWidth("im");
                return;
            }

            if (interaction.EntrepriseInteractionCurrent != null &&
                interaction.EntrepriseInteractionCurrent.IdType != null)
            {
                RefreshMinMaxWidth(interaction.EntrepriseInteractionCurrent.IdType.SubMediaType);
            }
        }

	    /// <summary>
	    /// Width only grows. With MinWidth 300, a converted media width of 350 sets both bounds to
	    /// 350; a later 320 leaves them at 350.
	    /// </summary>
	    private void RefreshMinMaxWidth(string mediaType)
	    {
            if (string.IsNullOrEmpty(mediaType)) return;

	        var size = ConvertSizes(WindowsOptions.Default.FloatingWidthByMedia(mediaType));

	        if (size > this.MinWidth)
	        {
	            this.MinWidth = size;
	            this.MaxWidth = size;
	        }
	    }
    }
}
