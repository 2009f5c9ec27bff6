/*
 * Declares the composite events passed through the event aggregator for login, logout, window
 * switching, alerts and media information. Each class is empty and only its payload type matters:
 * object for the login and window events, Alert or MediaInformation for published items, and a
 * string for the reset and remove events.
 */
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Infrastructure.Events
{
    public class LoginPreEvent : CompositeWpfEvent<object>
    {
    }

    public class LoginEvent : CompositeWpfEvent<object>
    {
    }

    public class LoginPostEvent : CompositeWpfEvent<object>
    {
    }



    public class LogoutPreEvent : CompositeWpfEvent<object>
    {
    }

    public class LogoutEvent : CompositeWpfEvent<object>
    {
    }

    public class LogoutPostEvent : CompositeWpfEvent<object>
    {
    }

    public class CloseLoginWindowEvent : CompositeWpfEvent<object>
    {
    }

    public class ShowMainWindowEvent : CompositeWpfEvent<object>
    {
    }


    public class AlertEvent : CompositeWpfEvent<Alert>
    {
    }

    public class AlertResetEvent : CompositeWpfEvent<string>
    {
    }


    public class MediaInformationEvent : CompositeWpfEvent<MediaInformation>
    {
    }

    public class MediaInformationRemoveEvent : CompositeWpfEvent<string>
    {
    }
}
