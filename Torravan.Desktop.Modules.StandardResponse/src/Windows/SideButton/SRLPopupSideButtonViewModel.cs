/*
 * Holds the case shown by the popup side button and tells bindings through PropertyChanged when it
 * changes.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.StandardResponse.Windows.SideButton
{
	public class SRLPopupSideButtonViewModel : ISRLPopupSideButtonViewModel
	{
		#region Private fields
		private ICase theCase;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SRLPopupSideButtonViewModel"/> class.
		/// </summary>
		public SRLPopupSideButtonViewModel() { }

		#endregion

		#region Public properties

		public ICase Case
		{
			get { return theCase; }
			set
			{
				// The interface-typed != compares references, so only a different case object
				// raises "Case"; setting the same one again raises nothing.
				if (theCase != value)
				{
					theCase = value;
					OnPropertyChanged("Case");
				}
			}
		}
		#endregion

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
