using System.ComponentModel;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
    /// <summary>
    /// This interface defines an object that iw bind to a Business Attributes Value
    /// from configuration server
    /// </summary>
    public interface IBusinessAttributeValue : INotifyPropertyChanged
    {
        /// <summary>
        /// Description text of the value as read from configuration.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Text shown to the agent; GenerateDisplayNameAnnexValue can derive it from user
        /// properties for the working tenant.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }
         
        /// <summary>
        /// Gets or sets the name of the business attribute.
        /// </summary>
        /// <value>The name of the business attribute.</value>
        string BusinessAttributeName { get; set; }

        /// <summary>
        /// Generates the display name annex value.
        /// </summary>
        /// <param name="userProperties">The user properties.</param>
        /// <param name="workingTenantName">Name of the working tenant.</param>
        void GenerateDisplayNameAnnexValue(KeyValueCollection userProperties,string workingTenantName);
    }


}
