/*
 * Represents one mailbox entry in a voicemail menu, with its view model held as the DataContext.
 * Create initializes the model and styles the message-waiting indicator. The styling depends on
 * the notification option and on whether the entry is the personal mailbox; Destroy releases the
 * model. A click places a voice call to the configured voicemail access number and passes the
 * mailbox's own access number as an extension. If no access number is configured, the click raises
 * an alert instead.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.VoiceMail.Model;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.VoiceMail.Views.Hamburger
{
    using System;
    using System.ComponentModel;

    using Torravan.Desktop.Infrastructure.ViewManager;
    using Microsoft.Practices.Composite.Events;
    using Torravan.Desktop.Infrastructure.Events;
    public partial class VoiceMailMenuItemView : MenuItem, IVoiceMailMenuItemView, INotifyPropertyChanged, ISortableItem, ISetSortableIndex
    {
        private IUnityContainer container;
        private ILogger log;
        private readonly ICommandManager commandManager;
        private int sortIndex;

        public VoiceMailMenuItemView(
            IUnityContainer container,
            ILogger log,
            ICommandManager commandManager,
            IVoiceMailMenuItemViewModel model)
        {
            this.container = container;
            this.Model = model;
            this.commandManager = commandManager;
            this.log = log.CreateChildLogger("VoiceMailMenuItem");
            
            this.InitializeComponent();
            IsPersonalBox = false;
            // NaN width and height let WPF size the item to its content.
            Width = Double.NaN;
            Height = Double.NaN;
        }

        /// <summary>
        /// Read by IsBulletPermitted during Create, so it must be set before Create runs; the
        /// manager's item callback sets it on each new view.
        /// </summary>
        public bool IsPersonalBox { get; set; }
        bool IsBulletPermitted
        {
            get
            {
                // The option is a free list of words. For example, "Personal, Public" becomes
                // "personal", "", "public" after lower-casing and splitting on spaces, tabs and
                // commas, and the empty piece matches nothing.
                string value = Windows.WindowsOptions.Default.VMNotificationType.ToLower().Trim();
                string[] type = value.Split(new char[] { ' ', '\t', ',' });
                // A personal box needs "personal" in the list and any other box needs "public";
                // with only "public" configured, the personal entry gets no bullet.
                if (IsPersonalBox && type.Contains("personal"))
                {
                    return true;
                }
                if (!IsPersonalBox && type.Contains("public"))
                {
                    return true;
                }
                return false;
            }
        }
        #region IView implementation

        public object Context { get; set; }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            this.Model.Initialize();

            // Without permission the indicator is shown neutrally, with no rectangle fill and
            // black label text. Otherwise the rectangle takes the AlertBulletColor brush from the
            // main window's resources and the label turns white.
            if (!IsBulletPermitted)
            {
                foreach(var view in this.MWI.Children)
                {
                    if(view is System.Windows.Shapes.Rectangle)
                    {
                        ((System.Windows.Shapes.Rectangle)view).Fill = null;
                    }
                    if(view is System.Windows.Controls.Label)
                    {
                        ((System.Windows.Controls.Label)view).Foreground = System.Windows.Media.Brushes.Black;
                    }
                }

            }
            else
            {
                foreach(var view in this.MWI.Children)
                {
                    if(view is System.Windows.Shapes.Rectangle)
                    {
                        ((System.Windows.Shapes.Rectangle)view).Fill = (System.Windows.Media.SolidColorBrush)Application.Current.MainWindow.FindResource("AlertBulletColor");
                    }
                    if(view is System.Windows.Controls.Label)
                    {
                        ((System.Windows.Controls.Label)view).Foreground = System.Windows.Media.Brushes.White;
                    }
                }
            }
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            this.Model.Release();
        }

        #endregion

        #region IVoiceMailMenuItemView implementation

        public IVoiceMailMenuItemViewModel Model
        {
            // Backed by DataContext, so the model is the binding source for the item's elements;
            // the getter returns null when DataContext holds any other type.
            get { return this.DataContext as IVoiceMailMenuItemViewModel; }
            set { this.DataContext = value; }
        }


        #endregion
        #region ISortableItem

        // the sort order of this element
        public int SortIndex
        {
            get
            {
                return sortIndex;
            }
        }

        #endregion
        #region ISetSortIndex
        // ISortableItem, add this for icon to serve as template for sort order
        public void SetSortIndex(Int32 iSortIndex)
        {
            // Sets the item's position and raises SortIndex so listeners re-read it.
            this.sortIndex = iSortIndex;
            OnPropertyChanged("SortIndex");
        }
        #endregion

        #region INotifyPropertyChanged members

        // ISortableItem ,  required for databining ket
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            VoiceMailBox mb = Model.AssociatedMailBox;
            var parameters = new System.Collections.Generic.Dictionary<string, object>();
            // A blank global access number stops the call and publishes a public alert error
            // instead; the mailbox is not consulted.
            if(string.IsNullOrWhiteSpace(VoiceMailOptions.Default.AccessNumber))
            {
                var evAggregator = this.container.Resolve<IEventAggregator>();
                evAggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection.Public)
                {
                    Id = "VoiceMail.Error.NoAccessNumber",
                    Target = "Text",
                    Parameters = new object[] { },
                });
            }
            else if (mb != null && mb.media != null)
            {
                var media = mb.media;
                // The call dials the global access number; the mailbox is identified only through
                // the gvm_mailbox extension carrying its own access number.
                parameters.Add(
                "CommandParameter", media);
                parameters.Add("Destination", VoiceMailOptions.Default.AccessNumber);
                parameters.Add("Location", "");
                parameters.Add("MakeCallType", MakeCallType.Regular);
                KeyValueCollection Extensions = new KeyValueCollection();
                Extensions.Add("gvm_mailbox", mb.AccessNumber);
                parameters.Add("UserData", null);
                parameters.Add("Reasons", null);
                parameters.Add("Extensions", Extensions);


                // If no chain is registered under MediaVoiceMakeCall, the click does nothing and
                // logs nothing.
                Torravan.Desktop.Infrastructure.Commands.IChainOfCommand comand = commandManager.GetChainOfCommandByName("MediaVoiceMakeCall");
                if (comand != null)
                {
                    comand.Execute(parameters);
                }
            }
            else
            {
                // Reached when the model has no mailbox or the mailbox has no media.
                log.DebugFormat("Cannot get MediaVoice for Mailbox ");
            }
        }
 
    }

}
