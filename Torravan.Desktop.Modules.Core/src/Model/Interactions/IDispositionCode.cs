using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Disposition code settings for an interaction: the attached-data key, the label, the rules on
    /// when a value must be given, and the list of values, with at most one of them selected.
    /// </summary>
    public interface IDispositionCode
    {
        /// <summary>
        /// Gets or sets the name of the code key.
        /// </summary>
        /// <value>The name of the code key.</value>
        string CodeKeyName { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        string Label { get; set; }

        /// <summary>
        /// Whether a value must be chosen before the interaction is closed.
        /// </summary>
        bool IsMandatory { get; set; }

        /// <summary>
        /// Whether a value must be chosen before an e-mail transfer.
        /// </summary>
        bool IsMandatoryOnTransferEmailAction { get; set; }

        /// <summary>
        /// Whether a value must be chosen before an e-mail forward.
        /// </summary>
        bool IsMandatoryOnForwardEmailAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ReadOnlyOnIdle.
        /// </summary>
        /// <value><c>true</c> if this instance is ReadOnlyOnIdle; otherwise, <c>false</c>.</value>
        bool IsReadOnlyOnIdle { get; set; }

        /// <summary>
        /// Whether the disposition is tied to the connection id.
        /// </summary>
        bool UseConnectionId { get; set; }

        /// <summary>
        /// Whether the selected value is written into the attached data.
        /// </summary>
        bool UseAttachedData { get; set; }

        /// <summary>
        /// Gets the list of disposition code value.
        /// </summary>
        /// <value>The list of disposition code value.</value>
        IList<IDispositionCodeValue> ListOfDispositionCodeValue { get; }

        /// <summary>
        /// Gets the selected disposition code value.
        /// </summary>
        /// <value>The selected disposition code value.</value>
        IDispositionCodeValue SelectedDispositionCodeValue { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is idle.
        /// </summary>
        /// <value><c>true</c> if this instance is idle; otherwise, <c>false</c>.</value>
        bool IsIdle { get; set; }

        /// <summary>
        /// Selects the Disposition Code Value according to its name
        /// </summary>
        /// <param name="dispositionCodeValueName">Disposition Code Value name</param>
        /// <returns></returns>
        IDispositionCodeValue Select(string dispositionCodeValueName);

        /// <summary>
        /// Gets or sets the name of the business attribute source.
        /// </summary>
        /// <value>The name of the business attribute source.</value>
        string BusinessAttributeSourceName { get; set; }
    }
}
