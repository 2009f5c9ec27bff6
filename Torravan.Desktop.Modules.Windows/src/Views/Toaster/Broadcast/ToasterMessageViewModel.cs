/*
 * Holds the broadcast message that a toaster shows, and tells bindings through PropertyChanged
 * when a different message object is assigned.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
	class ToasterMessageViewModel : IToasterMessageViewModel
	{
		private readonly ILogger log;
		private readonly IBroadcastManager broadcastManager;

		public ToasterMessageViewModel( ILogger log, ICommandManager commandManager, IBroadcastManager broadcastManager)
		{
			this.broadcastManager = broadcastManager;
			this.log = log.CreateChildLogger( "ToasterMessageViewModel" );
			this.log.Debug( "ToasterMessageViewModel()" );
		}

		
		#region Implementation of IToasterMessageViewModel
		public IBroadcastMessage Message
		{
			get
			{
				return message;
			}
			set
			{
				// This compares references, so assigning the same message object again raises no
				// event.
				if (message != value)
				{
					message = value;
					OnPropertyChanged( "Message" );
				}
			}
		}

		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged( string propertyName )
		{
			// The handler is copied to a local first, so removing the last subscriber between the
			// check and the call can't turn the invocation into a call on null.
			var temp = PropertyChanged;
			if ( temp != null )
				temp( this, new PropertyChangedEventArgs( propertyName ) );
		}
		#endregion

		private IBroadcastMessage message;
	}
}
