/*
 * Holds the disposition code settings for an interaction: label, key name, the mandatory and idle
 * flags, the source attribute name, and the list of selectable values. Every property raises
 * PropertyChanged only when its value changes. Select marks values by name and clears every other.
 * SelectedDispositionCodeValue then reports the first selected value that is not a "None" value.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;

#endregion

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
	internal class DispositionCode : IDispositionCode
	{
		#region Members

		private string label;
		private string codeKeyName;
		private string businessAttributeSourceName;
		#endregion

		#region Properties

		public string Label
		{
			get { return label; }
			set
			{
				if (label != value)
				{
					label = value;
					OnPropertyChanged( "Label" );
				}
			}
		}

		public string CodeKeyName
		{
			get { return codeKeyName; }
			set
			{
				if (codeKeyName != value)
				{
					codeKeyName = value;
					OnPropertyChanged( "CodeKeyName" );
				}
			}
		}

		public bool IsMandatory
		{
			get { return isMandatory; }
			set
			{
				if (isMandatory != value)
				{
					isMandatory = value;
					OnPropertyChanged( "IsMandatory" );
				}
			}
		}

		public bool IsMandatoryOnTransferEmailAction
		{
			// Effective only when IsMandatory is also true. For example, after setting this to
			// true while IsMandatory is false, the getter returns false. Changing IsMandatory
			// raises no notification for this property.
			get { return IsMandatory && isMandatoryOnTransferEmailAction; }
			set
			{
				if (isMandatoryOnTransferEmailAction != value)
				{
					isMandatoryOnTransferEmailAction = value;
					OnPropertyChanged( "IsMandatoryOnTransferEmailAction" );
				}
			}
		}

		public bool IsMandatoryOnForwardEmailAction
		{
			// Gated by IsMandatory in the same way, with the same lack of notification when
			// IsMandatory changes.
			get { return IsMandatory && isMandatoryOnForwardEmailAction; }
			set
			{
				if (isMandatoryOnForwardEmailAction != value)
				{
					isMandatoryOnForwardEmailAction = value;
					OnPropertyChanged( "IsMandatoryOnForwardEmailAction" );
				}
			}
		}

		public bool UseConnectionId
		{
			get { return useConnectionId; }
			set
			{
				if (useConnectionId != value)
				{
					useConnectionId = value;
					OnPropertyChanged( "UseConnectionId" );
				}
			}
		}

		public bool IsReadOnlyOnIdle
		{
			get { return isReadOnlyOnIdle; }
			set
			{
				if (isReadOnlyOnIdle != value)
				{
					isReadOnlyOnIdle = value;
					OnPropertyChanged( "IsReadOnlyOnIdle" );
				}
			}
		}
		
		public bool UseAttachedData
		{
			get { return useAttachedDataValue; }
			set
			{
				if (useAttachedDataValue != value)
				{
					useAttachedDataValue = value;
					OnPropertyChanged( "UseAttachedData" );
				}
			}
		}

		private bool isMandatory;
		private bool isMandatoryOnTransferEmailAction;
		private bool isMandatoryOnForwardEmailAction;
		private bool useConnectionId;
		private bool isReadOnlyOnIdle;
		private ObservableCollection<IDispositionCodeValue> listOfDispositionCodeValue;
		private bool useAttachedDataValue;
		private bool isIdle;

		public bool IsIdle
		{
			get { return isIdle; }
			set
			{
				if (isIdle != value)
				{
					isIdle = value;
					OnPropertyChanged( "IsIdle" );
				}
			}
		}


		public string BusinessAttributeSourceName
		{
			get { return businessAttributeSourceName; }
			set
			{
				if (businessAttributeSourceName != value)
				{
					businessAttributeSourceName = value;
					OnPropertyChanged( "BusinessAttributeSourceName" );
				}
			}
		}

		#endregion

		#region Constructor

		public DispositionCode()
		{
			listOfDispositionCodeValue = new DispatchedObservableCollection<IDispositionCodeValue>();
		}

		#endregion

		#region List Access
		/// <summary>
		/// Returns the backing collection itself, so callers that add or remove items change this
		/// disposition code directly.
		/// </summary>
		public IList<IDispositionCodeValue> ListOfDispositionCodeValue
		{
			get { return listOfDispositionCodeValue; }
		}

		/// <summary>
		/// Determine the selected disposition code among the DisplayNameValue list
		/// </summary>
		public IDispositionCodeValue SelectedDispositionCodeValue
		{
			get
			{
				// A selected "None" value is skipped, so choosing "none" reads as no selection
				// (null). If several values are selected, the first in list order wins.
				return ListOfDispositionCodeValue.FirstOrDefault( value => value.IsSelected && !(value is IDispositionCodeValueNone) );
			}
		}


		/// <summary>
		/// Every item whose Name equals the argument is selected and all others are cleared. With
		/// duplicate names, all matches are selected and the last one is returned. With no match,
		/// everything is cleared and null is returned.
		/// </summary>
		public IDispositionCodeValue Select(string dispositionCodeValueName)
		{
			IDispositionCodeValue dispositionCodeValue = null;

			foreach (var item in ListOfDispositionCodeValue)
			{
				if (item.Name == dispositionCodeValueName)
				{
					dispositionCodeValue = item;
					item.IsSelected = true;
				}
				else
				{
					item.IsSelected = false;
				}
			}

			return dispositionCodeValue;
		}

		#endregion

		#region INotifyPropertyChanged
		
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged( this, new PropertyChangedEventArgs( info ) );
			}
		}

		#endregion
	}
}
