/*
 * Code-behind for the contact detail panel, which shows the details of one selected interaction
 * inside the region "ContactDetailRegion". At construction it resolves two sets of extensions from
 * the Unity container. Pre-process extensions normalise the interaction content in sequence.
 * Control extensions each decide whether they can render that content. CreateDetailDocument tears
 * down whatever the previous interaction produced, then lets the extensions build new content. If
 * none of them claims it, a dynamic "FormerContactDetailContentView" is shown as the fallback. It
 * also toggles the no-data placeholders. The view remembers the last content so that
 * RemoveDetailContent can later ask the same extensions to remove their controls. It also exposes
 * size properties used by the surrounding layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
	/// <summary>
	/// Interaction logic for ContactDetailView.xaml
	/// </summary>
	public partial class ContactDetailView : UserControl, IContactDetailView, IView, IMin, INotifyPropertyChanged, ISortableItem
	{
		#region Variables

		/// <summary>
		/// Used to create and remove child views in the "ContactDetailRegion" region of this view.
		/// </summary>
		private readonly IViewManager viewManager;
		private readonly IUnityContainer container;
		private readonly ILogger log;

		// Factories
		private IList<IContactDetailControlExtension> contactDetailControlExtensionList;
		/// <summary>
		/// Applied in list order; each extension receives the output of the previous one.
		/// </summary>
		private IList<IIWInteractionContentPreProcessExtension> interactionContentPreProcessExtensionList;

		/// <summary>
		/// Last content shown, kept after normalisation; it decides both whether a new call is
		/// skipped and which extensions are asked to clean up.
		/// </summary>
		private IIWInteractionContent currentInteractionContent;

		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container"></param>
		/// <param name="viewModel"></param>
		/// <param name="log"></param>
		/// <param name="viewManager"></param>
		public ContactDetailView(IUnityContainer container, IContactDetailViewModel viewModel, ILogger log, IViewManager viewManager)
		{
			// Model is set before InitializeComponent, so the view model is already the
			// DataContext when XAML bindings are created.
			Model = viewModel;
			this.viewManager = viewManager;
			this.container = container;
			this.log = log.CreateChildLogger("ContactDetailView");
			this.log.Debug("ContactDetailView()");

			InitializeComponent();

			// Init Panel
			MinSizeBase = new Size(Width, Height);
			// The Width and Height captured here are the values set by the XAML design size; they
			// become the minimum sizes before being cleared.
			MinSize = new MSize { Width = Width, Height = Height };
			// NaN makes WPF size the control automatically from its container instead of keeping
			// the fixed design size.
			Width = Double.NaN;
			Height = Double.NaN;
			MinWidth = 50; 

			// Extensions are resolved once, so only those registered in the container before this
			// view is built take part.
			contactDetailControlExtensionList = new List<IContactDetailControlExtension>(container.ResolveAll<IContactDetailControlExtension>());
			interactionContentPreProcessExtensionList = new List<IIWInteractionContentPreProcessExtension>(container.ResolveAll<IIWInteractionContentPreProcessExtension>());
		}
		#endregion

		#region Properties

		/// <summary>
		/// Region manager
		/// </summary>
		public IRegionManager RegionManager { get; set; }

		/// <summary>
		/// Context of the view
		/// </summary>
		public object Context { get; set; }

		#endregion

		#region Implementation methods

		/// <summary>
		/// Create contact detail view
		/// </summary>
		public void Create()
		{
			// The view model subscribes to language changes before the region views are created.
			Model.Load();
			viewManager.InstantiateViewsInRegion(this, "ContactDetailRegion");
		}

		/// <summary>
		/// Destroy contact detail view
		/// </summary>
		public void Destroy()
		{
			// Context must be an IDictionary<string, object>, because the Dictionary copy
			// constructor throws on null; the copy gets this view added under "ContactDetailView"
			// so extensions can find the region owner.
			var viewBlock = new Dictionary<string, object>(Context as IDictionary<string, object>) { { "ContactDetailView", this } };
			RemoveDetailContent(viewBlock);

			// Cleared so that a later CreateDetailDocument with the same content is not skipped.
			currentInteractionContent = null;

			viewManager.RemoveAllViewsInRegion(this, "ContactDetailRegion");
			// Unload removes the view model's language subscription that was added in Create.
			Model.Unload();
		}

		/// <summary>
		/// Reference to the view model
		/// </summary>
		public IContactDetailViewModel Model
		{
			get { return DataContext as IContactDetailViewModel; }
			set { DataContext = value; }
		}

        #endregion

		#region IContactDetailView methods

		/// <summary>
		/// Creates the detail document.
		/// </summary>
		/// <param name="interactionContent">Content of the interaction.</param>
		public void CreateDetailDocument(IIWInteractionContent interactionContent)
		{
			// Reference comparison: passing the same object again does nothing, but an equal but
			// distinct object rebuilds the panel.
			if (currentInteractionContent != interactionContent)
			{
				var viewBlock = new Dictionary<string, object>(Context as IDictionary<string, object>);
				
                viewBlock.Add("ContactDetailView", this );
				// The previous interaction's controls are removed before anything new is created
				// in the shared region.
				RemoveDetailContent(viewBlock);

				var retour = false;
				if (interactionContent != null)
				{
					foreach (var extension in interactionContentPreProcessExtensionList)
					{
						// Each normalised result replaces the variable, so later extensions and
						// the stored current content see the final version.
						interactionContent = extension.GetNormalizedContent(interactionContent);
					}

					if (interactionContent.InteractionAttributes == null)
					{
                        // Content without interaction attributes shows the "not available"
                        // placeholder and hides the region.
                        ContactDetailRegion.Visibility = Visibility.Hidden;
						NoDataAvailable.Visibility = Visibility.Visible;
						NoData.Visibility = Visibility.Collapsed;
					}
					else
					{
						foreach (var extension in contactDetailControlExtensionList)
						{
							// Every extension is called even after one returns true, so several
							// extensions may add controls for the same content.
							if (extension.CreateDetailControl(interactionContent, viewBlock))
							{
								retour = true;
							}
						}

						ContactDetailRegion.Visibility = Visibility.Visible;
						NoData.Visibility = Visibility.Collapsed;
						NoDataAvailable.Visibility = Visibility.Collapsed;

						// No extension claimed the content, so the generic fallback view is
						// created and filled instead.
						if (!retour)  // former case
						{
							var viewLoadedInfo =
								viewManager.InstantiateDynamicViewInRegion(this, "ContactDetailRegion", "FormerContactDetailContentView",
																		   "FormerContactDetailContentView", viewBlock);

							var view = viewLoadedInfo.View as IContactDetailContentView;
							if (view != null)
							{
								view.CreateDetailDocument(interactionContent);
							}
						}
					}
				}
				else
				{
					// Null content hides the region and shows the plain no-data placeholder.
					ContactDetailRegion.Visibility = Visibility.Hidden;
					NoDataAvailable.Visibility = Visibility.Collapsed;
					NoData.Visibility = Visibility.Visible;
				}

				// The normalised content is stored, so RemoveDetailContent later passes extensions
				// the same object they were given.
				currentInteractionContent = interactionContent;
			}
		}

        /// <summary>
        /// It's about clean the ContactDetailConten view in order to create another one
        /// </summary>
		private void RemoveDetailContent(IDictionary<string, object> contextDictionary)
		{
			// Nothing was shown yet, so there is nothing to remove.
			if (currentInteractionContent != null)
			{
				// Extensions were only consulted when attributes were present, so they are only
				// asked to undo their work in that case.
				if (currentInteractionContent.InteractionAttributes != null)
				{
					var retour = false;
					
					foreach (var extension in contactDetailControlExtensionList)
					{
						if (extension.RemoveDetailControl(currentInteractionContent, contextDictionary))
						{
							retour = true;
						}
					}

					if (!retour)  // former case
					{
						// Removes the fallback view that CreateDetailDocument would have created
						// when no extension claimed the content.
						viewManager.RemoveViewInRegion(this, "ContactDetailRegion", "FormerContactDetailContentView");
					}
				}
				// Always runs after the targeted removals, emptying the region of anything left
				// over.
				viewManager.RemoveAllViewsInRegion(this, "ContactDetailRegion");
			}
		}
		#endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region events
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region Working Area's properties
        /// <summary>
        /// Fixed position of this panel when the working area orders its items.
        /// </summary>
        public int SortIndex
        {
            get { return 10; }
        }
        #endregion

        #region Resize options
        #region MinSize        
        private MSize _MinSize;
        public MSize MinSize
        {
            get { return _MinSize; }
            // Raises MinSize on every set, even when the same value is assigned again.
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }
        #endregion

        #region MinBaseSize
        /// <summary>
        /// Holds the design-time size captured in the constructor; the setter also raises
        /// PropertyChanged for listeners that use INotifyPropertyChanged instead of dependency
        /// property binding.
        /// </summary>
        private static DependencyProperty MinSizeBaseProperty =
            DependencyProperty.Register("MinSizeBase", typeof(Size), typeof(ContactDetailView));
        public Size MinSizeBase
        {
            get { return (Size)GetValue(MinSizeBaseProperty); }
            set
            {
                SetValue(MinSizeBaseProperty, value);
                OnPropertyChanged("MinSizeBase");
            }
        }
        #endregion

        #region Actual Min Size
        private static DependencyProperty ActualMinSizeProperty =
            DependencyProperty.Register("ActualMinSize", typeof(Size), typeof(ContactDetailView));
        public Size ActualMinSize
        {
            get { return (Size)GetValue(ActualMinSizeProperty); }
            set
            {
                SetValue(ActualMinSizeProperty, value);
                OnPropertyChanged("ActualMinSize");
            }
        }
        #endregion
        #endregion
        #region MySelected event

        public event EventHandler AddNew;


        #endregion
    }
}
