using System;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// Contract for a case view in the interaction bar, covering its position, corner shape, status
    /// and flash and alarm notifications.
    /// </summary>
    public interface IInteractionBarCaseView : IView, IFlash
    {
        ///<summary>
        /// Gets or sets the model.
        ///</summary>
        IInteractionkBarCaseViewModel Model { get; set; }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        Orientation Orientation { get; set; }

        ///<summary>
        /// Get or set if the case is the first case or not.
        ///</summary>
        bool IsFirstCase { get; set; }

        ///<summary>
        /// Get or set if the case is the last case or not.
        ///</summary>
        bool IsLastCase { get; set; }

        ///<summary>
        /// Gets or sets the corner radius out.
        ///</summary>
        CornerRadius CornerRadiusOut { get; set; }

        ///<summary>
        /// Gets or sets the corner radius in.
        ///</summary>
        CornerRadius CornerRadiusIn { get; set; }

        ///<summary>
        /// Gets or sets the current case view status.
        ///</summary>
        ICaseViewStatus CaseViewStatus { get; set; }

        ///<summary>
        /// Gets or sets the id of the case.
        ///</summary>
        string CaseId { get; set; }

        ///<summary>
        /// Event to detect that the flash has been started.
        ///</summary>
        event EventHandler<EventArgs> FlashStarted;

        ///<summary>
        /// Event to detect that the flash has been stopped.
        ///</summary>
        event EventHandler<EventArgs> FlashStopped;

        ///<summary>
        /// Event to detect that the alarm has been started.
        ///</summary>
        event EventHandler<EventArgs> AlarmStarted;

        ///<summary>
        /// Event to detect that the alarm has been stopped.
        ///</summary>
        event EventHandler<EventArgs> AlarmStopped;
    }
}
