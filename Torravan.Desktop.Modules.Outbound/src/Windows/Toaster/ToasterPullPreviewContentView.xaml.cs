/*
 * Code-behind of the pull-preview toaster content. Create copies the interaction, outbound chain
 * and record from the Context dictionary into the view model, starts a ringing sound when one is
 * configured, registers key bindings and starts watching visibility; Destroy undoes the bindings
 * and the watch. Accept or reject passes the chain, and for reject also the record, to the view
 * model's command, then removes the hosting toaster window and stops the ringing. When the view
 * becomes visible it may take keyboard focus, waiting for its window to load if needed.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Infrastructure.ViewManager;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Outbound.Windows.Toaster
{
    public partial class ToasterPullPreviewContentView : UserControl, IToasterPullPreviewContentView
    {
        /// <summary>
        /// Used after accept or reject to remove the toaster window that hosts this view.
        /// </summary>
        private IToasterController toasterController;
        #region public static property

        #region accept / reject
        /// <summary>
        /// Static, so every instance of this view shares the same two routed command objects.
        /// </summary>
        public static RoutedUICommand AcceptRoutedCommand = new RoutedUICommand { Text = "ToasterPullPreviewContentView.AcceptRoutedCommand" };
        public static RoutedUICommand RejectRoutedCommand = new RoutedUICommand { Text = "ToasterPullPreviewContentView.RejectRoutedCommand" };
        #endregion

        #endregion public static property

        #region constructor

        #region public

        /// <summary>
        /// Model is assigned before InitializeComponent, so DataContext already holds the view
        /// model when the XAML content is created. Setting Width and Height to NaN makes WPF size
        /// the control to its content.
        /// </summary>
        public ToasterPullPreviewContentView(IUnityContainer container, IToasterController toasterController, IToasterPullPreviewContentViewModel viewModel, IKeyboardManager keyboardManager)
        {           
            this.container = container;            
            this.Model = viewModel;
            this.toasterController = toasterController;
            this.keyboardManager = keyboardManager;
            this.InitializeComponent();            
            this.Width = double.NaN;
            this.Height = double.NaN;           
        }

        #endregion public

        #endregion constructor

        #region fields

        #region private
        private IUnityContainer container;
        private IKeyboardManager keyboardManager;
        #region song
        /// <summary>
        /// Non-null only while the ringing started by Create may still be playing. Accept and
        /// reject stop it and reset it to null, so it is stopped only once.
        /// </summary>
        private ISong songRinging = null;
        #endregion song
        #region hotkey
        private KeyGesture hotkeyToasterAccept;
        private KeyGesture hotkeyToasterReject;
        private int hotkeyToasterAcceptId = -1;
        private int hotkeyToasterRejectId = -1;
        #endregion hotkey

        #endregion private
        #endregion fields

        #region properties

        #region public

        public IRegionManager RegionManager
        {
            get;
            set;
        }

        /// <summary>
        /// Must hold a Dictionary&lt;string, object&gt; before Create runs, because Create reads
        /// its Interaction, OutboundChain and OutboundRecord entries.
        /// </summary>
        public object Context
        {
            get;
            set;
        }
        #endregion public

        #endregion properties

        #region method

        #region IModule

        /// <summary>
        /// Runs anything needed during the "Initialize" phase of the IModule lifecycle.
        /// </summary>
        public void Create()
        {
            Dictionary<string, object> dico = this.Context as Dictionary<string, object>;
            // Each entry is converted with as, so a value of another type leaves the matching view
            // model property null. A null chain disables both commands through their CanExecute
            // handlers.
            this.Model.Interaction = dico.TryGetValue("Interaction") as IInteractionPullPreview;
            this.Model.OutboundChain = dico.TryGetValue("OutboundChain") as IChainRecord;
            this.Model.OutboundRecord = dico.TryGetValue("OutboundRecord") as IRecord;

            string songRingingName = OutboundOptions.Default.CallbackRingingBell;
            // Ringing starts only when the option names a sound, nothing is already ringing, and
            // the jukebox reports audio renderers; otherwise songRinging stays null.
            if (songRinging == null && !string.IsNullOrEmpty(songRingingName))
            {
                IJukebox jukebox = this.container.Resolve<IJukebox>();
                if (jukebox.HasAudioRenderers)
                {
                    songRinging = jukebox.CreateSong(songRingingName, true);
                    jukebox.PlaySong(songRinging);
                }
            }

            this.keyboardManager.RegisterCommandAndKeyBinding(this);
            // Destroy removes this handler with a new delegate for the same method. That works
            // because delegates compare equal by target and method.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ToasterPullPreviewContentView_IsVisibleChanged);
        }

        /// <summary>
        /// Runs anything needed during the "Destroy" phase of the IModule lifecycle.
        /// </summary>
        public void Destroy()
        {
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(ToasterPullPreviewContentView_IsVisibleChanged);
            this.keyboardManager.UnregisterCommandAndKeyBinding(this);
            // Clearing the button commands drops the buttons' references to the commands once the
            // view is destroyed.
            this.ButtonAcceptInteractionPullPreview.Command = null;
            this.ButtonRejectInteractionPullPreview.Command = null;
        }
        #endregion IModule

        #region IModuleView / DataContext

        /// <summary>
        /// Backed by DataContext, so it returns null if DataContext is later replaced by an object
        /// that is not an IToasterPullPreviewContentViewModel.
        /// </summary>
        public IToasterPullPreviewContentViewModel Model
        {
            get
            {
                return this.DataContext as IToasterPullPreviewContentViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        #endregion IModuleView / DataContext


        #region accept

        #region event


        public void ExecutedAcceptCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // With no chain, the handler does nothing: the toaster stays and any ringing
            // continues.
            if (this.Model.OutboundChain != null)
            {
                Dictionary<string, object> dico = new Dictionary<string, object>();
                // The chain goes under the key OutboundChainRecord, whereas the reject path uses
                // OutboundChain.
                dico.Add("OutboundChainRecord", this.Model.OutboundChain);

                // AcceptInteractionCommand is the StartPreviewRecordOutbound chain of commands,
                // taken by the view model's constructor.
                this.Model.AcceptInteractionCommand.Execute(dico);

                // The toaster is removed only after the command has run. FindParent walks up from
                // this view to the Window that hosts it.
                this.toasterController.RemoveToaster(ToolsWindow.FindParent<Window>(this) as IToasterWindow);
                if (songRinging != null)
                {
                    songRinging.Stop();
                    songRinging = null;
                }
            }
        }

        /// <summary>
        /// CanExecute press event for call
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        public void CanExecuteAcceptCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // can check if possible
            e.CanExecute = (this.Model.OutboundChain != null) ? true : false;
        }
        #endregion event

        #endregion accept

        #region reject

        #region event
        public void ExecutedRejectCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Reject needs both the chain and the record. If either is null, nothing runs, the
            // toaster stays and any ringing continues.
            if ((this.Model.OutboundChain != null) && (this.Model.OutboundRecord != null))
            {
                Dictionary<string, object> dico = new Dictionary<string, object>();
                dico.Add("OutboundChain", this.Model.OutboundChain);
                dico.Add("OutboundRecord", this.Model.OutboundRecord);

                // RejectInteractionCommand is the RejectOutboundChain chain of commands.
                this.Model.RejectInteractionCommand.Execute(dico);

                this.toasterController.RemoveToaster(ToolsWindow.FindParent<Window>(this) as IToasterWindow);
                if (songRinging != null)
                {
                    songRinging.Stop();
                    songRinging = null;
                }
            }
        }

        /// <summary>
        /// CanExecute press event for decline
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        public void CanExecuteRejectCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // can check if possible
            e.CanExecute = (this.Model.OutboundChain != null) ? true : false;
        }
        #endregion event

        #endregion reject

        #region IToasterAcceptAndDecline Members


        public void Accept()
        {
            // The executed handler never reads its event arguments, so passing null gives the same
            // result as invoking the routed accept command.
            ExecutedAcceptCommand(this, null);
        }

        public void Decline()
        {
            ExecutedRejectCommand(this, null);
        }

        #endregion

        #region event

        void ToasterPullPreviewContentView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //return event become invisible
            if ((bool)e.NewValue == false)
            {
                // Becoming hidden changes nothing; focus is handled only when the view turns
                // visible.
                return;
            }

            bool isFocusable = false;

            //work for all windows
            if (this.Model.Interaction != null)
            {
                // Focus is taken only when the accessibility option enables it for this
                // interaction's media type. With no interaction, it stays false.
                isFocusable = Torravan.Desktop.Modules.Windows.WindowsOptions.Default.AccessibilityMediaTypeFocusOnInteractionToast(HelperInteractionBarMediaType.GetMediaType(this.Model.Interaction));   
            }
            
            if (isFocusable)
            {
                Window w = Window.GetWindow(this);
                if (w != null)
                {
                    // A window that is already loaded lets the view take focus now; otherwise
                    // focusing waits for the window's Loaded event.
                    if (w.IsLoaded == true)
                    {
                        this.Focusable = true;
                        System.Windows.Input.Keyboard.Focus(this);
                        return;
                    }
                    else
                    {
                        w.Loaded += new RoutedEventHandler(w_Loaded);
                    }
                }
            }
        }

        void w_Loaded(object sender, RoutedEventArgs e)
        {
            Window w = Window.GetWindow(this);
            if (w != null)
            {
                this.Focusable = true;
                System.Windows.Input.Keyboard.Focus(this);
                // Unsubscribes itself after focusing, so this handler runs once per subscription.
                w.Loaded -= new RoutedEventHandler(w_Loaded);
            }
        }
        #endregion event

        #endregion method
    }
}
