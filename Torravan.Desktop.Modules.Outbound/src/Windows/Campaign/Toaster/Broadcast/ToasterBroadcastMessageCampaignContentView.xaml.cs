/*
 * Shows the body of a campaign broadcast toaster. Create takes the message and the custom data
 * keys from a context dictionary and hands the message to the view model. It then titles the
 * parent toaster window, registers with the theme manager and stacks a grid for each campaign
 * property that has a value. Destroy undoes the theme registration and the event subscription made
 * in Create, so each Create should be paired with one Destroy. The buttons either run the view
 * model's preview-record command for the message's campaign or just close the parent toaster
 * window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast;
using Torravan.Desktop.WPFCommon;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using DrawingIcon=System.Drawing.Icon;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Toaster.Broadcast
{
    using Utils = Torravan.Desktop.WPFCommon.Utils;

	/// <summary>
	/// Interaction logic for ToasterBroadcastMessageCampaignContentView.xaml
	/// </summary>
	public partial class ToasterBroadcastMessageCampaignContentView : UserControl, INotifyPropertyChanged, IToasterBroadcastMessageCampaignContentView
	{
		#region Private variables

		private readonly Torravan.Platform.Commons.Logging.ILogger log;
		private readonly IUnityContainer container;
		private readonly IEventAggregator eventAggregator;
		private Torravan.Desktop.Modules.Windows.Views.Toaster.IToasterController toasterController;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ToasterBroadcastMessageCampaignContentView"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="log">The log.</param>
		/// <param name="toasterController">The toaster controller.</param>
		/// <param name="model">The model.</param>
		/// <param name="eventAggregator">The event aggregator.</param>
		public ToasterBroadcastMessageCampaignContentView(IUnityContainer container,
														  Torravan.Platform.Commons.Logging.ILogger log,
														  Torravan.Desktop.Modules.Windows.Views.Toaster.IToasterController toasterController,
														  IToasterBroadcastMessageCampaignContentViewModel model,
														  IEventAggregator eventAggregator)
		{
			this.container = container;
            // A child logger named after this view, so its debug lines can be told apart from
            // other components.
            this.log = log.CreateChildLogger("ToasterBroadcastMessageCampaignContentView");
			this.log.Debug("ToasterBroadcastMessageCampaignContentView()");
			this.toasterController = toasterController;

			// Model is stored in DataContext, so the XAML bindings resolve against the view model.
			this.Model = model;
            this.eventAggregator = eventAggregator;
			
			InitializeComponent();
			// NaN is WPF's Auto size: the control is sized by layout and content instead of a
			// fixed width and height.
			this.Width = Double.NaN;
			this.Height = Double.NaN;
		}

		#endregion

		#region IView Members

		public Object Context { get; set; }
		/// <summary>
		/// Creates this instance.
		/// </summary>
		public void Create()
		{

			log.Debug("Create");
			
			// Context should be a dictionary holding "Message" and "CustomData". If either key is
			// missing, the dictionary indexer throws KeyNotFoundException. A value of the wrong
			// type becomes null through "as".
			IDictionary<string, object> contextData = Context as IDictionary<string, object>;

			if (contextData != null)
				{
					// Setting Message runs the view model setter that computes every display
					// string. That must happen before the summary title and ShowProperties read
					// them below.
					Model.Message = contextData["Message"] as IBroadcastMessageCampaign;
					PossibleCustomData = contextData["CustomData"] as ICollection<string>;
				}

			// FindParent walks up to the hosting Window. The title is set only when that window
			// implements IToasterMessageWindow; otherwise this step is skipped.
			IToasterMessageWindow messageWindow = Utils.FindParent<Window>(this) as IToasterMessageWindow;
			if (messageWindow != null)
				{
					messageWindow.SummaryTitle = this.Model.MessageTypeDisplayName;
				}

			// Theme registration, reversed in Destroy.
			container.Resolve<IThemeManager>().Register(this);

			ShowProperties();

			// Subscribes to GenericViewEvent; Destroy removes the same handler.
			eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler);
		}

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
			// Reverses both registrations made in Create, in the opposite order.
			eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            container.Resolve<IThemeManager>().Unregister(this);
        }

		/// <summary>
		/// Gets or sets the view model.
		/// </summary>
		/// <value>The view model.</value>
		public IToasterBroadcastMessageCampaignContentViewModel Model
		{
			// Returns null when DataContext holds anything other than this view model type.
			get { return this.DataContext as IToasterBroadcastMessageCampaignContentViewModel; }
			set { this.DataContext = value; }
		}

		#endregion

        /// <summary>
        /// ShowProperties walks these names in order and AddGrid appends, so this order is the
        /// top-to-bottom order of the shown grids.
        /// </summary>
        private static readonly string[] defaultProperties = new[] {
                                                                        "CampaignEvent",
                                                                        "CampaignName",
                                                                        "CampaignDeliveryMode",                     
                                                                        "CampaignDescription",                                                                                                            
                                                                    };
		/// <summary>
		/// Adds each shared resource grid only when its value is non-empty. A delivery mode of " -
		/// " counts as empty. Message must be set, because its members are read here; a null
		/// Message.Campaign shows no name and no description.
		/// </summary>
		private void ShowProperties()
		{
			log.Debug("ShowProperties");
            foreach (string s in defaultProperties)
			{
				switch(s)
				{
					case "CampaignEvent":
						if (!String.IsNullOrEmpty(this.Model.CampaignEvent))
						{
							// FindResource throws when the key is not found in the resource
							// lookup. A resource that is not a Grid comes back as null.
							Grid gridEventCampaign = this.FindResource("CampaignEventGrid") as Grid;
							AddGrid(gridEventCampaign, "eventCampaignToasterLabel");
						}
						break;
					case "CampaignName":
						if (this.Model.Message.Campaign != null && !String.IsNullOrEmpty(this.Model.Message.Campaign.Name))
						{
							Grid gridNameCampaign = this.FindResource("NameGrid") as Grid;
							AddGrid(gridNameCampaign, "nameCampaignToasterTextBlock");
						}
						break;
					case "CampaignDeliveryMode":
						// Both checks must pass. For example, null, "" and " - " all hide the
						// delivery mode grid.
						if (!String.IsNullOrEmpty(this.Model.CampaignDeliveryMode) && this.Model.CampaignDeliveryMode != " - ")
						{
							Grid gridModeCampaign = this.FindResource("DeliveryModeGrid") as Grid;
							AddGrid(gridModeCampaign, "deliveryModeCampaignToasterTextBlock");
						}
						break;
					case "CampaignDialingMode":
                        if (!String.IsNullOrEmpty(this.Model.CampaignDialingMode) && this.Model.CampaignDialingMode != " - ")
                        {
                            Grid gridModeCampaign = this.FindResource("DialingModeGrid") as Grid;
                            AddGrid(gridModeCampaign, "dialingModeCampaignToasterTextBlock");
                        }
						break;
					case "CampaignDescription":
							if (this.Model.Message.Campaign != null && !String.IsNullOrEmpty(this.Model.Message.Campaign.Description))
							{
							Grid gridDescriptionCampaign = this.FindResource("DescriptionGrid") as Grid;
							AddGrid(gridDescriptionCampaign, "descriptionCampaignToasterTextBlock");
							}
						break;
				}
			}
		}

		private void AddGrid(Grid gridProperty, String textBlockName)
		{
			// The Contains check keeps a grid in the panel only once, even if ShowProperties runs
			// again for the same view.
			if (!this.PropertiesStackPanel.Children.Contains(gridProperty))
			{
				this.PropertiesStackPanel.Children.Add(gridProperty);
			}
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion

		private static byte[] ConvertImageToByteArray(System.Drawing.Image img)
		{
			using (var ms = new MemoryStream())
			{
				img.Save(ms, ImageFormat.Png);
				return ms.ToArray();
			}
		}


		/// <summary>
		/// Set in Create from the context's "CustomData" entry; null when that entry is not a
		/// string collection.
		/// </summary>
		public ICollection<string> PossibleCustomData { get; set; }

		#region Events Handlers
		private void getRecordCampaignToasterButton_Click(object sender, RoutedEventArgs e)
		{
			// Without a campaign there is no record to ask for, so the click does nothing and the
			// window stays open.
			var interactionCampaign = (this.Model.Message).Campaign;
			if (interactionCampaign == null)
				return;
			// Copies the context into a new dictionary, so adding "CommandParameter" leaves the
			// shared Context untouched. The copy constructor throws when Context is not a
			// dictionary, and Add throws if "CommandParameter" is already present.
			var dict = new Dictionary<string, object>(Context as IDictionary<string, object>);
			dict.Add("CommandParameter", interactionCampaign);
			// The campaign reaches the command as "CommandParameter", and the button is passed
			// along with it.
			Utils.ExecuteAsynchronousCommand(Model.GetPreviewRecordCommand, dict, getRecordCampaignToasterButton);
			// The toaster is closed as soon as the command call returns.
			IToasterMessageWindow messageWindow = Utils.FindParent<Window>(this) as IToasterMessageWindow;
			if (messageWindow != null)
			{
				messageWindow.CloseWindow();
			}
		}

		private void ButtonShowBroadcastMessage_Click(object sender, RoutedEventArgs e)
		{

		}

		private void okCampaignToasterButton_Click(object sender, RoutedEventArgs e)
		{
			// Closes the toaster only when hosted in an IToasterMessageWindow; otherwise the click
			// has no effect.
			IToasterMessageWindow messageWindow = Utils.FindParent<Window>(this) as IToasterMessageWindow;
			if (messageWindow != null)
				{
					messageWindow.CloseWindow();
				}
		}
		
		private void ActionEventHandler(object EventObject)
		{
			var eventInfo = EventObject as GenericEvent;
			if (eventInfo != null && eventInfo.Target != null && eventInfo.Target == "ToasterView")
			{
				if (eventInfo.ContainsAction("Remove"))
				{
					var messageId = ((object[])eventInfo.Action[0].Parameters)[0] as string;
					if (messageId == this.Model.Message.Id)
					{
					}
				}
			}
		}

		#endregion
	}
}
