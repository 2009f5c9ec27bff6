/*
 * Minimal view model for the container window: it holds the Context object that the window copies
 * in during Create, and it exposes PropertyChanged for bindings.
 */
#pragma warning disable 1591

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.AddOutboundRecord
{
	using System;
	using System.ComponentModel;
	public class AddOutboundRecordNumberContainerViewModel : IAddOutboundRecordNumberContainerViewModel
	{

		#region Constructor
		public AddOutboundRecordNumberContainerViewModel()
		{}
		#endregion

		#region IWindowLayoutViewModel Members
		public object Context
		{
			get;
			set;
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(String propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

	}
}
#pragma warning restore 1591
