using System;
using System.Globalization;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule
{
    /// <summary>
    /// Short date text for the reschedule date box, in the thread's current culture.
    /// </summary>
    public static class DateTimeToShortDateConverter
    {
        public static string DateTimeToShortDateStr(DateTime d)
        {
            return d.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }
    }
}
