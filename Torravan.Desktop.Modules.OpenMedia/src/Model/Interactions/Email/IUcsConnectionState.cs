/*
 * Holds whether the UCS connection is open, offers Register and Unregister calls, and raises
 * UcsConnectionEvent with UcsConnectionEventArgs.
 */
using System;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    public interface IUcsConnectionState
    {
        /// <summary>
        /// By default, false
        /// </summary>
        bool IsUcsConnectionOpened { get; set; }

        void Register();

        void Unregister();

        event EventHandler<UcsConnectionEventArgs> UcsConnectionEvent;
    }
}
