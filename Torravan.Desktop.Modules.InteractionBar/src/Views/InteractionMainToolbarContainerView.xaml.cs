/*
 * A WPF user control that hosts a toolbar region, exposes its view model as the DataContext and
 * reports a minimum size to listeners. The constructor records the size set in XAML as MinSize and
 * then lets the control size to its content. Create copies the Context dictionary, forces a
 * horizontal orientation and has the view manager fill the named region; Destroy empties that same
 * region. On each size change it publishes a lock message to the container view, copies the new
 * height into MinSize and then publishes the matching unlock message.
 */
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Modules.Windows.Event;
using DimSize = Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    public partial class InteractionMainToolbarContainerView : UserControl, IInteractionMainToolbarContainerView
    {
        readonly private IViewManager viewManager;
        readonly private IEventAggregator eventAggregator;
        
        private DimSize.MSize _MinSize;
        public InteractionMainToolbarContainerView(IInteractionMainToolbarContainerViewModel viewModel,
                                                   IViewManager viewManager,
                                                   IEventAggregator eventAggregator)
        {
            Model = viewModel;
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;

            InitializeComponent();
            // Runs after InitializeComponent so Width and Height hold the XAML values; if XAML
            // sets neither, both are NaN here.
            MinSize = new DimSize.MSize { Width = this.Width, Height = this.Height };

            // NaN tells WPF to size the control to its content, so the fixed design size survives
            // only in MinSize.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }
        #region IMin Members

        public DimSize.MSize MinSize
        {
            get
            {
                return _MinSize;
            }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Backing delegate for PropertyChanged, changed only through the compare-exchange loops
        /// below.
        /// </summary>
        private PropertyChangedEventHandler h;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                var priorHandler = h;
                PropertyChangedEventHandler expectedHandler;
                // Combines the handler with a snapshot and installs the result only if h still
                // equals that snapshot; otherwise it retries with the value another thread just
                // stored, so concurrent subscriptions are not lost.
                do
                {
                    expectedHandler = priorHandler;
                    var thisHandler = (PropertyChangedEventHandler)Delegate.Combine(expectedHandler, value);
                    priorHandler = System.Threading.Interlocked.CompareExchange(ref h, thisHandler, expectedHandler);
                } while (priorHandler != expectedHandler);

            }
            remove
            {
                var priorHandler = h;
                PropertyChangedEventHandler expectedHandler;
                do
                {
                    expectedHandler = priorHandler;
                    var thisHandler = (PropertyChangedEventHandler)Delegate.Remove(expectedHandler, value);
                    priorHandler = System.Threading.Interlocked.CompareExchange(ref h, thisHandler, expectedHandler);
                } while (priorHandler != expectedHandler);
            }
        }

        protected void OnPropertyChanged(string name)
        {
            // Raises with this control as sender; with no subscribers nothing happens.
            if (h != null)
            {
                h(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        public IRegionManager RegionManager { get; set; }

        public Object Context { get; set; }

        public void Create()
        {
            // If Context is not an IDictionary<String, object>, view is null and the Dictionary
            // constructor throws ArgumentNullException.
            var view = Context as IDictionary<String, object>;
            // Copying keeps the caller's dictionary unchanged by the Orientation override.
            var properties = new Dictionary<String, Object>(view);

            // Replaces any Orientation value supplied in Context.
            properties["Orientation"] = "Horizontal";

            viewManager.InstantiateViewsInRegion(this, "InteractionMainToolbarContainerRegion", properties);
        }

        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, "InteractionMainToolbarContainerRegion");
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Context string sent with both the lock and the unlock message.
            string context = "ToolbarWorksheet";
            // Lock min size of container view
            eventAggregator.GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(new GenericEvent()
            {
                SourceId = null,
                Target = "ContainerView",
                Context = context,
                TargetId = null,
                Action = new[]{ new GenericAction { Action = "LockMinSize",
                        Parameters = new object[] {true,
	                                              "InteractionContainerView"
	                    }}}
            });

            // Only the height is tracked; the width recorded at construction is left as it was.
            if (MinSize.Height != e.NewSize.Height)
            {
                // Setting Height on the returned object bypasses the MinSize setter, so no MinSize
                // change notification is raised here.
                this.MinSize.Height = e.NewSize.Height;
            }

            // UnLock min size of container view
            eventAggregator.GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(new GenericEvent()
            {
                SourceId = null,
                Target = "ContainerView",
                Context = context,
                TargetId = null,
                Action = new[]{ new GenericAction { Action = "LockMinSize",
                        Parameters = new object[] {false,
	                                              "InteractionContainerView"}
	                    }}
            });
        }

        #region Properties
        /// <summary>
        /// Stored as the DataContext; the getter returns null if DataContext is later set to an
        /// object of another type.
        /// </summary>
        public IInteractionMainToolbarContainerViewModel Model
        {
            get
            {
                return this.DataContext as IInteractionMainToolbarContainerViewModel;
            }

            set
            {
                DataContext = value;
            }
        }
        #endregion
    }
}
