using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Core.Model.Alerts
{
    /// <summary>
    /// Alert manager interface allows to add and remove alert from a list.
    /// </summary>
    public interface IAlertManager
    {
        /// <summary>
        /// Adds the alert.
        /// </summary>
        /// <param name="alert">The alert.</param>
        void AddAlert(Alert alert);

        /// <summary>
        /// Resets the section.
        /// </summary>
        /// <param name="section">The section.</param>
        void ResetSection(string section);

        /// <summary>
        /// Gets or create section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <returns></returns>
        ObservableCollection<Alert> GetOrCreateSection(string section);

        /// <summary>
        /// Gets the alert by section name.
        /// </summary>
        /// <value>The alert by section.</value>
        IDictionary<string, ObservableCollection<Alert>> AlertsBySectionName { get; }
    }
}
