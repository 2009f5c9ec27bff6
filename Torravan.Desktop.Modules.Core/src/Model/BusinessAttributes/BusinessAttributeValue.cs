/*
 * Holds one business attribute value: its name, display name, description and the name of the
 * attribute it belongs to. When BusinessAttributeName is set, the DisplayName and Description
 * getters build a formatted text from these fields. Each of those getters resolves a new
 * IFormattedCfgBusinessAttribute from the container, fills it, reads one result and releases it.
 * No formatter is kept between calls. If there is no parent name, or the formatter returns
 * nothing, the getter falls back to the stored text.
 */
#region

using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Platform.Commons.Collections;
using System.ComponentModel;

#endregion

namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
	internal class BusinessAttributeValue : IBusinessAttributeValue, INotifyPropertyChanged
	{
		#region Members

		private string displayNameValue;
		private string name;
		private string description;
		private string businessAttributeName;

		#endregion

		#region Get / Set / Track Properties Changes

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string DisplayName
		{
			get
			{
				string result = null;
				if (!string.IsNullOrEmpty( BusinessAttributeName ))
				{
					// A new formatter is resolved on every read, so the result always reflects the
					// current field values.
					IFormattedCfgBusinessAttribute formattedAttribute = ContainerAccessPoint.Container.Resolve<IFormattedCfgBusinessAttribute>();
					formattedAttribute.Name = Name;
					// The raw field is passed rather than DisplayName, because reading the
					// property here would re-enter this getter.
					formattedAttribute.DisplayName = displayNameValue;
					formattedAttribute.Description = Description;
					formattedAttribute.Parent = BusinessAttributeName;

					result = formattedAttribute.FormattedString;

					// Released before returning, so the getter holds no formatter afterwards.
					formattedAttribute.Release();
				}
				
				// Fallback example: with BusinessAttributeName null, result stays null and the
				// stored displayNameValue is returned unchanged.
				if (string.IsNullOrEmpty( result ))
				{
					return displayNameValue;
				}
				return result;
			}
			set
			{
				// Assigning an equal value raises no event. Only this setter in the class
				// notifies; Name, Description and BusinessAttributeName change silently.
				if (displayNameValue != value)
				{
					displayNameValue = value;
					OnPropertyChanged( "DisplayName" );
				}
			}
		}

		public string Description
		{
			get
			{
				string result = null;
				if (!string.IsNullOrEmpty( BusinessAttributeName ))
				{
					IFormattedCfgBusinessAttribute formattedAttribute = ContainerAccessPoint.Container.Resolve<IFormattedCfgBusinessAttribute>();
					formattedAttribute.Name = Name;
					formattedAttribute.DisplayName = displayNameValue;
					formattedAttribute.Description = description;
					formattedAttribute.Parent = BusinessAttributeName;

					// Reads the formatter's Description rather than FormattedString, unlike the
					// DisplayName getter.
					result = formattedAttribute.Description;

					formattedAttribute.Release();
				}
				
				if (string.IsNullOrEmpty( result ))
				{
					return description;
				}
				return result;
			}
			set { description = value; }
		}

		public string BusinessAttributeName
		{
			get { return businessAttributeName; }
			set { businessAttributeName = value; }
		}

		/// <summary>
		/// Does nothing unless both Name and BusinessAttributeName are non-empty. The formatter
		/// receives only the name and parent, and AnnexValuesHelper does the work with the user
		/// properties and tenant.
		/// </summary>
		public void GenerateDisplayNameAnnexValue(KeyValueCollection userProperties, string workingTenantName)
		{
			if (!string.IsNullOrEmpty( Name ) && !string.IsNullOrEmpty( BusinessAttributeName ))
			{
				IFormattedCfgBusinessAttribute finalFormattedAttribute = ContainerAccessPoint.Container.Resolve<IFormattedCfgBusinessAttribute>();
				finalFormattedAttribute.Name = Name;
				finalFormattedAttribute.Parent = BusinessAttributeName;

				AnnexValuesHelper.GenerateAnnexValue( finalFormattedAttribute, userProperties, workingTenantName );

				finalFormattedAttribute.Release();
			}
		}

		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string info)
		{
			// The null check covers an instance with no subscribers.
			if (PropertyChanged != null)
			{
				PropertyChanged( this, new PropertyChangedEventArgs( info ) );
			}
		}

		#endregion
	}
}
