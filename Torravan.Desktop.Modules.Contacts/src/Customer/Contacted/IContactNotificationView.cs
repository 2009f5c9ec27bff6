using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Contacts.Customer.Contacted
{
    /// <summary>
    /// Contact notification view.
    /// </summary>
    public interface IContactNotificationView : IView
    {
        /// <summary>
        /// Model of contact notification.
        /// </summary>
        IContactNotificationViewModel Model { get; set; }
    }
}
