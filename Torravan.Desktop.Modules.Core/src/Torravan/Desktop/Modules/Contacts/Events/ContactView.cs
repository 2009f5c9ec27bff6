using System;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Contacts.Events
{
    /// <summary>
    /// This is the constants class
    /// </summary>
    public abstract class ContactView
	{
        /// <summary>
        /// Each value spells its constant's name. Code keyed on the string depends on the value, so
        /// renaming a constant alone leaves the key unchanged.
        /// </summary>
        public const string ContactDirectory = "ContactDirectory";
        public const string ContactInformation = "ContactInformation";
        public const string ContactHistory = "ContactHistory";
        public const string ContactMerge = "ContactMerge";
        public const string ContactCaseData = "ContactCaseData";
        public const string ContactNotePad = "ContactNotePad";
        /// <summary>
        /// Global info panel
        /// </summary>
        public const string ContactDetail = "ContactDetail";
        public const string ContactInteractionDetail = "ContactInteractionDetail";
        public const string ContactInteractionContainer = "ContactInteractionContainer";
	}
   
	/// <summary>
	/// String keys for contact directory actions. As with ContactView, each value spells its
	/// constant's name.
	/// </summary>
	public abstract class ActionContactDirectory
	{
        public const string ShowButton = "ShowButton";
        public const string HideButton = "HideButton";
        public const string MergingWith = "MergingWith";
        public const string ProcessMerging = "ProcessMerging";
        public const string LoadDirectoryView = "LoadDirectoryView";
        public const string UCSConnectionOn = "UCSConnectionOn";
        public const string InformationContact = "InformationContact";
        public const string SelectedThisContact = "SelectedThisContact";
        public const string ContactIdChanged = "ContactIdChanged";
        public const string LoadContextMenuMoreAction = "LoadContextMenuMoreAction";
        public const string LoadContextMenuActionForThisContact = "LoadContextMenuActionForThisContact";
        public const string PutFocusTo = "PutFocusTo";
        public const string FocusToQuickSearch = "FocusToQuickSearch";
	}

    /// <summary>
    /// Carries one property name and value pair. Neither is validated, so both may be null.
    /// </summary>
    public class InfoPropEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName { get; set; }
        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        /// <value>The value of the property.</value>
        public object PropertyValue { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoPropEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        public InfoPropEventArgs(string propertyName, object propertyValue)
        {
            // Values are stored exactly as given, with no copying or checks.
            PropertyName = propertyName;
            PropertyValue = propertyValue;
        }
    }
}
