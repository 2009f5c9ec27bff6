/*
 * Declares the preview toaster's view model: the callback preview interaction, an invitation
 * timeout in seconds, and the auto-close flag and time left that the content view writes while its
 * countdown runs, plus Initialize and Release.
 */
using System;
using System.Windows.Controls;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.GMECallback.Model.Interactions;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Toaster
{
    public interface IToasterGMECallbackPreviewContentViewModel
    {
        IInteractionGMECallbackPreview Interaction{ get; set; }
        int InvitationTimeout { get; set; } // Unit = seconds
        bool        IsAwaitingAutoCloseTimer { get; set; }
        TimeSpan    AutoCloseTimeLeft { get; set; }

        void Initialize();
        void Release();
    }
}
