/*
 * The payload and the composite WPF event used to publish connection alerts through the event
 * aggregator. The payload carries a single flag saying whether connection information should be
 * expanded.
 */
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Windows.Views.Login.MainLogin
{
    public class ConnectionAlert : IConnectionAlert
    {

        public ConnectionAlert()
        {

        }

        public bool ExpandConnectionInformation
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Used to trigger the alert.
    /// </summary>
    public class ConnectionEvent : CompositeWpfEvent<IConnectionAlert>
    {
    }

}
