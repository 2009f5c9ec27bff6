using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Negociated
{
	/// <summary>
	/// NegociatedLogoutViewModel
	/// </summary>
	public class NegociatedLogoutViewModel : INegociatedLogoutViewModel, INotifyPropertyChanged
	{
        #region Private variables

        private readonly IUnityContainer container;

		private TimeSpan logOutTimeDuration;

		#endregion

		#region Constructor, Destructor

		/// <summary>
		///  Initializes a new instance of NegociatedLogoutViewModel.
		/// </summary>
		/// <param name="container"></param>
		public NegociatedLogoutViewModel(IUnityContainer container)
		{
			this.container = container;
			// The campaign manager is resolved once, here. If the container has no
			// ICampaignManager registration, construction fails.
			CampaignManager = container.Resolve<ICampaignManager>();
        }
       
		/// <summary>
		/// Gets the campaign manager.
		/// </summary>
		/// <value>
		/// The campaign manager.
		/// </value>
		public ICampaignManager CampaignManager { get; private set; }

		/// <summary>
		/// Gets the log out time duration.
		/// </summary>
		/// <value>
		/// The log out time duration.
		/// </value>
		public TimeSpan LogOutTimeDuration
		{
			get { return logOutTimeDuration; }
			private set
				{
					if (logOutTimeDuration != value || value == logOutTimeDuration)
						{
							logOutTimeDuration = value;
							OnPropertyChanged("LogOutTimeDuration");
						}
				}
		}

		/// <summary>
		/// Initialize the viewmodel
		/// </summary>
		public void Initialize()
		{
			// Call this once per Release. Each extra call adds the handler again, and each change
			// would then be handled once per subscription.
			CampaignManager.PropertyChanged += CampaignManager_PropertyChanged;
		}

		/// <summary>
		/// Releases this instance.
		/// </summary>
		public void Release()
		{
			// Removes the handler so the campaign manager no longer holds a reference to this view
			// model.
			CampaignManager.PropertyChanged -= CampaignManager_PropertyChanged;
		}

		#endregion

		#region INotifyPropertyChanged

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void OnPropertyChanged(string propertyName)
			{
				// The handler is copied to a local so an unsubscribe between the null check and
				// the call cannot cause a null dereference.
				var handler = PropertyChanged;
				if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
			}

		#endregion

		#region CampaignManager PropertyChange handlers

		/// <summary>
		/// Any property change on the campaign manager re-reads the duration, because the property
		/// name in the event arguments is not checked.
		/// </summary>
		void CampaignManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            LogOutTimeDuration = CampaignManager.LogOutTimeDuration;
        }

		#endregion
	}
}
