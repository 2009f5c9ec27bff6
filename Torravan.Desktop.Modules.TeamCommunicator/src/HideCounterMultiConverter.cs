/*
 * Two multi-value converters turn a count in values[0] into a Visibility. Both first require the
 * core options, the "InteractionWorkspace.Contacts.canUse" task permission, the dependency
 * container, a resolved toolbar window with a model, and that model's application core; if any is
 * missing or false, the result is Collapsed. Past these gates, HideCounterMultiConverter hides the
 * element only for an int count of 0 or less. ShowCounterMultiConverter shows it only for an int
 * count of 0 or less, or when the main view is not shown.
 */
using System;
using System.Windows.Data;
using System.Windows;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;


namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class HideCounterMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null)
                return Visibility.Collapsed;

            //CoreOptions
            if (CoreOptions.Default == null)
                return Visibility.Collapsed;

            // The task permission is read through an indexer with a fixed key, and its value gates
            // everything below.
            bool canUse = CoreOptions.Default.Task["InteractionWorkspace.Contacts.canUse"];
            if (!canUse)
                return Visibility.Collapsed;

            if (ContainerAccessPoint.Container == null)
                return Visibility.Collapsed;

            // Resolved anew on every conversion; the toolbar window's model supplies the
            // application core.
            IToolbarWindow _window = ContainerAccessPoint.Container.Resolve<IToolbarWindow>();
            if (_window == null || _window.Model == null)
                return Visibility.Collapsed;

            IApplicationCore appCore = _window.Model.ApplicationCore;
            if (appCore == null)
                return Visibility.Collapsed;

            // A first value that is not an int, such as an unset binding, stays Visible; only an
            // int of 0 or less hides the element.
            if(values[0] is int && (int)values[0] <= 0)
                return Visibility.Collapsed;

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }

    public class ShowCounterMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null)
                return Visibility.Collapsed;

            //CoreOptions
            if (CoreOptions.Default == null)
                return Visibility.Collapsed;

            bool canUse = CoreOptions.Default.Task["InteractionWorkspace.Contacts.canUse"];
            if (!canUse)
                return Visibility.Collapsed;

            if (ContainerAccessPoint.Container == null)
                return Visibility.Collapsed;

            IToolbarWindow _window = ContainerAccessPoint.Container.Resolve<IToolbarWindow>();
            if (_window == null || _window.Model == null)
                return Visibility.Collapsed;

            IApplicationCore appCore = _window.Model.ApplicationCore;
            if (appCore == null)
                return Visibility.Collapsed;

            // The inner if has no braces of its own. Visible needs an int and either a count of 0
            // or less or ShowMain false. Example: count 3 with ShowMain true gives Collapsed,
            // count 0 gives Visible, and a non-int value gives Collapsed.
            if (values[0] is int)
            if (((int)values[0] <= 0) || !appCore.ShowMain)
                    return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
