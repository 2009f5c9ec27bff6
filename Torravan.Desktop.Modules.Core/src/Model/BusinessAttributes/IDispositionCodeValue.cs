using System;

namespace Torravan.Desktop.Modules.Core.Model.BusinessAttributes
{
    /// <summary>
    /// Selectable disposition code value. It is comparable so that lists can be sorted, using Order
    /// together with Path. Initialize must come before use and Release after.
    /// </summary>
    public interface IDispositionCodeValue : IBusinessAttributeValue, IComparable<IDispositionCodeValue>
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is default.
        /// </summary>
        /// <value><c>true</c> if this instance is default; otherwise, <c>false</c>.</value>
        bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        bool IsSelected { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>The order.</value>
        int Order { get; set; }

        /// <summary>
        /// Gets or sets the path of Disposition Code Value.
        /// </summary>
        /// <value>The path.</value>
        string Path { get; set; }
    }
}
