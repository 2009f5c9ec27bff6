/*
 * Adds sortable and searchable flags to a business attribute value; both raise PropertyChanged
 * only when they change. BAMultipleDescriptions and DisplayType are plain auto-properties with no
 * notification.
 */
#region


#endregion

namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
	internal class ContactAttributeValue : BusinessAttributeValue, IContactAttributeValue
	{
		#region Members

		private bool isSortable;
		private bool isSearchable;

		#endregion

		#region IContactAttributeValue Members

		public bool IsSortable
		{
			get { return isSortable; }
			set
			{
				if (isSortable != value)
				{
					isSortable = value;
					OnPropertyChanged( "IsSortable" );
				}
			}
		}

		public bool IsSearchable
		{
			get { return isSearchable; }
			set
			{
				if (isSearchable != value)
				{
					isSearchable = value;
					OnPropertyChanged( "IsSearchable" );
				}
			}
		}

		public string BAMultipleDescriptions { get; set; }

		public string DisplayType { get; set; }

		#endregion
	}
}
