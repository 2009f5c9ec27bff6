/*
 * Builds a new collection of MediaInfo grouped by media type in enum declaration order, optionally
 * limited to the one type named by the string parameter. The first entry of each group carries a
 * header label such as "Phone number:" taken from LabelMedia. Later entries in the same group
 * carry an empty label. The input collection is left as it is, and a value of any other type gives
 * null.
 */
using System;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class SortListMediasByMedia : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            eMedia filter = eMedia.None;
            if (!(value is ObservableCollection<MediaInfo>))
                return null;

            // Enum.IsDefined is case-sensitive, so the parameter must match a member name exactly
            // even though Parse ignores case. A missing or unknown parameter leaves the filter at
            // None, meaning all types.
            if ((parameter is string) && Enum.IsDefined(typeof(eMedia), (parameter as string)))
            {
                filter = (eMedia)Enum.Parse(typeof(eMedia), (parameter as string), true);
            }

            ObservableCollection<MediaInfo> mdis = value as ObservableCollection<MediaInfo>;
            ObservableCollection<MediaInfo> mdisSorted = new ObservableCollection<MediaInfo>();
            string labelHeader = null;

            // The outer loop over enum values sets the output order. The inner loop scans the
            // whole input once per type, so the cost is types times items.
            foreach (eMedia mediaType in Enum.GetValues(typeof(eMedia)))
            {
                foreach (MediaInfo mdi in mdis)
                {
                    if (mdi.MediaType == mediaType)
                    {
                        if ((filter == eMedia.None) || filter == mdi.MediaType)
                        {
                            // A null labelHeader means the group has not started. A type whose
                            // label is empty is skipped by continue, so its items never appear.
                            if (labelHeader == null)
                            {
                                string labelHeaderTemp = LabelMedia.GetNameLabel(mdi.MediaType);
                                if (string.IsNullOrEmpty(labelHeaderTemp))
                                    continue;
                                labelHeader = (LabelMedia.GetNameLabel(mdi.MediaType)) + ":";
                            }
                            mdisSorted.Add(new MediaInfo(labelHeader, mdi.Media, mdi.MediaType));
                            // Example: Voice v1, Email e1, Voice v2 become "Phone number:"/v1,
                            // ""/v2, "Email address:"/e1.
                            labelHeader = "";
                        }
                    }
                }
                labelHeader = null;
            }
            return mdisSorted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
