using Torravan.Desktop.Modules.Core.Model.Broadcast;


namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
    /// <summary>The data part in the MVP used to show new messages to the user.</summary>
    public interface IToasterMessageViewModel
    {
        /// <summary>Gets or sets the message of the toaster.</summary>
        /// <value>The message.</value>
        IBroadcastMessage Message{ get; set; }
    }
}
