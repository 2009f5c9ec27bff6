/*
 * Shows one broadcast message as a toast in the bottom-right corner of the work area. The creator
 * sets Context and then calls Create. Create loads the message into the view model, registers the
 * window with the theme manager, starts a priority or campaign ring, starts the close timer and
 * subscribes to GenericViewEvent. The toast closes when the timer fires or when that event asks
 * ToasterView to remove this message's id, and closing stops the ring. Destroy undoes the
 * subscription and theme registration and clears the content region.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Core.Sounds;
using System.Drawing;
using System.Drawing.Imaging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Image = System.Windows.Controls.Image;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
	/// <summary>
	/// Interaction logic for ToasterMessageWindow.xaml
	/// </summary>
	public partial class ToasterMessageWindow : IToasterMessageWindow
	{
		/// <summary>
		/// Create expects an IDictionary&lt;string, object&gt; here, set before it is called; it
		/// ignores any other value.
		/// </summary>
		public object Context { get; set; }

		private readonly IUnityContainer container;
		private DispatcherTimer closeTimer;
        private readonly IEventAggregator eventAggregator;

		#region View Model as Dependency Property

		public ToasterMessageWindow( IUnityContainer container, IToasterMessageViewModel model, IEventAggregator eventAggregator )
		{
			// Set before InitializeComponent, so DataContext is already the view model when the
			// XAML is built.
			Model = model;
			this.container = container;
			this.eventAggregator = eventAggregator;
			this.SetValue( AutomationProperties.AutomationIdProperty, "MyToasterMessageWindow" );
			InitializeComponent();
		}

		static DependencyProperty SummaryTitleProperty =
			DependencyProperty.Register( "SummaryTitle", typeof( string ), typeof( ToasterMessageWindow ) );

		/// <summary>
		/// Setting through this property also copies the text to the window Title and raises
		/// PropertyChanged.
		/// </summary>
		public string SummaryTitle
		{
			get { return (string)GetValue( SummaryTitleProperty ); }
			set
			{
				SetValue( SummaryTitleProperty, value );
				Title = value;
				OnPropertyChanged( "SummaryTitle" );
			}
		}
		#endregion

		#region Public Methods

		public void Create()
		{
			var context = Context as IDictionary<string, object>;
			bool isOutboundCampaignMessage = false;

			if ( context != null )
			{
				// Message and CustomData are read with the indexer, so both keys must be present;
				// OutboundCampaignMessage only has to exist, and its value is never read.
				Model.Message = context["Message"] as IBroadcastMessage;
				PossibleCustomData = context["CustomData"] as ICollection<string>;
				
				if (context.ContainsKey("OutboundCampaignMessage"))
				{
					isOutboundCampaignMessage = true;
				}				
			}

			// Without a context dictionary, Model.Message must already be set, because it is
			// dereferenced here.
			SummaryTitle = Model.Message.MessageType;

			var themeManager = container.Resolve<IThemeManager>();
			themeManager.Register( this );

			/*
			 * setting the wait delay for closing the window to 0 < sec > disables it
			*/
			int delay = WindowsOptions.Default.BroadcastMessagePreviewTimeout;
			// A timeout of zero closes the toast at once, before any sound, timer or event
			// subscription is set up.
			if ( delay == 0 )
			{
				Close();
				return;
			}

			var backstageBell = container.Resolve<IJukebox>();
			if ( backstageBell.HasAudioRenderers )
			{
				if (isOutboundCampaignMessage)
				{
					songRinging = backstageBell.CreateSong( CoreOptions.Default.CampaignUpdatedSound, true );
				}
				else
				{
					songRinging = backstageBell.CreateSong( GetPrioritySong( Model.Message.Priority ), true );
				}
				
				backstageBell.PlaySong( songRinging );
			}

			closeTimer = new DispatcherTimer();
			// The delay is in seconds: with 5, the toast closes itself 5 seconds after Create
			// unless it is closed earlier.
			closeTimer.Interval = TimeSpan.FromSeconds( delay );
			closeTimer.Tick += closeTimer_Tick;
			closeTimer.Start();

            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(this.ActionEventHandler);
		}

		public void Destroy()
		{
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(this.ActionEventHandler);
			var themeManager = container.Resolve<IThemeManager>();
			themeManager.Unregister( this );

			var viewManager = container.Resolve<IViewManager>();
			viewManager.RemoveAllViewsInRegion( this, "ToasterMessageContentRegion" );
		}
		#endregion

		/// <summary>
		/// Maps the four named priorities to their configured bells; any other value falls back to
		/// the minimal priority bell.
		/// </summary>
		public string GetPrioritySong( BroadcastMessagePriority priority )
		{
			switch ( priority )
			{
				case BroadcastMessagePriority.Important:
					return CoreOptions.Default.BroadcastImportantPriorityBell;
				case BroadcastMessagePriority.High:
					return CoreOptions.Default.BroadcastHighPriorityBell;
				case BroadcastMessagePriority.Normal:
					return CoreOptions.Default.BroadcastNormalPriorityBell;
				case BroadcastMessagePriority.Low:
					return CoreOptions.Default.BroadcastLowPriorityBell;
				default:
					return CoreOptions.Default.BroadcastMinimalPriorityBell;
			}
		}

		private static byte[] ConvertImageToByteArray( System.Drawing.Image img )
		{
			MemoryStream ms = new MemoryStream();
			img.Save( ms, ImageFormat.Png );

			return ms.ToArray();
		}

		/// <summary>
		/// Positions the window once it has loaded, then plays the StoryboardOpenToaster resource
		/// if the resources contain it.
		/// </summary>
		private void ToasterMessageWindow_Loaded(object sender, RoutedEventArgs e)
		{
			WindowHelper.ChangeWindowStyle( this, 0, 458752 );
			AjustWindowLocation();

			var lStoryboard = TryFindResource( "StoryboardOpenToaster" ) as Storyboard;
			if ( lStoryboard != null )
			{
				BeginStoryboard( lStoryboard );
			}
		}

		/// <summary>
		/// ActualWidth and ActualHeight change with the size, so the corner is recomputed to keep
		/// the toast pinned.
		/// </summary>
		private void MyToasterMessageWindow_SizeChanged( object sender, SizeChangedEventArgs e )
		{
			AjustWindowLocation();
		}

		

		/// <summary>
		/// Aligns the window's bottom-right corner with the work area's: a 1920 by 1040 work area
		/// and a 300 by 120 window give Left 1620 and Top 920.
		/// </summary>
		private void AjustWindowLocation()
		{
			Left = SystemParameters.WorkArea.Right - ActualWidth;
			Top = SystemParameters.WorkArea.Bottom - ActualHeight;
		}

		#region IToasterMessageWindow members

		public IToasterMessageViewModel Model
		{
			get { return DataContext as IToasterMessageViewModel; }
			set { DataContext = value; }
		}

		public ICollection<string> PossibleCustomData { get; set; }

		public void CloseWindow()
		{
			if (closeTimer.IsEnabled)
				closeTimer.Stop();
			
			Close();
		}
		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name)
		{
			var temp = PropertyChanged;
			if (temp != null)
				temp(this, new PropertyChangedEventArgs(name));
		}
		#endregion

		#region Privates / protected

		private void closeTimer_Tick(object sender, EventArgs e)
		{
			// Stops the timer first so that it fires only once.
			closeTimer.Stop();
			Close();
		}
		#endregion

		ISong songRinging;
		/// <summary>
		/// Stops the ring started in Create, if there is one, on every way of closing: timer,
		/// CloseWindow or Remove event.
		/// </summary>
		protected override void OnClosed( EventArgs e )
		{
		    if ( songRinging != null )
				songRinging.Stop();
			base.OnClosed( e );
		}

        private void ActionEventHandler(object EventObject)
        {
            var cmd = EventObject as GenericEvent;
            if (cmd == null)
            {
                return;
            }

            if (cmd.Target != null && cmd.Target == "ToasterView"
                && cmd.ContainsAction("Remove"))
            {
                // Reads the first parameter of the first action and closes only when it equals
                // this message's id; string equality compares the values.
                string id = cmd.Action[0].Parameters[0] as string;
                if (id == Model.Message.Id)
                {
                    this.CloseWindow();
                }
            }
        }
	}
}
